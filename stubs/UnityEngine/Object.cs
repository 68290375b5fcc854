// A stand-in for the Unity engine: the base of all engine objects, with Instantiate, Destroy and Find.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o == null);

        /// <summary>
        /// Reference equality only, so a destroyed object's Equals(null) is false here, while
        /// Unity's Equals, like ==, treats a destroyed object as null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!(obj is null))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T t)
                {
                    found.Add(t);
                }
                foreach (var component in go.components)
                {
                    if (component is T tc)
                    {
                        found.Add(tc);
                    }
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, position, rotation);

        /// <summary>
        /// Copies the original's whole hierarchy. Script components are new instances that get the
        /// serialized fields of the original; engine components copy all their state. References
        /// into the copied hierarchy point at the copies.
        /// </summary>
        private static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var root = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyObject(root, null, map);
            copy.name = root.name + "(Clone)";
            copy.transform.localPosition = position ?? root.transform.position;
            copy.transform.localRotation = rotation ?? root.transform.rotation;
            foreach (var pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            Engine.SyncTree(copy);
            return map[original];
        }

        private static GameObject CopyObject(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name);
            to.layer = from.layer;
            to.tag = from.tag;
            to.activeSelf = from.activeSelf;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            if (parent != null)
            {
                to.transform.parentTransform = parent;
                parent.children.Add(to.transform);
            }
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (var component in from.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var clone = (Component)System.Activator.CreateInstance(component.GetType(), true);
                to.Attach(clone);
                map[component] = clone;
            }
            foreach (var child in from.transform.children)
            {
                CopyObject(child.gameObject, to.transform, map);
            }
            return to;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform)
            {
                return;
            }
            if (from is Behaviour behaviour)
            {
                ((Behaviour)to).enabledField = behaviour.enabledField;
            }
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (var type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                if (type == typeof(MonoBehaviour))
                {
                    break;
                }
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine || IsSerialized(field))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map, engine));
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            // Public or [SerializeField] readonly fields, and any struct, pass this test; Unity
            // skips readonly fields and serializes only primitives, enums, its own types and
            // structs marked [Serializable].
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            var type = field.FieldType;
            return field.GetCustomAttribute<System.NonSerializedAttribute>() == null && (type.IsValueType || type == typeof(string)
                || typeof(Object).IsAssignableFrom(type) || type.IsArray || typeof(IList).IsAssignableFrom(type)
                || type.GetCustomAttribute<System.SerializableAttribute>() != null);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, bool engine)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case System.Array array:
                    var newArray = (System.Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map, engine), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)System.Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(CopyValue(item, map, engine));
                    }
                    return newList;
                case System.ICloneable cloneable when engine && !(value is string):
                    return cloneable.Clone();
                default:
                    // An instance of a [Serializable] class, whether in a field or inside a copied
                    // list or array, is shared by the original and the clone here; Unity's
                    // serialization gives the clone its own copy.
                    return value;
            }
        }
    }
}
