// Part of a plain stand-in for the game's servers (not a game server): the team TCP service — team login, online friends,
// invites, the team's members, renames, dissolving, and starting or joining the team room; the framing is the room's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf.Meta;
using UnityNetwork;
using usercmd;

public class TeamService
{
    const int MaxMembers = 5;
    readonly GameServer server;
    readonly Store store;
    TcpListener listener;
    volatile bool running;
    // Everything below is used under lock(store), as the HTTP service uses the store.
    readonly List<TeamConn> conns = new List<TeamConn>();
    readonly List<Team> teams = new List<Team>();

    static readonly Dictionary<int, Type> incoming = new Dictionary<int, Type>
    {
        { 1, typeof(ReqTeamLogin) }, { 2, typeof(ReqOnlineFriendList) }, { 3, typeof(ReqTeamInvite) }, { 4, typeof(ReqDoInvite) },
        { 5, typeof(ReqTeamInviteList) }, { 6, typeof(ReqStartGame) }, { 7, typeof(ReqChangeName) }, { 8, typeof(RetDissolveTeam) },
        { 10, typeof(ReqHeartBeat) }, { 11, typeof(ReqJoinTeamGame) },
    };

    // The team room: a room of its own whose players carry their team's name (1-8, language keys).
    public RoomService Room { get; }
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    class Team
    {
        public ulong Leader;
        public List<ulong> Members = new List<ulong>();
        public HashSet<ulong> Invited = new HashSet<ulong>();
        public uint Tname, RoomId;   // set while it plays in the team room
    }

    class TeamConn
    {
        public TcpClient Tcp;
        public NetworkStream Stream;
        public Account Account;
        public string Name = "";

        public void Send(int no, object msg)
        {
            byte[] data = MessageParse.Write(new NetPacketSend(no, msg));
            try
            {
                Stream.Write(data, 0, data.Length);
            }
            catch (Exception)
            {
                Tcp.Close();
            }
        }
    }

    public TeamService(GameServer server)
    {
        this.server = server;
        store = server.Store;
        ServerSettings s = server.Settings;
        Room = new RoomService(new ServerSettings { HttpPort = 0, RoomPort = 0, TeamPort = 0, VoicePort = 0, RoomSeconds = s.RoomSeconds, ConfigDir = s.ConfigDir, Location = s.Location }) { Teams = true };
    }

    public void Start(int port)
    {
        Action<MsgPlayer> describe = Room.Describe;
        Room.Describe = p =>
        {
            describe?.Invoke(p);
            p.tname = Room.TeamOf(p.id);
        };
        Room.Start();
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        running = true;
        new Thread(Accept) { IsBackground = true, Name = "team-accept" }.Start();
    }

    public void Stop()
    {
        running = false;
        listener?.Stop();
        lock (store)
        {
            conns.ForEach(c => c.Tcp.Close());
        }
        Room.Stop();
    }

    void Accept()
    {
        RoomService.AcceptAll(listener, () => running, "team-conn", tcp => Read(new TeamConn { Tcp = tcp, Stream = tcp.GetStream() }));
    }

    void Read(TeamConn c)
    {
        try
        {
            RoomService.ReadFrames(c.Stream, incoming, (no, msg) =>
            {
                lock (store)
                {
                    Handle(c, msg);
                }
            });
        }
        catch (Exception e) when (!(e is IOException || e is ObjectDisposedException))
        {
            Console.Error.WriteLine("team: " + e);
        }
        catch (Exception)
        {
        }
        c.Tcp.Close();
        lock (store)
        {
            if (conns.Remove(c))
            {
                teams.ForEach(t => t.Invited.Remove(c.Account.Id));
            }
        }
    }

    public bool IsOnline(ulong id)
    {
        lock (store)
        {
            return Online(id) != null;
        }
    }

    TeamConn Online(ulong id) => conns.FirstOrDefault(c => c.Account.Id == id);
    Team TeamOf(ulong id) => teams.FirstOrDefault(t => t.Members.Contains(id));
    bool Playing(Team t) => t != null && t.RoomId != 0 && t.RoomId == Room.RoomId;

    // The room a player's team plays in now, 0 when none (the HTTP /login answers Err 26 with it). Call under lock(store).
    public uint PlayingRoomOf(ulong id) => Playing(TeamOf(id)) ? TeamOf(id).RoomId : 0;

