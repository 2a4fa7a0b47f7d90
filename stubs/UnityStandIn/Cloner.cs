// Stand-in for Unity's Instantiate (not Unity's code): copies a hierarchy with its serialized fields and points
// references into the original hierarchy at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? pose = null)
        {
            if (original is GameObject go) return CloneTree(go, parent, worldPositionStays, pose);
            if (original is Component c)
            {
                GameObject copy = CloneTree(c.gameObject, parent, worldPositionStays, pose);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>(), typeof(ScriptableObject));
                copy.name = so.name + "(Clone)";
                return copy;
            }
            return original.CloneAsset();
        }

        static GameObject CloneTree(GameObject original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? pose)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root;
            Host.BeginLoading();
            try
            {
                root = CreateCopies(original, map);
                root.name = original.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map, typeof(Component));
                }
                if (parent != null) root.transform.SetParent(parent, worldPositionStays);
                if (pose != null) root.transform.SetPositionAndRotation(pose.Value.position, pose.Value.rotation);
            }
            finally
            {
                Host.EndLoading();
            }
            if (root.activeInHierarchy) Host.Activate(root);
            return root;
        }

        static GameObject CreateCopies(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            if (!original.activeSelf) copy.SetActive(false);
            map[original] = copy;
            for (int i = 0; i < original.components.Count; i++)
            {
                Component from = original.components[i];
                Component to = i == 0 ? (from.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(from.GetType())) : copy.AddComponent(from.GetType());
                map[from] = to;
            }
            foreach (Transform child in original.transform.Children().ToList())
            {
                GameObject c = CreateCopies(child.gameObject, map);
                c.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>Copies the fields that Unity serializes: public ones and [SerializeField] ones.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type stopAt)
        {
            for (Type t = from.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map));
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            // Auto-property backing fields are skipped here even with [field: SerializeField],
            // which Unity serializes.
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(CompilerGeneratedAttribute))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static bool Serializable(Type type)
        {
            // Every value type is copied here, while Unity serializes only built-in structs and
            // those marked [Serializable].
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(type) || typeof(Events.UnityEventBase).IsAssignableFrom(type)) return true;
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IDictionary).IsAssignableFrom(type);
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    // A null field of a plain serializable class stays null here; Unity's
                    // serializer gives the clone a new instance.
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    Array copyArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copyArray.SetValue(CloneValue(array.GetValue(i), map), i);
                    return copyArray;
                case IList list when value.GetType().IsGenericType:
                    var copyList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copyList.Add(CloneValue(item, map));
                    return copyList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType) return value;
            if (value is Events.UnityEventBase ev) return ev.Copy(map);
            // The copy takes the value's runtime type, so a subclass in a base-class field stays a
            // subclass; Unity, without [SerializeReference], serializes by the field's declared
            // type.
            object copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map, typeof(object));
            return copy;
        }
    }

    public partial class Object
    {
        internal virtual Object CloneAsset() => (Object)MemberwiseClone();
    }

    public static partial class Host
    {
        internal static void BeginLoading() => loading++;
        internal static void EndLoading() => loading--;
    }
}
