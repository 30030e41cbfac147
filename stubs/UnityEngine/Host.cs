// Stand-in for the game engine's player loop and scene loading (UnityEngine, .SceneManagement).
// Host holds the frame step and the scene registry, which only the host (the example and the tests)
// calls; the rest is what the engine does each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The load happens at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
    }
}

namespace UnityEngine
{
    /// <summary>The host's part of the engine: the scene registry and the frame step.</summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();
        internal static bool loading;
        internal static string activeScene;
        private static string pending;
        private static int frame;
        private static float fixedTime;
        private static double clock;

        /// <summary>Set by Application.Quit: the host loop ends.</summary>
        public static bool quit { get; set; }

        /// <summary>Registers the builder of a scene, which makes its objects.</summary>
        public static void AddScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Makes the object a prefab: an asset outside every scene.</summary>
        public static GameObject Prefab(GameObject go)
        {
            MakeAsset(go);
            return go;
        }

        /// <summary>Clicks the active button of that name, when it can be clicked.</summary>
        public static bool Click(string name)
        {
            var b = objects.Find(o => o.name == name && o.activeInHierarchy && o.GetComponent<UI.Button>() != null);
            if (b == null || !b.GetComponent<UI.Button>().Clickable()) return false;
            b.GetComponent<UI.Button>().onClick.Invoke();
            return true;
        }

        /// <summary>The active objects of the scene, in the order they were made.</summary>
        public static List<GameObject> Objects() { return objects.FindAll(o => o.activeInHierarchy); }

        internal static void RequestLoad(string name)
        {
            if (scenes.ContainsKey(name)) pending = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        /// <summary>One frame of 1/60 s of game time, times Time.timeScale.</summary>
        public static void Frame()
        {
            frame++;
            if (pending != null) Load();
            float dt = FrameTime * Time.timeScale;
            clock += dt;
            Time.time = (float)clock;
            Time.deltaTime = dt;
            foreach (var b in Behaviours())
            {
                if (!b.started && b.awoken && b.enabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            fixedTime += dt;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                PhysicsStep();
            }
            Time.deltaTime = dt;
            // Only Update follows the fixed steps in this stub; Unity also sends LateUpdate later
            // in the frame, which this stub never sends.
            SendAll("Update");
            foreach (var c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                bool ready = frame >= c.readyFrame && (!(c.wait is Coroutine w) || w.done)
                    && (!(c.wait is WaitForSeconds) || Time.time >= c.waitUntil - 1e-5f);
                if (ready) Step(c);
            }
            foreach (var i in invokes.ToArray())
            {
                if (Time.time < i.due - 1e-5f) continue;
                invokes.Remove(i);
                if (i.owner != null) Send(i.owner, i.method);
            }
            foreach (var go in Objects())
            {
                var r = go.GetComponent<Renderer>();
                if (r == null) continue;
                bool visible = r.isVisible;
                // Only the change from visible to invisible sends a message in this stub; Unity
                // also sends OnBecameVisible when a renderer comes into view.
                if (r.wasVisible && !visible) go.SendMessage("OnBecameInvisible");
                r.wasVisible = visible;
            }
            foreach (var d in destroys.ToArray())
            {
                if (Time.time < d.due - 1e-5f) continue;
                destroys.Remove(d);
                if (d.obj is GameObject g) DestroyTree(g);
                else if (d.obj is Component c && c != null) DestroyComponent(c);
            }
        }

        private static void Load()
        {
            var build = scenes[pending];
            activeScene = pending;
            pending = null;
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent == null) DestroyTree(go);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            contacts.Clear();
            fixedTime = 0;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var go in objects.ToArray()) AwakeOwn(go);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (loading || go.asset || !go.activeInHierarchy) return;
            AwakeOwn(go);
            foreach (var child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        private static void AwakeOwn(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (c.awoken) continue;
                c.awoken = true;
                Send(c, "Awake");
            }
        }

        internal static void MakeAsset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (var child in go.transform.children) MakeAsset(child.gameObject);
        }

