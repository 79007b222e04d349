// Stand-in for the Unity engine: Object (identity, destroyed equals null, Destroy, Instantiate with Unity's serialized-field copy) and the attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string mName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public int GetInstanceID() { return id; }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Destroyed at the end of the frame, as in Unity.
        public static void Destroy(Object obj, float t = 0f)
        {
            GameObject go = obj as GameObject ?? (obj is Component c ? c.go : null);
            if (go != null && go.asset) Player.Error("Destroying assets is not permitted to avoid data loss.");
            else if (Alive(obj)) Player.DestroyLater(obj, t);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component c ? c.gameObject : null);
            if (Alive(go)) go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original);
            Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        public static Object Instantiate(Object original)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                GameObject source = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                GameObject copy = CloneTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                }
                Player.Awaken(copy);
                return map[original];
            }
            // MemberwiseClone copies every field, the readonly instance id included, so the clone
            // shares GetInstanceID and GetHashCode with its original and also shares any
            // referenced arrays or lists. Unity gives a clone its own instance id and copies only
            // serialized data.
            Object o = (Object)original.MemberwiseClone();
            o.mName = original.name + "(Clone)";
            return o;
        }

        // Rebuilds the hierarchy with the same components (new instances) and records old to new in map.
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false, source.placeholder);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfField = source.activeSelf;
            Transform st = source.transform, t = go.transform;
            t.SetParentRaw(parent);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).enabledField = b.enabled;
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, t, map);
            return go;
        }

        // Unity's serializer: public or [SerializeField] instance fields of serializable types;
        // references into the cloned hierarchy point at the clones.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy. Unity's serializer brings back a null array,
            // List or serializable class field as an empty or newly constructed one.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)v, c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList c = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) c.Add(CopyValue(e, map));
                return c;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map);
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        // Engine components copy their whole state; scripts copy what Unity's serializer shows.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool shown = engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (shown && !f.IsInitOnly && !f.IsNotSerialized && (engine || Serializable(f.FieldType))) list.Add(f);
                }
            }
            return serializedFields[type] = list.ToArray();
        }

        // Types Unity 4 serializes: primitives, enums, strings, engine structs, Object references,
        // [Serializable] non-generic classes/structs of the game, and arrays/List<T> of those.
        internal static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Element(t.GetGenericArguments()[0]);
            return Element(t);
        }

        static bool Element(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsGenericType || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            return t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu path is dropped here. Unity keeps it to list the script in the editor's Add
        /// Component menu.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }
}
