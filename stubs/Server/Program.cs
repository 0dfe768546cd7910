// Part of a plain stand-in for the game's servers: the entry point that starts its services on 127.0.0.1 and runs until stopped.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class GameServer
{
    public ServerSettings Settings { get; private set; }
    public Store Store { get; private set; }
    public RoomService Room { get; private set; }
    public HttpService Http { get; private set; }
    public DateTime Started { get; } = DateTime.UtcNow;
    public int HttpPort => Http.Port;
    public int RoomPort => Room.Port;
    // The team and voice services set the ports they bound here.
    public int TeamPort { get; set; }
    public int VoicePort { get; set; }

    public static GameServer Start(ServerSettings s)
    {
        GameServer g = new GameServer { Settings = s, TeamPort = s.TeamPort, VoicePort = s.VoicePort };
        g.Store = new Store(s);
        g.Room = new RoomService(s);
        g.Store.Room = g.Room;
        g.Room.Start();
        g.Http = new HttpService(g);
        g.Http.Start(s.HttpPort);
        return g;
    }

    public void Stop()
    {
        Http?.Stop();
        Room?.Stop();
    }

    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}

public static class Program
{
    // Runs until Ctrl+C or SIGTERM.
    public static int Main(string[] args)
    {
        GameServer g = GameServer.Start(ServerSettings.Parse(args));
        Console.WriteLine("http 127.0.0.1:" + g.HttpPort + "  room 127.0.0.1:" + g.RoomPort + "  team 127.0.0.1:" + g.TeamPort + "  voice 127.0.0.1:" + g.VoicePort);
        ManualResetEventSlim stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (o, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (o, e) => stop.Set();
        stop.Wait();
        g.Stop();
        return 0;
    }
}
