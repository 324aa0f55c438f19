// Part of the engine stand-in (UnityEngine): what a scene or prefab made in the editor would hold in
// a component's inspector fields, at the least: a blank child for each empty widget or GameObject field.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Inspector
    {
        // Each null public field of a GameObject or engine/widget type gets the child named after the field
        // (made if there is none); one of the game's component types gets the first such component below
        // the object, and an array of components those below it whose object's name starts with the
        // field's, or else all of them (an empty array when there are none).
        public static void Fill(Component component)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(component) != null)
                    continue;
                Type type = field.FieldType;
                if (type.IsArray)
                {
                    var found = Below(component, type.GetElementType()).FindAll(c => c.gameObject != component.gameObject);
                    var named = found.FindAll(c => c.name.StartsWith(field.Name, StringComparison.OrdinalIgnoreCase));
                    if (named.Count > 0) found = named;
                    var array = Array.CreateInstance(type.GetElementType(), found.Count);
                    for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
                    field.SetValue(component, array);
                    continue;
                }
                if (typeof(Component).IsAssignableFrom(type) && type.Assembly != typeof(Inspector).Assembly)
                {
                    var below = Below(component, type);
                    if (below.Count > 0) field.SetValue(component, below[0]);
                    continue;
                }
                bool widget = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(Inspector).Assembly;
                if (type != typeof(GameObject) && !widget)
                    continue;
                Transform existing = component.transform.Find(field.Name);
                GameObject child = existing != null ? existing.gameObject : new GameObject(field.Name, component.gameObject.registered);
                child.transform.SetParent(component.transform);
                field.SetValue(component, type == typeof(GameObject) ? (object)child : child.GetComponent(type) ?? child.AddComponent(type));
            }
        }
    
        static List<Component> Below(Component component, Type type)
        {
            var found = new List<Component>();
            foreach (var c in component.GetComponentsInChildren<Component>(true))
                if (type.IsInstanceOfType(c) && c != component) found.Add(c);
            return found;
        }
    }
}
