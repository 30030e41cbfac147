// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours, transforms, coroutines, time and logging, as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Destroys at the end of the frame, after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null) Host.destroys.Add((obj, Time.time + t));
        }

        /// <summary>
        /// Only a GameObject original is handled in this stub: a component passed in gives a null
        /// hierarchy to Host.Clone and fails, while Unity copies that component's whole object and
        /// returns the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Host.Clone(original as GameObject);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.AwakeTree(copy);
            return copy as T;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        [NonSerialized] public Transform transform;
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool asset;
        internal bool active = true;

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Host.objects.Add(this);
            foreach (var t in components)
            {
                if (t != typeof(RectTransform)) AddComponent(t);
            }
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Awake is the only message this stub sends on activation, and it sends none on
        /// deactivation; Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.AwakeTree(this);
            else Host.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (!Host.loading) Host.AwakeTree(this);
            return c;
        }

        /// <summary>
        /// A method name that no component has is skipped silently in this stub; with Unity's
        /// default options, a message with no receiver logs an error.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var c in components.ToArray()) Host.Send(c, methodName);
        }

        /// <summary>
        /// Only a plain object name is matched in this stub; Unity also accepts a path through the
        /// hierarchy, with parts separated by slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Host.objects.Find(o => o.tag == tag && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        [NonSerialized] internal bool awoken;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        [NonSerialized] internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// The routine starts even on an inactive object in this stub; Unity refuses to start it
        /// and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(c);
            Host.Step(c);
            return c;
        }

        /// <summary>Stops only the coroutine running that very enumerator.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Host.coroutines.RemoveAll(c => c.routine == routine);
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal object wait;
        internal int readyFrame;
        internal float waitUntil;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal float localAngle;
        [NonSerialized] private Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScale;
                var p = parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        internal float angle { get { return localAngle + (parentTransform == null ? 0 : parentTransform.angle); } }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                var s = parentTransform.lossyScale;
                var v = Rotated(new Vector3(s.x * localPosition.x, s.y * localPosition.y, 0), parentTransform.angle);
                var p = parentTransform.position;
                return new Vector3(p.x + v.x, p.y + v.y, p.z + localPosition.z);
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                var p = parentTransform.position;
                var s = parentTransform.lossyScale;
                var v = Rotated(new Vector3(value.x - p.x, value.y - p.y, 0), -parentTransform.angle);
                localPosition = new Vector3(v.x / s.x, v.y / s.y, value.z - p.z);
            }
        }

        public Quaternion rotation
        {
            get { return Quaternion.AboutZ(angle); }
            set { localAngle = value.zAngle - (parentTransform == null ? 0 : parentTransform.angle); }
        }

        public Vector3 right { get { return Rotated(new Vector3(1, 0, 0), angle); } }
        public Vector3 up { get { return Rotated(new Vector3(0, 1, 0), angle); } }

        /// <summary>Setting it keeps the world position and turn.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Only the world position and turn are kept in this stub; localScale stays as it
                // was, while Unity also keeps the world scale.
                var world = position;
                var turn = angle;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                    if (value.gameObject.asset) Host.MakeAsset(gameObject);
                }
                position = world;
                localAngle = turn - (value == null ? 0 : value.angle);
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only direct children are searched, by exact name, in this stub; Unity also follows a
        /// path through the hierarchy.
        /// </summary>
        public Transform Find(string name) { return children.Find(c => c.gameObject.name == name); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void Rotate(Vector3 eulers) { localAngle += eulers.z; }
        /// <summary>
        /// Only the turn about z is kept in this stub and x and y are ignored, while Unity rotates
        /// in three dimensions.
        /// </summary>
        public void Rotate(float x, float y, float z) { localAngle += z; }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(float x, float y, float z)
        {
            var v = Rotated(new Vector3(x, y, 0), angle);
            position = position + new Vector3(v.x, v.y, z);
        }

        internal static Vector3 Rotated(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static void Quit() { Host.quit = true; }
    }

    public static class Cursor
    {
        public static bool visible;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>There is no renderer: nothing is drawn.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
