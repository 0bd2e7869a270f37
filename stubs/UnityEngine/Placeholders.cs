// Stand-in for Unity's scene and prefab data: fills a new component's serialized fields with blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        public const int MaxDepth = 5;
        public const int ListCount = 3;

        static int depth;
        static readonly List<Type> chain = new List<Type>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static void Fill(Component c)
        {
            Type type = c.GetType();
            chain.Add(type);
            try
            {
                FillFields(c, type, c.transform);
            }
            finally
            {
                chain.RemoveAt(chain.Count - 1);
            }
        }

        static void FillFields(object target, Type type, Transform owner)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                Type ft = f.FieldType;
                if (ft.IsValueType)
                {
                    if (IsSerializableType(ft) && ft.Assembly != typeof(Object).Assembly && depth < MaxDepth && !chain.Contains(ft))
                    {
                        object boxed = f.GetValue(target);
                        Nest(boxed, ft, owner);
                        f.SetValue(target, boxed);
                    }
                    continue;
                }
                if (f.GetValue(target) != null) continue;
                object value = Make(ft, f.Name, owner);
                if (value != null) f.SetValue(target, value);
            }
        }

        static void Nest(object target, Type type, Transform owner)
        {
            chain.Add(type);
            depth++;
            try
            {
                FillFields(target, type, owner);
            }
            finally
            {
                depth--;
                chain.RemoveAt(chain.Count - 1);
            }
        }

        static object Make(Type ft, string name, Transform owner)
        {
            if (ft == typeof(string)) return "";
            // A null GameObject or Component field gets a new child object under the owner, or the
            // found MonoSingleton instance; Unity leaves an unassigned reference on a new
            // component null.
            if (IsSceneType(ft)) return MakeChild(ft, name, owner);
            Type element = ft.IsArray && ft.GetArrayRank() == 1 ? ft.GetElementType()
                : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
            if (element != null)
            {
                List<object> items = new List<object>();
                if (IsSceneType(element))
                {
                    // Arrays and lists of scene types get ListCount (3) new children named name0
                    // to name2, where Unity would leave them empty; other element types stay
                    // empty, as in Unity.
                    for (int i = 0; i < ListCount; i++) items.Add(MakeChild(element, name + i, owner));
                }
                if (ft.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(ft);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (IsSerializableType(ft) && depth < MaxDepth && !chain.Contains(ft))
            {
                object o;
                try
                {
                    o = Activator.CreateInstance(ft, true);
                }
                catch (Exception)
                {
                    return null;
                }
                Nest(o, ft, owner);
                return o;
            }
            return null;
        }

        static object MakeChild(Type type, string name, Transform owner)
        {
            if (IsSingleton(type)) return Object.FindObjectOfType(type);
            if (depth >= MaxDepth || chain.Contains(type) || type.IsAbstract || type.ContainsGenericParameters
                || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
            {
                return null;
            }
            depth++;
            try
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(owner, false);
                if (type == typeof(GameObject)) return go;
                if (type == typeof(Transform)) return go.transform;
                return go.AddComponent(type);
            }
            finally
            {
                depth--;
            }
        }

        static bool IsSceneType(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        static bool IsSingleton(Type t)
        {
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && b.GetGenericTypeDefinition().Name == "MonoSingleton`1") return true;
            }
            return false;
        }

        public static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters) return false;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        public static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        public static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            List<Type> types = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                types.Insert(0, t);
            }
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (Type t in types)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) list.Add(f);
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }
    }
}
