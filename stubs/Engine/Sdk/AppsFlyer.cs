// Stands in for the AppsFlyer Unity plugin: tracks nothing, keeps what it is given.
public class AppsFlyer
{
    public static string DevKey;
    public static string CallbackObject;
    public static string CallbackMethod;

    public static void setAppsFlyerKey(string key)
    {
        DevKey = key;
    }

    public static void loadConversionData(string callbackObject, string callbackMethod)
    {
        CallbackObject = callbackObject;
        CallbackMethod = callbackMethod;
    }
}
