// Stand-in for Unity (not Unity): the player loop, scene loading, lifecycle messages and Unity's
// serialization rules for scene load and Instantiate. A host (the example) registers one builder per
// scene, loads a scene and steps frames; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Unscaled seconds per frame: 50 frames = 1 s.</summary>
        public const float FrameStep = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly string[] frameMessages = { "FixedUpdate", "Update", "LateUpdate" };
        /// <summary>Per frame message, the behaviours whose class has that method, in creation order.</summary>
        static readonly Dictionary<string, List<MonoBehaviour>> receivers = frameMessages.ToDictionary(m => m, m => new List<MonoBehaviour>());
        /// <summary>Colliders, rigid bodies and cameras, for physics and Camera.main.</summary>
        internal static readonly List<Component> tracked = new List<Component>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static bool building;
        static string pendingScene;
        static float fixedAccumulator;

        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

        /// <summary>Ends the running game for a new start in the same process: every object is destroyed
        /// (with its OnDisable/OnDestroy), and time, input and physics start afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parentValue == null).ToList()) DestroyNow(go);
            objects.Clear();
            unstarted.Clear();
            foreach (List<MonoBehaviour> list in receivers.Values) list.Clear();
            tracked.Clear();
            pendingDestroys.Clear();
            pendingScene = null;
            fixedAccumulator = 0;
            Time.timeScale = 1f;
            Input.Clear();
            Physics2D.Clear();
        }

        /// <summary>Marks an object (and its children) as a prefab asset: kept out of the scene, cloned by Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
            {
                unstarted.Add(b);
                foreach (string m in frameMessages) if (Method(b.GetType(), m) != null) receivers[m].Add(b);
            }
            else if (c is Collider2D || c is Rigidbody2D || c is Camera) tracked.Add(c);
        }
        static void Unregister(Component c)
        {
            if (!(c is MonoBehaviour)) tracked.Remove(c);
        }

        /// <summary>Drops destroyed objects and behaviours from the lists, once per batch of destroys.</summary>
        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            unstarted.RemoveAll(b => b.destroyed);
            foreach (List<MonoBehaviour> list in receivers.Values) list.RemoveAll(b => b.destroyed);
        }
        static bool IsAsset(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parentValue) if (t.gameObject.isAsset) return true;
            return false;
        }

        /// <summary>Every live scene object, active or not, in creation order (prefab assets left out).</summary>
        public static List<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && !IsAsset(o)).ToList();

        // ---------- lifecycle ----------
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type s = t; s != null && s != typeof(MonoBehaviour) && m == null; s = s.BaseType)
                m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(t, name)] = m;
        }

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Console.WriteLine($"[Exception] {b.GetType().Name}.{name} on '{b.gameObject.name}': {inner.GetType().Name}: {inner.Message}\n{inner.StackTrace}");
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        static IEnumerable<GameObject> ActiveSubtree(GameObject go)
        {
            if (!go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject d in ActiveSubtree(c.gameObject)) yield return d;
        }

        internal static void Activate(GameObject go)
        {
            if (building) return;
            foreach (GameObject o in ActiveSubtree(go).ToList())
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                    if (!b.destroyed && o.activeInHierarchy) Wake(b);
        }

        /// <summary>OnDisable down the active subtree; <paramref name="inactive"/> runs first, so that SetActive(false)
        /// has already taken effect inside OnDisable, as in Unity.</summary>
        internal static void Deactivate(GameObject go, Action inactive = null)
        {
            List<GameObject> tree = building ? new List<GameObject>() : ActiveSubtree(go).ToList();
            inactive?.Invoke();
            foreach (GameObject o in tree)
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                    if (b.awoken && b.enabled && !b.destroyed) Call(b, "OnDisable");
        }

        /// <summary>Start for the behaviours that are due it, then the message (if any) to its receivers.</summary>
        static void Each(string message)
        {
            foreach (MonoBehaviour b in unstarted.ToArray()) StartIfDue(b);
            unstarted.RemoveAll(b => b.started || b.destroyed);
            if (message == null) return;
            foreach (MonoBehaviour b in receivers[message].ToArray())
            {
                if (!b.isActiveAndEnabled) continue;
                StartIfDue(b);
                if (b.isActiveAndEnabled) Call(b, message);
            }
        }

        static void StartIfDue(MonoBehaviour b)
        {
            if (b.started || !b.isActiveAndEnabled) return;
            b.started = true;
            Call(b, "Start");
        }

        /// <summary>Sends a message (such as OnTriggerEnter2D) to the behaviours of one object.</summary>
        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.isActiveAndEnabled) Call(b, message, arg);
        }

        // ---------- frames ----------
        /// <summary>One frame: Start, FixedUpdate and physics per fixedDeltaTime of scaled time, Update,
        /// LateUpdate, input reset, deferred destroys, then a pending scene load.</summary>
        public static void Step()
        {
            // Each frame advances a fixed 0.02 s of unscaled time in this stub, while Unity
            // measures the real time elapsed between frames.
            float scaled = FrameStep * Time.timeScale;
            Each(null);
            fixedAccumulator += scaled;
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = scaled;
            Each("Update");
            Each("LateUpdate");
            Input.EndFrame();
            FlushDestroys();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; Load(s); }
        }

        static void FlushDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                List<Object> batch = pendingDestroys.Distinct().ToList();
                pendingDestroys.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Compact();
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                Deactivate(go);
                DestroyTree(go);
                go.transform.parentValue?.children.Remove(go.transform);
                go.transform.parentValue = null;
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                Unregister(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
                if (b.awoken) Call(b, "OnDestroy");
            foreach (Component c in go.components) { c.destroyed = true; Unregister(c); }
            go.destroyed = true;
        }

        // ---------- scenes ----------
        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings."); return; }
            pendingScene = name;
        }

        /// <summary>Loads a scene now: destroys all but DontDestroyOnLoad objects, builds, serializes and wakes the new one.</summary>
        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action builder)) throw new ArgumentException("No scene registered as " + name);
            foreach (GameObject go in objects.Where(o => o.transform.parentValue == null && !o.keepOnLoad).ToList())
                DestroyNow(go);
            pendingDestroys.Clear();
            Compact();
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            List<GameObject> built = objects.Skip(first).ToList();
            foreach (GameObject go in built)
                foreach (Component c in go.components) Serialize(c, c, null, 0);
            ActiveScene = name;
            foreach (GameObject go in built)
                if (go.transform.parentValue == null && go.activeInHierarchy) Activate(go);
        }

        // ---------- Instantiate ----------
        internal static T Clone<T>(T original, Transform parent, (Vector3, Quaternion)? pose) where T : Object
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Instantiating any other Object, such as a ScriptableObject, throws in this stub,
            // while Unity's Instantiate copies it.
            if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try { copy = CopyTree(source, map); }
            finally { building = wasBuilding; }
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) Serialize(c, pair.Value, map, 0);
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (parent != null)
            {
                t.parentValue = parent;
                parent.children.Add(t);
                if (pose == null) { t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; }
            }
            else { t.localPosition = source.transform.position; t.localRotation = source.transform.rotation; }
            if (pose != null) { t.position = pose.Value.Item1; t.rotation = pose.Value.Item2; }
            if (copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelfValue = source.activeSelfValue };
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = copy.AddInternal(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentValue = ct;
                ct.children.Add(cc.transform);
            }
            return copy;
        }

        // ---------- serialization ----------
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] SerializedFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type s = t; s != null && s != typeof(MonoBehaviour) && s != typeof(Behaviour) && s != typeof(Component)
                 && s != typeof(Object) && s != typeof(object); s = s.BaseType)
                foreach (FieldInfo f in s.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (Serializable(f.FieldType)) list.Add(f);
                }
            return fieldCache[t] = list.ToArray();
        }

        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);
        static bool UserSerializable(Type t) =>
            t.IsSerializable && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !t.IsArray
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");
        static Type Element(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t)
        {
            Type e = Element(t);
            if (e != null) return Element(e) == null && Serializable(e);
            return Plain(t) || typeof(Object).IsAssignableFrom(t) || UserSerializable(t);
        }

        /// <summary>Copies the serialized fields of source into target (the same object at scene load).</summary>
        static void Serialize(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, Copy(f.GetValue(source), f.FieldType, map, depth));
        }

        static object Copy(object value, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (Plain(t)) return value;
            if (typeof(Object).IsAssignableFrom(t))
            {
                var o = value as Object;
                if (Object.IsNull(o)) return null;
                return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type e = Element(t);
            if (e != null)
            {
                var items = value == null ? new List<object>() : ((IEnumerable)value).Cast<object>().Select(v => Copy(v, e, map, depth)).ToList();
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object v in items) list.Add(v);
                return list;
            }
            if (depth >= 10) return t.IsValueType ? Activator.CreateInstance(t) : null;
            object fresh = New(t);
            Serialize(value ?? fresh, fresh, map, depth + 1);
            return fresh;
        }

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
