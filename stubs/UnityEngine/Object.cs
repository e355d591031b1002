// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): only the members the game's scripts call, run by Host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;
        internal virtual bool Alive => !destroyed;

        // Unity's null rule: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => o is not null && o.Alive;
        public static bool operator ==(Object a, Object b) => a ? b && ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destruction takes effect at once here. Unity defers it until after the current Update
        /// loop, so there the object still compares non-null for the rest of that frame.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                go.Kill();
            } else if (obj is Component c) {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object obj) {
            (obj as GameObject ?? ((Component)obj).gameObject).kept = true;
        }

        /// <summary>Copies the object with its children and components, placed at the root.</summary>
        public static GameObject Instantiate(GameObject original) {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            Host.AwakeAll(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent) {
            GameObject copy = new GameObject(original.name, original.transform.GetType());
            copy.SetActive(original.activeSelf);
            copy.tag = original.tag;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            foreach (Component c in original.components.Where(c => c is not Transform)) {
                // Components are shallow copies whose fields still point at the original's
                // objects. Unity's Instantiate remaps references inside the copied hierarchy to
                // the new copies.
                Component clone = c.Copy();
                if (clone is MonoBehaviour mb) {
                    mb.awoken = mb.started = false;
                }
                copy.Attach(clone);
            }
            foreach (Transform child in original.transform.children) {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object", params Type[] components) {
            this.name = name;
            Host.objects.Add(this);
            transform = (Transform)AddComponent(components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) {
                AddComponent(t);
            }
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            active = value;
            if (value) {
                Host.AwakeAll(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Host.AwakeAll(this);
            return c;
        }

        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
            Host.components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() {
            if (!activeInHierarchy) {
                return default;
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform.children) {
                if (found == null) {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        internal void Kill() {
            foreach (Transform child in transform.children.ToList()) {
                child.gameObject.Kill();
            }
            destroyed = true;
            Host.objects.Remove(this);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Alive => !destroyed && gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
        internal Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>
    /// eulerAngles is the object's own rotation; a child's world position is its parent's
    /// position plus the parent's rotation about x applied to the child's localPosition.
    /// </summary>
    public class Transform : Component {
        /// <summary>
        /// Unity's eulerAngles is the world rotation; here it is only the object's own rotation,
        /// and parents' rotations do not add to it.
        /// </summary>
        public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position {
            // Only the parent's rotation about x enters the world position, and no scale does.
            // Unity applies the parent's full rotation and scale.
            get => parent == null ? localPosition : parent.position + RotateX(localPosition, parent.eulerAngles.x);
            set => localPosition = parent == null ? value : RotateX(value - parent.position, -parent.eulerAngles.x);
        }

        static Vector3 RotateX(Vector3 v, float degrees) {
            double r = degrees * Math.PI / 180;
            return new Vector3(v.x, (float)(v.y * Math.Cos(r) - v.z * Math.Sin(r)), (float)(v.y * Math.Sin(r) + v.z * Math.Cos(r)));
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Finds a descendant by a path of names such as "A/B/C".</summary>
        public Transform Find(string path) {
            Transform t = this;
            foreach (string part in path.Split('/')) {
                t = t?.children.FirstOrDefault(c => c.gameObject.name == part);
            }
            return t;
        }

        internal bool IsUnder(Transform root) => this == root || (parent != null && parent.IsUnder(root));
    }

    public class RectTransform : Transform {
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public Coroutine StartCoroutine(string methodName) => Host.StartCoroutine(this, (IEnumerator)Call(methodName), methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);

        public void StopCoroutine(string methodName) {
            foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this && c.name == methodName)) {
                c.done = true;
            }
        }

        public void StopCoroutine(Coroutine routine) {
            routine.done = true;
        }

        public void Invoke(string methodName, float time) {
            Host.invokes.Add((this, methodName, Time.time + time));
        }

        internal object Call(string method, params object[] args) {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }
}
