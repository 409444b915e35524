// Stands in for UnityEngine.GameObject: active state, components (added, looked up by class or
// interface, in children and parents), Find by name or path, and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;
        Transform ownTransform;

        /// <summary>A new object; with typeof(RectTransform) among the types it is a UI object.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            bool ui = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            ownTransform = ui ? new RectTransform() : new Transform();
            Attach(ownTransform);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = ownTransform.parentTransform;
                return active && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.SyncTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component (non-public constructors too); on an active object it wakes at once.</summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Sync(c);
            return c;
        }

        void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found, false);
            return found.Count > 0 ? found[0] : default(T);
        }

        /// <summary>This object's components first, then its descendants' depth-first; inactive objects are skipped.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in ownTransform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        /// <summary>
        /// Here inactive objects are searched too, unlike Unity, whose GetComponentInParent without
        /// includeInactive returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>An active object by name, or by a path "A/B" (B a child of A; a leading '/' means a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.activeInHierarchy && Matches(go.transform, parts, name.StartsWith("/")))
                {
                    return go;
                }
            }
            return null;
        }

        static bool Matches(Transform t, string[] parts, bool fromRoot)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentTransform)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
            }
            return !fromRoot || t == null;
        }

        /// <summary>Calls the named method on every script of this (active) object; logs an error when none has it.</summary>
        public void SendMessage(string methodName)
        {
            Send(methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value, true);
        }

        void Send(string methodName, object value, bool withArg)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    received |= Engine.Send(c, methodName, value, withArg);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
