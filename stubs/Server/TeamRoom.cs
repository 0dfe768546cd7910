// Part of a plain stand-in for the game's servers (not a game server): what a team room adds to a room — players admitted
// with their team's name, the team ranking (RETTEAMTOP) in place of the player ranking, and team mates' positions (RETTEAMMEMPOS).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using usercmd;

public partial class RoomService
{
    readonly ConcurrentDictionary<ulong, uint> teamOf = new ConcurrentDictionary<ulong, uint>();

    public bool Teams;   // a team room
    public uint RoomId => roomId;
    public uint SecondsLeft => (uint)Math.Max(0, Math.Ceiling(settings.RoomSeconds - (startAt < 0 ? 0 : Now - startAt)));

    public string Admit(ulong playerId, string name, uint tname)
    {
        teamOf[playerId] = tname;
        return Admit(playerId, name, 0, 0);
    }

    public uint TeamOf(ulong playerId) => Teams && teamOf.TryGetValue(playerId, out uint t) ? t : 0;

    // Runs with each ranking tick; false in a free room. Num: the team's weight; mates: where each one's heaviest ball is.
    bool TeamTick()
    {
        if (!Teams)
        {
            return false;
        }
        RetTeamRankList top = new RetTeamRankList { EndTime = SecondsLeft };
        top.Teams.AddRange(players.Values.GroupBy(p => TeamOf(p.Id)).Where(g => g.Key > 0)
            .Select(g => new RetTeamRankList.TeamRank { Tname = g.Key, Num = (uint)g.Sum(p => p.Weight) }).OrderByDescending(t => t.Num));
        foreach (RoomConn c in Live.Where(o => o.Player != null || o.Watching != null))
        {
            top.WatchNum = Watchers(c.Player ?? c.Watching);
            c.Send((int)cmd.RETTEAMTOP, top);
            RoomPlayer self = c.Player ?? c.Watching;
            if (self == null || TeamOf(self.Id) == 0)
            {
                continue;
            }
            RetTeamMemPos pos = new RetTeamMemPos();
            foreach (RoomPlayer m in players.Values.Where(m => m != self && m.Balls.Count > 0 && TeamOf(m.Id) == TeamOf(self.Id)))
            {
                RoomBall b = m.Balls.OrderByDescending(x => x.Score).First();
                pos.Mems.Add(new RetTeamMemPos.MemPos { Id = m.Id, X = W(b.X), Y = W(b.Y) });
            }
            c.Send((int)cmd.RETTEAMMEMPOS, pos);
        }
        return true;
    }
}
