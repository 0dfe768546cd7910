/*
 * Builds an outgoing packet in a growing memory buffer. WriteProtocal should come first so its
 * byte lands where P2PReadStream.ReadProtocal expects it. Values then follow in the same order and
 * formats the reader consumes them. GetBytes returns everything written so far as a new array and
 * logs an error if no protocol was written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

public class P2PWriteStream
{
    public static readonly int NOT_IMPORTANT = 0;

    byte mProtocal;
    // 重要消息需要设置唯一Id，需要关注Socket的丢包问题
    MemoryStream mStream = new MemoryStream();
    /// <summary>
    /// 0 (NOT_IMPORTANT) marks an ordinary message; P2PMessageManager hands out ids starting at 1.
    /// </summary>
    int mImportantMessageId = NOT_IMPORTANT;

    public void WriteProtocal(byte x)
    {
        // A second call only logs; the byte is still written again, shifting the payload by one.
        if (mProtocal != 0)
            Debug.LogError("重复写入协议号");
        mProtocal = x;
        WriteByte(x);
    }

    public int GetProtocal()
    {
        if (mProtocal == 0)
            Debug.LogError("没有写入协议号");
        return mProtocal;
    }

    public int GetImportantMessageId()
    {
        return mImportantMessageId;
    }

    public void WriteByte(byte x)
    {
        mStream.WriteByte(x);
    }

    public void WriteInt(int x)
    {
        byte[] buff = BitConverter.GetBytes(x);
        mStream.Write(buff, 0, buff.Length);
    }
    public void WriteUInt(uint x)
    {
        byte[] buff = BitConverter.GetBytes(x);
        mStream.Write(buff, 0, buff.Length);
    }
    public void WriteULong(ulong x)
    {
        byte[] buff = BitConverter.GetBytes(x);
        mStream.Write(buff, 0, buff.Length);
    }
    /// <summary>
    /// BitConverter writes a bool as one byte, matching ReadBool's one-byte step.
    /// </summary>
    public void WriteBool(bool b)
    {
        byte[] buff = BitConverter.GetBytes(b);
        mStream.Write(buff, 0, buff.Length);
    }
    public void WriteFloat(float x)
    {
        byte[] buff = BitConverter.GetBytes(x);
        mStream.Write(buff, 0, buff.Length);
    }
    /// <summary>
    /// The prefix is the UTF-8 byte count, not the character count: "é" writes length 2 followed by
    /// two bytes.
    /// </summary>
    public void WriteString(string x)
    {
        byte[] buff = Encoding.UTF8.GetBytes(x);
        WriteInt(buff.Length);
        mStream.Write(buff, 0, buff.Length);
    }
    public void WriteIntList(List<int> list)
    {
        WriteInt(list.Count);
        foreach (var item in list)
        {
            WriteInt(item);
        }
    }
    public void WriteBytes(byte[] list)
    {
        WriteInt(list.Length);
        mStream.Write(list, 0, list.Length);
    }

    public void WriteData(P2PStreamData data)
    {
        data.Write(this);
    }

    /// <summary>
    /// Count prefix followed by each element's own Write, matching ReadDataList on the reading
    /// side.
    /// </summary>
    public void WriteDataList<T>(List<T> list) where T : P2PStreamData
    {
        WriteInt(list.Count);
        foreach (var item in list)
        {
            WriteData(item);
        }
    }

    public void WriteVector3(Vector3 v)
    {
        WriteFloat(v.x);
        WriteFloat(v.y);
        WriteFloat(v.z);
    }

    public byte[] GetBytes()
    {
        if (mProtocal == 0)
            Debug.LogError("没有写入协议号");
        return mStream.ToArray();
    }
}
