/*
 * One chunk of microphone samples sent under P2PProtocal.MicSamples; its wire layout is defined by
 * the paired Read and Write. The layout is an 8-byte PlayerID, a 4-byte Index, a 4-byte Offset,
 * then Datas as a 4-byte length and its bytes, so n sample bytes take 20 + n bytes.
 */
using UnityEngine;

public class P2PMicInfo : P2PStreamData
{
    public ulong PlayerID; 
    public int Index;
    public int Offset;
    public byte[] Datas;    
    public float UpdateTime; // 这个数据作为临时保存，不用序列化

    public P2PMicInfo(){
    }

    public P2PMicInfo(ulong uni,int id, int offset, byte[] datas)
    {
        PlayerID = uni;
        Index = id;
        Offset = offset;
        Datas = datas;
    }

    /// <summary>
    /// Explicit interface implementation, reachable only through P2PStreamData as ReadData and
    /// WriteData use it; field order must match Write.
    /// </summary>
    void P2PStreamData.Read(P2PReadStream stream)
    {
        PlayerID = stream.ReadULong();
        Index = stream.ReadInt();
        Offset = stream.ReadInt();
        Datas = stream.ReadBytes();
    }

    void P2PStreamData.Write(P2PWriteStream stream)
    {
        stream.WriteULong(PlayerID);
        stream.WriteInt(Index);
        stream.WriteInt(Offset);
        stream.WriteBytes(Datas);
    }
}
