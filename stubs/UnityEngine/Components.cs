// Stand-in for the engine's built-in components and assets (camera, audio, rendering, physics,
// animation, particles, UI): plain state the scripts set and read; sounds print `sound CLIP`.
using System;
using UnityEngine.Events;

namespace UnityEngine {
    public class Camera : Behaviour {
        public Color backgroundColor;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Behaviour {
        public bool mute;

        public void PlayOneShot(AudioClip clip) {
            if (!mute) {
                Console.WriteLine("sound " + clip.name);
            }
        }
    }

    public class Sprite : Object {
    }

    public class Material : Object {
        public Color color = new Color(1, 1, 1);

        public Material(string name) {
            this.name = name;
        }

        public Material(Material source) {
            name = source.name;
            color = source.color;
        }

        public void SetColor(string propertyName, Color value) => color = value;
    }

    public class MeshRenderer : Component {
        public Material sharedMaterial;
        GameObject instancedFor;

        /// <summary>This renderer's own copy of its shared material, made on first use.</summary>
        public Material material {
            get {
                if (instancedFor != gameObject) {
                    sharedMaterial = new Material(sharedMaterial);
                    instancedFor = gameObject;
                }
                return sharedMaterial;
            }
        }

        public Material[] materials => new[] { material };
    }

    public class Collider : Behaviour {
    }

    public class BoxCollider : Collider {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component {
        public bool useGravity = true, isKinematic;
        float fallSpeed;

        internal void Fall() {
            if (useGravity && !isKinematic) {
                fallSpeed += 9.81f * Time.deltaTime;
                transform.position -= new Vector3(0, fallSpeed * Time.deltaTime, 0);
            }
        }
    }

    public class ConstantForce : Behaviour {
    }

    public class Animator : Behaviour {
        /// <summary>The state last played, null after Rebind.</summary>
        public string state;

        public void Rebind() => state = null;
        public void Play(string stateName) => state = stateName;
    }

    public class ParticleSystem : Component {
        public bool isPlaying;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>Blank art has no size of its own, so the rectangle keeps its size.</summary>
        public void SetNativeSize() {
        }
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Outline : Behaviour {
        public Color effectColor;
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();
    }
}
