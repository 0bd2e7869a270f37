// Stands in for the Parse server: the saved objects, kept in memory and in parse.json under Application.persistentDataPath
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Parse
{
    internal static class ParseStore
    {
        internal sealed class Entry
        {
            internal string Id;
            internal Dictionary<string, object> Data;

            internal bool TryGet(string key, out object value)
            {
                if (key == "objectId")
                {
                    value = Id;
                    return true;
                }
                return Data.TryGetValue(key, out value);
            }
        }

        private sealed record Pointer(string ClassName, string ObjectId);

        private static string loadedPath;
        private static Dictionary<string, Dictionary<string, Entry>> classes;
        private static string currentUserId;
        private static ParseUser currentUser;

        static ParseStore()
        {
            Driver.OnReset += () => loadedPath = null;
        }

        private static Dictionary<string, Entry> Class(string className)
        {
            string path = Path.Combine(Application.persistentDataPath, "parse.json");
            if (path != loadedPath)
            {
                loadedPath = path;
                Load(path);
            }
            if (!classes.TryGetValue(className, out Dictionary<string, Entry> entries))
            {
                classes[className] = entries = new Dictionary<string, Entry>();
            }
            return entries;
        }

        internal static IEnumerable<Entry> Entries(string className)
        {
            return Class(className).Values.ToList();
        }

        /// <summary>
        /// Never null here. With no stored current user, or one whose entry is missing, a new _User
        /// entry is saved and written to parse.json as the current user. The Parse .NET SDK's
        /// CurrentUser is null until someone signs up or logs in.
        /// </summary>
        internal static ParseUser CurrentUser
        {
            get
            {
                Class(ParseUser.UserClassName);
                if (currentUser == null)
                {
                    ParseUser user = new ParseUser { ObjectId = currentUserId };
                    if (currentUserId == null || !Fetch(user))
                    {
                        user.ObjectId = null;
                        Save(user);
                        currentUserId = user.ObjectId;
                        Write();
                    }
                    currentUser = user;
                }
                return currentUser;
            }
        }

        /// <summary>
        /// Finishes before returning and stores no createdAt or updatedAt, which the Parse server
        /// sets on each save. Every save also rewrites parse.json in full.
        /// </summary>
        internal static void Save(ParseObject obj)
        {
            Dictionary<string, Entry> entries = Class(obj.ClassName);
            if (obj.ObjectId == null)
            {
                obj.ObjectId = NewId();
            }
            entries[obj.ObjectId] = new Entry { Id = obj.ObjectId, Data = obj.data.ToDictionary(p => p.Key, p => ToStorage(p.Value)) };
            Write();
        }

        internal static bool Fetch(ParseObject obj)
        {
            if (obj.ObjectId == null || !Class(obj.ClassName).TryGetValue(obj.ObjectId, out Entry entry))
            {
                return false;
            }
            obj.data.Clear();
            foreach (KeyValuePair<string, object> pair in entry.Data)
            {
                obj.data[pair.Key] = FromStorage(pair.Value);
            }
            return true;
        }

        internal static ParseObject Materialize(string className, Entry entry)
        {
            ParseObject obj = ParseObject.CreateWithoutData(className, entry.Id);
            Fetch(obj);
            return obj;
        }

        private static string NewId()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            return new string(Enumerable.Range(0, 10).Select(_ => chars[System.Random.Shared.Next(chars.Length)]).ToArray());
        }

        internal static object ToStorage(object value)
        {
            switch (value)
            {
                case ParseObject obj:
                    if (obj.ObjectId == null)
                    {
                        Save(obj);
                    }
                    return new Pointer(obj.ClassName, obj.ObjectId);
                case string _:
                    return value;
                case IDictionary<string, object> dict:
                    return dict.ToDictionary(p => p.Key, p => ToStorage(p.Value));
                case IEnumerable list:
                    return list.Cast<object>().Select(ToStorage).ToList();
                default:
                    return value;
            }
        }

        private static object FromStorage(object value)
        {
            switch (value)
            {
                case Pointer p:
                    return ParseObject.CreateWithoutData(p.ClassName, p.ObjectId);
                case Dictionary<string, object> dict:
                    return dict.ToDictionary(p => p.Key, p => FromStorage(p.Value));
                case List<object> list:
                    return list.Select(FromStorage).ToList();
                default:
                    return value;
            }
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is float || value is double || value is decimal || value is short || value is byte || value is uint || value is ulong;
        }

        internal static bool ValuesEqual(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
            }
            return Equals(a, b);
        }

        internal static int? Compare(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
            }
            if (a is DateTime da && b is DateTime db)
            {
                return da.ToUniversalTime().CompareTo(db.ToUniversalTime());
            }
            if (a is string sa && b is string sb)
            {
                return string.CompareOrdinal(sa, sb);
            }
            if (a is bool ba && b is bool bb)
            {
                return ba.CompareTo(bb);
            }
            return null;
        }

        internal static T ConvertTo<T>(object value)
        {
            if (!TryConvert(value, out T result))
            {
                throw new InvalidCastException("Cannot convert " + (value == null ? "null" : value.GetType().Name) + " to " + typeof(T).Name);
            }
            return result;
        }

        internal static bool TryConvert<T>(object value, out T result)
        {
            result = default(T);
            if (value is T direct)
            {
                result = direct;
                return true;
            }
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (value == null)
            {
                return !typeof(T).IsValueType || target != typeof(T);
            }
            if (IsNumber(value) && (target.IsPrimitive || target == typeof(decimal)) && target != typeof(bool) && target != typeof(char))
            {
                result = (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                return true;
            }
            if (target == typeof(DateTime) && value is string s && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime date))
            {
                result = (T)(object)date;
                return true;
            }
            return false;
        }

        private static void Load(string path)
        {
            classes = new Dictionary<string, Dictionary<string, Entry>>();
            currentUserId = null;
            currentUser = null;
            if (!File.Exists(path))
            {
                return;
            }
            JsonObject root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
            currentUserId = (string)root?["currentUser"];
            if (root?["classes"] is JsonObject all)
            {
                foreach (KeyValuePair<string, JsonNode> cls in all)
                {
                    Dictionary<string, Entry> entries = classes[cls.Key] = new Dictionary<string, Entry>();
                    foreach (KeyValuePair<string, JsonNode> obj in (JsonObject)cls.Value)
                    {
                        entries[obj.Key] = new Entry { Id = obj.Key, Data = (Dictionary<string, object>)Decode(obj.Value) };
                    }
                }
            }
        }

        private static void Write()
        {
            JsonObject all = new JsonObject();
            foreach (KeyValuePair<string, Dictionary<string, Entry>> cls in classes)
            {
                JsonObject entries = new JsonObject();
                foreach (Entry entry in cls.Value.Values)
                {
                    entries[entry.Id] = Encode(entry.Data);
                }
                all[cls.Key] = entries;
            }
            JsonObject root = new JsonObject { ["currentUser"] = currentUserId, ["classes"] = all };
            Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
            File.WriteAllText(loadedPath, root.ToJsonString());
        }

        internal static JsonNode Encode(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string s:
                    return JsonValue.Create(s);
                case bool b:
                    return JsonValue.Create(b);
                case DateTime d:
                    return new JsonObject { ["__type"] = "Date", ["iso"] = d.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture) };
                case Pointer p:
                    return new JsonObject { ["__type"] = "Pointer", ["className"] = p.ClassName, ["objectId"] = p.ObjectId };
                case IDictionary<string, object> dict:
                    JsonObject obj = new JsonObject();
                    foreach (KeyValuePair<string, object> pair in dict)
                    {
                        obj[pair.Key] = Encode(pair.Value);
                    }
                    return obj;
                case IEnumerable list:
                    return new JsonArray(list.Cast<object>().Select(Encode).ToArray());
                case float _:
                case double _:
                case decimal _:
                    return JsonValue.Create(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                default:
                    return IsNumber(value) ? JsonValue.Create(Convert.ToInt64(value, CultureInfo.InvariantCulture)) : JsonValue.Create(value.ToString());
            }
        }

        internal static object Decode(JsonNode node)
        {
            switch (node)
            {
                case null:
                    return null;
                case JsonArray array:
                    return array.Select(Decode).ToList();
                case JsonObject obj:
                    string type = (string)obj["__type"];
                    if (type == "Date")
                    {
                        return DateTime.Parse((string)obj["iso"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToUniversalTime();
                    }
                    if (type == "Pointer")
                    {
                        return new Pointer((string)obj["className"], (string)obj["objectId"]);
                    }
                    return obj.ToDictionary(p => p.Key, p => Decode(p.Value));
                default:
                    JsonValue value = node.AsValue();
                    if (value.TryGetValue(out bool b))
                    {
                        return b;
                    }
                    if (value.TryGetValue(out string s))
                    {
                        return s;
                    }
                    if (value.TryGetValue(out long l))
                    {
                        return l;
                    }
                    return value.GetValue<double>();
            }
        }
    }
}
