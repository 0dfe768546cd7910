/*
 * Converts between protobuf message objects and a framed, optionally zlib-compressed byte layout.
 * The frame is a 3-byte length (low byte first), a compress flag byte, a 2-byte message number,
 * then the body. Write builds that frame from a NetPacketSend. Read takes the number, flag and
 * body separately, looks up the registered type in curMessageData, decompresses if flagged and
 * deserializes. Each failure is logged and yields null rather than throwing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ProtoBuf.Meta;
using zlib;

namespace UnityNetwork
{
    /// <summary>
    ///  消息解析类
    /// </summary>
    public class MessageParse
    {        
        //消息压缩的最小字节
        const int maxMsgCompressLen = 1024; //默认1024

        /// <summary>
        /// 消息数据包接收  TCP
        /// </summary>
        public MessageData curMessageData;
        /// <summary>
        /// 初始化
        /// </summary>
        public MessageParse()
        {
            curMessageData = new MessageData();
        }
        /// <summary>
        /// 匹配收到的数据类型并解析
        /// </summary>
        /// <param name="isCompress">是否压缩</param>
        /// <param name="msgNo">消息编号</param>
        /// <param name="data">消息数据</param>
        public NetPacketRecv Read(int msgNo,byte[] data,bool isCompress)
        {
            // Unregistered numbers return null before any decompression work.
            MessageType pType = curMessageData.GetMsg(msgNo);
            if (pType == null)//接受不支持的数据类型
            {
                return null;
            }
            
            if (isCompress)
            {
                try
                {
                    data = DecompressData(data);
                }
                catch (Exception err)
                {
                    Debuger.LogError("[消息] 消息：" + msgNo + ", 解压失败:" + err.Message);
                    return null;
                }
            }
            NetPacketRecv packet = new NetPacketRecv();
            packet.msgNo = msgNo;
            packet.callBack = pType.callback;
            
            MemoryStream mStream = new MemoryStream(data);
            mStream.SetLength(data.Length);
            
            try
            {
                // Deserializes into the type registered with RegHandle, so obj matches what the
                // stored callback was registered for.
                packet.obj = RuntimeTypeModel.Default.Deserialize(mStream, null, pType.msgType);
            }
            catch (Exception err)
            {
                Debuger.LogError("[消息] 消息：" + msgNo + ", protobuf反序列化失败:" + err.Message);
                return null;
            }
            return packet;
        }
       
        /// <summary>
        /// 发送前封包
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        public static byte[] Write(NetPacketSend packet)
        {
            MemoryStream mStream = new MemoryStream();                    //有包体
            try
            {
                ProtoBuf.Serializer.Serialize(mStream, packet.obj);
            }
            catch (Exception err)
            {
                Debuger.LogError("[消息] 消息：" + packet.msgNo + ", protobuf序列化失败:" + err.Message);
                return null;
            }
            byte[] bodys = mStream.ToArray();
            // The length field counts the body plus the 2-byte message number. A 100-byte body
            // gives 102, written as 0x66, 0x00, 0x00, and the receiver subtracts 2 to find the
            // body size.
            int len = bodys.Length + 2;
            byte compress = 0;
            // Only bodies strictly larger than maxMsgCompressLen are compressed: 1024 bytes go as
            // they are, 1025 are compressed.
            if (bodys.Length > maxMsgCompressLen)
            {
                try
                {
                    bodys = CompressData(bodys);
                }
                catch (Exception err)
                {
                    Debuger.LogError("[消息] 消息：" + packet.msgNo + ", 压缩失败:" + err.Message);
                    return null;
                }
                compress = 1;
                // The length is recomputed from the compressed size, so the header describes the
                // bytes actually sent.
                len = bodys.Length + 2;
            }
            BytesStream dataResult = new BytesStream(len + 6);
            // Three bytes, low byte first, hold lengths up to 16,777,215. The flag byte and the
            // message number, cut to 16 bits by the short cast, follow.
            dataResult.Write((byte)len);
            dataResult.Write((byte)(len >> 8));
            dataResult.Write((byte)(len >> 16));
            dataResult.Write(compress);
            dataResult.Write((short)packet.msgNo);
            dataResult.Write(bodys);
            return dataResult.GetUsedBytes();
        }
        //解压
        public static byte[] DecompressData(byte[] datas)
        {
            MemoryStream stream = new MemoryStream(datas);
            ZInputStream zlibStream = new ZInputStream(stream);
            List<byte> datas1 = new List<byte>();
            byte[] data = new byte[4096];
            int i = 0;
            List<byte> temp = new List<byte>();
            // Reads 4096-byte chunks until the stream reports no more data. Only the first i bytes
            // of each chunk are kept, so a final short read adds no stale bytes from the previous
            // chunk.
            while ((i = zlibStream.read(data, 0, 4096)) > 0)
            {
                temp.AddRange(data);
                datas1.AddRange(temp.GetRange(0, i));
                temp.Clear();
            }
            return datas1.ToArray();
        }

        //压缩
        public static byte[] CompressData(byte[] datas)
        {
            MemoryStream outstream = new MemoryStream();
            ZOutputStream stream = new ZOutputStream(outstream, zlibConst.Z_DEFAULT_COMPRESSION);
            stream.Write(datas, 0, datas.Length);
            // finish flushes the remaining compressed output into outstream before its bytes are
            // taken.
            stream.finish();
            stream.Close();
            return outstream.ToArray();
        }
    }
}
