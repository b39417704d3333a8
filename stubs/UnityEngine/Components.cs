// Stand-in of the Unity engine (UnityEngine): bodies, colliders, sound, animation and the renderer, as
// plain components that keep what the scripts did to them. Nothing is simulated, heard or drawn.
using System.Collections.Generic;

namespace UnityEngine {
    public class Rigidbody : Component {
        public float mass = 1;
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force) {
            if (!isKinematic) velocity = velocity + force / mass * Time.deltaTime;
        }

        // Each fixed step, a body that is not kinematic moves by its velocity.
        internal void Move() {
            if (!isKinematic) transform.position = transform.position + velocity * Time.deltaTime;
        }
    }

    public class Collider : Component { }

    public class Collision {
        public GameObject gameObject;

        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    public class AudioSource : Behaviour {
        public float pitch = 1, volume = 1;
        public AudioClip clip;
        // The host's: every clip played, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
        public void Play() { played.Add(clip); }
    }

    public class Animation : Behaviour {
        public string playing;

        public void Play(string animation) { playing = animation; }
        public void Stop() { playing = null; }
    }

    public class Shader : Object {
        public static Shader Find(string name) { return string.IsNullOrEmpty(name) ? null : new Shader { name = name }; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture {
        // The host's: what the last Blit drew here, and through which material.
        public Texture drawnFrom;
        public Material drawnWith;
    }

    public class Material : Object {
        public Shader shader;
        public Color color = new Color(1, 1, 1, 1);
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { return properties.TryGetValue(name, out object v) ? (float)v : 0; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) { return properties.TryGetValue(name, out object v) ? v as Texture : null; }
    }

    public class Renderer : Component {
        public Material material = new Material(null);
    }

    public static class Graphics {
        public static void Blit(Texture source, RenderTexture dest, Material mat = null) {
            dest.drawnFrom = source;
            dest.drawnWith = mat;
        }
    }

    public class Camera : Behaviour {
        public Color backgroundColor;
        public Rect pixelRect;
    }
}
