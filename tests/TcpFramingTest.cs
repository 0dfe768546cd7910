/*
 * Checks the client's TCP framing and message dispatch against a raw TcpListener acting as server.
 * Each frame has a 6-byte head: a 3-byte little-endian length counting the 2 type bytes plus the
 * body, a flag byte, and a 2-byte little-endian message type; a protobuf body follows. Received
 * packets wait in the client's pool and reach their registered handler only when the test drains
 * the pool and calls exce, so the static received field is set on the test's own thread.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityNetwork;
using usercmd;
using Xunit;

public class TcpFramingTest
{
    static MsgLoginResult received;

    static void OnLoginResult(MsgLoginResult msg)
    {
        received = msg;
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] data = new byte[count];
        stream.ReadExactly(data, 0, count);
        return data;
    }

    [Fact]
    public void ClientExchangesFramedMessagesWithServer()
    {
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new NetTCPClient();
        client.curMessageParse.curMessageData.RegHandle<MsgLoginResult>((int)MsgType.Login, OnLoginResult);
        client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using var server = listener.AcceptTcpClient();
        NetworkStream stream = server.GetStream();
        Assert.True(SpinWait.SpinUntil(() => client.isConnected, 5000));

        client.curNetPool.AddSendPacket((int)MsgType.Login, new MsgLogin { name = "ball", key = "k1" });
        // A head starting 16,0,0 gives length 16, so 14 body bytes follow the two type bytes.
        byte[] head = ReadExactly(stream, 6);
        int length = head[0] | head[1] << 8 | head[2] << 16;
        Assert.Equal(0, head[3]);
        Assert.Equal((int)MsgType.Login, head[4] | head[5] << 8);
        var login = ProtoBuf.Serializer.Deserialize<MsgLogin>(new MemoryStream(ReadExactly(stream, length - 2)));
        Assert.Equal("ball", login.name);
        Assert.Equal("k1", login.key);

        // The reply's flag byte is 1, and the frame stays under 1024 bytes though the name alone
        // is 3000 characters, so its body is written in a shorter form; the client must still
        // restore all 3000.
        byte[] reply = MessageParse.Write(new NetPacketSend((int)MsgType.Login,
            new MsgLoginResult { ok = true, id = 7, name = new string('n', 3000) }));
        Assert.Equal(1, reply[3]);
        Assert.True(reply.Length < 1024);
        stream.Write(reply, 0, reply.Length);

        // received is cleared so that only this reply can end the wait.
        received = null;
        Assert.True(SpinWait.SpinUntil(() =>
        {
            NetPacketRecv packet;
            while ((packet = client.curNetPool.GetRecvPacket()) != null)
                packet.exce();
            return received != null;
        }, 5000));
        Assert.Equal(7ul, received.id);
        Assert.Equal(3000, received.name.Length);
        client.Close();
        listener.Stop();
    }

    [Fact]
    public void HandlerOfAnObjectReceivesItsMessage()
    {
        MsgLoginResult got = null;
        var parse = new MessageParse();
        parse.curMessageData.RegHandle<MsgLoginResult>((int)MsgType.Login, msg => got = msg);
        var body = new MemoryStream();
        ProtoBuf.Serializer.Serialize(body, new MsgLoginResult { ok = true, id = 7 });
        // Read builds a packet from a type and raw body without any socket, and exce runs the
        // handler registered for that type.
        parse.Read((int)MsgType.Login, body.ToArray(), false).exce();
        Assert.Equal(7ul, got.id);
    }

    [Fact]
    public void RefusedConnectLeavesClientUnconnected()
    {
        // Starting and stopping a listener yields a port nothing listens on. Connect still returns
        // true, and the refusal shows only as isConnected staying false after two seconds.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var client = new NetTCPClient();
        Assert.True(client.Connect("127.0.0.1", port));
        Thread.Sleep(2000);
        Assert.False(client.isConnected);
    }
}
