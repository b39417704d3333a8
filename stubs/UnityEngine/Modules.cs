// Stand-in of the Unity engine's modules that the scripts use: the audio mixer, UI, event system and
// scene manager. No scene files are read or written; the host creates the mixer, as loading it would.
using System.Collections.Generic;

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public AudioMixer(params string[] exposedParameters) {
            foreach (string parameter in exposedParameters) exposed[parameter] = 0;
        }

        public bool SetFloat(string name, float value) {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
    }

    public class Image : Behaviour {
        public Material material = new Material(null);
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;

        void OnEnable() { current = this; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public struct Scene {
        public bool isLoaded;
    }

    public static class SceneManager {
        // The host's: the scenes loaded, in order.
        public static readonly List<string> loaded = new List<string>();

        public static Scene GetSceneByName(string name) { return new Scene { isLoaded = loaded.Contains(name) }; }

        public static void LoadScene(string sceneName, LoadSceneMode mode) {
            if (mode == LoadSceneMode.Single) loaded.Clear();
            loaded.Add(sceneName);
        }
    }
}
