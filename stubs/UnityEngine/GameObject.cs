// Stand-in for the Unity engine's GameObject (not the engine's code): components, active state with the engine's
// Awake/OnEnable/OnDisable calls, tag, and Find by name among active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool isAsset;
        bool m_Active = true;
        Transform m_Transform;

        /// <summary>
        /// Any string can be stored here, unlike the engine, which throws when a tag that is not
        /// defined is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Each new object gets a RectTransform in this stub, unlike the engine, which gives a
            // plain Transform unless RectTransform is among the types passed.
            m_Transform = new RectTransform();
            m_Transform.gameObject = this;
            this.components.Add(m_Transform);
            Engine.allObjects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (m_Transform.parent == null ? !isAsset : m_Transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Serialization.FillDefaults(c);
            components.Add(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        // Adds a component whose fields are already set (used by Instantiate); the engine messages run later.
        internal void AttachClone(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal void ReplaceTransform(Transform t)
        {
            components[components.IndexOf(m_Transform)] = t;
            m_Transform = t;
            t.gameObject = this;
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was == activeInHierarchy) return;
            foreach (GameObject g in SelfAndDescendants().ToList())
            {
                if (g != this && !g.m_Active) continue;
                foreach (Component c in g.components.ToList())
                    if (value) { if (g.activeInHierarchy) Engine.Activate(c); }
                    else Engine.Deactivate(c);
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in m_Transform.children.ToList())
                foreach (GameObject g in child.gameObject.SelfAndDescendants())
                    yield return g;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in m_Transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToList()) c.DestroyNow();
            m_Transform.SetParent(null, false);
            destroyed = true;
            Engine.allObjects.Remove(this);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject g in Engine.allObjects.ToList())
            {
                if (g.destroyed || !g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
                Transform t = g.transform;
                bool ok = true;
                for (int i = path.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == path[i];
                }
                if (ok) return g;
            }
            return null;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>(components.OfType<T>());
            foreach (Transform child in m_Transform.children)
                if (includeInactive || child.gameObject.activeInHierarchy)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        /// <summary>
        /// Inactive objects on the way up are searched too, unlike the engine's
        /// GetComponentInParent, which skips them unless asked to include inactive ones.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }
}
