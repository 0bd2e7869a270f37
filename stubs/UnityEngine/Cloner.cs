// Stand-in for Unity's Object.Instantiate: copies a GameObject tree with its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies an object for instantiation. A GameObject, or the GameObject of a given component, is
    /// rebuilt child by child, and a reference-keyed map pairs each source object with its copy.
    /// Fields are copied only once the whole tree exists, so references into the tree point at the
    /// copies while other Unity objects stay shared. Class values that are neither lists, arrays
    /// nor serializable types are left as the new component set them, and so are values nested more
    /// than ten levels deep. The clone is then placed and passed to Driver, and a component
    /// original returns its mapped copy.
    /// </summary>
    internal static class Cloner
    {
        static readonly object Skip = new object();

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, original.GetType(), map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone;
            Driver.buildingAsset++;
            try
            {
                clone = CopyTree(source, map);
            }
            finally
            {
                Driver.buildingAsset--;
            }
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, c.GetType(), map);
            }
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null)
            {
                Driver.Reparent(t, parent);
                if (worldPositionStays)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            else
            {
                t.localPosition = source.transform.position;
                t.localRotation = source.transform.rotation;
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            Driver.Adopt(clone);
            if (parent == null) Driver.Reparent(t, null);
            Driver.ActivityChanged(clone, false);
            return original is Component ? (Object)map[original] : clone;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.active = source.active;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = Driver.CreateComponent(go, c.GetType(), false);
            }
            foreach (Transform child in source.transform.children)
            {
                Driver.Reparent(CopyTree(child.m_GameObject, map).transform, go.transform);
            }
            return go;
        }

        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!stub && !Placeholders.IsSerialized(f)) continue;
                    object value = CopyValue(f.GetValue(source), map, 0);
                    if (value != Skip) f.SetValue(target, value);
                }
            }
            if (source is Behaviour b) ((Behaviour)target).m_Enabled = b.m_Enabled;
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (depth > 10) return Skip;
            if (value is Array array && t.GetArrayRank() == 1)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = CopyValue(array.GetValue(i), map, depth + 1);
                    copy.SetValue(item == Skip ? array.GetValue(i) : item, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    object c = CopyValue(item, map, depth + 1);
                    copy.Add(c == Skip ? item : c);
                }
                return copy;
            }
            if (Placeholders.IsSerializableType(t))
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(t, true);
                }
                catch (Exception)
                {
                    copy = RuntimeHelpers.GetUninitializedObject(t);
                }
                foreach (FieldInfo f in Placeholders.SerializedFields(t))
                {
                    object c = CopyValue(f.GetValue(value), map, depth + 1);
                    if (c != Skip) f.SetValue(copy, c);
                }
                return copy;
            }
            return Skip;
        }
    }
}
