// Stand-in for the Unity engine: the base of engine objects, Unity's null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Marks a non-public field that Instantiate copies like a public one.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Names a component that AddComponent adds first when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_type;

        public RequireComponent(Type requiredComponent)
        {
            m_type = requiredComponent;
        }
    }

    public class Object
    {
        private string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroying;
        public virtual string name { get => m_name; set => m_name = value; }

        // A destroyed object counts as null, like Unity's.
        internal static bool IsNull(Object obj) => (object)obj == null || obj.m_destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);

        /// <summary>Destroys at the end of the current frame (of the next one between frames).</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Destroys once t seconds of scaled time have passed, at a frame's end.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
                Engine.QueueDestroy(obj, t);
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        /// <summary>Keeps the object's scene root through level loads.</summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.m_gameObject;
            if (!IsNull(go))
                go.transform.root.gameObject.m_keepOnLoad = true;
        }

        // Releases the object now; GameObject and Component add their own work.
        internal virtual void DestroyNow() => m_destroyed = true;
    }

    // Deep copy behind Instantiate, with references into the copied subtree remapped.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            Component component = original as Component;
            GameObject source = component != null ? component.m_gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<Component>();
            GameObject root = CopyTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (Component from in pairs)
                CopyFields(from, map[from], map);
            if (position.HasValue)
                root.transform.position = position.Value;
            if (rotation.HasValue)
                root.transform.rotation = rotation.Value;
            Engine.AddRoot(root);
            root.AwakeTree();
            return component != null ? map[component] : root;
        }

        private static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var go = new GameObject(from.name, true);
            go.m_activeSelf = from.m_activeSelf;
            go.tag = from.tag;
            Transform t = go.m_transform;
            t.localPosition = from.m_transform.localPosition;
            t.localRotation = from.m_transform.localRotation;
            t.localScale = from.m_transform.localScale;
            if (parent != null)
                t.Attach(parent);
            map[from] = go;
            map[from.m_transform] = t;
            foreach (Component c in from.m_components)
            {
                if (c is Transform)
                    continue;
                map[c] = go.Attach(c.GetType());
                pairs.Add(c);
            }
            foreach (Transform child in from.m_transform.m_children)
                CopyTree(child.m_gameObject, t, map, pairs);
            return go;
        }

        // Copies the serialized fields of one type level after another, down to Component.
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (IsSerialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static bool IsSerialized(FieldInfo f) => (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
            && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType);

        // The kinds of value Unity keeps in a scene: others keep the copy's own initial value.
        private static bool IsSerializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object obj)
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            return value;
        }
    }
}
