// A plain stand-in for the Unity engine: the frame loop, scenes, waking, destroying, messages,
// coroutines and copies. Engine's public members are the host's part: the start uses them to
// register assets, build scenes, feed input and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const int DontDestroyHandle = -1;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<(Object obj, float at)> timedDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int building;
        internal static int activeHandle;
        internal static int activeIndex;
        private static int pendingScene = -1;

        /// <summary>Builds scene i when it is loaded: the host's scene files.</summary>
        public static Action<int> SceneBuilder;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static int FrameCount;

        /// <summary>Registers an asset that Resources.Load and LoadAll give under that path.</summary>
        public static void AddAsset(string path, Object asset) => Resources.assets.Add((path, asset));

        /// <summary>Marks an object tree as an asset (a prefab): never woken, updated or found.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform child in go.transform) MakePrefab(child.gameObject);
            return go;
        }

        /// <summary>Runs build with nothing waking until it returns, then wakes what it made.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) WakeAll();
        }

        /// <summary>Loads scene i at once (the first scene; later loads go through SceneManager).</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.isAsset && go.transform.parent is null && go.sceneHandle != DontDestroyHandle) DestroyNow(go);
            Sweep();
            activeHandle++;
            activeIndex = index;
            Build(() => SceneBuilder?.Invoke(index));
        }

        internal static void RequestScene(int index) => pendingScene = index;

        public static void KeyDown(KeyCode key) => Input.down.Add(key);
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void MouseDown() => Input.mouse = true;

        /// <summary>Everything back to a fresh start: objects, assets, input, time, screen.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); toDestroy.Clear(); timedDestroy.Clear();
            Resources.assets.Clear();
            Input.down.Clear(); Input.axes.Clear(); Input.mouse = false;
            Time.timeScale = 1; Time.time = 0;
            pendingScene = -1; QuitRequested = false; FrameCount = 0;
            Screen.Reset(); QualitySettings.level = 0;
        }

        /// <summary>One frame: Starts, FixedUpdate, Update, coroutines, animator events, destroys, scene load.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.time += Time.deltaTime;
            List<Component> due;
            while ((due = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in due)
                {
                    b.started = true;
                    if (Send(b, "Start", null) is IEnumerator e) StartCoroutine(b, e);
                }
            // FixedUpdate is sent once per frame here whenever timeScale is not zero. Unity
            // instead runs it once for each fixed timestep that fits into the elapsed time, which
            // can be zero, one or several times in a frame.
            if (Time.timeScale != 0)
                foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "FixedUpdate", null);
            // Update is the last per-object message of the frame in this stub, which never sends
            // LateUpdate. Unity calls LateUpdate after every Update of the frame.
            foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "Update", null);
            foreach (Coroutine c in coroutines.ToList()) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (Animator a in components.OfType<Animator>().ToList())
                if (!a.destroyed && a.gameObject.activeInHierarchy) a.Tick();
            foreach (var t in timedDestroy.Where(t => t.at <= Time.time).ToList())
            {
                timedDestroy.Remove(t);
                toDestroy.Add(t.obj);
            }
            Sweep();
            Input.down.Clear();
            Input.mouse = false;
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        private static List<Component> Behaviours() =>
            components.Where(c => c is MonoBehaviour b && b.awoken && !b.destroyed && b.isActiveAndEnabled && !b.gameObject.isAsset).ToList();

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.isAsset);

        internal static List<Object> FindAll(Type type)
        {
            if (type == typeof(GameObject)) return Live().Where(g => g.activeInHierarchy).Cast<Object>().ToList();
            return components.Where(c => !c.destroyed && !c.gameObject.isAsset && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
                .Cast<Object>().ToList();
        }

        internal static void Created(GameObject go)
        {
            go.sceneHandle = activeHandle;
            objects.Add(go);
        }

        internal static void Created(Component c)
        {
            components.Add(c);
            if (building == 0 && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Awake(c);
        }

        internal static void Wake(GameObject root)
        {
            // root goes unused here: every active component anywhere that has not yet been woken
            // gets Awake. Unity wakes only the components in the tree that was activated.
            if (building == 0) WakeAll();
        }

        private static void WakeAll()
        {
            foreach (Component c in components.ToList())
                if (!c.awoken && !c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Awake(c);
        }

        private static void Awake(Component c)
        {
            c.awoken = true;
            if (c is MonoBehaviour mb) Send(mb, "Awake", null);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a message by name, private or public; an exception is logged, as Unity does.</summary>
        internal static object Send(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = null;
            object[] args = null;
            if (arg != null)
            {
                m = FindMethod(b.GetType(), name, 1);
                args = new[] { arg };
                if (m != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) m = null;
            }
            if (m == null)
            {
                m = FindMethod(b.GetType(), name, 0);
                args = null;
            }
            if (m == null) return null;
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t > 0) timedDestroy.Add((obj, Time.time + t));
            else toDestroy.Add(obj);
        }

        private static void Sweep()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c) DestroyComponent(c);
                else o.destroyed = true;
            }
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        private static void DestroyNow(GameObject go)
        {
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            Kill(go);
        }

        private static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
            foreach (Component c in go.components.ToList()) DestroyComponent(c, false);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool remove = true)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.awoken) Send(mb, "OnDestroy", null);
            }
            if (!remove) return;
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void RunAsync(IEnumerator routine)
        {
            var c = new Coroutine();
            c.stack.Push(routine);
            coroutines.Add(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        private static void Step(Coroutine c)
        {
            if (c.done) return;
            if (c.owner is object && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) { c.done = true; return; }
            if (c.yieldFrame == FrameCount) return;
            switch (c.waitingFor)
            {
                case WaitForSeconds _ when Time.time < c.resumeAt: return;
                case Coroutine inner when !inner.done: return;
                case AsyncOperation op when !op.isDone: return;
            }
            c.waitingFor = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingFor = y;
                c.yieldFrame = FrameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        /// <summary>Instantiate: copies the whole tree, then places and wakes the copy.</summary>
        internal static Object Clone(Object original, Transform parent, Vector3 position)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject result = null;
            building++;
            try
            {
                result = CopyTree(source, map);
                result.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                result.transform.SetParent(parent, false);
                result.transform.position = position;
            }
            finally { building--; }
            if (building == 0) WakeAll();
            return original is GameObject ? (Object)result : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1)) map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly;
                    if (serialized && Copyable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        private static bool Copyable(Type t) =>
            !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsDefined(typeof(SerializableAttribute)));

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            Type type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute))) return value;
            object clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
