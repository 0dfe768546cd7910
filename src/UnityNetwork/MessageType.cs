/*
 * Holds a handler and the type its message body is deserialized into.
 */
using UnityEngine;
using System;
namespace UnityNetwork
{
    /// <summary>
    /// 用于Socket和Http消息注册类型
    /// </summary>
    public class MessageType
    {
        public Delegate callback;
        public Type msgType;
    }
}
