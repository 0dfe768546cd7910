using System.Reflection;

namespace UnityNetwork
{
    public class NetPacketRecv
    {
        public int msgNo;
        public object obj;
        public MethodInfo callBack;

        public NetPacketRecv()
        {
        }

        public void exce()
        {
            if (callBack != null)
            {
                callBack.Invoke(null, new object[] { obj });
            }
        }
    }
}
