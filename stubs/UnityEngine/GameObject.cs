// Stands in for Unity's GameObject: active flags, tag, components and the tag search.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly RectTransform _transform;
        bool _activeSelf;
        string _tag = "Untagged";

        public GameObject(string name) : this(name, true)
        {
            Engine.ObjectAppeared(this);
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            _activeSelf = active;
            Engine.Register(this);
            _transform = new RectTransform();
            Attach(_transform);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.Register(c);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || destroyed) return false;
                var p = _transform.parent;
                return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Any string is accepted here and null becomes "Untagged", whereas Unity throws a
        /// UnityException for a tag that is not defined.
        /// </summary>
        public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Engine.Sync(Engine.BehavioursUnder(this));
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            // The object itself is searched even when inactive, whereas Unity, without
            // includeInactive, returns only components on objects that are active in the
            // hierarchy.
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in _transform)
            {
                if (!includeInactive && !child.gameObject.activeSelf) continue;
                found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; !ReferenceEquals(t, null); t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) Engine.Sync(new List<MonoBehaviour> { mb });
            return c;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, whereas Unity throws a
        /// UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.Objects)
                if (go._tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Engine.Sync(new List<MonoBehaviour> { mb });
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && go.activeInHierarchy; } }
    }
}
