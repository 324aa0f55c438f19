// Part of the engine stand-in (UnityEngine): the base of engine objects, Instantiate, Destroy, FindObjectOfType, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050 // the engine's serializer rules are read from [Serializable]/[NonSerialized]

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        static bool Same(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
            if (an && bn) return true;
            if (bn) return a.destroyed;
            if (an) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public override bool Equals(object other) => other == null ? destroyed : other is Object o && Same(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (var g in Engine.Live())
            {
                T found = g.activeInHierarchy ? g.GetComponent<T>() : null;
                if (found != null) return found;
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            // The flag is set on any object, root or child, with no check; Unity keeps only root
            // objects and warns for the others.
            if (g != null) g.ddol = true;
        }

        // Copies a GameObject with its children and components (or the object of the given component).
        // Fields the engine's own types declare are copied whole; fields of the game's types are
        // copied as the engine's serializer would (public or [SerializeField], serializable types, arrays,
        // lists and [Serializable] classes by value). References into the copied hierarchy are remapped.
        public static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Any other object gets only a shallow copy here and keeps its name; Unity copies
                // it through its serializer and adds "(Clone)" to the name.
                var copy = (Object)original.MemberwiseClone();
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            var all = new List<GameObject>();
            root.Collect(all, true);
            foreach (var g in all) Engine.Register(g);
            Engine.Activated(root, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            g.activeSelfField = src.activeSelfField;
            map[src] = g;
            Transform st = src.transform, t = g.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localScale = st.localScale; t.rotation = st.rotation;
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in st.children.ToArray()) CloneTree(child.gameObject, t, map, pairs);
            return g;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                bool ours = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (ours || Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map, ours, 0));
            }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(object).Assembly || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Assembly == typeof(Object).Assembly && t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static readonly MethodInfo shallow = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object Copy(object v, Dictionary<object, object> map, bool ours, int depth)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || depth > 7) return v;
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, ours, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(Copy(e, map, ours, depth + 1));
                return l;
            }
            // Plain objects of the engine's and NGUI's own types (anchors, event delegates) are copied whole;
            // the game's are copied as the serializer would.
            if (ours ? t.Assembly != typeof(Object).Assembly || typeof(Delegate).IsAssignableFrom(t) : !SerializableType(t)) return v;
            object c = shallow.Invoke(v, null);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (ours || Serialized(f)) f.SetValue(c, Copy(f.GetValue(v), map, ours, depth + 1));
            return c;
        }
    }
}
