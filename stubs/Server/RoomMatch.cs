// Part of a plain stand-in for the game's servers (not a game server): the room's rules — the fewest that let each room message flow (move, eat, split, feed, death, relife, end), with values computed from what clients send.
using System;
using System.Collections.Generic;
using System.Linq;
using usercmd;

public partial class RoomService
{
    // Units are the client's (wire values are hundredths). Start, split and feed sizes keep every ball at 8 or more (a fed one may still split).
    const double Map = 100, Tick = 0.1, StartScore = 30, SplitMin = 16, FeedScore = 14, FeedMin = 24, MergeSeconds = 10;
    const int FoodCount = 300, MaxBalls = 16;
    const uint VoiceSeconds = 10, VoiceCost = 5;

    // Type as the client's DrawCircle.DrawType: 1 player, 2 food, 4 fed (spat) ball.
    class RoomBall
    {
        public uint Id, Color;
        public int Type;
        public RoomPlayer Owner;
        public double X, Y, Score, Ix, Iy, MergeAt;   // Ix, Iy: a push (split, feed) that fades
        public bool Moving;
    }

    class RoomPlayer
    {
        public ulong Id;
        public string Name = "";
        public MsgPlayer Info;
        public RoomConn Conn;
        public int Way, Power;
        public List<RoomBall> Balls = new List<RoomBall>();
        public double BornAt, LiveTime, MaxWeight;
        public uint EatNum, BestRank;
        public RoomPlayer Killer;
        public Dictionary<ulong, uint> EatenBy = new Dictionary<ulong, uint>();
        public double Weight => Balls.Sum(b => b.Score);
    }

    // Everything below runs on the room thread only.
    readonly List<RoomConn> conns = new List<RoomConn>();
    readonly Dictionary<uint, RoomBall> balls = new Dictionary<uint, RoomBall>();
    readonly Dictionary<ulong, RoomPlayer> players = new Dictionary<ulong, RoomPlayer>();
    readonly HashSet<RoomBall> changed = new HashSet<RoomBall>();
    readonly Random rnd = new Random();
    MsgScene scene = new MsgScene();
    uint roomId, frame, nextBall, food;
    double startAt = -1, speakUntil;   // startAt < 0: no room running until a player logs in
    RoomPlayer leader;

    double Now => clock.Elapsed.TotalSeconds;
    uint Ms => (uint)((Now - startAt) * 1000);
    static int W(double v) => (int)Math.Round(v * 100);
    static double Clamp(double v) => Math.Max(0, Math.Min(Map, v));
    static double Radius(double score) => Math.Sqrt(score * 0.165 + 0.6) * 0.5;   // DrawCircle.Score2Radius
    static double Speed(double score) => Math.Min(12, 12 / Math.Sqrt(Radius(score) / 0.75));
    IEnumerable<RoomConn> Live => conns.Where(c => !c.Ended);
    IEnumerable<RoomConn> Audience(RoomPlayer p) => Live.Where(c => c.Player == p && p.Conn == c || c.Watching == p);
    uint Watchers(RoomPlayer p) => p == null ? 0 : (uint)Live.Count(c => c.Watching == p);

    void Reset()
    {
        roomId++;
        frame = 0;
        food = 0;
        startAt = -1;
        leader = null;
        balls.Clear();
        players.Clear();
        online.Clear();
        while (food < FoodCount)
        {
            AddFood();
        }
        scene = new MsgScene();
        changed.Clear();
    }

    void Handle(RoomConn c, int no, object msg)
    {
        if (no == 16)
        {
            HeartBeats++;
            c.Send(16, new ClientHeartBeat());
            return;
        }
        if (no == 1)
        {
            Login(c, (MsgLogin)msg);
            return;
        }
        RoomPlayer p = c.Player;
        if (c.Ended || p == null || p.Conn != c)
        {
            return;
        }
        switch (msg)
        {
            case MsgMove m:
                p.Way = m.way;
                p.Power = Math.Max(0, Math.Min(100, m.power));
                break;
            case MsgBreak _:
                Split(p);
                break;
            case MsgFeed _:
                Feed(p);
                break;
            case MsgRelife m:
                Relife(p, m.name);
                break;
            case ReqToSpeak _:
                Speak(p);
                break;
        }
    }

