// Stand-in for Unity's GameObject, Component and Behaviour: components, activation and the
// component lookups (self first; inactive objects left out unless asked; interfaces found too).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool live;
        internal bool dontDestroyOnLoad;
        string tagValue = "Untagged";

        /// <summary>
        /// Any value is kept; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObjectValue = this;
            this.components.Add(t);
            UnityPlayer.Register(this);
            foreach (var c in components)
                if (c != typeof(RectTransform) && c != typeof(Transform)) AddComponent(c);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public string tag
        {
            get { return tagValue; }
            // Any tag is accepted here; Unity throws for a tag not defined in the project.
            set { tagValue = value; }
        }

        public bool CompareTag(string t) { return tagValue == t; }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parentValue)
                    if (!t.gameObjectValue.activeSelfValue) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            var before = transform.SelfAndDescendants().Where(t => t.gameObjectValue.activeInHierarchy).ToList();
            activeSelfValue = value;
            if (!live) return;
            if (value)
                UnityPlayer.Activate(this);
            else
                foreach (var t in before) UnityPlayer.Deactivate(t.gameObjectValue);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// No DisallowMultipleComponent check; Unity refuses a second component of a type marked
        /// with it.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) ReplaceTransform();
                return transform;
            }
            if (typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type)
                || typeof(UI.ScrollRect).IsAssignableFrom(type) || typeof(CanvasGroup).IsAssignableFrom(type))
                if (!(transform is RectTransform)) ReplaceTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.InitSerialized(c);
            c.gameObjectValue = this;
            components.Add(c);
            UnityPlayer.ComponentAdded(c);
            return c;
        }

        void ReplaceTransform()
        {
            var old = transform;
            var rt = new RectTransform();
            rt.gameObjectValue = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            foreach (var child in old.children)
            {
                rt.children.Add(child);
                child.parentValue = rt;
            }
            components[0] = rt;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(transform, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            var go = t.gameObjectValue;
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components)
                if (c is T && !c.destroyed) result.Add((T)(object)c);
            foreach (var child in t.children.ToList()) Collect(child, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentValue)
            {
                if (!t.gameObjectValue.activeInHierarchy) continue;
                var c = t.gameObjectValue.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject { get { return gameObjectValue; } }

        public Transform transform { get { return gameObjectValue.transform; } }

        public override string name
        {
            get { return gameObjectValue.name; }
            set { gameObjectValue.name = value; }
        }

        public string tag
        {
            get { return gameObjectValue.tag; }
            set { gameObjectValue.tag = value; }
        }

        public bool CompareTag(string t) { return gameObjectValue.CompareTag(t); }

        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObjectValue.GetComponentInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>() { return gameObjectValue.GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return gameObjectValue.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObjectValue != null && gameObjectValue.live && gameObjectValue.activeInHierarchy)
                    UnityPlayer.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObjectValue != null && gameObjectValue.activeInHierarchy; }
        }
    }
}
