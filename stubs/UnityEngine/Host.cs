// The host's part, not the engine's: the stand-in's own calls to clear the scene and run frames, in the
// order the engine runs them. Physics is not simulated: the host sends OnTriggerEnter, OnTriggerExit and
// OnCollisionEnter with SendMessage, and calls a camera's OnRenderImage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class EngineHost {
        // A clean scene, time and prefs, on an Android touch phone with image effects.
        public static void Clear() {
            foreach (GameObject g in GameObject.scene) {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            GameObject.scene.Clear();
            GameObject.doomed.Clear();
            Time.timeScale = 1;
            Time.deltaTime = Time.timeSinceLevelLoad = 0;
            Time.clock = Time.frameCount = 0;
            PlayerPrefs.saved.Clear();
            SceneManager.loaded.Clear();
            EventSystem.current = null;
            Input.touchSupported = SystemInfo.supportsVibration = SystemInfo.supportsLocationService = SystemInfo.supportsImageEffects = true;
            Screen.dpi = 320;
            Screen.width = 1080;
            Screen.height = 1920;
            AndroidJavaObject.uiModeType = 1;
            Application.platform = RuntimePlatform.Android;
        }

        // One frame of step seconds, scaled by Time.timeScale.
        public static void Step(float step) {
            Time.frameCount++;
            Time.deltaTime = step * Time.timeScale;
            Time.clock += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Pass(b => {
                if (b.started) return;
                b.started = true;
                b.Call("Start");
            });
            Pass(b => b.Call("FixedUpdate"));
            foreach (Rigidbody body in Live().OfType<Rigidbody>()) body.Move();
            Pass(b => b.Call("Update"));
            Pass(b => {
                foreach (Routine r in b.routines.ToArray()) {
                    if (Time.frameCount >= r.frame && Time.clock >= r.at) b.Resume(r);
                }
            });
            Pass(b => b.Call("LateUpdate"));
            foreach (GameObject g in GameObject.doomed.ToArray()) g.Remove();
            GameObject.doomed.Clear();
        }

        public static void Run(float seconds, float step = 0.02f) {
            for (float t = 0; t < seconds - step / 2; t += step) Step(step);
        }

        static IEnumerable<Component> Live() {
            return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
        }

        static void Pass(Action<Behaviour> call) {
            foreach (Behaviour b in Live().OfType<Behaviour>()) {
                if (b.live) call(b);
            }
        }
    }
}
