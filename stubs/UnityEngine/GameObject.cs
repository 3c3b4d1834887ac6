// Stands in for Unity's UnityEngine.GameObject: a named, activatable holder of components, always with a Transform. As in
// Unity, a component of an abstract type is not added (an error is logged and null returned).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        private readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            lock (scene)
            {
                scene.Add(this);
            }
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here, while Unity also sends OnEnable or OnDisable to the
        /// behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Only the object's own active flag is checked and the name is matched whole, unlike
        /// Unity, which also skips objects under an inactive parent and reads a name with '/' as a
        /// path.
        /// </summary>
        public static GameObject Find(string name)
        {
            lock (scene)
            {
                return scene.Find(gameObject => gameObject.activeSelf && gameObject.name == name);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType.IsAbstract)
            {
                Debug.LogError("Cannot add component of type '" + componentType.Name + "' because it is abstract. Add component of a type derived from it instead.");
                return null;
            }
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.added();
            return component;
        }

        internal void remove(Component component)
        {
            components.Remove(component);
        }

        internal override void destroy()
        {
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.destroy();
            }
            transform.SetParent(null);
            foreach (var component in components.ToArray())
            {
                component.destroy();
            }
            lock (scene)
            {
                scene.Remove(this);
            }
            base.destroy();
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
