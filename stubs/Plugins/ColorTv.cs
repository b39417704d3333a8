// Stand-in of the ColorTV ad plug-in (ColorTvPlugin), an ad service: it serves no ad. A placement asked
// for is reported loaded at once; the placements shown are kept for the host to read.
using System;
using System.Collections.Generic;

namespace ColorTvPlugin {
    public class ColorTvError { }

    public static class ColorTvCallbacks {
        public static event Action<string> AdLoaded;
        public static event Action<string, bool> AdClosed;
        public static event Action<ColorTvError> AdError;
        public static event Action<string> AdExpired;

        internal static void Loaded(string placement) { AdLoaded?.Invoke(placement); }
    }

    public static class ColorTv {
        // The host's: the app id it was started with, and each placement shown.
        public static string appId;
        public static readonly List<string> shown = new List<string>();

        public static void Init(string appId) { ColorTv.appId = appId; }
        public static void SetRecordAudioEnabled(bool enabled) { }
        public static void SetUserAge(int age) { }
        public static void SetUserKeywords(string keywords) { }
        public static void LoadAd(string placement) { ColorTvCallbacks.Loaded(placement); }
        public static void ShowAd(string placement) { shown.Add(placement); }
    }
}
