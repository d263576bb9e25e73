// Stand-in for the Unity engine's Transform (not the engine's code): parent and ordered children, sibling order,
// positions (world = parent's world + local; rotation and scale don't move children here), scale and Euler angles.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        [System.NonSerialized] Transform m_Parent;
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Vector3 m_LocalEuler;
        [SerializeField] internal Vector3 m_LocalScale = new Vector3(1, 1, 1);

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 world = position, worldEuler = eulerAngles;
            bool wasActive = gameObject != null && gameObject.activeInHierarchy;
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = world; eulerAngles = worldEuler; }
            if (gameObject != null && !gameObject.destroyed && wasActive != gameObject.activeInHierarchy)
            {
                bool now = gameObject.activeInHierarchy;
                foreach (GameObject g in gameObject.SelfAndDescendants())
                    if (g.activeInHierarchy == now)
                        foreach (Component c in new List<Component>(g.components))
                            if (now) Engine.Activate(c); else Engine.Deactivate(c);
            }
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
        }
        public Vector3 localEulerAngles { get => m_LocalEuler; set => m_LocalEuler = value; }
        public Vector3 eulerAngles
        {
            get => m_Parent == null ? m_LocalEuler : m_Parent.eulerAngles + m_LocalEuler;
            set => m_LocalEuler = m_Parent == null ? value : value - m_Parent.eulerAngles;
        }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public void Translate(Vector3 translation) => position = position + translation;

        /// <summary>
        /// A transform without a parent gives 0 here, whereas Unity gives its index among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // Without a parent this stub leaves the order as it is, whereas Unity moves the
            // transform among the scene's root objects.
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }
}