    // Models 0 and 1 play (one room, so joining a friend is playing); model 2 watches player oid.
    void Login(RoomConn c, MsgLogin m)
    {
        if (c.Player != null || c.Watching != null || c.Ended || !admitted.TryGetValue(m.key ?? "", out var a)
            || a.model == 2 && (!players.TryGetValue(a.oid, out RoomPlayer w) || w.Conn == null))
        {
            c.Send(1, new MsgLoginResult { ok = false });
            return;
        }
        c.Id = a.id;
        c.Name = string.IsNullOrEmpty(m.name) ? a.name : m.name;
        RoomPlayer self;
        if (a.model == 2)
        {
            self = c.Watching = players[a.oid];
            self.Conn.Send(35, new RetAddWatcher { Id = c.Id, Name = c.Name, Num = Watchers(self) });
        }
        else
        {
            if (startAt < 0)
            {
                startAt = Now;
            }
            if (!players.TryGetValue(a.id, out self))
            {
                players[a.id] = self = new RoomPlayer { Id = a.id };
            }
            if (self.Conn != null && self.Conn != c)
            {
                // Logged in elsewhere: the older client is told 21 and closes its link.
                self.Conn.Ended = true;
                self.Conn.Send(25, new RetErrorMsg { RetCode = 21 });
            }
            self.Conn = c;
            c.Player = self;
            self.Name = c.Name;
            self.Info = new MsgPlayer { id = a.id, name = c.Name };
            Describe?.Invoke(self.Info);
            if (self.Balls.Count == 0)
            {
                Spawn(self);
            }
            byte[] add = Frame(3, new MsgAddPlayer { player = self.Info });
            foreach (RoomConn o in Live.Where(o => o != c))
            {
                o.Send(add);
            }
            online[a.id] = true;
        }
        MsgLoginResult r = new MsgLoginResult { ok = true, id = self.Id, name = self.Name, time = Ms, frame = frame, Local = self.Info.local, tname = self.Info.tname, Effects = self.Info.Effects, Skins = self.Info.Skins };
        r.others.AddRange(players.Values.Where(p => p != self && p.Conn != null).Select(p => p.Info));
        r.balls.AddRange(balls.Values.Select(ToMsg));
        c.Send(1, r);
        c.Send((int)cmd.RETVOICEINFO, new RetVoiceInfo { Address = "127.0.0.1:" + voice.Port, RoomId = roomId });
        c.Send(2, Top(c, Ranking()));
    }

    void Leave(RoomConn c)
    {
        conns.Remove(c);
        c.Close();
        RoomPlayer p = c.Player;
        if (!c.Ended && p != null && p.Conn == c)
        {
            if (p.Balls.Count > 0)
            {
                p.LiveTime += Now - p.BornAt;
            }
            foreach (RoomBall b in p.Balls.ToList())
            {
                Remove(b, null);
            }
            p.Conn = null;
            online.TryRemove(p.Id, out _);
        }
    }

    RoomBall Add(int type, RoomPlayer owner, double x, double y, double score)
    {
        RoomBall b = new RoomBall { Id = ++nextBall, Type = type, Owner = owner, X = Clamp(x), Y = Clamp(y), Score = score, Color = owner == null ? 0 : (uint)(owner.Id * 37 % 256) };
        balls[b.Id] = b;
        if (type == 1)
        {
            owner.Balls.Add(b);
        }
        scene.adds.Add(ToMsg(b));
        return b;
    }

    void AddFood()
    {
        Add(2, null, rnd.NextDouble() * Map, rnd.NextDouble() * Map, 1);
        food++;
    }

    void Spawn(RoomPlayer p)
    {
        Add(1, p, 10 + rnd.NextDouble() * (Map - 20), 10 + rnd.NextDouble() * (Map - 20), StartScore);
        p.BornAt = Now;
        p.Killer = null;
    }

    // Eaten (eater given) or gone with its player.
    void Remove(RoomBall b, RoomBall eater)
    {
        balls.Remove(b.Id);
        b.Owner?.Balls.Remove(b);
        if (b.Type == 2)
        {
            food--;
        }
        if (eater != null)
        {
            scene.eats.Add(new BallEat { source = eater.Id, target = b.Id });
        }
        else
        {
            scene.removes.Add(b.Id);
        }
    }

