// Replacement of the anti-cheat plug-in's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): it keeps the
// values in the engine's PlayerPrefs, obscuring nothing, so clearing the prefs clears them too.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes {
    public static class ObscuredPrefs {
        public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    }
}
