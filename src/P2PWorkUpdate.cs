/*
 * Unity component that drives the voice P2P layer from the main thread. Awake publishes it as
 * instance and Init binds the socket. Each frame, Update pumps queued packets through
 * P2PMessageManager back into Handle, and OnDestroy stops listening. Handle dispatches on the
 * protocol byte to MicPhoneCenter.
 */
using UnityEngine;

public class P2PWorkUpdate : MonoBehaviour {

    public static P2PWorkUpdate instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {        
        Singleton<P2PManager>.Instance.Init();      
    }

    void Update()
    {        
        Singleton<P2PManager>.Instance.Update();
    }

    /// <summary>
    /// 处理接收的消息
    /// </summary>
    public void Handle(byte protocal, P2PReadStream stream)
    {
        Debuger.Log("收到语音协议：" + protocal);
        switch (protocal)
        {
            case P2PProtocal.RegisterMic:
                {
                    MicPhoneCenter.instance.OnRegisterMic(stream);
                }
                break;
            // The payload is decoded here as a P2PMicInfo, while register packets pass the raw
            // stream on instead.
            case P2PProtocal.MicSamples:
                {
                    MicPhoneCenter.instance.ReceiveMic(stream.ReadData<P2PMicInfo>());
                }
                break;
            case P2PProtocal.DegisterMic:                
                break;
            default:
                Debuger.LogError("未知协议号:" + protocal);
                break;
        }
    }
    public void OnDestroy()
    {
        Singleton<P2PManager>.Instance.StopListen();
    }
}
