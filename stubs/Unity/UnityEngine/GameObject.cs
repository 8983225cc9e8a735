// Stand-in for Unity's UnityEngine.GameObject: active state through the parents, components, and
// the Awake, OnEnable, OnDisable and OnDestroy calls that Unity makes when that state changes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object here gets a RectTransform, unlike Unity, where a new GameObject gets a
            // plain Transform.
            transform = AddComponent<RectTransform>();
            all.Add(this);
        }

        private GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal IEnumerable<Component> Components => components;

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy)
            {
                SetHierarchyActive(activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            foreach (RequireComponent require in Attribute.GetCustomAttributes(typeof(T), typeof(RequireComponent)))
            {
                if (GetComponent(require.m_Type) == null)
                {
                    Attach((Component)Activator.CreateInstance(require.m_Type));
                }
            }

            return (T)Attach(new T());
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Inactive children are searched too, unlike Unity, whose GetComponentInChildren skips
        /// inactive objects unless asked to include them.
        /// </summary>
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        public static GameObject Find(string name)
        {
            // Only whole names match here, unlike Unity, which also takes a path with slashes
            // through the hierarchy.
            return all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.behaviours.Add(behaviour);
                if (activeInHierarchy)
                {
                    behaviour.Activate();
                }
            }

            return component;
        }

        internal void SetHierarchyActive(bool nowActive)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (nowActive)
                {
                    behaviour.Activate();
                }
                else
                {
                    behaviour.Deactivate();
                }
            }

            foreach (var child in transform.Children.Where(c => c.gameObject.activeSelf).ToList())
            {
                child.gameObject.SetHierarchyActive(nowActive);
            }
        }

        internal void RemoveComponent(Component component)
        {
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Deactivate();
            }

            components.Remove(component);
            component.destroyed = true;
            PlayerLoop.behaviours.Remove(component as MonoBehaviour);
        }

        internal void DestroyTree()
        {
            if (activeInHierarchy)
            {
                SetHierarchyActive(false);
            }

            foreach (var child in transform.Children.ToList())
            {
                child.gameObject.DestroyTree();
            }

            foreach (var behaviour in components.OfType<MonoBehaviour>())
            {
                behaviour.Send("OnDestroy");
            }

            transform.SetParent(null);
            destroyed = true;
            all.Remove(this);
            PlayerLoop.behaviours.RemoveAll(b => b.gameObject == this);
        }

        /// <summary>
        /// Copies this object, its components and its children; copies maps each original to its copy.
        /// </summary>
        internal GameObject CloneTree(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name, active);
            copies[this] = copy;
            foreach (var component in components)
            {
                var componentCopy = (Component)component.ShallowCopy();
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
                if (componentCopy is MonoBehaviour behaviour)
                {
                    behaviour.ResetLifecycle();
                }
            }

            copy.transform = (Transform)copies[transform];
            copy.transform.ResetHierarchy();
            foreach (var child in transform.Children)
            {
                child.gameObject.CloneTree(copies).transform.AttachTo(copy.transform);
            }

            return copy;
        }

        internal void Register()
        {
            PlayerLoop.behaviours.AddRange(components.OfType<MonoBehaviour>());
            foreach (var child in transform.Children)
            {
                all.Add(child.gameObject);
                child.gameObject.Register();
            }
        }
    }
}
