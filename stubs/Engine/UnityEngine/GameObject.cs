// Stands in for Unity's UnityEngine.GameObject: a named node holding components, with activation, lookups and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        // A template held by an asset bundle or Resources: no life cycle runs on it.
        internal bool isAsset = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            if (!asset)
            {
                MakeLive();
            }
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Collider collider => GetComponent<Collider>();

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                if (!isAsset)
                {
                    RefreshTree();
                }
            }
        }

        internal void MakeLive()
        {
            SetLive(this);
            RefreshTree();
        }

        static void SetLive(GameObject g)
        {
            g.isAsset = false;
            EngineLoop.objects.Add(g);
            foreach (Component c in g.components)
            {
                if (c is MonoBehaviour m)
                {
                    EngineLoop.behaviours.Add(m);
                }
            }
            foreach (Transform child in g.transform.children)
            {
                SetLive(child.gameObject);
            }
        }

        // Runs Awake / OnEnable / OnDisable where this subtree's activation changed.
        internal void RefreshTree()
        {
            foreach (Component c in components.ToArray())
            {
                (c as MonoBehaviour)?.Refresh();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.RefreshTree();
            }
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (!isAsset && c is MonoBehaviour m)
            {
                EngineLoop.behaviours.Add(m);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            Component c = AddRaw(componentType);
            (c as MonoBehaviour)?.Refresh();
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        /// <summary>
        /// A type that is neither a Component nor an interface just finds nothing and gives null in
        /// this stub, where Unity rejects such a type with an ArgumentException.
        /// </summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive) where T : Component
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        // By name, or by a path such as "UI Root/Camera" ("/a" must be a root); active objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in EngineLoop.objects)
            {
                if (g.destroyed || !g.activeInHierarchy)
                {
                    continue;
                }
                Transform t = g.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.gameObject.name == parts[i]; i--)
                {
                    t = t.parent;
                }
                if (i < 0 && (!name.StartsWith("/") || t == null))
                {
                    return g;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method (private ones too) on every MonoBehaviour of an active object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            if (!isAsset && activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour m && !m.destroyed && EngineLoop.FindMethod(m.GetType(), methodName, value != null) is MethodInfo method)
                    {
                        found = true;
                        EngineLoop.Call(m, method, method.GetParameters().Length == 0 ? null : new[] { value });
                    }
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
