// Stand-in of the Unity engine (UnityEngine): time, random numbers, saved prefs, logging, assets and a
// device that the host sets (EngineHost.Clear makes it an Android touch phone). Not a real device.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime, timeScale = 1, timeSinceLevelLoad;
        internal static double clock;
        internal static int frameCount;
    }

    public static class Random {
        static System.Random generator = new System.Random();

        public static int seed { set { generator = new System.Random(value); } }
        public static float value { get { return (float)generator.NextDouble(); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
    }

    public static class PlayerPrefs {
        internal static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return saved.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { saved[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return saved.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { saved[key] = value; }
    }

    public static class Input {
        public static bool touchSupported;
    }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android, PS4 }

    public static class Application {
        // The host's: the platform the game runs on.
        public static RuntimePlatform platform;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isConsolePlatform { get { return platform == RuntimePlatform.PS4; } }
    }

    public static class SystemInfo {
        public static bool supportsVibration, supportsLocationService, supportsImageEffects;
    }

    public static class Screen {
        public static float dpi;
        public static int width, height;
    }

    public static class Debug {
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Resources {
        // Every asset is a blank placeholder of that name.
        public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
    }

    // Answers just the Android calls that the scripts make to read the UI mode type; off Android it throws.
    public class AndroidJavaObject {
        // The host's: the device's UI mode type, 1 for normal and 4 for television.
        public static int uiModeType;
        readonly string className;

        public AndroidJavaObject(string className) {
            if (Application.platform != RuntimePlatform.Android) throw new NotSupportedException("AndroidJavaObject runs only on Android");
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) {
            object value = fieldName switch {
                "currentActivity" => new AndroidJavaObject("android.app.Activity"),
                "UI_MODE_SERVICE" => new AndroidJavaObject("uimode"),
                "UI_MODE_TYPE_TELEVISION" => 4,
                _ => throw new NotSupportedException(className + "." + fieldName)
            };
            return (T)value;
        }

        public T Call<T>(string methodName, params object[] args) {
            object value = methodName switch {
                "getSystemService" => new AndroidJavaObject("android.app.UiModeManager"),
                "getCurrentModeType" => uiModeType,
                _ => throw new NotSupportedException(className + "." + methodName)
            };
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