    static MsgBall ToMsg(RoomBall b) => new MsgBall { id = b.Id, type = b.Type, own = b.Owner?.Id ?? 0, score = (uint)Math.Round(b.Score * 100), color = b.Color, x = W(b.X), y = W(b.Y) };

    (double x, double y) Dir(RoomPlayer p) => (Math.Cos(p.Way * Math.PI / 180), -Math.Sin(p.Way * Math.PI / 180));   // GameData.WayToVec3

    void Split(RoomPlayer p)
    {
        var (dx, dy) = Dir(p);
        bool any = false;
        foreach (RoomBall b in p.Balls.ToList())
        {
            if (p.Balls.Count >= MaxBalls || b.Score < SplitMin)
            {
                continue;
            }
            b.Score /= 2;
            changed.Add(b);
            double r = Radius(b.Score);
            RoomBall n = Add(1, p, b.X + dx * r, b.Y + dy * r, b.Score);
            n.Ix = dx * 25;
            n.Iy = dy * 25;
            b.MergeAt = n.MergeAt = Now + MergeSeconds;
            any = true;
        }
        if (any)
        {
            p.Conn.Send(7, new MsgBreak());
        }
    }

    void Feed(RoomPlayer p)
    {
        var (dx, dy) = Dir(p);
        bool any = false;
        foreach (RoomBall b in p.Balls.ToList())
        {
            if (b.Score < FeedMin)
            {
                continue;
            }
            b.Score -= FeedScore;
            changed.Add(b);
            double r = Radius(b.Score) + 1;
            RoomBall f = Add(4, p, b.X + dx * r, b.Y + dy * r, FeedScore);
            f.Ix = dx * 20;
            f.Iy = dy * 20;
            any = true;
        }
        if (any)
        {
            p.Conn.Send(8, new MsgFeed());
        }
    }

    // The client clears every ball on MsgRelife, so the whole scene follows it.
    void Relife(RoomPlayer p, string name)
    {
        if (!string.IsNullOrEmpty(name) && name != p.Name)
        {
            p.Name = p.Info.name = p.Conn.Name = name;
            Broadcast(12, new MsgRename { id = p.Id, name = name });
        }
        if (p.Balls.Count == 0)
        {
            Spawn(p);
        }
        MsgScene all = new MsgScene { frame = frame };
        all.adds.AddRange(balls.Values.Select(ToMsg));
        byte[] relife = Frame(9, new MsgRelife { name = p.Name, frame = frame, time = Ms }), full = Frame(5, all);
        foreach (RoomConn c in Audience(p))
        {
            c.Send(relife);
            c.Send(full);
        }
    }

    // One speaker at a time (error 23), paid with coins when the HTTP side says how (error 22 when short, as the shop).
    void Speak(RoomPlayer p)
    {
        uint err = Now < speakUntil ? 23u : Spend != null && !Spend(p.Id, VoiceCost) ? 22u : 0u;
        if (err != 0)
        {
            p.Conn.Send((int)cmd.RETTO_SPEAK, new RetToSpeak { RetCode = err });
            p.Conn.Send(25, new RetErrorMsg { RetCode = err });
            return;
        }
        speakUntil = Now + VoiceSeconds;
        p.Conn.Send((int)cmd.RETTO_SPEAK, new RetToSpeak { RetCode = 0, Time = VoiceSeconds, Money = VoiceCost });
        Broadcast((int)cmd.RETSPEAKUSER, new RetSpeakUser { Id = p.Id, Name = p.Name, NeedTm = VoiceSeconds, TotalTm = VoiceSeconds });
    }

    void Broadcast(int no, object msg)
    {
        byte[] data = Frame(no, msg);
        foreach (RoomConn c in Live)
        {
            c.Send(data);
        }
    }

