// Stand-in for Unity's UnityEngine.Object: names, destroyed objects that compare equal to null,
// Instantiate with Unity's copy rules, Destroy with a delay, and FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = RootOf(original).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        /// <summary>
        /// Copies the whole tree of the original: serialized fields are copied, references into the
        /// copied tree point at the copies, other fields start fresh. The clone is a live root.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = RootOf(original);
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopySerializedFields(from, pair.Value, map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Activate(clone);
            return (T)map[original];
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null)
                return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }

        /// <summary>
        /// This stub searches only the components of live objects, so a GameObject type gives
        /// nothing, while Unity's FindObjectsOfType can also return GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.LiveObjects().SelectMany(go => go.components).OfType<T>().ToArray();

        static GameObject RootOf(Object original) =>
            original as GameObject ?? ((Component)original).gameObject;

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components)
                if (!(component is Transform))
                    map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
        }

        static void CopySerializedFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                if (IsSerializable(f.FieldType))
                    f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        /// <summary>
        /// This stub copies only value types, strings, Objects and arrays of these, so List fields
        /// and Serializable classes keep their fresh values, while Unity's Instantiate copies those
        /// too.
        /// </summary>
        static bool IsSerializable(Type type)
        {
            if (type.IsArray)
                return IsSerializable(type.GetElementType());
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type);
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                case string _:
                case ValueType _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                default:
                    var array = (Array)value;
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(CloneValue(array.GetValue(i), map), i);
                    return arrayCopy;
            }
        }
    }
}
