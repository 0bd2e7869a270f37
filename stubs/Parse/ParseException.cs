// Stands in for the Parse SDK's ParseException (Parse)
using System;

namespace Parse
{
    public class ParseException : Exception
    {
        /// <summary>
        /// The SDK defines many more error codes.
        /// </summary>
        public enum ErrorCode
        {
            OtherCause = -1,
            ObjectNotFound = 101,
            ScriptFailed = 141
        }

        public ParseException(ErrorCode code, string message, Exception cause = null) : base(message, cause)
        {
            Code = code;
        }

        public ErrorCode Code { get; private set; }
    }
}
