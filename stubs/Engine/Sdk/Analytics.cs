// Stands in for the Umeng analytics Unity plugin: there is no analytics service, so no device info.
namespace Umeng
{
    public class Analytics
    {
        public static string GetDeviceInfo()
        {
            return null;
        }
    }
}
