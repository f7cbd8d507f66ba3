// Stand-in for the Unity engine's object model: Object (Instantiate, Destroy), GameObject,
// Component, Behaviour, MonoBehaviour (coroutines, Invoke) and the attributes that scripts use.
// Messages are sent by EngineRuntime in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The height is ignored in this stub, and so are the arguments of the next two attributes;
    /// Unity keeps each one on the attribute for the inspector to use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    /// <summary>
    /// The type is ignored in this stub, so AddComponent adds no required components, whereas Unity
    /// adds them when the script is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public enum Space { World, Self }

    public class Object
    {
        string _name = "";
        [NonSerialized] internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true, position, rotation);
        public static void Destroy(Object obj) { if (obj) EngineRuntime.QueueDestroy(obj); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isPrefab;
        internal bool activeSelfField = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddInternal(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            EngineRuntime.roots.Add(this);
            foreach (var t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }
        internal GameObject(bool rect) { AddInternal(rect ? new RectTransform() : new Transform()); }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            bool after = activeInHierarchy;
            if (EngineRuntime.building) return;
            if (!before && after) EngineRuntime.Activate(this);
            else if (before && !after) EngineRuntime.Deactivate(this);
        }

        internal Component AddInternal(Component c) { c.go = this; components.Add(c); return c; }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = AddInternal((Component)Activator.CreateInstance(t, true));
            EngineRuntime.Register(c);
            if (!EngineRuntime.building && activeInHierarchy) EngineRuntime.Wake(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeSelfField) return;
            list.AddRange(g.components.OfType<T>());
            foreach (Transform child in g.transform) Collect(child.gameObject, list, includeInactive);
        }

        /// <summary>
        /// A name containing '/' is compared as a whole name here, whereas Unity treats it as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in EngineRuntime.AllObjects())
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() where T : class
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        [NonSerialized] internal bool awoken, started;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (EngineRuntime.building || !go.activeInHierarchy || destroyed) return;
                if (value) { EngineRuntime.Send(this, "OnEnable"); EngineRuntime.QueueStart(this); }
                else EngineRuntime.Send(this, "OnDisable");
            }
        }
        public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { internal bool done; }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitUntil : YieldInstruction { internal Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineRuntime.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return EngineRuntime.StartRoutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(string methodName) => EngineRuntime.StopRoutines(this, methodName);
        public void StopAllCoroutines() => EngineRuntime.StopRoutines(this, null);
        public void Invoke(string methodName, float time) => EngineRuntime.AddInvoke(this, methodName, time);
        public static void print(object message) => Debug.Log(message);
    }

    // Instantiate: copies a whole hierarchy with its serialized fields; references into the copied
    // hierarchy point at the copies, and references outside it (assets, scene objects) are kept.
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool world, Vector3? pos, Quaternion? rot)
        {
            // An original that is neither a GameObject nor a Component makes this cast throw,
            // whereas Unity's Instantiate also clones other Objects.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            EngineRuntime.roots.Add(copy);
            if (pos.HasValue) { copy.transform.position = pos.Value; copy.transform.rotation = rot.Value; }
            if (parent != null) copy.transform.SetParent(parent, world);
            foreach (var c in copy.GetComponentsInChildren<Component>(true)) EngineRuntime.Register(c);
            if (!EngineRuntime.building && copy.activeInHierarchy) EngineRuntime.Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.transform is RectTransform) { name = src.name, tag = src.tag, layer = src.layer };
            g.activeSelfField = src.activeSelfField;
            map[src] = g;
            Transform st = src.transform, t = g.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if (st is RectTransform sr) ((RectTransform)t).sizeDelta = sr.sizeDelta;
            map[st] = t;
            foreach (var c in src.components.Skip(1))
                map[c] = g.AddInternal((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in st)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.par = t;
                t.kids.Add(cg.transform);
            }
            return g;
        }

        static bool EngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!EngineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (TryCopy(f.GetValue(from), map, out object v)) f.SetValue(to, v);
                }
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            // A struct is copied as a whole, so Object references inside it keep pointing at the
            // originals; Unity remaps references held in serializable structs as well.
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            Type t = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), map, out var e)) na.SetValue(e, i);
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { TryCopy(e, map, out var c); nl.Add(c); }
                result = nl;
                return true;
            }
            if (t.IsSerializable)
            {
                result = Activator.CreateInstance(t, true);
                CopyFields(v, result, map);
                return true;
            }
            return false;
        }
    }
}
