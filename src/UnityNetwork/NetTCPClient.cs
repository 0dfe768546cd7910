/*
 * Runs a TCP connection with one background thread for receiving and one for sending. Both threads
 * are started in the constructor and park on events until a connect succeeds. Connect begins an
 * asynchronous connect; its callback clears the NetPool, allocates the receive buffers and wakes
 * both threads. The receive thread splits the byte stream into framed messages, decodes each
 * through MessageParse and queues it in the pool. The send thread drains the pool's send queue
 * into the socket each time it is signaled. Socket failures go through Close, which drops the
 * socket so both loops fall back to waiting.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using UnityEngine;

namespace UnityNetwork
{
    public class NetTCPClient
    {

        private Socket _socket;
        AutoResetEvent _sendEvent;
        AutoResetEvent _recvEvent;

        Thread _sendThread;
        Thread _recvThread;

        public int _sendTimeout = 3;
        public int _revTimeout = 3;
        /// <summary>
        /// recvBuf accumulates bytes across reads until whole frames are present; recvStream holds
        /// only the latest read.
        /// </summary>
        BytesStream recvBuf;
        BytesStream recvStream;

        public NetPool curNetPool;
        bool _isConnected;
        public MessageParse curMessageParse;

        public NetTCPClient()
        {
            _recvEvent = new AutoResetEvent(false);
            _recvThread = new Thread(OnReceiveData);
            _recvThread.IsBackground = true;
            _recvThread.Start();

            _sendEvent = new AutoResetEvent(false);
            _sendThread = new Thread(onSendData);
            _sendThread.IsBackground = true;
            _sendThread.Start();

            curNetPool = new NetPool();
            curMessageParse = new MessageParse();

            _isConnected = false;
        }

        public bool isConnected
        {
            get
            {
                // All three must hold: a socket exists, the socket reports itself connected, and
                // _isConnected is set, which only a successful connect callback does.
                if (_socket == null || !_socket.Connected || !_isConnected)
                    return false;
                return true;
            }
        }

        public bool Connect(string ip, int port)
        {
            // An already connected socket is kept; otherwise a new socket replaces any previous
            // one. The method returns true as soon as the attempt starts, so a failed connect
            // shows only as isConnected staying false. IPAddress.Parse throws on a malformed
            // address.
            if (_socket != null && _socket.Connected)
                return true;
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint iep = new IPEndPoint(IPAddress.Parse(ip), port);
            _socket.BeginConnect(iep, new AsyncCallback(ConnectionCallback), null);
            return true;
        }


        void ConnectionCallback(IAsyncResult ar)
        {
            try
            {
                _socket.EndConnect(ar);
            }
            catch (System.Exception)
            {
                // A failed connect returns silently, leaving both threads parked.
                return;
            }
            // Clears both queues, so any packets queued before the connection completed are
            // dropped.
            curNetPool.CleanAll();
            _isConnected = true;
            // The buffers are sized from the socket's receive buffer and must exist before the
            // receive thread is woken.
            recvBuf = new BytesStream(_socket.ReceiveBufferSize);
            recvStream = new BytesStream(_socket.ReceiveBufferSize);
            _recvEvent.Set();
            _sendEvent.Set();
        }


        void OnReceiveData()
        {
            while (true)
            {
                if (_isConnected)
                {
                    recvNetData();
                }
                else
                {
                    // Parked until a successful connect signals _recvEvent.
                    _recvEvent.WaitOne();
                }
            }
        }

        void recvNetData()
        {
            Socket socket = _socket;
            // A missing or dropped socket closes the client, and this loop then parks on its next
            // pass.
            if (socket == null || !socket.Connected)
            {
                Close();
                return;
            }
            try
            {
                recvStream.Clear();
                // Blocks until data arrives; a return of zero means the peer closed the
                // connection.
                int n = _socket.Receive(recvStream.Buf);
                if (n <= 0)//异常情况，客户端主动关闭异常
                {
                    Close();
                    return;
                }
                recvStream.Used = n;
                // New bytes are appended to any partial frame left over from earlier reads.
                recvBuf.Append(recvStream);

                //解消息头、长度、数据
                while (recvBuf.bytesAvailable > 4 && _socket != null)
                {
                    // msg length
                    int length = recvBuf.ReadInt24();
                    // Each frame starts with a 4-byte header: a 24-bit length followed by a
                    // compression flag byte. The length counts the 2-byte message number plus the
                    // body, so length 10 means msgNo followed by 8 body bytes. The loop needs more
                    // than 4 bytes, so a bare header waits for the next read.
                    bool isCompress = recvBuf.ReadByte() > 0;

                    if (recvBuf.bytesAvailable >= length)
                    {
                        //消息头4 +消息体(2+x)
                        int msgNo = recvBuf.ReadInt16();
                        // The body is length - 2 bytes because the message number already used 2
                        // of the counted bytes; MessageParse turns it into a packet with its
                        // callback.
                        NetPacketRecv packet = curMessageParse.Read(msgNo, recvBuf.ReadBytes(length - 2), isCompress);

                        curNetPool.AddRecvPacket(packet);

                        if (recvBuf.bytesAvailable == 0)
                        {
                            // Once every byte is consumed, the buffer is emptied before the next
                            // read appends.
                            recvBuf.Clear();
                        }
                    }
                    else
                    {
                        // not enought data , reset to read for next time
                        recvBuf.Pos -= 4;
                        // For example, if the header says 10 but only 6 bytes follow, the position
                        // goes back to the header start and the next Receive appends the rest
                        // before the header is read again.
                        return;
                    }
                }//end while
            }
            catch (System.Exception)
            {
                // Any failure while reading or decoding closes the connection; the next successful
                // connect allocates fresh buffers.
                Close();
            }
        }




        void onSendData()
        {
            while (true)
            {
                if (_isConnected)
                {
                    // Waits for AddSendPacket's signal; the inner loop then drains every queued
                    // packet, since several enqueues can collapse into one signal.
                    curNetPool.sendEvent.WaitOne();
                    Socket socket = _socket;
                    if (socket == null || !socket.Connected)
                    {
                        Close();
                        continue;
                    }
                    NetPacketSend send;
                    while ((send = curNetPool.GetSendPacket()) != null)
                    {
                        // A null result from MessageParse.Write skips that packet.
                        byte[] data = MessageParse.Write(send);
                        if (data != null)
                        {
                            try
                            {
                                _socket.Send(data);
                            }
                            catch (System.Exception)
                            {
                                // After a failed send, the remaining queued packets are still
                                // dequeued and each fails into this same catch, so the queue ends
                                // up empty.
                                Close();
                            }
                        }
                    }
                }
                else
                {
                    // Parked until ConnectionCallback signals a successful connect.
                    _sendEvent.WaitOne();
                }
            }
        }

        void print(byte[] data)
        {
            string str = string.Empty;
            int all = 0;
            while (all < data.Length)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (all < data.Length)
                        str = str + data[all] + "\t";
                    else
                        break;
                    all++;
                }
                str += "\n";
            }
        }

        public void retry()
        {
        }
        public void Close()
        {
            if (_isConnected)
            {
                // Clearing the flag first sends both thread loops back to waiting on their events.
                _isConnected = false;
                // The receive, send and main threads may close at once: only one takes the socket.
                Socket socket = Interlocked.Exchange(ref _socket, null);
                if (socket != null)
                    socket.Close();
            }
        }
        public void Free()
        {
            if (_sendThread != null && _sendThread.IsAlive)
            {
                // Aborting ends the endless thread loops; Close then releases the socket.
                _sendThread.Abort();
            }
            if (_recvThread != null && _recvThread.IsAlive)
            {
                _recvThread.Abort();
            }

            Close();
        }


    }
}
