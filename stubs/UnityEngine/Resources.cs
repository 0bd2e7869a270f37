// Stand-in for Unity's Resources and TextAsset: text files from Resources/ beside the program; a prefab is Resources/<path>.prefab
// listing its root object's component type names, one a line; blank placeholder prefabs otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void ClearCache() { cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset) && asset != null) return asset;
            asset = Create(path, systemTypeInstance);
            if (asset != null) cache[key] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(Load<T>(path)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        /// <summary>
        /// Does nothing here; Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        static Object Create(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string file = FindFile(path);
            bool prefab = file != null && file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase);
            if (file != null && !prefab && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (type == typeof(TextAsset)) return null;
            // For a path with no file, a GameObject, Component or Object request still gets a new
            // blank object here, where Unity's Load returns null.
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Driver.buildingAsset++;
                try
                {
                    GameObject go = new GameObject(name);
                    if (prefab)
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            if (line.Trim().Length > 0) go.AddComponent(FindType(line.Trim()));
                        }
                    }
                    if (!typeof(Component).IsAssignableFrom(type)) return go;
                    if (go.GetComponent(type) != null) return go.GetComponent(type);
                    return type == typeof(Transform) ? go.transform : go.AddComponent(type);
                }
                finally
                {
                    Driver.buildingAsset--;
                }
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                try
                {
                    Object o = (Object)Activator.CreateInstance(type, true);
                    o.name = name;
                    return o;
                }
                catch (MissingMethodException)
                {
                }
            }
            return null;
        }

        static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name);
                if (t != null) return t;
            }
            throw new TypeLoadException("Resources: no component type " + name);
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] parts = path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                bool last = i == parts.Length - 1;
                string found = null;
                string[] entries = last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
                Array.Sort(entries, StringComparer.Ordinal);
                foreach (string entry in entries)
                {
                    string entryName = Path.GetFileName(entry);
                    if (last && entryName.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                    if (last) entryName = Path.GetFileNameWithoutExtension(entryName);
                    if (entryName == parts[i])
                    {
                        found = entry;
                        break;
                    }
                    if (found == null && string.Equals(entryName, parts[i], StringComparison.OrdinalIgnoreCase)) found = entry;
                }
                if (found == null) return null;
                dir = found;
            }
            return parts.Length > 0 ? dir : null;
        }
    }
}
