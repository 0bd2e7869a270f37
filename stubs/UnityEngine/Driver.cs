// Stand-in for Unity's player loop: the object registry, the lifecycle calls, frames, and the commands the Player and tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Driver
    {
        /// <summary>
        /// Game time moves by exactly this much on each Frame, where Unity's frame length varies
        /// with the device.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        public static event Action OnFrame;
        public static event Action OnReset;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        internal sealed class Life
        {
            public MethodInfo awake, onEnable, start, update, lateUpdate, onDisable, onDestroy, onApplicationQuit;
        }

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public float due;
            public float rate;
            public bool cancelled;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Life> lives = new Dictionary<Type, Life>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int buildingAsset;
        static bool inFrame;
        static bool anyDestroyed;

        // ---- commands ----

        public static void Reset()
        {
            if (inFrame) throw new InvalidOperationException("Driver.Reset inside a frame");
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            components.Clear();
            behaviours.Clear();
            updaters.Clear();
            lateUpdaters.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            buildingAsset = 0;
            anyDestroyed = false;
            QuitRequested = false;
            Time.Reset();
            Input.Clear();
            // Seeded with 0 on every Reset, so random draws repeat from run to run, where Unity
            // starts from a different seed each run.
            Random.InitState(0);
            Resources.ClearCache();
            AndroidJavaObject.Calls.Clear();
            Application.ResetState();
            PlayerPrefs.Reload();
            OnReset?.Invoke();
            Exceptions.Clear();
        }

        public static void Frame()
        {
            if (inFrame) throw new InvalidOperationException("Driver.Frame inside a frame");
            inFrame = true;
            try
            {
                Time.Advance(FrameTime);
                // Each frame runs pending Starts, then Update, coroutines waiting a frame or
                // seconds, Invokes, LateUpdate, the OnFrame hook, end-of-frame coroutines and due
                // destroys. Unlike Unity, there is no FixedUpdate, physics or rendering step.
                RunStarts();
                foreach (MonoBehaviour mb in updaters.ToArray())
                {
                    if (mb.live && mb.started && !mb.destroyed) Call(mb, mb.life.update);
                }
                RunCoroutines(false);
                RunInvokes();
                foreach (MonoBehaviour mb in lateUpdaters.ToArray())
                {
                    if (mb.live && mb.started && !mb.destroyed) Call(mb, mb.life.lateUpdate);
                }
                try
                {
                    OnFrame?.Invoke();
                }
                catch (Exception e)
                {
                    Report(e);
                }
                RunCoroutines(true);
                RunDestroys();
            }
            finally
            {
                Input.EndFrame();
                inFrame = false;
            }
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Tap(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Input.SetTap(new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0f));
                Frame();
            }
        }

        public static string Key(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name, true, out key) || int.TryParse(name, out _)) return "unknown key: " + name;
            Input.PressKey(key);
            Frame();
            return null;
        }

        public static string Click(string path)
        {
            return Hold(path, 0f);
        }

        // A press on the item at path, held for the given seconds of game time (0: a click in one frame)
        public static string Hold(string path, float seconds)
        {
            GameObject go = Find(path);
            if (go == null) return "no object at path: " + path;
            if (!go.activeInHierarchy) return "object not active: " + path;
            tk2dUIItem item = go.GetComponent<tk2dUIItem>();
            UI.Button button = go.GetComponent<UI.Button>();
            if (item == null && button == null) return "no tk2dUIItem at path: " + path;
            if (item != null && !item.enabled)
            {
                // A disabled item takes no touch (tk2d): the frame still runs
                Frame();
                return "item not enabled: " + path;
            }
            try
            {
                if (item != null)
                {
                    item.SimulateDown();
                    Wait(seconds);
                    item.SimulateUp();
                }
                else if (button.interactable) button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Report(e);
            }
            Frame();
            return null;
        }

        public static List<string> Screen()
        {
            List<string> lines = new List<string>();
            foreach (GameObject root in roots.ToArray()) ScreenLines(root, lines);
            return lines;
        }

        static void ScreenLines(GameObject go, List<string> lines)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                string text = null;
                if (c is tk2dTextMesh tm) text = tm.text;
                else if (c is UI.Text t && t.enabled) text = t.text;
                if (!c.destroyed && !string.IsNullOrEmpty(text)) lines.Add(PathOf(go) + ": " + text);
            }
            foreach (Transform child in go.transform.children.ToArray()) ScreenLines(child.m_GameObject, lines);
        }

        /// <summary>
        /// Only OnApplicationQuit runs, on awake behaviours of active objects, and prefs are saved.
        /// A Unity player follows quitting with OnDisable and OnDestroy on every object, but here
        /// Quit returns with every object still live.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && mb.m_GameObject.activeInHierarchy) Call(mb, mb.life.onApplicationQuit);
            }
            PlayerPrefs.Save();
        }

        // Names from the root joined by '/'; NAME#N is the Nth (from 0) of the children of that name
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            return FindPath(roots.ToArray(), parts, 0);
        }

        static GameObject FindPath(IEnumerable<GameObject> candidates, string[] parts, int index)
        {
            string name = parts[index];
            int hash = name.LastIndexOf('#');
            int nth = -1;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
            else nth = -1;
            int seen = 0;
            foreach (GameObject go in candidates)
            {
                if (go.destroyed || go.name != name || (nth >= 0 && seen++ != nth)) continue;
                if (index == parts.Length - 1) return go;
                GameObject found = FindPath(go.transform.children.ConvertAll(child => child.m_GameObject), parts, index + 1);
                if (found != null) return found;
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            StringBuilder sb = new StringBuilder(go.name);
            for (Transform t = go.transform.m_Parent; t != null; t = t.m_Parent) sb.Insert(0, t.name + "/");
            return sb.ToString();
        }

        // ---- registry ----

        internal static void RegisterGameObject(GameObject go)
        {
            go.isAsset = buildingAsset > 0;
            if (!go.isAsset) roots.Add(go);
        }

        internal static int IndexOf<T>(List<T> list, T item) where T : class
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], item)) return i;
            }
            return -1;
        }

        internal static void RemoveFrom<T>(List<T> list, T item) where T : class
        {
            int i = IndexOf(list, item);
            if (i >= 0) list.RemoveAt(i);
        }

        internal static int RootIndex(GameObject go) { return IndexOf(roots, go); }

        internal static void Reparent(Transform t, Transform parent)
        {
            GameObject go = t.m_GameObject;
            if ((object)t.m_Parent != null) RemoveFrom(t.m_Parent.children, t);
            else RemoveFrom(roots, go);
            t.m_Parent = parent;
            if ((object)parent != null) parent.children.Add(t);
            else if (!go.isAsset) roots.Add(go);
        }

        internal static Component CreateComponent(GameObject go, Type type, bool fill)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type that can be added");
                return null;
            }
            if (type == typeof(Transform) && (object)go.transform != null) return go.transform;
            if (fill)
            {
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    {
                        if (t != null && go.GetComponent(t) == null) CreateComponent(go, t, true);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.components.Add(c);
            if (!go.isAsset) Register(c);
            if (fill) Placeholders.Fill(c);
            if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Activate(mb);
            return c;
        }

        static void Register(Component c)
        {
            components.Add(c);
            if (!(c is MonoBehaviour mb)) return;
            Life life = LifeOf(mb.GetType());
            mb.life = life;
            behaviours.Add(mb);
            if (life.update != null) updaters.Add(mb);
            if (life.lateUpdate != null) lateUpdaters.Add(mb);
        }

        internal static void Adopt(GameObject go)
        {
            go.isAsset = false;
            foreach (Component c in go.components) Register(c);
            foreach (Transform child in go.transform.children) Adopt(child.m_GameObject);
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive, bool firstOnly)
        {
            if (type == typeof(GameObject))
            {
                List<GameObject> all = new List<GameObject>();
                foreach (GameObject root in roots.ToArray()) AllObjects(root, includeInactive, all);
                foreach (GameObject go in all) yield return go;
                yield break;
            }
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || c.m_GameObject.activeInHierarchy)) yield return c;
            }
        }

        static void AllObjects(GameObject go, bool includeInactive, List<GameObject> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.Add(go);
            foreach (Transform child in go.transform.children) AllObjects(child.m_GameObject, includeInactive, list);
        }

        internal static GameObject FindActive(string name)
        {
            if (name.Contains("/"))
            {
                GameObject go = Find(name);
                return go != null && go.activeInHierarchy ? go : null;
            }
            foreach (Object o in FindAll(typeof(GameObject), false, true))
            {
                if (o.name == name) return (GameObject)o;
            }
            return null;
        }

        // ---- lifecycle ----

        static Life LifeOf(Type type)
        {
            Life life;
            if (!lives.TryGetValue(type, out life))
            {
                // Only these eight messages are ever called. FixedUpdate, OnApplicationPause,
                // collision and trigger messages and the rest, which Unity would send, never run.
                life = new Life
                {
                    awake = FindMethod(type, "Awake"),
                    onEnable = FindMethod(type, "OnEnable"),
                    start = FindMethod(type, "Start"),
                    update = FindMethod(type, "Update"),
                    lateUpdate = FindMethod(type, "LateUpdate"),
                    onDisable = FindMethod(type, "OnDisable"),
                    onDestroy = FindMethod(type, "OnDestroy"),
                    onApplicationQuit = FindMethod(type, "OnApplicationQuit"),
                };
                lives[type] = life;
            }
            return life;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            }
            methods[(type, name)] = m;
            return m;
        }

        static object Call(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void Activate(MonoBehaviour mb)
        {
            Life life = mb.life;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, life.awake);
            }
            if (mb.m_Enabled && !mb.live && !mb.destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.live = true;
                if (!mb.started) startQueue.Add(mb);
                Call(mb, life.onEnable);
            }
        }

        static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.live)
            {
                mb.live = false;
                Call(mb, mb.life.onDisable);
            }
            if (stopCoroutines) StopCoroutines(mb, null, null);
        }

        internal static void ActivityChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was != now) Propagate(go, now);
        }

        static void Propagate(GameObject go, bool now)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy != now) return;
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (now) Activate(mb);
                    else Deactivate(mb, true);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.m_GameObject.active) Propagate(child.m_GameObject, now);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy || mb.life == null) return;
            if (mb.m_Enabled) Activate(mb);
            else Deactivate(mb, false);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.started || !mb.live || mb.destroyed) continue;
                    mb.started = true;
                    if (Call(mb, mb.life.start) is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.NegativeInfinity));
        }

        static void RunDestroys()
        {
            while (true)
            {
                List<Object> due = new List<Object>();
                for (int i = pendingDestroy.Count - 1; i >= 0; i--)
                {
                    if (pendingDestroy[i].Value <= Time.time + 0.0001f)
                    {
                        due.Insert(0, pendingDestroy[i].Key);
                        pendingDestroy.RemoveAt(i);
                    }
                }
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
            if (!anyDestroyed) return;
            anyDestroyed = false;
            components.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(c => c.destroyed);
            updaters.RemoveAll(c => c.destroyed);
            lateUpdaters.RemoveAll(c => c.destroyed);
            startQueue.RemoveAll(c => c.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            anyDestroyed = true;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                AllObjects(go, true, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb) Deactivate(mb, true);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                }
                foreach (GameObject g in tree) g.destroyed = true;
                Transform t = go.transform;
                if ((object)t.m_Parent != null) RemoveFrom(t.m_Parent.children, t);
                else RemoveFrom(roots, go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Deactivate(mb, true);
                DestroyComponent(c);
                RemoveFrom(c.m_GameObject.components, c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                CancelInvoke(mb, null);
                StopCoroutines(mb, null, null);
                if (mb.awoken && mb.life != null) Call(mb, mb.life.onDestroy);
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            for (int guard = 0; !co.done; guard++)
            {
                co.atEndOfFrame = false;
                co.waitingFor = null;
                co.resumeTime = float.NegativeInfinity;
                co.resumeFrame = Time.frameCount + 1;
                if (guard > 100000) return;
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other)
                {
                    if (other.done) continue;
                    co.waitingFor = other;
                }
                else if (y is WaitForSeconds wait)
                {
                    co.resumeTime = Time.time + wait.seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.atEndOfFrame = true;
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine waiting in coroutines.ToArray())
            {
                if (waiting.waitingFor == co && !waiting.done && inFrame) Step(waiting);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed)
                {
                    co.done = true;
                    continue;
                }
                if (co.atEndOfFrame != endOfFrame) continue;
                bool ready = endOfFrame || (Time.frameCount >= co.resumeFrame
                    && (co.waitingFor == null || co.waitingFor.done)
                    && Time.time >= co.resumeTime - 0.0001f);
                if (ready) Step(co);
            }
            if (endOfFrame) coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine)
        {
            foreach (Coroutine co in coroutines)
            {
                if (!ReferenceEquals(co.owner, owner)) continue;
                if ((routine == null && coroutine == null) || (routine != null && co.routine == routine) || co == coroutine) co.done = true;
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            MethodInfo m = FindMethod(owner.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = owner, name = name, method = m, due = Time.time + Math.Max(0f, time), rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (Invocation inv in invokes)
            {
                if (ReferenceEquals(inv.owner, owner) && (name == null || inv.name == name)) inv.cancelled = true;
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (Invocation inv in invokes)
            {
                if (!inv.cancelled && ReferenceEquals(inv.owner, owner) && (name == null || inv.name == name)) return true;
            }
            return false;
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                for (int n = 0; n < 1000 && !inv.cancelled; n++)
                {
                    if (inv.owner.destroyed) inv.cancelled = true;
                    if (inv.cancelled || Time.time < inv.due - 0.0001f) break;
                    if (inv.rate < 0f) inv.cancelled = true;
                    else inv.due = inv.rate > 0f ? inv.due + inv.rate : Time.time + FrameTime / 2f;
                    Call(inv.owner, inv.method);
                }
            }
            invokes.RemoveAll(i => i.cancelled);
        }
    }
}
