// Stand-in for the part of the Unity engine that the game's scripts call, and for the engine's
// frame loop as the host runs it (Engine). Not Unity: a plain replacement so the scripts build and
// run here, written from their calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        /// <summary>False for null or destroyed, as the engine's own test is.</summary>
        public static implicit operator bool(Object obj) => (object)obj != null && !obj.destroyed;

        /// <summary>Destroys obj once t seconds of game time have passed.</summary>
        public static void Destroy(Object obj, float t) => Engine.Schedule(t, obj.Kill);

        internal virtual void Kill() => destroyed = true;
    }

    public class Sprite : Object { }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) foreach (var component in components.ToList()) component.Wake();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf) component.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls methodName, public or private, on each component of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList()) component.Call(methodName, value);
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (var component in components) component.destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public string name => gameObject.name;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake");
        }

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Calls methodName once time seconds of game time have passed, unless this is destroyed.</summary>
        public void Invoke(string methodName, float time) => Engine.Schedule(time, () => { if (this) Call(methodName); });
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Transform
    {
        public Vector3 position, eulerAngles;
        public Quaternion rotation { set => eulerAngles = value.eulerAngles; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        public void SetBool(string name, bool value) => bools[name] = value;

        public static int StringToHash(string name) => name.GetHashCode();
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
    }

    /// <summary>Saved preferences, kept in memory.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class SerializeField : Attribute { }

    public class SpaceAttribute : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    /// <summary>
    /// The host's side of the engine: the scene's objects and one frame step of the loop.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(float due, Action action)> pending = new List<(float, Action)>();
        private static float clock;

        internal static void Schedule(float delay, Action action) => pending.Add((clock + delay, action));

        /// <summary>Clears the scene, the preferences and the time for a new run.</summary>
        public static void Reset()
        {
            objects.Clear();
            pending.Clear();
            PlayerPrefs.ints.Clear();
            clock = 0;
            Time.timeScale = 1;
        }

        /// <summary>
        /// Runs Start once for each live component on an active object, then Update, then each
        /// Invoke and Destroy that has come due in game time.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            var live = objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
            foreach (var component in live.Where(c => !c.started && c && c.gameObject.activeSelf))
            {
                component.started = true;
                component.Call("Start");
            }
            foreach (var component in live.Where(c => c.started && c && c.gameObject.activeSelf))
                component.Call("Update");
            foreach (var due in pending.Where(p => p.due <= clock).OrderBy(p => p.due).ToList())
            {
                pending.Remove(due);
                due.action();
            }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToList()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public enum Type { Filled }

        public Sprite sprite;
        public Type type;
        private float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>No member is called: it holds the namespace that GameController names.</summary>
    public static class SceneManager { }
}
