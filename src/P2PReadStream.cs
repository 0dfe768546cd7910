/*
 * Reads values in order from a received byte array, advancing one cursor that starts at 0.
 * Fixed-size values use BitConverter in the machine's byte order, mirroring P2PWriteStream.
 * Length-prefixed values read a 4-byte count first and clamp it to what is left, so an oversized
 * or negative count yields a shorter or empty result instead of reading past the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class P2PReadStream
{
    byte[] mBuffer;
    int mOffset;

    public P2PReadStream(byte[] buffer)
    {
        mBuffer = buffer;
    }

    public byte ReadProtocal()
    {
        return ReadByte();
    }

    public byte ReadByte()
    {
        // Reading past the end throws from the array index; the fixed-size readers below throw
        // from BitConverter in the same case.
        byte result = mBuffer[mOffset];
        mOffset += 1;
        return result;
    }

    public int ReadInt()
    {
        int x = BitConverter.ToInt32(mBuffer, mOffset);
        mOffset += 4;
        return x;
    }

    public ulong ReadULong()
    {
        ulong x = BitConverter.ToUInt64(mBuffer, mOffset);
        mOffset += 8;
        return x;
    }

    public bool ReadBool()
    {
        bool x = BitConverter.ToBoolean(mBuffer, mOffset);
        mOffset += 1;
        return x;
    }

    public float ReadFloat()
    {
        float x = BitConverter.ToSingle(mBuffer, mOffset);
        mOffset += 4;
        return x;
    }
    public string ReadString()
    {
        int len = ReadInt();
        // Example with a 10-byte buffer and the cursor at 2: the length is read from bytes 2–5 and
        // the cursor moves to 6. A declared 100 is then clamped to the 4 remaining bytes, and a
        // declared -3 to 0.
        len = Mathf.Clamp(len, 0, mBuffer.Length - mOffset);
        string x = Encoding.UTF8.GetString(mBuffer, mOffset, len);
        mOffset += len;
        return x;
    }
    public byte[] ReadBytes()
    {
        int len = ReadInt();
        len = Mathf.Clamp(len, 0, mBuffer.Length - mOffset);
        byte[] buff = new byte[len];
        Array.Copy(mBuffer, mOffset, buff, 0, len);
        mOffset += len;
        return buff;
    }
    public List<int> ReadIntList()
    {
        int count = ReadInt();
        // Clamped to the whole 4-byte ints left: with 10 bytes remaining, at most 2 ints are read.
        count = Mathf.Clamp(count, 0, (mBuffer.Length - mOffset) / 4);
        List<int> list = new List<int>(count);
        for (int i = 0; i < count; i++)
        {
            list.Add(ReadInt());
        }
        return list;
    }

    public T ReadData<T>() where T : P2PStreamData, new()
    {
        T x = new T();
        x.Read(this);
        return x;
    }

    public List<T> ReadDataList<T>() where T : P2PStreamData, new()
    {
        int count = ReadInt();
        // Clamped to the remaining byte count, allowing at most one element per remaining byte.
        count = Mathf.Clamp(count, 0, mBuffer.Length - mOffset);
        List<T> list = new List<T>(count);
        for (int i = 0; i < count; ++i)
        {
            list.Add(ReadData<T>());
        }
        return list;
    }

    public Vector3 ReadVector3()
    {
        Vector3 v;
        v.x = ReadFloat();
        v.y = ReadFloat();
        v.z = ReadFloat();
        return v;
    }
}
