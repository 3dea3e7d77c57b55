// Stand-in for the Unity engine: GameObject and Component, the scene graph's nodes and parts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_inScene;
        internal bool m_keepOnLoad;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>A new active scene root.</summary>
        public GameObject(string name) : this(name, true)
        {
            Engine.AddRoot(this);
        }

        // inScene is false for prefab assets: they never wake, update or get destroyed by loads.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_inScene = inScene;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is taken as a tag here, where Unity throws for a tag that is not defined in
        /// the project.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            ActiveChanged(was);
        }

        // Wakes what just became active in hierarchy, or stops the coroutines of what went inactive.
        internal void ActiveChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (!m_inScene || now == was)
                return;
            if (now)
                AwakeTree();
            else
                StopTree();
        }

        internal void AwakeTree()
        {
            if (!m_inScene || m_destroyed || !activeInHierarchy)
                return;
            foreach (Component c in m_components.ToArray())
                (c as MonoBehaviour)?.AwakeOnce();
            foreach (Transform child in m_transform.m_children.ToArray())
                child.m_gameObject.AwakeTree();
        }

        private void StopTree()
        {
            foreach (Component c in m_components)
            {
                if (c is MonoBehaviour mb)
                    Engine.StopCoroutines(mb, null);
            }
            foreach (Transform child in m_transform.m_children)
                child.m_gameObject.StopTree();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        /// <summary>Self first, then children depth first; active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy)
                Collect(found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy)
                Collect(found, false);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool firstOnly)
        {
            foreach (Component c in m_components)
            {
                if (c is T item)
                {
                    found.Add(item);
                    if (firstOnly)
                        return;
                }
            }
            foreach (Transform child in m_transform.m_children)
            {
                if (child.m_gameObject.m_activeSelf)
                {
                    child.m_gameObject.Collect(found, firstOnly);
                    if (firstOnly && found.Count > 0)
                        return;
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds required components first; wakes the new behaviour on an active object.</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent need in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (typeof(Component).IsAssignableFrom(need.m_type) && !need.m_type.IsAbstract && GetComponent(need.m_type) == null)
                    AddComponent(need.m_type);
            }
            Component c = Attach(componentType);
            (c as MonoBehaviour)?.AwakeOnce();
            return c;
        }

        // Creates and attaches a component without waking it.
        internal Component Attach(Type componentType)
        {
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType == typeof(Transform))
                throw new ArgumentException("Cannot add a component of type " + componentType.Name);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb && m_inScene)
                Engine.Register(mb);
            return c;
        }

        /// <summary>An active scene object by name, or by path "a/b" from a root.</summary>
        public static GameObject Find(string name)
        {
            // The leading slash is dropped, so "/Hand" matches an active object of that name at
            // any depth, where Unity takes a leading slash to mean a root object only.
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject root in Engine.s_roots)
            {
                if (slash < 0)
                {
                    GameObject found = Search(root, go => go.name == path);
                    if (found != null)
                        return found;
                }
                else if (root.name == path.Substring(0, slash))
                {
                    Transform t = root.m_transform.Find(path.Substring(slash + 1));
                    if (t != null && t.m_gameObject.activeInHierarchy)
                        return t.m_gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that nothing carries, defined or not, gives null in this stub, unlike Unity, which
        /// throws for a tag that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject root in Engine.s_roots)
            {
                GameObject found = Search(root, go => go.m_tag == tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static GameObject Search(GameObject go, Func<GameObject, bool> match)
        {
            if (!go.m_activeSelf)
                return null;
            if (match(go))
                return go;
            foreach (Transform child in go.m_transform.m_children)
            {
                GameObject found = Search(child.m_gameObject, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>Calls the method on every behaviour here; an IEnumerator result runs as a coroutine.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed)
                    mb.Receive(methodName, value);
            }
        }

        // Children first, then the components, then the object leaves its parent.
        internal override void DestroyNow()
        {
            if (m_destroyed || m_destroying)
                return;
            m_destroying = true;
            foreach (Transform child in m_transform.m_children.ToArray())
                child.m_gameObject.DestroyNow();
            foreach (Component c in m_components.ToArray())
            {
                if (!(c is Transform))
                    c.DestroyNow();
            }
            m_transform.Detach();
            m_transform.m_destroyed = true;
            m_destroyed = true;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.m_transform;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
        public Renderer renderer => GetComponent<Renderer>();
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();

        internal override void DestroyNow()
        {
            m_gameObject.m_components.Remove(this);
            m_destroyed = true;
        }
    }
}
