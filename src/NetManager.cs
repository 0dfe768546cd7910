/*
 * Wraps a TCP client with packet dispatch, connection-loss detection and checks on HTTP request
 * types. Two lazily created objects, instance and instanceTeam, each own a separate client. Update
 * must be called regularly: it runs every received packet, and when a logged-in link has dropped
 * without a manual disconnect it calls the close callback after enough polls. Send queues packets
 * only while connected and pushes the heartbeat deadline forward.
 */
using UnityEngine;
using UnityNetwork;
using System;

public class NetManager
{
    public System.Action OnHttpMsgLoadStart;
    public System.Action OnHttpMsgLoadOver;
    public System.Action<object> OnHttpMsgErrCallBack;

    private System.Action sendMsgCallBack;
    private System.Action closeCallBack;
    private NetTCPClient net;
    private bool isLinkOk;
    private bool needloading = true;

    private static NetManager _instance;
    private static NetManager _instanceTeam;
    private bool isManualCloseLink;

    private Type errType;


    public NetManager()
    {
        isLinkOk = false;
        isManualCloseLink = false;
        net = new NetTCPClient();
    }

    public static NetManager instance
    {
        get
        {
            if (_instance == null) _instance = new NetManager();
            return _instance;
        }
    }

    public static NetManager instanceTeam
    {
        get
        {
            if (_instanceTeam == null) _instanceTeam = new NetManager();
            return _instanceTeam;
        }
    }


    public MessageData getMessageData
    {
        get
        {
            return net.curMessageParse.curMessageData;
        }
    }


    /// <summary>
    /// Counts Update calls that find the link down; on the 51st, the login flag is cleared, the
    /// close callback runs and the count restarts. Connect and setting LoginOk to false also reset
    /// the count.
    /// </summary>
    public void Update()
    {
        while ((packet = net.curNetPool.GetRecvPacket()) != null)
        {
            packet.exce();
            packet = null;
        }
        if (isLinkOk && !net.isConnected && !isManualCloseLink)
        {
            LinkCount++;
            if (LinkCount > 50)
            {
                isLinkOk = false;
                if (closeCallBack != null) closeCallBack();
                LinkCount = 0;
            }
        }
    }

    public void RegHttpErrorType(Type ErrType)
    {
        errType = ErrType;
    }



    /// <summary>
    /// HTTP消息 错误类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="ErrType"></typeparam>
    /// <param name="msg">消息号</param>
    /// <param name="callBack">回调</param>
    /// <param name="args">参数</param>
    public bool httpRequest<T, ErrType>(int msg, System.Action<T, ErrType> callBack, params System.Object[] args)
    {
        // Only the type registered with RegHttpErrorType may be used as the error type; otherwise
        // nothing is sent and false is returned.
        if (typeof(ErrType) != errType)
        {
            Debuger.Log("[HTTP] 没有返回参数2必须为错误类型!" + msg);
            return false;
        }
        return HttpClient.New(typeof(T).Name, NeedLoading).Request<T, ErrType>(msg, callBack, args);
    }

    /// <summary>
    /// With one type parameter, the response type itself must be the registered error type.
    /// </summary>
    public bool httpRequest<T>(int msg, System.Action<T> callBack, params System.Object[] args)
    {
        if (typeof(T) != errType)
        {
            Debuger.Log("[HTTP] 没有返回错误参数!" + msg);
            return false;
        }
        return HttpClient.New(typeof(T).Name, NeedLoading).Request<T>(msg, callBack, args); ;
    }


    //有页面请求过
    public bool NeedLoading
    {
        // One-shot flag: reading it returns the stored value and resets it to true, so setting it
        // to false affects only the next request.
        get
        {
            var r = needloading;
            needloading = true;
            return r;
        }
        set
        {
            needloading = value;
        }
    }

    public bool LoginOk
    {
        get
        {
            return isLinkOk;
        }
        set
        {
            isLinkOk = value;
            if (!value)
                LinkCount = 0;
        }
    }

    public bool Connect(string ip, int port)
    {
        // Clears the manual-close flag so that a later drop is reported again.
        isManualCloseLink = false;
        isLinkOk = false;
        LinkCount = 0;
        return net.Connect(ip, port);
    }




    public bool isConnected
    {
        get
        {
            return net.isConnected;
        }
    }

    public bool isConnectedLoginOK
    {
        get
        {
            // True only when the socket is up and login has been marked successful.
            return net.isConnected & isLinkOk;
        }
    }



    public static readonly float HeartPackTime = 10;
    public void Send(int msgNo, object obj)
    {
        if (net.isConnected)
        {

            net.curNetPool.AddSendPacket(msgNo, obj);
            setSendHeartTime();
            if (sendMsgCallBack != null)
                sendMsgCallBack();
        }
    }

    /// <summary>
    /// A manual disconnect suppresses the loss handling in Update; net.Close is still called either
    /// way.
    /// </summary>
    public void Disconnect(bool manual =false)
    {
        isManualCloseLink = manual;
        if (net != null)
            net.Close();
    }

    public void Destory()
    {
        if (net != null)
            net.Free();
    }


    NetPacketRecv packet;
    int LinkCount;

    public float SendHeartTime;
    /// <summary>
    /// Deadline in real seconds since startup; for example, a send at 100 s with scale 1 sets it to
    /// 110.
    /// </summary>
    private void setSendHeartTime()
    {
        SendHeartTime = UnityEngine.Time.realtimeSinceStartup + HeartPackTime * HaertTimeScale;
    }
    public float HaertTimeScale = 1f;


    public void ListenSendMsg(System.Action sendMsgCallBack)
    {
        this.sendMsgCallBack = sendMsgCallBack;
    }

    public void listenClose(System.Action OnLostConnect)
    {
        closeCallBack = OnLostConnect;
    }
}
