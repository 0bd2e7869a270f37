// Stands in for the Parse SDK's ParseQuery<T> and ParseQueryExtensions (Parse): queries run over the objects in the ParseStore
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseQuery<T> where T : ParseObject
    {
        private readonly string className;
        private readonly List<Func<ParseStore.Entry, bool>> conditions;
        private readonly string orderKey;
        private readonly int limit;

        /// <summary>
        /// No limit is set at first, so a query without Limit returns every match, where the Parse
        /// server returns at most 100 by default.
        /// </summary>
        public ParseQuery(string className) : this(className, new List<Func<ParseStore.Entry, bool>>(), null, -1)
        {
        }

        private ParseQuery(string className, List<Func<ParseStore.Entry, bool>> conditions, string orderKey, int limit)
        {
            this.className = className;
            this.conditions = conditions;
            this.orderKey = orderKey;
            this.limit = limit;
        }

        internal string ClassName
        {
            get { return className; }
        }

        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            object stored = ParseStore.ToStorage(value);
            return Where(e => e.TryGet(key, out object v) ? ParseStore.ValuesEqual(v, stored) : stored == null);
        }

        public ParseQuery<T> WhereGreaterThanOrEqualTo(string key, object value)
        {
            object stored = ParseStore.ToStorage(value);
            return Where(e => e.TryGet(key, out object v) && ParseStore.Compare(v, stored) is int c && c >= 0);
        }

        public ParseQuery<T> WhereLessThanOrEqualTo(string key, object value)
        {
            object stored = ParseStore.ToStorage(value);
            return Where(e => e.TryGet(key, out object v) && ParseStore.Compare(v, stored) is int c && c <= 0);
        }

        public ParseQuery<T> OrderByDescending(string key)
        {
            return new ParseQuery<T>(className, conditions, key, limit);
        }

        public ParseQuery<T> Limit(int count)
        {
            return new ParseQuery<T>(className, conditions, orderKey, count);
        }

        /// <summary>
        /// The task is already complete on return, since the objects come from ParseStore in this
        /// process rather than from a server as in the SDK.
        /// </summary>
        public Task<IEnumerable<T>> FindAsync()
        {
            return Task.FromResult<IEnumerable<T>>(Run(limit).ToList());
        }

        public Task<T> FirstOrDefaultAsync()
        {
            return Task.FromResult(Run(1).FirstOrDefault());
        }

        public Task<T> GetAsync(string objectId)
        {
            T result = Where(e => e.Id == objectId).Run(1).FirstOrDefault();
            if (result == null)
            {
                return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "no results found for query"));
            }
            return Task.FromResult(result);
        }

        internal bool Matches(ParseStore.Entry entry)
        {
            return conditions.All(c => c(entry));
        }

        internal ParseQuery<T> Where(Func<ParseStore.Entry, bool> condition)
        {
            return new ParseQuery<T>(className, new List<Func<ParseStore.Entry, bool>>(conditions) { condition }, orderKey, limit);
        }

        private IEnumerable<T> Run(int count)
        {
            IEnumerable<ParseStore.Entry> entries = ParseStore.Entries(className).Where(Matches);
            if (orderKey != null)
            {
                entries = entries.OrderByDescending(e => e.TryGet(orderKey, out object v) ? v : null, Comparer<object>.Create((a, b) => ParseStore.Compare(a, b) ?? 0));
            }
            if (count >= 0)
            {
                entries = entries.Take(count);
            }
            return entries.Select(e => (T)ParseStore.Materialize(className, e)).ToList();
        }
    }

    public static class ParseQueryExtensions
    {
        public static ParseQuery<T> Or<T>(this ParseQuery<T> source, params ParseQuery<T>[] queries) where T : ParseObject
        {
            List<ParseQuery<T>> all = new List<ParseQuery<T>> { source };
            all.AddRange(queries);
            return new ParseQuery<T>(source.ClassName).Where(e => all.Any(q => q.Matches(e)));
        }
    }
}