        /// <summary>Copies a hierarchy; fields that point inside it point at the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var root = CloneTree(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every instance field not marked NonSerialized is copied in this stub,
                        // private ones included, and references to anything other than engine
                        // objects are shared with the original; Unity copies only serialized
                        // fields and gives the copy its own lists and arrays.
                        if (f.IsNotSerialized) continue;
                        var v = f.GetValue(from);
                        if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                        f.SetValue(to, v);
                    }
                }
            }
            return root;
        }

        private static GameObject CloneTree(GameObject o, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var c = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = o.activeSelf };
            map[o] = c;
            map[o.transform] = c.transform;
            c.transform.parent = parent;
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localScale = o.transform.localScale;
            c.transform.localAngle = o.transform.localAngle;
            foreach (var comp in o.components)
            {
                if (comp is Transform) continue;
                var n = (Component)Activator.CreateInstance(comp.GetType());
                n.gameObject = c;
                c.components.Add(n);
                map[comp] = n;
                pairs.Add((comp, n));
            }
            foreach (var child in o.transform.children) CloneTree(child.gameObject, c.transform, map, pairs);
            return c;
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            objects.Remove(go);
            coroutines.RemoveAll(c => c.owner.gameObject == go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        private static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in Objects())
            {
                foreach (var c in go.components) if (c is Behaviour b) list.Add(b);
            }
            return list;
        }

        private static void SendAll(string method)
        {
            foreach (var b in Behaviours())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, method);
            }
        }

        /// <summary>Calls a message method by name, private ones included; an IEnumerator one runs as a coroutine.</summary>
        internal static void Send(Component c, string method, params object[] args)
        {
            var key = (c.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == method && x.GetParameters().Length == args.Length);
                }
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                var result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.readyFrame = frame + 1;
            if (c.wait is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
        }

        internal static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in Objects())
            {
                foreach (var c in go.components) if (c is Collider2D col && col.enabled) list.Add(col);
            }
            return list;
        }

        /// <summary>
        /// Both colliders are tested as axis-aligned boxes built from Bounds in this stub; Unity's
        /// 2D physics tests each collider's real shape.
        /// </summary>
        private static bool Overlap(Collider2D a, Collider2D b, out Vector2 depth, out Vector2 away)
        {
            a.Bounds(out var ca, out var ha);
            b.Bounds(out var cb, out var hb);
            depth = new Vector2(ha.x + hb.x - Mathf.Abs(ca.x - cb.x), ha.y + hb.y - Mathf.Abs(ca.y - cb.y));
            away = new Vector2(ca.x >= cb.x ? 1 : -1, ca.y >= cb.y ? 1 : -1);
            return depth.x > 1e-4f && depth.y > 1e-4f;
        }

        /// <summary>Moves the bodies, holds them out of solid ground, then sends contact messages.</summary>
        private static void PhysicsStep()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = Colliders();
            var bodies = colliders.ConvertAll(c => c.attachedRigidbody);
            foreach (var go in Objects())
            {
                var rb = go.GetComponent<Rigidbody2D>();
                if (rb == null || !rb.simulated) continue;
                var pull = rb.isKinematic ? Vector2.zero : Physics2D.gravity * rb.gravityScale;
                // Forces are added to a kinematic body's velocity too in this stub; in Unity, a
                // kinematic body ignores forces.
                rb.velocity = rb.velocity + (rb.force / rb.mass + pull) * dt;
                rb.force = Vector2.zero;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity.y = 0;
                go.transform.position = go.transform.position + (Vector3)(rb.velocity * dt);
                if (rb.isKinematic) continue;
                for (int i = 0; i < colliders.Count; i++)
                {
                    var own = colliders[i];
                    if (own.isTrigger || bodies[i] != rb) continue;
                    for (int j = 0; j < colliders.Count; j++)
                    {
                        var solid = colliders[j];
                        var other = bodies[j];
                        // Only colliders with no body, or with a kinematic one, push a dynamic
                        // body back, so two dynamic bodies pass through each other in this stub;
                        // Unity separates them.
                        if (solid.isTrigger || other == rb || (other != null && !other.isKinematic)) continue;
                        if (!Overlap(own, solid, out var depth, out var away)) continue;
                        if (depth.x < depth.y)
                        {
                            go.transform.position = go.transform.position + new Vector3(depth.x * away.x, 0, 0);
                            if (rb.velocity.x * away.x < 0) rb.velocity.x = 0;
                        }
                        else
                        {
                            go.transform.position = go.transform.position + new Vector3(0, depth.y * away.y, 0);
                            if (rb.velocity.y * away.y < 0) rb.velocity.y = 0;
                        }
                    }
                }
            }
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || ra == rb || (ra != null && !ra.simulated) || (rb != null && !rb.simulated)) continue;
                    if (Overlap(a, b, out _, out _)) now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            }
            foreach (var p in contacts)
            {
                if (!now.TryGetValue(p.Key, out var trigger) || trigger != p.Value) Contact(p.Key.Item1, p.Key.Item2, p.Value, "Exit");
            }
            foreach (var p in now)
            {
                bool stay = contacts.TryGetValue(p.Key, out var trigger) && trigger == p.Value;
                Contact(p.Key.Item1, p.Key.Item2, p.Value, stay ? "Stay" : "Enter");
            }
            contacts = now;
        }

        private static void Contact(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            Notify(a, b, trigger, phase);
            Notify(b, a, trigger, phase);
        }

        /// <summary>Sends to the collider's object, and to its body's object when that is another.</summary>
        private static void Notify(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            object arg = other;
            if (!trigger)
            {
                var body = other.attachedRigidbody;
                arg = new Collision2D { collider = other, gameObject = body != null ? body.gameObject : other.gameObject };
            }
            string method = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            var targets = new List<GameObject> { self.gameObject };
            var own = self.attachedRigidbody;
            if (own != null && own.gameObject != self.gameObject) targets.Add(own.gameObject);
            foreach (var go in targets)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray()) Send(c, method, arg);
            }
        }
    }
}
