using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

// The engine stand-in keeps one scene, so tests run one at a time, each from a clean scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest {
    protected SceneTest() { EngineHost.Clear(); }

    protected static void Frame() { EngineHost.Step(0.02f); }
    protected static void Run(float seconds, float step = 0.02f) { EngineHost.Run(seconds, step); }

    protected static GameObject Make(string name, string tag = "Untagged") { return new GameObject(name) { tag = tag }; }

    // Adds the component with its inspector fields set before Awake, as the engine's loader does.
    protected static T Add<T>(GameObject owner, params (string, object)[] fields) where T : Component {
        owner.SetActive(false);
        T component = owner.AddComponent<T>();
        foreach ((string name, object value) in fields) Set(component, name, value);
        owner.SetActive(true);
        return component;
    }

    static FieldInfo Field(object target, string name) {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    protected static void Set(object target, string name, object value) { Field(target, name).SetValue(target, value); }
    protected static T Get<T>(object target, string name) { return (T)Field(target, name).GetValue(target); }

    // The "Audio" object with its mixer, track 1 up and the others down, as the mixer asset starts.
    protected static KK_OSTControl Audio() {
        string[] tracks = Enumerable.Range(1, 7).Select(i => "TVol" + i).ToArray();
        KK_OSTControl control = Make("Audio", "Audio").AddComponent<KK_OSTControl>();
        control.mixer = new AudioMixer(tracks.Concat(new[] { "MasterVol", "Music", "City", "Cars", "Ambience" }).ToArray());
        foreach (string track in tracks.Skip(1)) control.mixer.SetFloat(track, -80);
        return control;
    }

    protected static float Level(KK_OSTControl control, string name) {
        control.mixer.GetFloat(name, out float level);
        return level;
    }
}

// Stands in for the scene's objects outside this code (the game controller, the player): it records the
// messages it gets.
public class Recorder : MonoBehaviour {
    public readonly List<(string, object)> got = new List<(string, object)>();

    void TriggerScore(object value) { got.Add(("TriggerScore", value)); }
    void Die(object value) { got.Add(("Die", value)); }
    void CancelMove(object value) { got.Add(("CancelMove", value)); }
    void ChangeScore(object value) { got.Add(("ChangeScore", value)); }
}
