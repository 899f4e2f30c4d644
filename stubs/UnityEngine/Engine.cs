// Stand-in for the Unity engine (UnityEngine): its main loop, with just what a host program needs
// (load a scene, step frames, set the pointer, finish the keyboard), and what the engine does with
// the scripts in each frame, done plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// One frame: a fixed step of 1/60 s, scaled by Time.timeScale.
        /// </summary>
        public const float step = 1f / 60;
        /// <summary>
        /// Builds the named scene's objects; an unknown name leaves the scene empty.
        /// </summary>
        public static Action<string> sceneLoader;
        internal static double now;
        internal static int frame, building;
        internal static string sceneName = "", nextScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>(), toStart = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<BoxCollider> boxes = new List<BoxCollider>();
        internal static readonly List<SpriteRenderer> renderers = new List<SpriteRenderer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Vector3 pointer;
        static bool pointerDown;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float repeat;
        }

        #region Host
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }
        public static IReadOnlyDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }

        /// <summary>
        /// Ends the current scene's objects and loads the named one: every object is built, with its
        /// fields set, before any of them wakes.
        /// </summary>
        public static void LoadScene(string name)
        {
            // Ending a scene here only marks its objects as gone: no script gets OnDisable or
            // OnDestroy, whereas Unity calls both on the scripts of a scene it unloads.
            foreach (var o in objects)
            {
                o.destroyed = true;
                foreach (var c in o.components) c.destroyed = true;
            }
            objects.Clear(); updaters.Clear(); toStart.Clear(); bodies.Clear(); colliders.Clear();
            boxes.Clear(); renderers.Clear(); coroutines.Clear(); invokes.Clear(); contacts.Clear();
            nextScene = null;
            sceneName = name;
            building++;
            sceneLoader?.Invoke(name);
            building--;
            foreach (var o in objects.ToArray())
            {
                if (o.transform.parent == null) Wake(o);
            }
        }
        /// <summary>
        /// A prefab is an asset: it stays out of the scene and wakes only as copies.
        /// </summary>
        public static void Prefab(GameObject go) { go.asset = true; }
        /// <summary>
        /// Setting the parameter calls the method on the animator's object after the delay, as a
        /// clip's event does.
        /// </summary>
        public static void AddAnimationEvent(Animator animator, string parameter, string method, float delay)
        {
            if (!animator.events.ContainsKey(parameter)) animator.events[parameter] = new List<KeyValuePair<string, float>>();
            animator.events[parameter].Add(new KeyValuePair<string, float>(method, delay));
        }
        /// <summary>
        /// The pointer, in screen points, for the frames to come.
        /// </summary>
        public static void SetPointer(float x, float y, bool down)
        {
            pointer = new Vector3(x, y, 0);
            pointerDown = down;
        }
        /// <summary>
        /// The keyboard that was opened last gets the text and is done.
        /// </summary>
        public static void Type(string text)
        {
            if (TouchScreenKeyboard.last == null) return;
            TouchScreenKeyboard.last.text = text;
            TouchScreenKeyboard.last.done = true;
        }
        /// <summary>
        /// Before the program ends: waits for the web requests still in flight.
        /// </summary>
        public static void Quit()
        {
            lock (WWW.inFlight) System.Threading.Tasks.Task.WaitAll(WWW.inFlight.ToArray());
        }
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
        }
        #endregion

        /// <summary>
        /// Each frame moves time by the same fixed step and runs physics exactly once, whereas
        /// Unity's frames vary in length and its physics runs in separate fixed steps, none or
        /// several per frame.
        /// </summary>
        public static void Frame()
        {
            frame++;
            now += step * Time.timeScale;
            Input.wasHeld = Input.held;
            Input.held = pointerDown;
            Input.mousePosition = pointer;

            foreach (var m in toStart.ToArray())
            {
                if (m.wokeAt < frame && m.enabled && m.gameObject.activeInHierarchy)
                {
                    toStart.Remove(m);
                    m.started = true;
                    Call(m, "Start");
                }
            }
            Physics2DStep(step * Time.timeScale);
            RaycastHit hit;
            if (Input.GetMouseButtonDown(0) && Physics.Raycast(new Ray { origin = pointer }, out hit)) Send(hit.collider.gameObject, "OnMouseDown", null);
            if (Input.GetMouseButtonUp(0) && Physics.Raycast(new Ray { origin = pointer }, out hit)) Send(hit.collider.gameObject, "OnMouseUp", null);
            foreach (var m in updaters.ToArray())
            {
                if (m.started && m.enabled && m.gameObject.activeInHierarchy) Call(m, "Update");
            }
            foreach (var i in invokes.ToArray())
            {
                if (i.at > now || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.at += i.repeat;
                else invokes.Remove(i);
                if (i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToArray())
            {
                if (c.stopped) coroutines.Remove(c);
                else if (c.frame < frame && (c.www != null ? c.www.isDone : now >= c.until)) Advance(c);
            }
            var cam = Camera.main;
            foreach (var r in renderers.ToArray())
            {
                bool seen = cam != null && r.enabled && r.gameObject.activeInHierarchy && cam.Sees(r.transform.position);
                // Only the change to unseen is reported: a renderer that comes into view gets no
                // OnBecameVisible here, though Unity sends it.
                if (r.visible && !seen) Send(r.gameObject, "OnBecameInvisible", null);
                r.visible = seen;
            }
            if (nextScene != null) LoadScene(nextScene);
        }

        /// <summary>
        /// Bodies that are not frozen move by their velocity under gravity; their circle colliders are
        /// tested against every other enabled collider, and a new contact is sent to both objects.
        /// </summary>
        static void Physics2DStep(float dt)
        {
            if (dt == 0) return;
            // Unlike Unity's 2D physics, only circle colliders on moving bodies are tested,
            // overlapping bodies are not pushed apart, and only an entering contact is reported,
            // never a stay or exit message.
            var moving = bodies.FindAll(b => b.constraints != RigidbodyConstraints2D.FreezeAll && b.gameObject.activeInHierarchy);
            foreach (var b in moving)
            {
                b.velocity = new Vector2(b.velocity.x, b.velocity.y - 9.81f * b.gravityScale * dt);
                b.transform.position += (Vector3)b.velocity * dt;
            }
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            foreach (var b in moving)
            {
                var c = b.GetComponent<CircleCollider2D>();
                if (c == null || !c.enabled) continue;
                foreach (var o in colliders)
                {
                    if (o.gameObject == b.gameObject || !o.enabled || !(o is CircleCollider2D oc) || !o.gameObject.activeInHierarchy) continue;
                    if (Vector2.Distance(c.transform.position, o.transform.position) >= c.transform.Radius(c.radius) + o.transform.Radius(oc.radius)) continue;
                    var key = RuntimeHelpers.GetHashCode(c) < RuntimeHelpers.GetHashCode(o) ? ((Collider2D)c, o) : (o, c);
                    if (touching.Add(key) && !contacts.Contains(key)) entered.Add((c, o));
                }
            }
            contacts = touching;
            foreach (var (a, o) in entered)
            {
                if (a.isTrigger || o.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", o);
                    Send(o.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = o });
                    Send(o.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }

        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour m: if (Method(m.GetType(), "Update") != null) updaters.Add(m); break;
                case Rigidbody2D b: bodies.Add(b); break;
                case Collider2D c2: colliders.Add(c2); break;
                case BoxCollider box: boxes.Add(box); break;
                case SpriteRenderer r: renderers.Add(r); break;
                case Camera cam: if (Camera.current == null) Camera.current = cam; break;
            }
        }

        /// <summary>
        /// Awake, once, for each script of the object and its children that is active in the
        /// hierarchy; Start follows at a later frame.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (building > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour m && !m.awoken)
                {
                    m.awoken = true;
                    m.wokeAt = frame;
                    toStart.Add(m);
                    Call(m, "Awake");
                }
            }
            foreach (var t in go.transform.children.ToArray()) Wake(t.gameObject);
        }

        internal static void StopInactive()
        {
            foreach (var c in coroutines)
            {
                if (!c.owner.gameObject.activeInHierarchy) c.stopped = true;
            }
        }

        internal static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); more = false; }
            if (!more || c.stopped)
            {
                coroutines.Remove(c);
                return;
            }
            object wait = c.routine.Current;
            c.frame = frame;
            c.www = wait as WWW;
            // Anything yielded other than a web request or WaitForSeconds, a Coroutine or another
            // IEnumerator included, resumes the routine next frame, whereas Unity waits for a
            // yielded coroutine to finish.
            c.until = now + (wait is WaitForSeconds w ? w.seconds : 0);
        }

        #region Messages
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name) { found = m; break; }
                }
            }
            return methods[(type, name)] = found;
        }

        internal static void Call(MonoBehaviour m, string name, object arg = null)
        {
            var method = Method(m.GetType(), name);
            if (method == null) return;
            try { method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        /// <summary>
        /// Calls the method by name on each script of an active object, private ones included.
        /// </summary>
        internal static void Send(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour m) Call(m, name, arg);
            }
        }
        #endregion

        #region Instantiate
        /// <summary>
        /// Copies the whole hierarchy: each component is a new instance with its public and
        /// [SerializeField] fields copied, and references inside the hierarchy point at the copies.
        /// The copy wakes at once when active.
        /// </summary>
        internal static GameObject Copy(GameObject original, Action<GameObject> place)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            building++;
            var root = CopyTree(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            place?.Invoke(root);
            building--;
            Wake(root);
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            Transform s = src.transform, t = go.transform;
            map[src] = go;
            map[s] = t;
            t.localPosition = s.localPosition;
            t.localScale = s.localScale;
            t.localAngle = s.localAngle;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var d = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var child in s.children) CopyTree(child.gameObject, t, map, pairs);
            return go;
        }

        // The engine's own components keep all their state; scripts and their [Serializable]
        // classes keep their public and [SerializeField] fields.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Namespace == "UnityEngine" || t.Namespace == "TMPro";
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    f.SetValue(dst, Clone(f.GetValue(src), map));
                }
            }
        }

        static object Clone(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Clone(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(Clone(e, map));
                    return list;
            }
            Type type = v.GetType();
            // Other class instances are shared between original and copy, whereas Unity
            // deep-copies serializable classes and leaves fields it can't serialize as the new
            // instance's initializers set them.
            if (!type.IsClass || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly != typeof(Engine).Assembly) return v;
            var n = Activator.CreateInstance(type);
            CopyFields(v, n, map);
            return n;
        }
        #endregion
    }
}
