// A stand-in for the Unity engine: GameObject, with activity, tags, layers and components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Objects.Add(this);
        }

        public GameObject() : this("New Game Object")
        {
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// No range check in this stub, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag only compares strings; in Unity,
        /// setting or comparing a tag that is not defined in the tag manager gives an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get => activeSelfField;
            internal set => activeSelfField = value;
        }

        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (activeSelfField != value)
            {
                activeSelfField = value;
                Engine.SyncTree(this);
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(System.Type type)
        {
            var component = (Component)System.Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Sync(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children)
            {
                child.gameObject.CollectInChildren(found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    var found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }
    }
}
