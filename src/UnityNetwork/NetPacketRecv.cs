/*
 * Carries one decoded incoming message together with its handler; exce passes the payload as the
 * handler's single argument.
 */
using System;

namespace UnityNetwork
{
    public class NetPacketRecv
    {
        public int msgNo;
        public object obj;
        public Delegate callBack;

        public NetPacketRecv()
        {
        }

        public void exce()
        {
            if (callBack != null)
            {
                callBack.DynamicInvoke(obj);
            }
        }
    }
}
