// Part of the engine stand-in (UnityEngine): what a scene or prefab made in the editor would hold in
// a component's inspector fields, at the least: a blank child for each empty widget or GameObject field.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Inspector
    {
        // Each null public field of a GameObject or engine/widget type gets a new child named after the
        // field; a null array field gets an empty array.
        public static void Fill(Component component)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(component) != null)
                    continue;
                Type type = field.FieldType;
                if (type.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                    continue;
                }
                bool widget = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(Inspector).Assembly;
                if (type != typeof(GameObject) && !widget)
                    continue;
                GameObject child = new GameObject(field.Name, component.gameObject.registered);
                child.transform.SetParent(component.transform);
                field.SetValue(component, type == typeof(GameObject) ? (object)child : child.AddComponent(type));
            }
        }
    }
}
