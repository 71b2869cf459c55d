// Stand-in for the Unity engine (not Unity itself): the base of every engine object, with Unity's
// null rules for destroyed objects, Destroy at the end of the frame, Instantiate and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsDead { get { return destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDead;
            bool bNull = b is null || b.IsDead;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.IsDead; }

        /// <summary>
        /// Equals compares references only, so a destroyed object never equals null through Equals
        /// in this stub, unlike Unity, whose Equals follows the same destroyed-is-null rule as ==.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj) { PlayerLoop.QueueDestroy(obj); }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>Components on active objects of the loaded scenes, enabled or not.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.objects.Where(go => go.IsLive && go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy with its components and their serialized field values; a field
        /// that points inside the copied hierarchy points at the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var cloned in map.Values.OfType<GameObject>())
                cloned.asleep = false;
            PlayerLoop.Refresh(copy);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.asleep = true;
            go.tag = source.tag;
            go.selfActive = source.selfActive;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
                map[component] = go.Attach(component.GetType());
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour behaviour)
                ((Behaviour)target).enabledField = behaviour.enabledField;
            for (Type type = source.GetType(); type != null && type != typeof(Component) && type != typeof(Behaviour)
                 && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    if (!engine && !field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
                        continue;
                    field.SetValue(target, MapValue(field.GetValue(source), map));
                }
            }
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                case string _:
                    return value;
                case Object obj:
                    return map.TryGetValue(obj, out Object copy) ? copy : obj;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(MapValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        newList.Add(MapValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            // In this stub, a field holding an instance of a class without [Serializable] keeps
            // the very same instance in the copy. Unity does not serialize such a field, so its
            // clone never receives the original's reference.
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            object nested = RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, nested, map);
            return nested;
        }
    }
}
