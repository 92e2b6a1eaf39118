// Stand-in for Unity's GameObject: components, active state, tag, and the component searches
// (subclasses found, self first then depth-first, inactive objects skipped unless asked for).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isPrefabAsset;
        readonly Transform ownTransform;

        /// <summary>
        /// Any string is accepted, whereas Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        public bool activeSelf => active;

        public bool activeInHierarchy =>
            active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = (Transform)Attach(new Transform());
            Engine.Register(this);
        }

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// True for a scene object whose scripts get messages: not destroyed, active, and not part of a
        /// prefab asset.
        /// </summary>
        internal bool IsLive => !destroyed && activeInHierarchy && !Root.isPrefabAsset;

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
                Engine.Activate(this);
            else if (wasActive && !value)
                Engine.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
                Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children)
                if (includeInactive || child.gameObject.active)
                    child.gameObject.Collect(found, includeInactive);
        }
    }
}
