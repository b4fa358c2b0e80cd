// Stand-in for Unity's Instantiate: a deep copy of a GameObject hierarchy with its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.Hosting
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();
        private static readonly Type[] _rect = { typeof(RectTransform) };

        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            switch (original)
            {
                case GameObject g:
                    return CloneTree(g, parent, map);
                case Component c:
                    CloneTree(c.go, parent, map);
                    return map[c];
                default:
                    // Other objects, such as a ScriptableObject, cannot be cloned here, though
                    // Unity's Instantiate copies them.
                    throw new NotSupportedException("The stand-in does not instantiate " + original.GetType().Name);
            }
        }

        /// <summary>New objects and components (field initializers run), then the serialized fields, references inside
        /// the hierarchy remapped; then parented and, if active, awakened.</summary>
        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            foreach (GameObject g in Runtime.Subtree(original))
            {
                var copy = new GameObject(g.name, g.tr is RectTransform ? _rect : Type.EmptyTypes) { isActiveSelf = g.isActiveSelf };
                map[g] = copy;
                map[g.tr] = copy.tr;
                if (g != original)
                {
                    var p = (Transform)map[g.tr.parentT];
                    copy.tr.parentT = p;
                    p.kids.Add(copy.tr);
                }
                foreach (Component c in g.comps)
                    if (!(c is Transform)) map[c] = copy.AddSilently(c.GetType());
            }
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            var root = (GameObject)map[original];
            root.name = original.name + "(Clone)";
            if (parent != null) root.tr.SetParent(parent, false);
            else Runtime.Refresh(root);
            return root;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                if (TryMap(f.GetValue(from), map, depth, out object value)) f.SetValue(to, value);
        }

        /// <summary>Public and [SerializeField] instance fields of every base type, not [NonSerialized] nor readonly.</summary>
        private static List<FieldInfo> Fields(Type type)
        {
            if (_fields.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(all))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) list.Add(f);
            return _fields[type] = list;
        }

        /// <summary>False when the field keeps the new instance's own value (a type Unity does not serialize).</summary>
        private static bool TryMap(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            switch (value)
            {
                case null:
                case string _:
                    return true;
                case Object o:
                    result = map.TryGetValue(o, out Object mapped) ? mapped : o;
                    return true;
                case UnityEventBase e:
                    var copy = (UnityEventBase)CreatePlain(e.GetType());
                    foreach (Delegate d in e.persistent)
                        copy.persistent.Add(d.Target is Object t && map.TryGetValue(t, out Object n) ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d);
                    result = copy;
                    return true;
                case Delegate _:
                    return false;
            }
            Type type = value.GetType();
            // Structs are copied whole, so an object reference inside one keeps pointing at the
            // original, where Unity would remap it to the clone.
            if (type.IsValueType) return true;
            if (value is Array array)
            {
                Array a = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < a.Length; i++)
                    if (TryMap(array.GetValue(i), map, depth, out object item)) a.SetValue(item, i);
                result = a;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(TryMap(item, map, depth, out object m) ? m : null);
                result = list;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly || depth >= 10) return false;
            result = CreatePlain(type);
            CopyFields(value, result, map, depth + 1);
            return true;
        }

        private static object CreatePlain(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
    }
}
