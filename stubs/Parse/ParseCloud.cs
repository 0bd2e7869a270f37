// Stands in for the Parse SDK's ParseCloud (Parse): cloud functions are handlers registered with Define that answer from the ParseStore
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseCloud
    {
        private static readonly Dictionary<string, Func<IDictionary<string, object>, object>> functions = new Dictionary<string, Func<IDictionary<string, object>, object>>();

        static ParseCloud()
        {
            GameServer.Register();
            CoopCloud.Register();
            GiftCloud.Register();
        }

        public static void Define(string name, Func<IDictionary<string, object>, object> fn)
        {
            functions[name] = fn;
        }

        /// <summary>
        /// Unlike the SDK, which calls the server, this stub runs the handler synchronously and
        /// returns a task that is already completed or faulted.
        /// </summary>
        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
        {
            if (!functions.TryGetValue(name, out Func<IDictionary<string, object>, object> fn) || fn == null)
            {
                return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ScriptFailed, "function not found"));
            }
            try
            {
                return Task.FromResult(ParseStore.ConvertTo<T>(fn(parameters ?? new Dictionary<string, object>())));
            }
            catch (ParseException e)
            {
                return Task.FromException<T>(e);
            }
            catch (Exception e)
            {
                return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ScriptFailed, e.Message, e));
            }
        }
    }
}
