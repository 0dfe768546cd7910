/*
 * A growable byte buffer with a write end at Used and a separate read cursor at Pos: writes append
 * at Used and enlarge the array when needed, reads consume from Pos, and bytesAvailable is the gap
 * between them. Bytes placed straight into Buf count toward bytesAvailable only once Used is
 * raised by hand.
 */
using System;

/// <summary>
/// 可增长的字节缓冲，带读位置；TCP 封包与解包用（小端：3 字节长度、压缩标志、2 字节消息号、包体）
/// </summary>
public class BytesStream
{
    byte[] buf;
    int used;
    int pos;

    public BytesStream(int capacity)
    {
        // The floor of 16 means a zero or negative capacity still yields a usable array instead of
        // an empty one or an exception.
        buf = new byte[Math.Max(capacity, 16)];
    }

    /// <summary>
    /// 底层数组，Socket.Receive 直接写入
    /// </summary>
    public byte[] Buf
    {
        get { return buf; }
    }

    /// <summary>
    /// 有效字节数
    /// </summary>
    public int Used
    {
        get { return used; }
        set { used = value; }
    }

    /// <summary>
    /// 读位置
    /// </summary>
    public int Pos
    {
        get { return pos; }
        set { pos = value; }
    }

    public int bytesAvailable
    {
        get { return used - pos; }
    }

    public void Clear()
    {
        used = 0;
        pos = 0;
    }

    void Reserve(int count)
    {
        if (used + count <= buf.Length)
            return;
        // Doubles the array, or takes exactly the needed size when doubling falls short: length 16
        // with 10 used and 30 more requested gives max(32, 40) = 40. Only the first Used bytes are
        // copied over.
        byte[] bigger = new byte[Math.Max(buf.Length * 2, used + count)];
        Buffer.BlockCopy(buf, 0, bigger, 0, used);
        buf = bigger;
    }

    public void Append(BytesStream other)
    {
        Write(other.buf, 0, other.used);
    }

    public void Write(byte value)
    {
        Reserve(1);
        buf[used++] = value;
    }

    public void Write(short value)
    {
        Write((byte)value);
        // Low byte first: 0x1234 writes 0x34 then 0x12, the order ReadInt16 expects.
        Write((byte)(value >> 8));
    }

    public void Write(byte[] value)
    {
        Write(value, 0, value.Length);
    }

    void Write(byte[] value, int offset, int count)
    {
        Reserve(count);
        Buffer.BlockCopy(value, offset, buf, used, count);
        used += count;
    }

    public byte ReadByte()
    {
        return buf[pos++];
    }

    public short ReadInt16()
    {
        int value = buf[pos] | (buf[pos + 1] << 8);
        pos += 2;
        return (short)value;
    }

    public int ReadInt24()
    {
        int value = buf[pos] | (buf[pos + 1] << 8) | (buf[pos + 2] << 16);
        pos += 3;
        return value;
    }

    public byte[] ReadBytes(int count)
    {
        byte[] result = new byte[count];
        Buffer.BlockCopy(buf, pos, result, 0, count);
        pos += count;
        return result;
    }

    public byte[] GetUsedBytes()
    {
        byte[] result = new byte[used];
        Buffer.BlockCopy(buf, 0, result, 0, used);
        return result;
    }
}
