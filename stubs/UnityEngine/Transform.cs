// Stand-in for the Unity engine: Transform, the place and parent of a GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>World position is the parent's position plus the parent's world scale times localPosition.</summary>
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_localPosition;
        private Vector3 m_localScale = Vector3.one;
        private Quaternion m_localRotation = Quaternion.identity;

        internal Transform()
        {
        }
        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }

        public Vector3 position
        {
            // The world position ignores the parent's rotation: it is the parent's position plus
            // the parent's world scale times localPosition, whereas Unity also rotates the local
            // offset by the parent's world rotation. The setter inverts the same formula, and it
            // keeps localPosition's component at zero on any axis where the parent's world scale
            // is zero.
            get => m_parent == null ? m_localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, m_localPosition);
            set => m_localPosition = m_parent == null ? value : Divide(value - m_parent.position, m_parent.lossyScale, Vector3.zero);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        internal Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);
        internal Transform root => m_parent == null ? this : m_parent.root;

        /// <summary>Keeps the world position, rotation and scale; null makes a scene root.</summary>
        public Transform parent
        {
            get => m_parent;
            set
            {
                if (ReferenceEquals(value, m_parent))
                    return;
                bool was = m_gameObject.activeInHierarchy;
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                Detach();
                if (value == null)
                {
                    if (m_gameObject.m_inScene)
                        Engine.AddRoot(m_gameObject);
                }
                else
                    Attach(value);
                position = worldPosition;
                rotation = worldRotation;
                m_localScale = m_parent == null ? worldScale : Divide(worldScale, m_parent.lossyScale, m_localScale);
                m_gameObject.ActiveChanged(was);
            }
        }

        // Links under a parent with no world-keeping and no wake-up.
        internal void Attach(Transform parent)
        {
            m_parent = parent;
            parent.m_children.Add(this);
        }

        internal void Detach()
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent = null;
            }
            else
                Engine.RemoveRoot(m_gameObject);
        }

        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];

        /// <summary>A descendant by path "a/b", inactive ones included; null when missing.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.m_children)
                {
                    if (child.m_gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        /// <summary>Unity's obsolete two-argument form: turns about the world axis by angle radians.</summary>
        public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * 57.29578f, axis) * rotation;

        // Component-wise a / b; where b is 0 the fallback's component is kept.
        private static Vector3 Divide(Vector3 a, Vector3 b, Vector3 fallback) => new Vector3(
            b.x != 0f ? a.x / b.x : fallback.x, b.y != 0f ? a.y / b.y : fallback.y, b.z != 0f ? a.z / b.z : fallback.z);
    }
}
