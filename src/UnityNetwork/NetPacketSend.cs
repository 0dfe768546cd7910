/*
 * Pairs a message number with its unencoded payload until the send thread serializes it.
 */
namespace UnityNetwork
{
    public class NetPacketSend
    {
        public int msgNo;
        public object obj;
        public NetPacketSend(int msgNo, object obj)
        {
            this.msgNo = msgNo;
            this.obj = obj;
        }
    }
}