    void Handle(TeamConn c, object msg)
    {
        if (msg is ReqTeamLogin login)
        {
            Account a = store.ByTeamKey(login.Key ?? "");
            if (a == null)
            {
                c.Send(9, new RetErrorCmd { RetCode = 7 });
                return;
            }
            TeamConn old = Online(a.Id);
            if (old != null && old != c)
            {
                // Logged in elsewhere: the older client is told 21 and closes its link; the server no longer hears it.
                old.Send(9, new RetErrorCmd { RetCode = 21 });
                old.Account = null;
                conns.Remove(old);
            }
            c.Account = a;
            c.Name = string.IsNullOrEmpty(login.Name) ? a.Nick : login.Name;
            if (old != c)
            {
                conns.Add(c);
            }
            c.Send(1, new RetTeamLogin { RemTime = PlayingRoomOf(a.Id) != 0 ? Room.SecondsLeft : 0 });
            return;
        }
        if (c.Account == null)
        {
            return;
        }
        ulong me = c.Account.Id;
        Team team = TeamOf(me);
        uint err = 0;
        switch (msg)
        {
            case ReqOnlineFriendList _:
                RetOnlineFriendList fl = new RetOnlineFriendList();
                foreach (TeamConn o in conns.Where(o => o != c && (store.IsFollowing(me, o.Account.Id) || store.IsFollowing(o.Account.Id, me))).OrderBy(o => o.Account.Id))
                {
                    ulong id = o.Account.Id;
                    PlayerGameState state = TeamOf(id) != null ? PlayerGameState.Team : team != null && team.Invited.Contains(id) ? PlayerGameState.TeamInv
                        : server.Room.IsOnline(id) || Room.IsOnline(id) ? PlayerGameState.Playing : PlayerGameState.Online;
                    fl.Players.Add(new RetOnlineFriendList.FriendData { Id = id, Account = o.Account.Name, Icon = o.Account.Icon, Sex = o.Account.Sex, State = (uint)state });
                }
                c.Send(2, fl);
                break;
            case ReqTeamInvite inv:
                err = team != null && team.Leader != me ? 30u : team != null && team.Members.Count >= MaxMembers ? 28u : 0u;
                List<TeamConn> to = inv.Ids.Where(id => id != me && team?.Members.Contains(id) != true).Select(Online).Where(o => o != null).ToList();
                if (err == 0 && to.Count == 0)
                {
                    err = 12;
                }
                if (err != 0)
                {
                    break;
                }
                if (team == null)
                {
                    teams.Add(team = new Team { Leader = me, Members = { me } });
                }
                foreach (TeamConn o in to)
                {
                    team.Invited.Add(o.Account.Id);
                    o.Send(3, new RetTeamInvite { LeaderId = me, LeaderName = c.Name });
                }
                break;
            case ReqDoInvite d:
                // Options 1 joins the leader's team; any other value turns the invite down, or leaves that team.
                Team to2 = teams.FirstOrDefault(t => t.Leader == d.LeaderId);
                if (d.Options == 1)
                {
                    err = to2 == null || !to2.Invited.Contains(me) ? 29u : to2.Members.Count >= MaxMembers ? 28u : 0u;
                    if (err != 0)
                    {
                        break;
                    }
                    Leave(me);
                    to2.Members.Add(me);
                }
                else if (to2 != null && to2.Members.Contains(me))
                {
                    Leave(me);
                }
                to2?.Invited.Remove(me);
                c.Send(4, new RetDoInvite { RetCode = 0 });
                break;
            case ReqTeamInviteList _:
                // A player in no team sees a team of one that it leads; the team is made by its first invite.
                RetTeamInviteList list = new RetTeamInviteList();
                foreach (ulong id in team?.Members ?? new List<ulong> { me })
                {
                    Account a = store.Get(id);
                    list.Players.Add(new RetTeamInviteList.MemberData { Id = id, Account = a.Name, Name = Online(id)?.Name ?? a.Nick, Icon = a.Icon, Sex = a.Sex, IsLeader = id == (team?.Leader ?? me) });
                }
                c.Send(5, list);
                break;
            case ReqChangeName n:
                string name = (n.Name ?? "").Trim();
                if (name.Length == 0 || name.Length > 14)
                {
                    err = 1;
                    break;
                }
                c.Name = c.Account.Nick = name;
                c.Send(7, new RetChangeName { RetCode = 0 });
                break;
            case RetDissolveTeam _:
                Leave(me);
                break;
            case ReqStartGame _:
                err = team != null && team.Leader != me ? 30u : Playing(team) ? 27u : 0u;
                uint tname = Enumerable.Range(1, 8).Select(i => (uint)i).FirstOrDefault(i => !teams.Any(t => Playing(t) && t.Tname == i));
                if (err == 0 && tname == 0)
                {
                    err = 13;
                }
                if (err != 0)
                {
                    break;
                }
                if (team == null)
                {
                    teams.Add(team = new Team { Leader = me, Members = { me } });
                }
                team.Tname = tname;
                team.RoomId = Room.RoomId;
                foreach (TeamConn o in team.Members.Select(Online).Where(o => o != null))
                {
                    Enter(o, team);
                }
                break;
            case ReqJoinTeamGame j:
                err = team == null ? 33u : !Playing(team) || team.RoomId != j.RoomId ? 32u : 0u;
                if (err == 0)
                {
                    Enter(c, team);
                }
                break;
        }
        if (err != 0)
        {
            c.Send(9, new RetErrorCmd { RetCode = err });
        }
    }

    void Enter(TeamConn c, Team t)
    {
        c.Send(6, new RetStartGame { Address = "127.0.0.1:" + Room.Port, Key = Room.Admit(c.Account.Id, c.Name, t.Tname) });
    }

    // A member leaves its team; when the leader leaves, the team is dissolved for the others.
    void Leave(ulong id)
    {
        Team t = TeamOf(id);
        if (t == null)
        {
            return;
        }
        t.Members.Remove(id);
        if (t.Leader == id)
        {
            teams.Remove(t);
            foreach (TeamConn o in t.Members.Select(Online).Where(o => o != null))
            {
                o.Send(8, new RetDissolveTeam());
            }
        }
    }
}
