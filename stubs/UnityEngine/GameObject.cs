// Stand-in for the Unity engine: GameObject (components, activation, lookups with the placeholder rule, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        // placeholder: stands for art (lookups answer); asset: a loaded prefab, outside the scene.
        internal bool activeSelfField = true, placeholder, asset, keep;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool asset, bool placeholder)
        {
            this.name = name;
            this.asset = asset;
            this.placeholder = placeholder;
            Attach(new Transform());
            if (!asset) Player.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelfField) return false;
                return true;
            }
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        // As in Unity, a name with '/' is a path up the parents; a leading '/' starts at a root.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Player.objects)
            {
                Transform t = go.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parent;
                if (i < 0 && (t == null || !name.StartsWith("/")) && go.activeInHierarchy) return go;
            }
            return null;
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) Player.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Any component type is added here with no check, a second Transform included. Unity
        /// refuses to add a Transform, since each GameObject already has one.
        /// </summary>
        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (Own(r.type) == null) AddComponent(r.type);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Player.FillSerialized(c);
            Attach(c);
            Player.Added(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        internal Component Own(Type t)
        {
            foreach (Component c in components) if (t.IsInstanceOfType(c)) return c;
            return null;
        }

        // A placeholder answers a single lookup with what the art would have held: a new T,
        // unless it holds one already (which Unity's scan skips while inactive).
        Component Supply(Type t)
        {
            bool addable = typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform);
            return placeholder && addable && Own(t) == null ? AddComponent(t) : null;
        }

        public Component GetComponent(Type t) { return Own(t) ?? Supply(t); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T x) list.Add(x);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)(InChildren(typeof(T)) ?? Supply(typeof(T)));
        }

        Component InChildren(Type t)
        {
            if (!activeInHierarchy) return null;
            Component c = Own(t);
            for (int i = 0; c == null && i < transform.children.Count; i++) c = transform.children[i].gameObject.InChildren(t);
            return c;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform p = transform; p != null; p = p.parent)
            {
                Component c = p.gameObject.activeInHierarchy ? p.gameObject.Own(typeof(T)) : null;
                if (c != null) return (T)(object)c;
            }
            return (T)(object)Supply(typeof(T));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T x) list.Add(x);
            foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
        }

        // Unity sends to every script of an active object; a message with no receiver is an error.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed) received |= Player.Send(b, methodName, value);
            }
            if (!received) Player.Error("SendMessage " + methodName + " has no receiver!");
        }
    }
}
