/*
 * MForm builds a query string by appending key=value pairs to a base URL. HttpClient performs one
 * HTTP request per GameObject. New creates it, and Request posts the message number and argument
 * pairs as a form through a coroutine. The response is unpacked using the same 6-byte header that
 * MessageParse.Write produces, deserialized with protobuf and passed to the stored callbacks, and
 * the object then destroys itself. A static cookie header is shared by all clients; it is taken
 * from any response carrying cookies and sent with every later request.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf.Meta;
using System.IO;
using System;

public class MForm
{
    string url;
    int count = 0;
    public MForm(){ }
    public MForm(string url){ this.url = url; }
    /// <summary>
    /// The first pair starts with "?" and later ones with "&amp;": base "a" with (k,1) then (m,z)
    /// gives "a?k=1&amp;m=z". Keys and values are appended as given.
    /// </summary>
    public void AddField(string key, string value)
    {
        if (count == 0)
            url += ("?" + key + "=" + value);
        else
            url += ("&" + key + "=" + value);
        count++;
    }
    public void AddField(string key, int value) { AddField(key, value.ToString()); }
    public void AddField(string key, float value) { AddField(key, value.ToString()); }
    public override string ToString()
    {
        return this.url;
    }
}
namespace UnityNetwork
{
    public class HttpClient : MonoBehaviour
    {
        
        enum ErrorCode
        {
            None = 0,
            ArgsError = 1,
            ConnectError = 2,
            ProtoBufError = 3,
            DecompressError = 4,
            CallBackError = 5,
        }
        public string domainUrl;
        
        /// <summary>
        /// Shared by every HttpClient; until a response sets it, Request only goes ahead for
        /// message 1.
        /// </summary>
        private static Dictionary<string, string> SelfCookie = null;

        private System.Type objType;
        private System.Type errorType;
        private System.Object obj;
        private System.Object errorObj;
        private System.Delegate callBack;
        private System.Delegate errCallBack;

        private System.Delegate errTipsCallBack;

        private System.Byte[] data;
        private WWWForm form;

        private bool needLoading = true;
        

        System.Collections.IEnumerator loadData(string url, WWWForm form, string par)
        {
            LoadStart();
            Debuger.Log("[HTTP] 请求:" + url + par);
            // The request posts form.data with the stored cookie headers; par is used only in log
            // lines.
            WWW www = new WWW(url, form.data, SelfCookie);
            yield return www;
            if (www.error == null && www.bytes != null)
            {
                data = www.bytes;
                Debuger.Log("[HTTP] 请求返回:" + par );
                // Any response with cookies replaces the shared header set for all later requests.
                Dictionary<string, string> cookie = UnityCookies.ParseCookies(www);
                if (cookie != null)
                {
                    SelfCookie = UnityCookies.GetCookieRequestHeader(cookie);
                    Debuger.Log("[HTTP] 收到Cookie");
                }
                ParseData();
            }
            else
            {
                Debuger.Log("[HTTP] 获取数据失败：" + url);
                // A connection error only reaches OnResult's logging branch, so no callback is
                // invoked.
                OnResult(ErrorCode.ConnectError);
            }
            LoadOver();
        }

        private void ParseData()
        {
            // Responses shorter than 6 bytes return with no callback. The exception is exactly 3
            // bytes, which counts as an empty success and calls callBack with (null, null).
            if (data == null || (data.Length < 6 && data.Length != 3)) return;
            if (data.Length == 3)
            {
                obj = null;
                OnResult(ErrorCode.None);
                return;
            }
            // Bytes 0–2 are the length, low byte first, and include the 2 message-number bytes.
            // For example 0x66, 0x00, 0x00 gives 102, so 100 body bytes are copied starting at
            // offset 6.
            int len = ((int)data[0]) | (((int)data[1]) << 8) | (((int)data[2]) << 16);
            len -= 2;
            bool hasCompress = data[3] == 0 ? false : true;
            // The message number is read low byte first from bytes 4 and 5.
            int msgNo = ((int)data[4]) | (((int)data[5]) << 8);
            byte[] buff = new byte[len];
            System.Buffer.BlockCopy(data, 6, buff, 0, len);
            if (hasCompress)
            {
                buff = MessageParse.DecompressData(buff);
            }
            MemoryStream mStream = new MemoryStream(buff);
            mStream.SetLength(buff.Length);
            Debuger.Log("[HTTP] 收到消息:" + msgNo + ", len:" + buff.Length);

            // Message 25 carries a body of errorType and is routed as CallBackError; any other
            // number is read into objType and reported as success.
            if (msgNo == 25)
            {
                try
                {
                    errorObj = RuntimeTypeModel.Default.Deserialize(mStream, null, errorType);
                }
                catch (System.Exception err)
                {
                    Debuger.Log("[消息] 消息：" + msgNo + ", protobuf反序列化失败");
                    OnResult(ErrorCode.ProtoBufError);
                    return;
                }
                OnResult(ErrorCode.CallBackError);
            }
            else
            {
                try
                {
                    obj = RuntimeTypeModel.Default.Deserialize(mStream, null, objType);
                }
                catch (System.Exception err)
                {
                    Debuger.Log("[消息] 消息：" + msgNo + ", protobuf反序列化失败");
                    OnResult(ErrorCode.ProtoBufError);
                    return;
                }
                OnResult(ErrorCode.None);
            }
               
            
        }
        /// <summary>
        /// Dispatches through reflection on the stored delegates. callBack takes (result, error)
        /// with one of them null, while errCallBack and errTipsCallBack take the error object
        /// alone.
        /// </summary>
        private void OnResult(ErrorCode error)
        {
            switch (error)
            {
                case ErrorCode.None:
                    if (callBack != null) callBack.Method.Invoke(callBack.Target, new object[] { obj, null });
                    break;
                case ErrorCode.CallBackError:
                    // A registered two-argument callback receives the error; otherwise the
                    // single-argument handler from Request<T> does.
                    if (callBack != null)
                        callBack.Method.Invoke(callBack.Target, new object[] { null, errorObj });
                    else
                    {
                        if (errCallBack != null) errCallBack.Method.Invoke(errCallBack.Target, new object[] {errorObj});
                    }
                    // The shared error-tips handler runs in addition to the request's own handler.
                    if (errTipsCallBack != null && errorObj != null) errTipsCallBack.Method.Invoke(errTipsCallBack.Target, new object[] { errorObj });
                    break;
                default:
                    // Other codes are only logged.
                    Debuger.Log("[HTTP] 连接或解析出错:" + error);
                    break;
            }
        }

        public bool Request<T,ErrType>(int msg, Action<T,ErrType> callBack, params object[] args)
        {
            // Without a stored cookie only message 1 may be sent; every other request is refused
            // up front with false.
            if (SelfCookie == null && msg != 1)
            {
                return false;
            }
            objType = typeof(T);
            errorType = typeof(ErrType);
            this.callBack = callBack;
            //参数必须是成对的键值
            if (args.Length % 2 != 0)
            {
                // An odd argument count is reported through OnResult's logging branch, and no
                // request is made.
                OnResult(ErrorCode.ArgsError);
                return false;
            }
            WWWForm form = new WWWForm();
            form.AddField("c", msg);
            int pairCount = args.Length / 2;
            string url = domainUrl;
            string urlPars = "?c=" + msg;
            // args alternate key and value. ("id", 5, "n", "a") adds the form fields id=5 and n=a
            // after c, and the log string becomes "?c=<msg>&id=5&n=a".
            for (int i = 0; i < pairCount; i++)
            {
                form.AddField(args[i * 2].ToString(), args[i * 2 + 1].ToString());
                urlPars += ("&" + args[i * 2].ToString() + "=" + args[i * 2 + 1].ToString());
            }
            StartCoroutine(loadData(url, form , urlPars));
            return true;
        }

        public bool Request<T>(int msg, Action<T> callBack, params object[] args)
        {
            if (SelfCookie == null && msg != 1)
            {
                return false;
            }
            // Registers T as the error type and the callback as the error handler only; callBack
            // and objType keep whatever values they already had.
            errorType = typeof(T);
            this.errCallBack = callBack;
            //参数必须是成对的键值
            if (args.Length % 2 != 0)
            {
                OnResult(ErrorCode.ArgsError);
                return false;
            }
            WWWForm form = new WWWForm();
            form.AddField("c", msg);
            int pairCount = args.Length / 2;
            string url = domainUrl;
            string urlPars = "?c=" + msg;
            for (int i = 0; i < pairCount; i++)
            {
                form.AddField(args[i * 2].ToString(), args[i * 2 + 1].ToString());
                urlPars += ("&" + args[i * 2].ToString() + "=" + args[i * 2 + 1].ToString());
            }
            StartCoroutine(loadData(url, form, urlPars));
            return true;
        }

        /// <summary>
        /// 加载开始
        /// </summary>
        void LoadStart()
        {
            // The loading hooks on NetManager run only when New was called with loading true.
            if (needLoading && NetManager.instance.OnHttpMsgLoadStart != null)
            {
                NetManager.instance.OnHttpMsgLoadStart.Invoke();
            }
        }

        /// <summary>
        /// 加载结束
        /// </summary>
        void LoadOver()
        {
            if (needLoading && NetManager.instance.OnHttpMsgLoadOver != null)
            {
                NetManager.instance.OnHttpMsgLoadOver.Invoke();
            }
            // The GameObject is destroyed 2.5 seconds after the response is handled, so the client
            // is gone shortly after its request completes.
            Destroy(gameObject,2.5f);
        }

        public static HttpClient New(string netname,bool loading = true)
        {
            // Each call makes a new GameObject named after the request, carrying its own
            // HttpClient.
            GameObject go = new GameObject("~net->"+netname);
            HttpClient net = go.AddComponent<HttpClient>();
            net.domainUrl = NetworkUpdater.HttpMsgURL;
            // The error-tips delegate is copied at creation, so later reassignment on NetManager
            // does not reach this client.
            net.errTipsCallBack = NetManager.instance.OnHttpMsgErrCallBack;
            net.needLoading = loading;
            return net;
        }
    }
}
