// Part of a plain stand-in for the game's servers: the entry point that starts its services on 127.0.0.1 and runs until stopped.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using usercmd;

public class GameServer
{
    public ServerSettings Settings { get; private set; }
    public Store Store { get; private set; }
    public RoomService Room { get; private set; }
    public HttpService Http { get; private set; }
    public TeamService Team { get; private set; }
    public DateTime Started { get; } = DateTime.UtcNow;
    public int HttpPort => Http.Port;
    public int RoomPort => Room.Port;
    // The team service sets the port it bound here.
    public int TeamPort { get; set; }

    public static GameServer Start(ServerSettings s)
    {
        GameServer g = new GameServer { Settings = s, TeamPort = s.TeamPort };
        g.Store = new Store(s);
        g.Room = new RoomService(s);
        g.Store.Room = g.Room;
        g.HookRoom(g.Room);
        g.Room.Start();
        g.Team = new TeamService(g);
        g.HookRoom(g.Team.Room);
        g.Team.Start(s.TeamPort);
        g.TeamPort = g.Team.Port;
        g.Http = new HttpService(g);
        g.Http.Start(s.HttpPort);
        return g;
    }

    // What the room asks of the store: a player's location and shop items, the end-of-room rows and levels, voice coins.
    void HookRoom(RoomService Room)
    {
        Room.Describe = p =>
        {
            lock (Store)
            {
                Account a = Store.Get(p.id);
                if (a != null)
                {
                    p.local = a.ShowPos ? a.Location : 0;
                    p.Effects = a.UseEffect;
                    p.Skins = a.UseSkin;
                }
            }
        };
        Room.Ending = (rec, end) =>
        {
            lock (Store)
            {
                foreach (EndPlayer row in end.players.Append(end.UserSelf).Where(r => r != null))
                {
                    Account a = Store.Get(row.Id);
                    if (a != null)
                    {
                        row.UName = a.Name;
                        row.Icon = a.Icon;
                        row.Sex = a.Sex;
                        row.Location = a.ShowPos ? a.Location : 0;
                    }
                    row.Money = Store.RewardFor(row.Rank, row.KillNum);
                }
                (end.OldLevel, end.OldScores) = Store.LevelOf(rec.PlayerId);
                (end.Level, end.Scores) = Store.LevelOf(rec.PlayerId, Store.StarsFor(rec.Rank));
            }
        };
        Room.Spend = (id, n) =>
        {
            lock (Store)
            {
                Account a = Store.Get(id);
                return a != null && Store.Spend(a, 1, n);
            }
        };
    }

    public void Stop()
    {
        Http?.Stop();
        Room?.Stop();
        Team?.Stop();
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
        Console.WriteLine("http 127.0.0.1:" + g.HttpPort + "  room 127.0.0.1:" + g.RoomPort + "  team 127.0.0.1:" + g.TeamPort + "  voice 127.0.0.1:" + g.Room.VoicePort);
        ManualResetEventSlim stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (o, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (o, e) => stop.Set();
        stop.Wait();
        g.Stop();
        return 0;
    }
}
