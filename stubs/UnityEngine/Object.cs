// Stand-in of the Unity engine (UnityEngine), written from what the project's scripts call: objects,
// components and their life cycle in one scene. Not the engine: no editor, physics, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public enum HideFlags { None = 0, DontSave = 52 }

    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute {
        public AddComponentMenu(string menuName) { }
    }

    public class Object {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        // False for null and for destroyed objects, as the engine's objects compare.
        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
        /// <summary>
        /// Two different destroyed objects compare equal here because both count as null; in Unity
        /// they compare unequal unless they are the same object.
        /// </summary>
        public static bool operator ==(Object a, Object b) { return (a || b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // The object leaves the scene at the end of the frame.
        public static void Destroy(GameObject obj) {
            GameObject.doomed.Add(obj);
        }

        /// <summary>
        /// Copies only the object's own components as shallow clones, so reference-type fields are
        /// shared, and leaves children behind; Unity copies the whole hierarchy and its serialized
        /// data.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Copy(position, rotation);
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        internal Object Clone() { return (Object)MemberwiseClone(); }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component {
            return (T)Add((Component)Activator.CreateInstance(typeof(T)));
        }

        Component Add(Component component) {
            component.gameObject = this;
            components.Add(component);
            (component as Behaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() {
            // Components on inactive children are included here; Unity's overload without
            // arguments skips them.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        // The flag is set before OnEnable/OnDisable go out, so a handler setting it again does nothing.
        public void SetActive(bool value) {
            if (activeSelf == value) return;
            activeSelf = value;
            Propagate();
        }

        void Propagate() {
            foreach (Behaviour b in components.OfType<Behaviour>().ToArray()) b.Refresh();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Propagate();
        }

        public void SendMessage(string methodName, object value = null) { Send(methodName, value, true); }

        internal void Send(string methodName, object value, bool requireReceiver) {
            bool received = false;
            foreach (Component c in components.ToArray()) received |= c.Call(methodName, value);
            if (!received && requireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) { return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        /// <summary>
        /// A tag that no active object carries gives null; Unity also throws for a tag the project
        /// does not define, which this stub never checks.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }

        internal GameObject Copy(Vector3 position, Quaternion rotation) {
            GameObject copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = false };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in components.Skip(1)) copy.Add(c.CopyTo(copy));
            copy.SetActive(activeSelf);
            return copy;
        }

        // Destroys it now: its behaviours get OnDisable and OnDestroy, and it leaves the scene.
        internal void Remove() {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Remove();
            foreach (Behaviour b in components.OfType<Behaviour>()) b.Gone();
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            transform.parent = null;
            scene.Remove(this);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

        // Calls the method of that name, public or not, with the value when it takes one parameter.
        internal bool Call(string methodName, object value = null) {
            MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }

        internal virtual Component CopyTo(GameObject owner) {
            Component copy = (Component)Clone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// Positions stay world values here, so moving or re-parenting a parent never moves its
        /// children, unlike Unity.
        /// </summary>
        public Transform parent {
            get { return parentTransform; }
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        /// <summary>
        /// Matches a direct child's name only; Unity's Transform.Find also takes slash-separated
        /// paths.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
    }

    public class Behaviour : Component {
        bool isEnabled = true;
        internal bool awake, live, started;
        internal List<Routine> routines = new List<Routine>();

        public bool enabled { get { return isEnabled; } set { isEnabled = value; Refresh(); } }

        // Awake once the object is active, then OnEnable/OnDisable as it goes live or not.
        internal void Refresh() {
            if (destroyed) return;
            if (gameObject.activeInHierarchy && !awake) {
                awake = true;
                Call("Awake");
            }
            Live(isEnabled && gameObject.activeInHierarchy);
        }

        void Live(bool on) {
            if (!gameObject.activeInHierarchy) routines.Clear();
            if (on == live) return;
            live = on;
            Call(on ? "OnEnable" : "OnDisable");
        }

        internal void Gone() {
            Live(false);
            routines.Clear();
            if (awake) Call("OnDestroy");
        }

        internal void Resume(Routine routine) {
            if (!routine.body.MoveNext()) {
                routines.Remove(routine);
                return;
            }
            routine.frame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, a nested IEnumerator included, waits
            // one frame; Unity runs a yielded IEnumerator as a nested coroutine.
            routine.at = Time.clock + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        internal override Component CopyTo(GameObject owner) {
            Behaviour copy = (Behaviour)base.CopyTo(owner);
            copy.awake = copy.live = copy.started = false;
            copy.routines = new List<Routine>();
            return copy;
        }
    }

    internal class Routine {
        public IEnumerator body;
        public int frame;
        public double at;
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour {
        // Runs to the first yield at once; null resumes next frame, WaitForSeconds after that much scaled time.
        public void StartCoroutine(IEnumerator routine) {
            // The routine starts even on an inactive object; Unity refuses there with an error.
            Routine started = new Routine { body = routine };
            routines.Add(started);
            Resume(started);
        }

        public static void print(object message) { Console.WriteLine(message); }
    }
}
