// Stand-in for the engine's player loop, exposed to a host (example/ and the tests): scenes are
// built by registered builders, frames run at a fixed 1/60 s, and input is pressed by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
    public static class Host {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static Button click;
        static bool building;
        internal static int frame;
        internal static float levelLoadTime;
        internal static string activeScene, pendingScene;

        /// <summary>Set by Application.Quit: the run is over.</summary>
        public static bool quit;

        /// <summary>Every object alive, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RegisterScene(string name, Action builder) {
            builders[name] = builder;
        }

        public static void Frame() {
            frame++;
            if (click) {
                EventSystem.current.overUI = true;
                if (click.enabled) {
                    click.onClick.Invoke();
                }
            }
            Physics();
            foreach (MonoBehaviour b in Running()) {
                if (!b.started && Runs(b)) {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in Running()) {
                if (b.started && Runs(b)) {
                    b.Call("Update");
                }
            }
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList()) {
                invokes.Remove(invoke);
                if (invoke.owner) {
                    invoke.owner.Call(invoke.method);
                }
            }
            foreach (Coroutine c in coroutines.ToList()) {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) {
                    coroutines.Remove(c);
                } else if (frame >= c.resumeFrame && Time.time >= c.resumeTime) {
                    Step(c);
                }
            }
            click = null;
            Input.mouseDown = false;
            Input.key = null;
            EventSystem.current.overUI = false;
            components.RemoveAll(c => !c);
            LoadPendingScene();
        }

        public static void Wait(float seconds) {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0 && !quit; n--) {
                Frame();
            }
        }

        /// <summary>Presses the mouse on the play area for one frame.</summary>
        public static void Tap() {
            Input.mouseDown = true;
            Frame();
        }

        public static void Key(KeyCode key) {
            Input.key = key;
            Frame();
        }

        /// <summary>Presses the active button of that name for one frame; false if there is none.</summary>
        public static bool Click(string name) {
            click = Live<Button>().FirstOrDefault(b => b.gameObject.name == name);
            if (!click) {
                return false;
            }
            Input.mouseDown = true;
            Frame();
            return true;
        }

        /// <summary>Empties the world, kept objects included, as a restart of the program would.</summary>
        public static void Reset() {
            foreach (GameObject go in objects.ToList()) {
                go.Kill();
            }
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            frame = 0;
            levelLoadTime = 0;
            activeScene = pendingScene = null;
            quit = false;
            PlayerPrefs.Reload();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c) {
            if (!c.routine.MoveNext()) {
                c.done = true;
                return;
            }
            c.resumeFrame = frame + 1;
            // A WaitForSeconds yield resumes on the first frame at or after its end time. Any
            // other yielded value, including a nested Coroutine, waits only one frame, whereas
            // Unity waits for a yielded coroutine to finish.
            c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Awakes each script under root (every one when root is null) that is active and not yet awake.</summary>
        internal static void AwakeAll(GameObject root) {
            if (building) {
                return;
            }
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
                if (!b.awoken && b && b.gameObject.activeInHierarchy && (root == null || b.transform.IsUnder(root.transform))) {
                    b.awoken = true;
                    b.Call("Awake");
                }
            }
        }

        static void LoadPendingScene() {
            if (pendingScene == null) {
                return;
            }
            activeScene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) {
                go.Kill();
            }
            levelLoadTime = Time.time;
            Console.WriteLine("scene " + activeScene);
            building = true;
            builders[activeScene]();
            building = false;
            AwakeAll(null);
        }

        static List<MonoBehaviour> Running() => components.OfType<MonoBehaviour>().Where(Runs).ToList();
        static bool Runs(MonoBehaviour b) => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        static List<T> Live<T>() where T : Component => components.OfType<T>().Where(c => c && c.gameObject.activeInHierarchy).ToList();

        /// <summary>Rigidbodies fall; colliders that begin to overlap call OnTriggerEnter on both sides.</summary>
        static void Physics() {
            foreach (Rigidbody body in Live<Rigidbody>()) {
                body.Fall();
            }
            // Unity raises OnTriggerEnter only when a collider is a trigger and one side has a
            // Rigidbody, and it checks at the fixed physics step. Here any two enabled box
            // colliders that begin to overlap raise it, checked once per frame, with box rotation
            // ignored.
            List<BoxCollider> colliders = Live<BoxCollider>().Where(c => c.enabled).ToList();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    var pair = (colliders[i], colliders[j]);
                    if (Overlap(colliders[i], colliders[j]) && now.Add(pair) && !touching.Contains(pair)) {
                        Trigger(colliders[i], colliders[j]);
                        Trigger(colliders[j], colliders[i]);
                    }
                }
            }
            touching = now;
        }

        static void Trigger(Collider self, Collider other) {
            foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>()) {
                if (Runs(b)) {
                    b.Call("OnTriggerEnter", other);
                }
            }
        }

        static bool Overlap(BoxCollider a, BoxCollider b) {
            Vector3 d = a.transform.position - b.transform.position, sa = Size(a), sb = Size(b);
            return Math.Abs(d.x) * 2 < sa.x + sb.x && Math.Abs(d.y) * 2 < sa.y + sb.y && Math.Abs(d.z) * 2 < sa.z + sb.z;
        }

        static Vector3 Size(BoxCollider c) {
            Vector3 s = c.size;
            for (Transform t = c.transform; t != null; t = t.parent) {
                s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
            }
            return s;
        }
    }
}
