// Stands in for Unity's player loop. Not Unity API: the start program and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool loading;
        internal static int frameCount;
        internal static bool quitCancelled;
        internal static System.Random random = new System.Random(0);

        public static List<Exception> Errors { get; } = new List<Exception>();

        // Set once a quit went through: the program ends.
        public static bool HasQuit { get; private set; }

        public static List<GameObject> Objects
        {
            get { return objects.FindAll(o => !o.destroyed); }
        }

        public static List<T> Find<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list;
        }

        public static void Reset(string dataPath, string persistentDataPath, int seed = 0)
        {
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            Coroutines.running.Clear();
            Errors.Clear();
            loading = false;
            frameCount = 0;
            quitCancelled = false;
            HasQuit = false;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Pointer.Reset();
            Debug.Close();
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Forget();
            random = new System.Random(seed);
        }

        public static void BeginLoad() { loading = true; }

        public static void EndLoad()
        {
            loading = false;
            Sync(Find<MonoBehaviour>());
        }

        public static void Frame(float realSeconds)
        {
            frameCount++;
            Time.Tick(realSeconds);
            Input.BeginFrame();
            var behaviours = Find<MonoBehaviour>();
            foreach (var mb in behaviours)
                if (!mb.started && mb.isOn && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in behaviours)
                if (mb.started && mb.isOn && !mb.destroyed) Call(mb, "Update");
            Pointer.Dispatch();
            // Collision and trigger messages go out after every Update here, whereas in Unity the
            // physics step and its messages come before Update.
            Physics2D.Dispatch();
            Coroutines.Resume();
            foreach (var d in timedDestroy.FindAll(d => d.Value <= Time.now)) { timedDestroy.Remove(d); QueueDestroy(d.Key); }
            DestroyPending();
            Input.EndFrame();
        }

        public static void Quit()
        {
            quitCancelled = false;
            foreach (var mb in Find<MonoBehaviour>())
                if (mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, "OnApplicationQuit");
            if (!quitCancelled) HasQuit = true;
        }

        // ---- internals used by the other stand-in classes ----

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Register(Component c) { components.Add(c); }

        internal static void ObjectAppeared(GameObject root) { Sync(BehavioursUnder(root)); }

        internal static List<MonoBehaviour> BehavioursUnder(GameObject root)
        {
            var list = new List<MonoBehaviour>();
            Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            foreach (var c in go.components)
                if (c is MonoBehaviour mb) list.Add(mb);
            foreach (Transform child in go.transform) Collect(child.gameObject, list);
        }

        // Brings the messages of these behaviours up to date with their active and enabled state:
        // OnDisable for those switched off (coroutines stop when the object goes inactive), then every
        // Awake that is due, then every OnEnable.
        internal static void Sync(List<MonoBehaviour> list)
        {
            var inactive = new HashSet<MonoBehaviour>();
            foreach (var mb in list)
                if (!mb.destroyed && !mb.gameObject.activeInHierarchy) inactive.Add(mb);
            if (inactive.Count > 0)
                foreach (var co in Coroutines.running)
                    if (inactive.Contains(co.owner)) co.stopped = co.finished = true;
            // While loading is set, no Awake, OnEnable or OnDisable is sent; EndLoad sends them
            // for every behaviour at once, whereas Unity sends them as each object of a loading
            // scene is set up.
            if (loading) return;
            foreach (var mb in list)
                if (mb.isOn && !mb.destroyed && !mb.isActiveAndEnabled) { mb.isOn = false; Call(mb, "OnDisable"); }
            foreach (var mb in list)
                if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
            foreach (var mb in list)
                if (!mb.isOn && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) { mb.isOn = true; Call(mb, "OnEnable"); }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || pendingDestroy.Contains(obj)) return;
            pendingDestroy.Add(obj);
        }

        // Destroy(obj, t): the object goes at the end of the first frame t seconds of game time later.
        internal static void QueueDestroy(Object obj, float t)
        {
            timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var obj in batch)
                {
                    if (obj.destroyed) continue;
                    if (obj is GameObject go) DestroyObject(go);
                    else if (obj is Transform t) Debug.LogError("Destroying the transform component is not allowed: " + t.name);
                    else if (obj is Component c) DestroyComponent(c);
                    else obj.destroyed = true;
                }
            }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        static void DestroyObject(GameObject root)
        {
            var list = BehavioursUnder(root);
            foreach (var mb in list)
                if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
            foreach (var mb in list)
                if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            foreach (var mb in list) Coroutines.StopAll(mb);
            root.transform.AttachTo(null);
            MarkDestroyed(root);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform) MarkDestroyed(child.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                Coroutines.StopAll(mb);
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        // Finds a message or coroutine method of any visibility on the type or its bases.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && (m.GetParameters().Length == argCount || m.GetParameters().Length == 0))
                    {
                        if (found == null || m.GetParameters().Length == argCount) found = m;
                    }
            methods[key] = found;
            return found;
        }

        internal static bool HasMethod(MonoBehaviour mb, string name, int argCount)
        {
            return FindMethod(mb.GetType(), name, argCount) != null;
        }

        // Sends a message; exceptions are logged and recorded, and a returned IEnumerator runs as a coroutine.
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
        }
    }
}
