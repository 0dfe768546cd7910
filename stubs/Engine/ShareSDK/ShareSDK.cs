// Stands in for the ShareSDK Unity plugin's ShareSDK class: shares nowhere, keeps the shares it is given and reports success.
using System.Collections;
using System.Collections.Generic;

namespace cn.sharesdk.unity3d
{
    public enum ContentType
    {
        Image = 2
    }

    public enum PlatformType
    {
        SinaWeibo = 1, QZone = 6, Facebook = 10, Twitter = 11, WeChat = 22, WeChatMoments = 23
    }

    public enum ResponseState
    {
        Success = 1, Fail = 2
    }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public class ShareSDK
    {
        public static readonly List<KeyValuePair<PlatformType, Hashtable>> Shares = new List<KeyValuePair<PlatformType, Hashtable>>();

        public static void open(string appKey) { }

        public static void setCallbackObjectName(string objectName) { }

        public static void setPlatformConfig(PlatformType type, Hashtable configInfo) { }

        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            Shares.Add(new KeyValuePair<PlatformType, Hashtable>(type, content));
            // The handler always gets Success and runs at once, before shareContent returns; the
            // plugin reports the result later, through a message to the object named by
            // setCallbackObjectName.
            resultHandler?.Invoke(ResponseState.Success, type, content, null, true);
        }
    }
}
