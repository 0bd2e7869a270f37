// Stands in for the Parse SDK's ParseObject (Parse): objects are saved into the in-memory ParseStore
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        internal readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public ParseObject(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }

        public string ObjectId { get; set; }

        public object this[string key]
        {
            get
            {
                if (!data.TryGetValue(key, out object value))
                {
                    throw new KeyNotFoundException("Key " + key + " not found in " + ClassName);
                }
                return value;
            }
            set
            {
                data[key] = value;
            }
        }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(key);
        }

        public T Get<T>(string key)
        {
            return ParseStore.ConvertTo<T>(this[key]);
        }

        public bool TryGetValue<T>(string key, out T result)
        {
            result = default(T);
            return data.TryGetValue(key, out object value) && ParseStore.TryConvert(value, out result);
        }

        public bool HasSameId(ParseObject other)
        {
            return other != null && ClassName == other.ClassName && ObjectId == other.ObjectId;
        }

        /// <summary>
        /// Saves into the in-memory store before returning an already completed task, whereas the
        /// SDK saves over the network and can fail.
        /// </summary>
        public Task SaveAsync()
        {
            ParseStore.Save(this);
            return Task.CompletedTask;
        }

        public static ParseObject CreateWithoutData(string className, string objectId)
        {
            ParseObject obj = Create(className);
            obj.ObjectId = objectId;
            return obj;
        }

        public static ParseQuery<ParseObject> GetQuery(string className)
        {
            return new ParseQuery<ParseObject>(className);
        }

        internal static ParseObject Create(string className)
        {
            return className == ParseUser.UserClassName ? new ParseUser() : new ParseObject(className);
        }
    }
}
