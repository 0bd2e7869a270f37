// Stands in for the Parse SDK's ParseUser (Parse): the current user is an automatic user kept in the ParseStore
namespace Parse
{
    public class ParseUser : ParseObject
    {
        internal const string UserClassName = "_User";

        public ParseUser() : base(UserClassName)
        {
        }

        public static ParseUser CurrentUser
        {
            get { return ParseStore.CurrentUser; }
        }
    }
}
