/*
 * Holds the packet queues shared between the socket threads and the code that feeds or drains
 * them, each guarded by a lock on the queue itself. Queuing a send also signals sendEvent, which
 * wakes the waiting send thread. Received packets are only queued, and are picked up by polling
 * GetRecvPacket.
 */
using System.Collections.Generic;
using System.Threading;
using System.Collections;

namespace UnityNetwork
{
	public class NetPool
	{
		public AutoResetEvent sendEvent = new AutoResetEvent(false);

        private Queue<NetPacketRecv> recvPacketPool = new Queue<NetPacketRecv>();
        private Queue<NetPacketSend> sendPacketPool = new Queue<NetPacketSend>();

        internal void AddRecvPacket(NetPacketRecv packet)
        {
            lock (recvPacketPool)
            {
                recvPacketPool.Enqueue(packet);
            }
        }

        internal NetPacketRecv GetRecvPacket()
        {
            lock (recvPacketPool)
            {
                // Returns null rather than throwing when the queue is empty, so callers can poll.
                if (recvPacketPool.Count == 0)
                    return null;
                return recvPacketPool.Dequeue();
            }
        }


        internal void CleanAll()
        {
            lock (sendPacketPool)
            {
                sendPacketPool.Clear();
            }
            lock (recvPacketPool)
            {
                recvPacketPool.Clear();
            }
        }
        internal void AddSendPacket(int msgNo, object obj)
        {
            lock (sendPacketPool)
            {
                sendPacketPool.Enqueue(new NetPacketSend(msgNo, obj));
            }
            // Set after the lock is released. AutoResetEvent merges several sets into one wake, so
            // the consumer must drain the whole queue each time it wakes.
            sendEvent.Set();
        }

        internal NetPacketSend GetSendPacket()
        {
            NetPacketSend send = null;
            lock (sendPacketPool)
            {
                if (sendPacketPool.Count == 0)
                    return null;
                send = sendPacketPool.Dequeue();
            }
            return send;
        }
	}
}
