// Stand-in for the Unity engine (not Unity itself): GameObject with its components, activation,
// the GetComponent family and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        /// <summary>Made while a scene is built or copied: no lifecycle until it wakes.</summary>
        internal bool asleep;
        internal bool prefab;
        internal bool kept;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            asleep = PlayerLoop.building;
            Attach(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            PlayerLoop.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted, unlike Unity, which throws when the tag isn't defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Live: in a loaded scene, awake, not destroyed and not part of a prefab.</summary>
        internal bool IsLive
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.gameObject.destroyed || t.gameObject.asleep || t.gameObject.prefab)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value)
                return;
            selfActive = value;
            PlayerLoop.Refresh(this);
        }

        public bool CompareTag(string value) { return tag == value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                    AddComponent(require.m_Type0);
            }
            Component component = Attach(type);
            PlayerLoop.Refresh(this, false);
            return component;
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        private Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        /// <summary>This object and its children; inactive children are left out unless asked for.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                if (includeInactive || child.gameObject.selfActive)
                    child.gameObject.Collect(found, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects on the way up are searched too, while Unity's GetComponentInParent
            // skips them unless includeInactive is passed.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>Calls the named method, private or not, on each MonoBehaviour of an active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                PlayerLoop.Call(behaviour, methodName, value);
        }
    }
}
