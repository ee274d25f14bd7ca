// Stand-in for Unity (not Unity): the object model (Object, GameObject, Component, Behaviour, MonoBehaviour).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string ownName = "";

        public virtual string name { get => ownName; set => ownName = value; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, null, (position, rotation));

        /// <summary>Deferred to the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.pendingDestroys.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // This flags the root of the object's hierarchy, even when the object passed in is a
            // child. Unity applies DontDestroyOnLoad only to root objects and just logs a warning
            // for a child.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            AddInternal(typeof(Transform));
            Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && !isAsset && activeSelfValue &&
            (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            if (was) Engine.Deactivate(this, () => activeSelfValue = value);
            else activeSelfValue = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
        }

        internal Component AddInternal(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.owner = this;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            Component c = AddInternal(t);
            if (activeInHierarchy && !Engine.building && c is MonoBehaviour b) Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t)
        {
            foreach (Component c in components) if (t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            // The object's own component is returned even when this object is inactive. Unity's
            // default search skips components on inactive objects, this one included.
            T own = GetComponent<T>();
            if (own != null && !(own is Object o && IsNull(o))) return own;
            foreach (Transform child in transform.children)
            {
                if (!includeInactive && !child.gameObject.activeInHierarchy) continue;
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }
        public T GetComponentInParent<T>()
        {
            // Nothing here checks whether an object is active, so components on inactive ancestors
            // are found. Unity's overload without includeInactive returns only components on
            // active objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>An active object by name, or by path from a root ("A/B").</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains('/'))
                {
                    if (go.transform.parent == null && name.StartsWith(go.name + "/"))
                    {
                        Transform t = go.transform.Find(name.Substring(go.name.Length + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                else if (go.name == name) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type t) => owner.GetComponent(t);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                    Engine.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabledValue && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }
}