    void Step()
    {
        if (startAt < 0)
        {
            return;
        }
        frame++;
        double now = Now;
        Move(now);
        List<RoomPlayer> hit = Eat(now);
        foreach (RoomPlayer p in hit.Where(p => p.Balls.Count == 0))
        {
            Die(p, now);
        }
        while (food < FoodCount)
        {
            AddFood();
        }
        foreach (RoomPlayer p in players.Values)
        {
            p.MaxWeight = Math.Max(p.MaxWeight, p.Weight);
        }
        // Scores go in a second message: the client applies scores before eats, and adds the eaten mass itself.
        MsgScene scores = new MsgScene { frame = frame };
        scores.score.AddRange(changed.Where(b => balls.ContainsKey(b.Id)).Select(b => new BallScore { id = b.Id, score = (uint)Math.Round(b.Score * 100) }));
        scene.frame = frame;
        byte[] first = scene.adds.Count + scene.moves.Count + scene.eats.Count + scene.removes.Count > 0 ? Frame(5, scene) : null;
        byte[] second = scores.score.Count > 0 ? Frame(5, scores) : null;
        foreach (RoomConn c in Live)
        {
            c.Send(first);
            c.Send(second);
        }
        scene = new MsgScene();
        changed.Clear();
        if (frame % 10 == 0)
        {
            List<RoomPlayer> rank = Ranking();
            if (rank.Count > 0 && rank[0] != leader)
            {
                leader = rank[0];
                Broadcast(24, new RetSystemMsg { Type = (uint)SystemMsgType.SMFirst, Params = { leader.Name } });
            }
            if (!TeamTick())
            {
                foreach (RoomConn c in Live)
                {
                    c.Send(2, Top(c, rank));
                }
            }
        }
        if (now - startAt >= settings.RoomSeconds)
        {
            End(now);
        }
    }

    // Players steer at a speed that falls with size; pushes fade; a player's balls drift together once they may merge.
    void Move(double now)
    {
        foreach (RoomBall b in balls.Values)
        {
            double vx = b.Ix, vy = b.Iy;
            if (b.Type == 1)
            {
                RoomPlayer p = b.Owner;
                var (dx, dy) = Dir(p);
                double s = p.Power / 100.0 * Speed(b.Score);
                vx += dx * s;
                vy += dy * s;
                RoomBall big = p.Balls.Count > 1 && now >= b.MergeAt ? p.Balls.OrderByDescending(o => o.Score).First() : b;
                double gx = big.X - b.X, gy = big.Y - b.Y, gd = Math.Sqrt(gx * gx + gy * gy);
                if (big != b && gd > 0.01)
                {
                    vx += gx / gd * 3;
                    vy += gy / gd * 3;
                }
            }
            b.Ix *= 0.75;
            b.Iy *= 0.75;
            if (b.Ix * b.Ix + b.Iy * b.Iy < 0.1)
            {
                b.Ix = b.Iy = 0;
            }
            bool moving = vx != 0 || vy != 0;
            if (moving)
            {
                b.X = Clamp(b.X + vx * Tick);
                b.Y = Clamp(b.Y + vy * Tick);
            }
            if (moving || b.Moving)
            {
                // nx, ny: where the ball is in one second (the client's speed); 0, 0 when it stops.
                scene.moves.Add(new BallMove { id = b.Id, x = W(b.X), y = W(b.Y), nx = moving ? W(Clamp(b.X + vx)) : 0, ny = moving ? W(Clamp(b.Y + vy)) : 0 });
            }
            b.Moving = moving;
        }
    }

    // A player ball eats what has its centre inside it: food, and fed or other players' balls it outweighs 1.3 times;
    // its own balls once both may merge. Returns the players whose balls were eaten.
    List<RoomPlayer> Eat(double now)
    {
        List<RoomPlayer> hit = new List<RoomPlayer>();
        List<RoomBall> prey = new List<RoomBall>();
        foreach (RoomBall a in balls.Values.Where(b => b.Type == 1).OrderByDescending(b => b.Score).ToList())
        {
            if (!balls.ContainsKey(a.Id))
            {
                continue;
            }
            double r = Radius(a.Score);
            prey.Clear();
            foreach (RoomBall b in balls.Values)
            {
                double dx = b.X - a.X, dy = b.Y - a.Y;
                if (b == a || dx * dx + dy * dy >= r * r)
                {
                    continue;
                }
                bool own = b.Owner == a.Owner;
                if (b.Type == 2 || b.Type == 4 && a.Score >= 1.3 * b.Score || b.Type == 1 && !own && a.Score >= 1.3 * b.Score
                    || b.Type == 1 && own && now >= a.MergeAt && now >= b.MergeAt && a.Score >= b.Score)
                {
                    prey.Add(b);
                }
            }
            foreach (RoomBall b in prey)
            {
                a.Score += b.Score;
                changed.Add(a);
                Remove(b, a);
                if (b.Type == 1 && b.Owner != a.Owner)
                {
                    RoomPlayer p = b.Owner;
                    a.Owner.EatNum++;
                    p.EatenBy[a.Owner.Id] = (p.EatenBy.TryGetValue(a.Owner.Id, out uint n) ? n : 0) + 1;
                    p.Killer = a.Owner;
                    hit.Add(p);
                }
            }
        }
        return hit.Distinct().ToList();
    }

