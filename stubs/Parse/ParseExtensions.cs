// Stands in for the Parse SDK's ParseExtensions (Parse)
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseExtensions
    {
        /// <summary>
        /// Completes synchronously, unlike the SDK's network fetch.
        /// </summary>
        public static Task<T> FetchAsync<T>(this T obj) where T : ParseObject
        {
            if (!ParseStore.Fetch(obj))
            {
                return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found."));
            }
            return Task.FromResult(obj);
        }
    }
}
