// Stand-in for the Unity engine: the player loop (scene load, frames, messages, coroutines, cloning,
// 2D bodies and trigger contacts), Time and Input. PlayerLoop is the driver the start uses; it is not a Unity API.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly ConcurrentQueue<string[]> nativeMessages = new ConcurrentQueue<string[]>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static bool loaded;
        static string _dataPath = Path.Combine(AppContext.BaseDirectory, "data");

        public static float frameStep = 1f / 60f;
        // Exceptions thrown by scripts; each is printed to standard error and the frame goes on, as in Unity.
        public static readonly List<Exception> exceptions = new List<Exception>();

        // The device data folder; PlayerPrefs.txt lies in it.
        public static string dataPath
        {
            get { return _dataPath; }
            set { _dataPath = value; PlayerPrefs.Unload(); }
        }

        public static bool quit { get; internal set; }

        // Every live (not destroyed) GameObject, in creation order.
        public static IEnumerable<GameObject> objects { get { return live.ToArray(); } }

        // Unity's UnitySendMessage: delivered at the next frame to every script on the active object of that name.
        public static void SendMessage(string objectName, string method, string arg)
        {
            nativeMessages.Enqueue(new string[] { objectName, method, arg });
        }

        // Awake on every active script of the objects created so far, then OnEnable, in creation order.
        public static void LoadScene()
        {
            loaded = true;
            foreach (GameObject go in live.ToArray())
                foreach (MonoBehaviour b in Scripts(go))
                    if (!b.awoken && go.activeInHierarchy && !b.destroyed)
                    {
                        b.awoken = true;
                        Send(b, "Awake", null);
                    }
            foreach (GameObject go in live.ToArray())
                foreach (MonoBehaviour b in Scripts(go))
                    Refresh(b);
        }

        public static void Frame()
        {
            // Every frame advances by the fixed frameStep, however long it really took, unlike
            // Unity, where deltaTime is the measured time of the last frame.
            Time.Advance(frameStep);
            Input.NextFrame();

            for (int n = nativeMessages.Count; n > 0; n--)
            {
                string[] m;
                if (!nativeMessages.TryDequeue(out m)) break;
                GameObject target = GameObject.Find(m[0]);
                if (target == null) Console.Error.WriteLine("SendMessage: no active object named " + m[0]);
                else SendToAll(target, m[1], m[2]);
            }

            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in live.ToArray()) scripts.AddRange(Scripts(go));
            foreach (MonoBehaviour b in scripts) StartIfNeeded(b);
            foreach (MonoBehaviour b in scripts)
                if (b.live) { StartIfNeeded(b); Send(b, "Update", null); }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Running(co.owner)) co.done = true;
                else if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (GameObject go in live.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Animator && ((Animator)c).enabled && go.activeInHierarchy) ((Animator)c).Step(Time.deltaTime);

            foreach (MonoBehaviour b in scripts)
                if (b.live) { StartIfNeeded(b); Send(b, "LateUpdate", null); }

            // Bodies move once a frame, after LateUpdate, by deltaTime; Unity steps 2D physics in
            // fixedDeltaTime steps before Update, sends FixedUpdate, which is never sent here, and
            // may step several times or not at all in one frame.
            foreach (GameObject go in live.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Rigidbody2D && go.activeInHierarchy) ((Rigidbody2D)c).Step(Time.deltaTime);

            Contacts();

            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        static void StartIfNeeded(MonoBehaviour b)
        {
            if (b.live && !b.started)
            {
                b.started = true;
                Send(b, "Start", null);
            }
        }

        static List<MonoBehaviour> Scripts(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in go.components)
                if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > 0))
                        found = m;
            methodCache[key] = found;
            return found;
        }

        // Calls the named method (private or inherited too) with no argument or with arg; false when there is none.
        internal static bool Send(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return true;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static void SendToAll(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (MonoBehaviour b in Scripts(go))
                if (!b.destroyed) received |= Send(b, name, arg);
            if (!received) Console.Error.WriteLine("SendMessage " + name + " has no receiver on " + go.name);
        }

        // ---- activation ----

        internal static void ActiveChanged(GameObject go)
        {
            if (loaded) Walk(go, go.activeInHierarchy);
        }

        static void Walk(GameObject go, bool active)
        {
            if (active)
                foreach (Component c in go.components)
                    if (c is Animator) ((Animator)c).Rebind();
            foreach (MonoBehaviour b in Scripts(go))
            {
                if (go.activeInHierarchy != active) return;
                Refresh(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject._activeSelf && go.activeInHierarchy == active) Walk(child.gameObject, active);
        }

        // Brings a script in line with its object's state: Awake once active, OnEnable/OnDisable as it goes live or not.
        internal static void Refresh(MonoBehaviour b)
        {
            if (!loaded || b.destroyed || b.gameObject == null) return;
            GameObject go = b.gameObject;
            if (go.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake", null);
            }
            bool want = b.enabled && b.awoken && go.activeInHierarchy && !b.destroyed;
            if (want && !b.live)
            {
                b.live = true;
                Send(b, "OnEnable", null);
            }
            else if (!want && b.live)
            {
                b.live = false;
                Send(b, "OnDisable", null);
            }
            if (!go.activeInHierarchy) StopCoroutines(b);
        }

        // ---- destroy ----

        internal static void Destroy(Object o)
        {
            if (o != null && !destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o == null) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                // Destroying a Transform removes its whole object here, unlike Unity, which
                // refuses to destroy a Transform and logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Kill(c);
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
            KillTree(go);
        }

        static void KillTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) KillTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) Kill(c);
            go.destroyed = true;
            live.Remove(go);
        }

        static void Kill(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.live) { b.live = false; Send(b, "OnDisable", null); }
                if (b.awoken) Send(b, "OnDestroy", null);
                StopCoroutines(b);
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!Running(owner))
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object is inactive");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner) co.done = true;
        }

        static bool Running(MonoBehaviour owner)
        {
            return !owner.destroyed && owner.gameObject != null && owner.gameObject.activeInHierarchy;
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitFor is WWW) return ((WWW)co.waitFor).isDone;
            if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
            // Any other yielded value, null or a WaitForSeconds alike, resumes on the next frame;
            // Unity waits out a WaitForSeconds in scaled time and resumes a WaitForEndOfFrame
            // later in the same frame.
            return Time.frameCount > co.yieldedFrame;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested.
        static void Step(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator e = co.stack.Peek();
                    if (!e.MoveNext()) { co.stack.Pop(); continue; }
                    object y = e.Current;
                    if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                    co.waitFor = y;
                    co.yieldedFrame = Time.frameCount;
                    return;
                }
            }
            catch (Exception e) { Report(e); }
            co.done = true;
        }

        // ---- cloning ----

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            root.transform.position = position;
            root.transform.rotation = rotation;
            if (loaded && root.activeInHierarchy) Walk(root, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            go.layer = src.layer;
            go.tag = src.tag;
            go._activeSelf = src._activeSelf;
            map[src] = go;
            foreach (Component c in src.components)
                map[c] = go.NewComponent(c.GetType());
            foreach (Transform child in src.transform.children)
            {
                GameObject copy = CloneTree(child.gameObject, map);
                copy.transform._parent = go.transform;
                go.transform.children.Add(copy.transform);
            }
            return go;
        }

        // Unity's serialization: engine fields, and a script's public or [SerializeField] fields; others keep their initial value.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            object mapped;
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
                return a;
            }
            if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            // Other objects, instances of [Serializable] classes among them, are shared between
            // original and clone, whereas Unity's serialization gives the clone its own copy.
            return v;
        }

        // ---- trigger contacts ----

        static void Contacts()
        {
            List<BoxCollider2D> cols = new List<BoxCollider2D>();
            List<Rect> boxes = new List<Rect>();
            foreach (GameObject go in live)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    // Only BoxCollider2D takes part, and its box ignores any offset and rotation;
                    // Unity tests every kind of 2D collider with its offset and rotation.
                    BoxCollider2D box = c as BoxCollider2D;
                    if (box == null || !box.enabled) continue;
                    Vector3 s = go.transform.lossyScale, p = go.transform.position;
                    float w = box.size.x * Mathf.Abs(s.x), h = box.size.y * Mathf.Abs(s.y);
                    cols.Add(box);
                    boxes.Add(new Rect(p.x - w / 2, p.y - h / 2, w, h));
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // No Rigidbody2D is needed here, whereas Unity sends trigger messages only
                    // when at least one of the two colliders has an attached Rigidbody2D.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Physics2D.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    Rect ra = boxes[i], rb = boxes[j];
                    if (ra.xMax <= rb.x || rb.xMax <= ra.x || ra.yMax <= rb.y || rb.yMax <= ra.y) continue;
                    (Collider2D, Collider2D) pair = a.id < b.id ? (a, b) : (b, a);
                    now.Add(pair);
                    if (!touching.Contains(pair)) enters.Add(pair);
                }
            touching = now;
            // Only newly touching pairs get a message: Unity also sends OnTriggerStay2D while they
            // overlap and OnTriggerExit2D when they part, and neither is ever sent here.
            foreach ((Collider2D a, Collider2D b) in enters)
            {
                Deliver(a, b);
                Deliver(b, a);
            }
        }

        static void Deliver(Collider2D to, Collider2D other)
        {
            foreach (MonoBehaviour s in Scripts(to.gameObject))
                if (to.gameObject.activeInHierarchy && s.awoken && !s.destroyed) Send(s, "OnTriggerEnter2D", other);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }

    // Fed by the driver one frame at a time: what is fed shows in the next frame only.
    public static class Input
    {
        static readonly object gate = new object();
        static List<Touch> pending = new List<Touch>(), current = new List<Touch>();
        static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

        public static int touchCount { get { return current.Count; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && current.Count > 0; }
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        // A touch that begins in the next frame (also mouse button 0 down there).
        public static void FeedTouch(Vector2 screenPosition)
        {
            lock (gate) pending.Add(new Touch { fingerId = pending.Count, position = screenPosition, phase = TouchPhase.Began });
        }

        // GetKeyDown(key) is true in the next frame only (Escape is Android's back key).
        public static void FeedKey(KeyCode key)
        {
            lock (gate) pendingKeys.Add(key);
        }

        internal static void NextFrame()
        {
            lock (gate)
            {
                current = pending;
                pending = new List<Touch>();
                keys = pendingKeys;
                pendingKeys = new HashSet<KeyCode>();
            }
            if (current.Count > 0) mousePosition = current[current.Count - 1].position;
        }
    }
}
