/*
 * Buffers incoming datagrams between the receive thread and the main thread, and sends outgoing
 * packets. RecieveMessage enqueues under a lock on mMessages. Update, driven from
 * P2PManager.Update, drains the queue under the same lock and hands each packet, positioned after
 * its protocol byte, to P2PWorkUpdate.Handle. SendMessage turns a P2PWriteStream into bytes for
 * P2PManager.Send, and SendMessageToAllDevice repeats that to broadcast addresses.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

public class P2PMessageManager : Singleton<P2PMessageManager>
{
    private static readonly float RESEND_TIME = 1f;

    struct Message
    {
        public byte[] Data;
        public IPEndPoint Ep;
    }

    private Queue<Message> mMessages = new Queue<Message>();
    private Dictionary<IPEndPoint, Queue<ImportantMessage>> mImportantMessages = new Dictionary<IPEndPoint, Queue<ImportantMessage>>();
    private Dictionary<IPEndPoint, HashSet<int>> mRecievedImportantMessages = new Dictionary<IPEndPoint, HashSet<int>>();

    private int mImportantMessageId;

    class ImportantMessage
    {
        public byte[] Data;
        public float Time;
        public IPEndPoint Ep;
        public int UniqueId;
    }

    public void Init()
    {
    }

    /// <summary>
    /// Called from P2PManager.StopListen. It resets the id counter so the next
    /// GetImportantMessageId returns 1. The received queue is not emptied, so packets already
    /// queued are still handled by the next Update.
    /// </summary>
    public void Clear()
    {
        mImportantMessages.Clear();
        mRecievedImportantMessages.Clear();

        mImportantMessageId = 0;
    }
    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // The lock stays held while handlers run, so a receive callback arriving meanwhile waits
        // in RecieveMessage until the queue is empty.
        lock (mMessages)
        {
            while (mMessages.Count > 0)
            {
                Message msg = mMessages.Dequeue();
                HandleMessage(msg);
            }
        }
    }
    /// <summary>
    /// 接收消息
    /// </summary>
    /// <param name="data">数据</param>
    /// <param name="ep">来源</param>
    public void RecieveMessage(byte[] data, IPEndPoint ep)
    {
        lock (mMessages)
        {
            var msg = new Message
            {
                Data = data,
                Ep = ep,
            };
            mMessages.Enqueue(msg);
        }
    }
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="stream">数据内容</param>
    /// <param name="ep">目标</param>
    public void SendMessage(P2PWriteStream stream, IPEndPoint ep)
    {
        // A null target is ignored rather than passed on to the socket.
        if (ep == null)
            return;

        var buffer = stream.GetBytes();

        Singleton<P2PManager>.Instance.Send(buffer, ep);
    }

    public void SendMessageToAllDevice(P2PWriteStream stream)
    {
        // Sends one copy each to the broadcast address on DefaultPort, DefaultPort+1 and
        // DefaultPort+2 (7410–7412 by default). These are the first three ports Init tries.
        for (int i = 0; i < 3; ++i)
        {
            IPEndPoint ep = new IPEndPoint(IPAddress.Broadcast, P2PManager.DefaultPort + i);
            SendMessage(stream, ep);
        }
    }

    /// <summary>
    /// 处理接收的消息
    /// </summary>
    /// <param name="message">消息内容</param>
    void HandleMessage(Message message)
    {
        P2PReadStream stream = new P2PReadStream(message.Data);
        // Leaves the stream positioned just after the protocol byte, so handlers read the payload
        // from its start.
        byte protocal = stream.ReadProtocal();        
        P2PWorkUpdate.instance.Handle(protocal, stream);
    }

    public int GetImportantMessageId()
    {
        // Pre-increment, so the first call after Clear returns 1 and ids start above
        // P2PWriteStream.NOT_IMPORTANT (0).
        return ++mImportantMessageId;
    }
}
