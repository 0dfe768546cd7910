/*
 * Maps message numbers to a callback and the type its body deserializes into. RegHandle fills the
 * map, and MessageParse.Read looks entries up through GetMsg.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityNetwork
{
    public class MessageData
    {
        internal Dictionary<int, MessageType> serverMessages = new Dictionary<int, MessageType>();
        public delegate void GameMsgFunc<T>(T arg1);

        /// <summary>
        /// 为消息回调
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="msgNo"></param>
        /// <param name="handle"></param>
        public void RegHandle<T>(int msgNo, GameMsgFunc<T> handle)
        {
            // Registering a number again replaces the earlier handler and type instead of throwing
            // on the duplicate key.
            int key = msgNo;
            if (serverMessages.ContainsKey(key))
            {
                serverMessages.Remove(key);
            }

            MessageType pType = new MessageType();
            pType.callback = handle;
            pType.msgType = typeof(T);
            serverMessages.Add(key, pType);
        }
        /// <summary>
        /// Returns null for an unregistered number, which makes MessageParse.Read drop the packet.
        /// </summary>
        public MessageType GetMsg(int msgNo)
        {
            if (serverMessages.ContainsKey(msgNo))
            {
                return serverMessages[msgNo];
            }
            else
                return null;
        }
    }
}
