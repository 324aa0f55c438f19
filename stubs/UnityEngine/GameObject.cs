// Part of the engine stand-in (UnityEngine): GameObject, the holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, ddol, registered, dying;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            if (register) Engine.Register(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        // Objects kept as templates (Resources prefabs) are never registered, hence never active in the scene.
        public bool activeInHierarchy => registered && !destroyed && ActiveChain;
        internal bool ActiveChain => activeSelfField && (transform.parentField == null || transform.parentField.go.ActiveChain);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            if (before != activeInHierarchy) Engine.Activated(this, Engine.InFrame);
        }

        internal void Collect(List<GameObject> into, bool includeInactive)
        {
            if (!includeInactive && !activeSelfField) return;
            into.Add(this);
            foreach (var c in transform.children) c.go.Collect(into, includeInactive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(string className)
        {
            Type t = Engine.FindType(className);
            if (t == null) { Debug.LogError("Can't add component because class '" + className + "' doesn't exist!"); return null; }
            return AddComponent(t);
        }
        public Component AddComponent(Type type)
        {
            if (destroyed || dying) return null;
            if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(Transform)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (System.Reflection.TargetInvocationException e) { throw e.InnerException ?? e; }
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Sync(mb, Engine.InFrame);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T x) return x;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in components) if (c is T x) r.Add(x);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var objs = new List<GameObject>();
            Collect(objs, includeInactive);
            var r = new List<T>();
            foreach (var g in objs) foreach (var c in g.components) if (c is T x) r.Add(x);
            return r.ToArray();
        }

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Components on an inactive object still receive the message here, while Unity sends
            // no messages to inactive objects.
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb) continue;
                var m = Engine.FindMethod(mb.GetType(), methodName, true);
                if (m == null) continue;
                received = true;
                Engine.Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.Find(name);
        /// <summary>
        /// An undefined tag simply finds nothing here: null, or an empty array from
        /// FindGameObjectsWithTag. Unity throws a UnityException for a tag that is not defined in
        /// the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var g in Engine.Live()) if (g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var r = new List<GameObject>();
            foreach (var g in Engine.Live()) if (g.tag == tag && g.activeInHierarchy) r.Add(g);
            return r.ToArray();
        }
    }
}
