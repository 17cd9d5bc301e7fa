// Stands in for the Unity player loop: frames, life cycle messages, coroutines, cloning, and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame is 1/30 s long. Unity measures the real time that passed between frames.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string LastOpenedURL { get; internal set; }
        public static List<GameObject> Roots { get; } = new List<GameObject>();

        internal static double time, realtime;
        internal static bool loading;
        internal static int cloning;
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<WWW> requests = new List<WWW>();
        internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        static readonly List<Pending> later = new List<Pending>();
        static readonly List<Func<bool>> everyFrame = new List<Func<bool>>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        class Pending
        {
            public double at;
            public Action action;
        }

        internal static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static void Later(Action action)
        {
            Later(0f, action);
        }

        public static void Later(float seconds, Action action)
        {
            later.Add(new Pending { at = realtime + seconds, action = action });
        }

        public static void EveryFrame(Func<bool> step)
        {
            everyFrame.Add(step);
        }

        public static void BeginLoad()
        {
            loading = true;
        }

        public static void EndLoad()
        {
            loading = false;
            MonoBehaviour[] loaded = all.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour m in loaded)
            {
                if (!m.destroyed && !m.awoken && m.gameObject.activeInHierarchy)
                {
                    m.awoken = true;
                    Call(m, "Awake");
                }
            }
            foreach (MonoBehaviour m in loaded)
                Sync(m);
        }

        public static GameObject MakePrefab(GameObject root)
        {
            root.transform.Attach(null);
            Roots.Remove(root);
            root.asset = true;
            Refresh(root);
            return root;
        }

        public static void RunFrame()
        {
            // Each pending WWW is waited on to completion before the frame begins. Unity's
            // requests complete in the background over later frames.
            foreach (WWW www in requests.ToArray())
                www.Wait();
            requests.Clear();
            FrameCount++;
            time += FrameStep * Time.timeScale;
            realtime += FrameStep;
            keysNow = keysNext;
            keysNext = new HashSet<KeyCode>();

            List<Pending> due = later.Where(p => p.at <= realtime + 1e-6).OrderBy(p => p.at).ToList();
            later.RemoveAll(due.Contains);
            foreach (Pending p in due)
                Run(p.action);

            MonoBehaviour[] live = all.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour m in live)
            {
                if (m.enabledNow && !m.started)
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            foreach (MonoBehaviour m in live)
                if (m.enabledNow && m.started)
                    Call(m, "Update");
            // FixedUpdate runs exactly once per frame, after Update, and LateUpdate is never
            // called. Unity runs FixedUpdate on its own timestep, zero or more times per frame
            // before Update, and calls LateUpdate after Update.
            foreach (MonoBehaviour m in live)
                if (m.enabledNow && m.started)
                    Call(m, "FixedUpdate");

            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready())
                    c.Step();
            coroutines.RemoveAll(c => c.done);

            foreach (Func<bool> step in everyFrame.ToArray())
            {
                bool more = false;
                Run(() => more = step());
                if (!more)
                    everyFrame.Remove(step);
            }

            keysNow.Clear();
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static void RunFor(float seconds)
        {
            double end = realtime + seconds;
            while (realtime < end - 1e-6)
                RunFrame();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            double end = realtime + maxSeconds;
            while (!done())
            {
                if (realtime >= end - 1e-6)
                    return false;
                RunFrame();
            }
            return true;
        }

        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        public static void Quit()
        {
            // Quitting only raises the message and sets the flag. Frames keep running for as long
            // as the host calls them, where Unity would close the application.
            Broadcast("OnApplicationQuit");
            QuitRequested = true;
        }

        public static void TypeText(string text)
        {
            TouchScreenKeyboard.current?.Type(text);
        }

        public static void PressKey(KeyCode key)
        {
            keysNext.Add(key);
        }

        public static void Reset()
        {
            loading = false;
            cloning = 0;
            foreach (GameObject root in Roots.ToArray())
                DestroyNow(root);
            foreach (Component c in all.ToArray())
                DestroyNow(c.gameObject);
            Roots.Clear();
            all.Clear();
            coroutines.Clear();
            requests.Clear();
            later.Clear();
            everyFrame.Clear();
            toDestroy.Clear();
            keysNow.Clear();
            keysNext.Clear();
            time = realtime = 0;
            FrameCount = 0;
            Time.timeScale = 1f;
            QuitRequested = false;
            LastOpenedURL = null;
            TouchScreenKeyboard.current = null;
            PlayerPrefs.prefs = null;
            Random.rng = new System.Random(0);
            UnityEngine.Purchasing.TestStore.PayPurchases(false);
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour m in all.OfType<MonoBehaviour>().ToArray())
                if (m.enabledNow)
                    Call(m, message, args);
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Calls a message method (any access, declared anywhere in the script's class hierarchy).
        internal static object Call(object target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name, args.Length), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[(type, name, args.Length)] = method;
            }
            if (method == null)
                return null;
            try
            {
                object result = method.Invoke(target, args);
                // Here, any message method that returns an IEnumerator is started as a coroutine.
                // Unity does this only for Start and some event messages; an IEnumerator from
                // Awake or Update is not run.
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // Brings a script in line with its object's state: Awake once active, OnEnable/OnDisable on changes.
        internal static void Sync(MonoBehaviour m)
        {
            if (m.destroyed || loading || cloning > 0)
                return;
            bool active = m.gameObject.activeInHierarchy;
            if (active && !m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
                active = m.gameObject.activeInHierarchy;
            }
            bool on = active && m.enabled && !m.destroyed;
            if (on != m.enabledNow)
            {
                m.enabledNow = on;
                Call(m, on ? "OnEnable" : "OnDisable");
            }
            if (!active)
                foreach (Coroutine c in coroutines)
                    if (c.owner == (object)m)
                        c.done = true;
        }

        internal static void Refresh(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour m)
                    Sync(m);
            foreach (Transform child in g.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void Destroy(Object o, float delay)
        {
            if (o is null)
                return;
            if (delay > 0f)
                Later(delay, () => toDestroy.Add(o));
            else
                toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed)
                return;
            if (o is GameObject g)
            {
                Component[] parts = g.GetComponentsInChildren<Component>(true);
                foreach (MonoBehaviour m in parts.OfType<MonoBehaviour>())
                    if (m.enabledNow)
                    {
                        m.enabledNow = false;
                        Call(m, "OnDisable");
                    }
                foreach (MonoBehaviour m in parts.OfType<MonoBehaviour>())
                    if (m.awoken)
                        Call(m, "OnDestroy");
                foreach (Component c in parts)
                    c.destroyed = c.gameObject.destroyed = true;
                g.transform.Attach(null);
                Roots.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m)
                {
                    if (m.enabledNow)
                    {
                        m.enabledNow = false;
                        Call(m, "OnDisable");
                    }
                    if (m.awoken)
                        Call(m, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                o.destroyed = true;
            all.RemoveAll(c => c.destroyed);
            foreach (Coroutine c in coroutines)
                if (c.owner.destroyed)
                    c.done = true;
        }

        // Instantiate: clones an object (a whole hierarchy for a GameObject or component) as Unity does.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, map);
                copy.name = so.name + "(Clone)";
                return (T)(Object)copy;
            }
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            cloning++;
            GameObject root;
            try
            {
                root = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                cloning--;
            }
            root.name = source.name + "(Clone)";
            root.transform.Attach(parent);
            Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name);
            g.self = source.self;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(g.transform);
            return g;
        }

        // Types whose values Unity serializes; a field of another type keeps the clone's initializer.
        static bool Serializable(Type t)
        {
            // Delegate fields and every struct are copied here. Unity serializes neither plain
            // delegates nor structs without [Serializable], so in a Unity clone those fields would
            // keep their defaults.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)
                || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || (t.Namespace ?? "").StartsWith("UnityEngine");
                    if (!serialized || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !Serializable(f.FieldType))
                        continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
                }
            }
        }

        // Serialized values are copied (arrays, lists and [Serializable] classes too); references into the cloned
        // hierarchy are remapped to the clones.
        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out Object clone) ? clone : o;
            if (value is string || value is Delegate || type.IsValueType)
                return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            Type actual = value.GetType();
            if (actual.IsGenericType && actual.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(actual);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, actual.GetGenericArguments()[0], map));
                return copy;
            }
            if (actual.IsDefined(typeof(SerializableAttribute), false) && !actual.IsGenericType)
            {
                object copy = actual.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(actual, true) : RuntimeHelpers.GetUninitializedObject(actual);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
