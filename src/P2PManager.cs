/*
 * Owns the single UDP socket of the peer-to-peer voice link. Init binds it to the first free port
 * from Port upward, starts an asynchronous receive, and sets up P2PMessageManager. Each received
 * datagram is handed to P2PMessageManager's queue, which Update drains on the caller's thread.
 * Every receive callback starts the next receive while mUdp is set, so StopListen ends the loop by
 * closing the socket and clearing mUdp. P2PProtocal holds the protocol byte values that lead each
 * packet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

public class P2PManager : Singleton<P2PManager>
{
    /// <summary>
    /// Udp实体
    /// </summary>
    private UdpClient mUdp;
    /// <summary>
    /// Broadcasts from P2PMessageManager target this port and the next two, matching the first
    /// ports Init tries.
    /// </summary>
    public static int DefaultPort = 7410;
    private int mPort = DefaultPort;
    /// <summary>
    /// 端口
    /// </summary>
    public int Port
    {
        get { return mPort; }
        set { mPort = value; }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        if (mUdp != null)
            mUdp.Close();

        // Tries up to 1000 consecutive ports, and each failed bind moves mPort up by one. With
        // 7410 busy and 7411 free, the socket ends on 7411 and Port reports 7411. mPort keeps the
        // bound value, so a later Init starts probing from there.
        for (int i = 0; i < 1000; i++)
        {
            try
            {
                mUdp = new UdpClient(mPort);
                break;
            }
            catch (Exception)
            {
                mPort++;
            }
        }

        if (mUdp == null)
        {
            Debuger.LogError("找不到可用端口");
        }

        StartListen();

        // Message handling is set up after listening starts; queued datagrams are only handled
        // when Update runs.
        Singleton<P2PMessageManager>.Instance.Init();
    }

    public void Update()
    {
        Singleton<P2PMessageManager>.Instance.Update();
    }

    public void StartListen()
    {
        Debuger.Log("StartListen...");
        mUdp.BeginReceive(new AsyncCallback(OnRecv), mUdp);
    }

    public void StopListen()
    {
        if (mUdp == null)
            return;
        Debuger.Log("StopListen...");
        Singleton<P2PMessageManager>.Instance.Clear();

        mUdp.Close();
        mUdp = null;
    }

    /// <summary>
    /// Runs on a thread-pool thread rather than Unity's main thread, which is why the datagram is
    /// only queued here and handled later in Update.
    /// </summary>
    void OnRecv(IAsyncResult ar)
    {
        IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
        // The socket this receive was begun on; Init and StopListen close it and let go of it.
        UdpClient udp = (UdpClient)ar.AsyncState;
        // A cleared mUdp means StopListen ran, so the loop stops without reading or starting
        // another receive.
        if (mUdp != null)
        {
            byte[] buffer = null;
            try
            {
                buffer = udp.EndReceive(ar, ref remote);
            }
            catch (SocketException)
            {
                // This receive failed; the socket listens on.
            }
            catch (Exception)
            {
                // The socket was closed (Init, StopListen).
                return;
            }
            if (buffer != null)
                Singleton<P2PMessageManager>.Instance.RecieveMessage(buffer, remote);

            // Starting the next receive after every datagram keeps one receive pending on this
            // socket.
            try
            {
                udp.BeginReceive(new AsyncCallback(OnRecv), udp);
            }
            catch (ObjectDisposedException)
            {
                // Closed meanwhile (Init, StopListen).
            }
        }
    }
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="ep"></param>
    public void Send(byte[] buffer, IPEndPoint ep)
    {
        // Before Init or after StopListen the send is dropped silently.
        if (mUdp != null)
            mUdp.Send(buffer, buffer.Length, ep);
    }

    void OnSend(IAsyncResult ar)
    {
        mUdp.EndSend(ar);
    }
}

/// <summary>
/// Protocol byte values, written first by P2PWriteStream.WriteProtocal and read first by
/// P2PReadStream.ReadProtocal. 0 is also the value P2PWriteStream treats as "no protocol written".
/// </summary>
public static class P2PProtocal
{
    public const byte Null = 0;
    public const byte RegisterMic = 1;
    public const byte MicSamples = 2;
    public const byte DegisterMic = 3;
    static HashSet<byte> mImportantMessages = new HashSet<byte> { MicSamples };

    /// <summary>
    /// 判断一个协议是否是重要消息
    /// </summary>
    /// <param name="protocal"></param>
    /// <returns>true=这个协议是重要消息</returns>
    public static bool IsImportant(byte protocal)
    {
        // True only for MicSamples, the one member of the set.
        return mImportantMessages.Contains(protocal);
    }
}
