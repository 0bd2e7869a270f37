// Stands in for the maker's billing plug-in (IAPAgent): its result codes
public enum IAPCode
{
    SUCCESS,
    PLUGIN_ERROR_MSG,
    INTERNET_CONNECTION,
}
