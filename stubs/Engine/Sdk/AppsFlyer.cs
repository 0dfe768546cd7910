// Stands in for the AppsFlyer Unity plugin: tracks nothing.
public class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }

    public static void loadConversionData(string callbackObject, string callbackMethod) { }
}
