// Stand-in for the Unity player's main loop: keeps the objects of the loaded scene, calls the
// lifecycle methods by name, runs frames, coroutines, Invoke, triggers and scene loads.
// Engine is the host's handle on it; it is not part of Unity's surface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameLength = 0.02f;

        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static List<GameObject> objects = new List<GameObject>();
        private static List<Object> destroyQueue = new List<Object>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Invocation> invocations = new List<Invocation>();
        private static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        private static int suspended;
        private static string pendingScene;
        private static int pendingFrame;
        private static AsyncOperation pendingOperation;

        public static string ActiveScene { get; private set; } = "";
        public static int FrameCount { get; private set; }
        public static event Action FrameUpdated;

        private class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
        }

        public static void RegisterScene(string name, Action builder)
        {
            sceneBuilders[name] = builder;
        }

        /// <summary>Destroys every object (as quitting does), forgets every timer, and reloads PlayerPrefs from its file: a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null) DestroyNow(go);
            objects = new List<GameObject>();
            destroyQueue = new List<Object>();
            coroutines = new List<Coroutine>();
            invocations = new List<Invocation>();
            overlaps = new HashSet<(Collider, Collider)>();
            pendingScene = null;
            pendingOperation = null;
            ActiveScene = "";
            FrameCount = 0;
            Time.Reset();
            Input.Clear();
            PlayerPrefs.Reload();
        }

        /// <summary>Builds a GameObject tree outside every scene: a prefab, copied by Instantiate.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.isPrefab = true;
            foreach (Transform child in root.transform) MakePrefab(child.gameObject);
            objects.Remove(root);
            return root;
        }

        public static IEnumerable<GameObject> Objects()
        {
            return objects.Where(g => !g.destroyed).ToList();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        // ---- loading scenes ----

        public static void LoadSceneNow(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it has no builder.");
                return;
            }
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            ActiveScene = name;
            suspended++;
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                suspended--;
            }
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && !go.destroyed) Refresh(go);
        }

        internal static AsyncOperation RequestScene(string name, bool async)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return new AsyncOperation();
            }
            pendingScene = name;
            pendingFrame = async ? FrameCount : FrameCount - 1;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        // ---- the frame ----

        /// <summary>Runs one frame; the UI's input (a button's click) is handled after Start, before Update, as the event system does.</summary>
        public static void Step(Action uiInput = null)
        {
            FrameCount++;
            Time.Advance(FrameLength);
            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started || !b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                Call(b, "Start");
            }
            if (uiInput != null) Guard(uiInput);
            // Update and then FixedUpdate each run once per frame here, whereas Unity runs
            // FixedUpdate, with physics and its trigger messages, on its own fixed timestep, zero
            // or more times per frame, before Update.
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "FixedUpdate");
            foreach (Animator a in FindAll<Animator>().ToList())
                if (a.isActiveAndEnabled) Guard(a.Tick);
            foreach (Animation a in FindAll<Animation>().ToList())
                if (a.isActiveAndEnabled) Guard(a.Tick);
            FrameUpdated?.Invoke();
            RunInvocations();
            RunCoroutines();
            CheckTriggers();
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
            EndOfFrame();
            Input.EndFrame();
        }

        private static void EndOfFrame()
        {
            List<Object> queue = destroyQueue;
            destroyQueue = new List<Object>();
            foreach (Object o in queue)
            {
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c) DestroyComponent(c);
            }
            if (pendingScene != null && pendingFrame < FrameCount)
            {
                string name = pendingScene;
                AsyncOperation operation = pendingOperation;
                pendingScene = null;
                LoadSceneNow(name);
                operation.isDone = true;
            }
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            if (suspended == 0 && c.gameObject.activeInHierarchy) Refresh(c);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (suspended == 0 && wasActive != go.activeInHierarchy) Refresh(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspended == 0) Refresh(b);
        }

        private static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Refresh(c);
            foreach (Transform child in go.transform) Refresh(child.gameObject);
        }

        private static void Refresh(Component c)
        {
            if (c.destroyed || c.gameObject.destroyed) return;
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            bool wanted = active && (!(c is Behaviour b) || b.enabled);
            if (wanted && !c.enableSent)
            {
                c.enableSent = true;
                Call(c, "OnEnable");
            }
            else if (!wanted && c.enableSent)
            {
                c.enableSent = false;
                Call(c, "OnDisable");
            }
        }

        internal static void Destroy(Object o)
        {
            if (o != null && !destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToList()) DestroyComponent(c);
            go.destroyed = true;
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.enableSent)
            {
                c.enableSent = false;
                Call(c, "OnDisable");
            }
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            coroutines.RemoveAll(r => r.Owner == c);
        }

        // ---- finding and copying ----

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (Component c in go.components.ToList())
                    if (!c.destroyed && c is T t) yield return t;
            }
        }

        internal static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject go in objects.ToList())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.gameObject.name == parts[i];
                }
                if (match && (!path.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            }
            finally
            {
                suspended--;
            }
            copy.name = source.name + "(Clone)";
            Refresh(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            copy.components.Clear();
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            t.SetParent(parent);
            foreach (Transform child in source.transform) CopyTree(child.gameObject, t, map);
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            Type t = f.FieldType;
            return !t.IsGenericType || t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || depth > 8) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is DateTime) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsValueType || type.IsSerializable)
            {
                object copy = type.IsValueType ? value : type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        // ---- calling the scripts ----

        private static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methodCache.TryGetValue((type, name + parameters), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            methodCache[(type, name + parameters)] = found;
            return found;
        }

        internal static bool Call(Object target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name, args.Length);
            if (m == null) return false;
            object result = null;
            Guard(() => result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args));
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }

        /// <summary>Calls a method by name on every script of the object, as Unity's messages do.</summary>
        public static bool SendMessage(GameObject go, string name, params object[] args)
        {
            bool any = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) any |= Call(b, name, args);
            return any;
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = owner };
            coroutine.Stack.Push(routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.Owner == owner)) c.Done = true;
            coroutines.RemoveAll(c => c.Owner == owner);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.Done) continue;
                if (c.Owner.destroyed || !c.Owner.gameObject.activeInHierarchy)
                {
                    c.Done = true;
                    continue;
                }
                if (IsWaiting(c.Waiting)) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.Done);
        }

        private static bool IsWaiting(object waiting)
        {
            switch (waiting)
            {
                case WaitForSeconds w: return Time.time < w.until;
                case AsyncOperation op: return !op.isDone;
                case Coroutine inner: return !inner.Done;
                default: return false;
            }
        }

        private static void Advance(Coroutine c)
        {
            while (c.Stack.Count > 0)
            {
                IEnumerator top = c.Stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!more)
                {
                    c.Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds w) w.until = Time.time + w.seconds;
                c.Waiting = current;
                return;
            }
            c.Done = true;
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invocations.Add(new Invocation { Target = target, Method = method, Due = Time.time + delay });
        }

        private static void RunInvocations()
        {
            foreach (Invocation i in invocations.Where(i => i.Due <= Time.time).ToList())
            {
                invocations.Remove(i);
                if (!i.Target.destroyed) Call(i.Target, i.Method);
            }
        }

        // ---- triggers ----

        private static void CheckTriggers()
        {
            List<Collider> colliders = FindAll<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A pair counts when either collider is a trigger and their bounds intersect;
                    // unlike Unity, no Rigidbody is needed on either object, layers are not
                    // consulted, and OnTriggerStay is never sent.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (a.Bounds().Intersects(b.Bounds())) now.Add((a, b));
                }
            }
            foreach ((Collider a, Collider b) in now.Where(p => !overlaps.Contains(p)).ToList())
            {
                SendMessage(a.gameObject, "OnTriggerEnter", b);
                SendMessage(b.gameObject, "OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in overlaps.Where(p => !now.Contains(p)).ToList())
            {
                if (!a.gameObject.destroyed) SendMessage(a.gameObject, "OnTriggerExit", b);
                if (!b.gameObject.destroyed) SendMessage(b.gameObject, "OnTriggerExit", a);
            }
            overlaps = now;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal bool Done;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