    void Die(RoomPlayer p, double now)
    {
        p.LiveTime += now - p.BornAt;
        MsgDeath d = new MsgDeath { killName = p.Killer?.Name ?? "", killNum = p.EatNum, liveTime = (uint)(now - p.BornAt), maxScore = (ulong)p.MaxWeight, top = p.BestRank };
        byte[] data = Frame(10, d);
        foreach (RoomConn c in Audience(p))
        {
            c.Send(data);
        }
        Broadcast(24, new RetSystemMsg { Type = (uint)SystemMsgType.SMKilled, Params = { p.Name, p.Killer?.Name ?? "" } });   // TrendsConfig 1: "{0} was eaten by {1}"
    }

    // Players with balls, heaviest first; it also keeps each one's best rank.
    List<RoomPlayer> Ranking()
    {
        List<RoomPlayer> rank = players.Values.Where(p => p.Balls.Count > 0).OrderByDescending(p => p.Weight).ToList();
        for (int i = 0; i < rank.Count; i++)
        {
            if (rank[i].BestRank == 0 || i + 1 < rank[i].BestRank)
            {
                rank[i].BestRank = (uint)i + 1;
            }
        }
        return rank;
    }

    // EndTime: seconds left. WatchNum: viewers of the player this connection plays or watches.
    MsgTop Top(RoomConn c, List<RoomPlayer> rank)
    {
        MsgTop t = new MsgTop { WatchNum = Watchers(c.Player ?? c.Watching), EndTime = (uint)Math.Max(0, Math.Ceiling(settings.RoomSeconds - (Now - startAt))) };
        t.players.AddRange(rank.Take(10).Select(p => p.Info));
        return t;
    }

    // Ranked by weight at the end (then by the most weighed); each player and its viewers get the top ten and its own row.
    void End(double now)
    {
        List<RoomPlayer> rows = players.Values.OrderByDescending(p => p.Weight).ThenByDescending(p => p.MaxWeight).ToList();
        uint time = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        List<MatchRecord> records = new List<MatchRecord>();
        List<EndPlayer> ends = new List<EndPlayer>();
        for (int i = 0; i < rows.Count; i++)
        {
            RoomPlayer p = rows[i];
            uint rank = (uint)i + 1;
            if (p.Balls.Count > 0)
            {
                p.LiveTime += now - p.BornAt;
            }
            records.Add(new MatchRecord { PlayerId = p.Id, Name = p.Name, Rank = rank, EatNum = p.EatNum, Weight = (ulong)p.MaxWeight, Time = time, LiveTime = (uint)p.LiveTime, RoomId = roomId, EatenBy = p.EatenBy });
            ends.Add(new EndPlayer { Id = p.Id, Name = p.Name, UName = p.Name, Location = p.Info.local, Rank = rank, Score = (ulong)p.Weight, KillNum = p.EatNum, Money = p.EatNum + (rank <= 10 ? 11 - rank : 0) });
        }
        for (int i = 0; i < rows.Count; i++)
        {
            List<RoomConn> to = Audience(rows[i]).ToList();
            if (to.Count == 0)
            {
                continue;
            }
            MsgEndRoom msg = new MsgEndRoom { UserSelf = ends[i] };
            msg.players.AddRange(ends.Take(10));
            Ending?.Invoke(records[i], msg);
            byte[] data = Frame(11, msg);
            foreach (RoomConn c in to)
            {
                c.Send(data);
            }
        }
        lock (matches)
        {
            matches.AddRange(records);
        }
        foreach (RoomConn c in conns)
        {
            c.Ended = true;
        }
        voice.Forget(roomId);
        Reset();
    }
}
