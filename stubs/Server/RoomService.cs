// Part of a plain stand-in for the game's servers (not a game server): the room TCP service, its framing and connections; the fewest rules that let each message flow, with values computed from what clients send.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf.Meta;
using UnityNetwork;
using usercmd;

// One player's line of an ended room.
public class MatchRecord
{
    public ulong PlayerId;
    public string Name = "";
    public uint Rank, EatNum, Time, LiveTime;   // Time: unix seconds of the end; LiveTime: seconds alive in the room
    public ulong Weight, RoomId;                // Weight: the most the player weighed (score units)
    public Dictionary<ulong, uint> EatenBy = new Dictionary<ulong, uint>();  // eater id -> balls of this player it ate
}

public partial class RoomService
{
    // Optional hooks for the HTTP side; they run on the room thread, never inside a room lock.
    public Action<MsgPlayer> Describe;               // fill local, Effects, Skins of the player with this id (at login)
    public Action<MatchRecord, MsgEndRoom> Ending;   // per player at the end, before its record joins Matches: rows' UName/Icon/Sex/Location, levels
    public Func<ulong, uint, bool> Spend;             // voice: take this many coins from the player; false when they do not reach
    public int HeartBeats { get; private set; }       // ClientHeartBeats received

    readonly ServerSettings settings;
    readonly ConcurrentQueue<Action> inbox = new ConcurrentQueue<Action>();
    readonly ConcurrentDictionary<string, (ulong id, string name, int model, ulong oid)> admitted = new ConcurrentDictionary<string, (ulong, string, int, ulong)>();
    readonly ConcurrentDictionary<ulong, bool> online = new ConcurrentDictionary<ulong, bool>();
    readonly List<MatchRecord> matches = new List<MatchRecord>();
    readonly Stopwatch clock = Stopwatch.StartNew();
    TcpListener listener;
    Thread tickThread;
    RoomVoice voice;
    volatile bool running;

    static readonly Dictionary<int, Type> incoming = new Dictionary<int, Type>
    {
        { 1, typeof(MsgLogin) }, { 6, typeof(MsgMove) }, { 7, typeof(MsgBreak) }, { 8, typeof(MsgFeed) },
        { 9, typeof(MsgRelife) }, { 16, typeof(ClientHeartBeat) }, { (int)cmd.REQTO_SPEAK, typeof(ReqToSpeak) },
    };

    public RoomService(ServerSettings settings)
    {
        this.settings = settings;
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
    public int VoicePort => voice.Port;   // the voice relay's UDP port (settings.VoicePort, or the free one it took)

    public List<MatchRecord> Matches
    {
        get { lock (matches) return new List<MatchRecord>(matches); }
    }

    public bool IsOnline(ulong playerId) => online.ContainsKey(playerId);

    public string Admit(ulong playerId, string name, int model, ulong oid)
    {
        string key = Guid.NewGuid().ToString("N");
        admitted[key] = (playerId, name, model, oid);
        return key;
    }

    public void Start()
    {
        voice = new RoomVoice(settings.VoicePort);
        listener = new TcpListener(IPAddress.Loopback, settings.RoomPort);
        listener.Start();
        running = true;
        Reset();
        tickThread = new Thread(Loop) { IsBackground = true, Name = "room" };
        tickThread.Start();
        new Thread(Accept) { IsBackground = true, Name = "room-accept" }.Start();
    }

    public void Stop()
    {
        running = false;
        listener?.Stop();
        tickThread?.Join();
        foreach (RoomConn c in conns)
        {
            c.Close();
        }
        voice?.Stop();
    }

    void Accept()
    {
        AcceptAll(listener, () => running, "room-conn", tcp =>
        {
            RoomConn c = new RoomConn { Tcp = tcp, Stream = tcp.GetStream() };
            inbox.Enqueue(() => conns.Add(c));
            Read(c);
        });
    }

    // Takes connections until the listener stops; each is read on a thread of its own.
    public static void AcceptAll(TcpListener listener, Func<bool> running, string name, Action<TcpClient> read)
    {
        while (running())
        {
            TcpClient tcp;
            try
            {
                tcp = listener.AcceptTcpClient();
            }
            catch
            {
                return;
            }
            tcp.NoDelay = true;
            tcp.SendTimeout = 3000;
            new Thread(() => read(tcp)) { IsBackground = true, Name = name }.Start();
        }
    }

    void Read(RoomConn c)
    {
        try
        {
            ReadFrames(c.Stream, incoming, (no, msg) => inbox.Enqueue(() => Handle(c, no, msg)));
        }
        catch (Exception)
        {
        }
        inbox.Enqueue(() => Leave(c));
    }

    // Frames: 3-byte LE length (body+2), compress flag, 2-byte LE message number, protobuf body (zlib when flagged).
    // Hands each message of a known number on until the stream ends.
    public static void ReadFrames(Stream stream, Dictionary<int, Type> incoming, Action<int, object> handle)
    {
        byte[] head = new byte[6];
        while (ReadFull(stream, head))
        {
            byte[] body = new byte[(head[0] | head[1] << 8 | head[2] << 16) - 2];
            if (!ReadFull(stream, body))
            {
                return;
            }
            if (head[3] != 0)
            {
                body = MessageParse.DecompressData(body);
            }
            int no = (short)(head[4] | head[5] << 8);
            if (incoming.TryGetValue(no, out Type type))
            {
                handle(no, RuntimeTypeModel.Default.Deserialize(new MemoryStream(body), null, type));
            }
        }
    }

    static bool ReadFull(Stream s, byte[] buf)
    {
        for (int n = 0, r; n < buf.Length; n += r)
        {
            if ((r = s.Read(buf, n, buf.Length - n)) <= 0)
            {
                return false;
            }
        }
        return true;
    }

    // The room's one thread: runs what connections delivered, then a tick, 10 times a second.
    void Loop()
    {
        long next = clock.ElapsedMilliseconds;
        while (running)
        {
            while (inbox.TryDequeue(out Action a))
            {
                Guard(a);
            }
            Guard(Step);
            next += 100;
            long wait = next - clock.ElapsedMilliseconds;
            if (wait > 0)
            {
                Thread.Sleep((int)wait);
            }
            else
            {
                next = clock.ElapsedMilliseconds;
            }
        }
    }

    static void Guard(Action a)
    {
        try
        {
            a();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("room: " + e);
        }
    }

    static byte[] Frame(int no, object msg) => MessageParse.Write(new NetPacketSend(no, msg));

    class RoomConn
    {
        public TcpClient Tcp;
        public NetworkStream Stream;
        public RoomPlayer Player, Watching;   // a player's connection, or a viewer's of the player it watches
        public ulong Id;
        public string Name = "";
        public bool Ended;                    // its room has ended: only heartbeats are answered

        public void Send(int no, object msg) => Send(Frame(no, msg));

        public void Send(byte[] data)
        {
            if (data == null)
            {
                return;
            }
            try
            {
                Stream.Write(data, 0, data.Length);
            }
            catch (Exception)
            {
                Close();
            }
        }

        public void Close() => Tcp.Close();
    }
}
