/*
 * Checks the team feature: connecting to the team server after login, the countdown while team
 * mode is closed, inviting online friends, answering invites, the team room and starting a team
 * game. Player sets a saved name and server pref so each client is a returning player, then waits
 * until it has logged in and the team server sees it online. Follow writes follow marks straight
 * into the server store. Invite drives the leader's panels, and Team combines both into a
 * two-member team. Waits pass every client already started, not only the one being checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

public class TeamTests
{
    // A returning player (a saved name and server: not the first game, whose second login drops and redoes
    // the team connection) on the name screen, logged in to the team server.
    static GameRun Player(GameServer server, string name, params GameRun[] others) => Player(server, name, null, others);

    static GameRun Player(GameServer server, string name, string persistent, params GameRun[] others)
    {
        GameRun run = new GameRun(server, persistent);
        run.Call("UnityEngine.PlayerPrefs", "SetString", "PlayerName", name);
        run.Call("UnityEngine.PlayerPrefs", "SetString", "Server", "501");
        // The other clients plus the new one form the set each wait goes over.
        GameRun[] all = others.Append(run).ToArray();
        Assert.True(GameRun.UntilAll(() => run.Pref("ID") != "" && server.Team.IsOnline(Id(run)) && run.TeamLoggedIn && run.Show().Contains("GameName/Box/Invide"), all));
        // Past the connect's 4-second check, so it does not connect again.
        GameRun.WaitAll(5, all);
        return run;
    }

    static ulong Id(GameRun run) => ulong.Parse(run.Pref("ID"));

    static void Follow(GameServer server, GameRun from, GameRun to)
    {
        // Written under the store's lock, as other store reads in these tests are.
        lock (server.Store)
            server.Store.Follows.Add(new Mark { From = Id(from), To = Id(to), Time = DateTime.UtcNow });
    }

    // The leader opens the team room, lists its online friends and invites the ones given.
    static void Invite(GameRun leader, GameRun[] all, params GameRun[] friends)
    {
        // The team room may already be open from an earlier invite, so Box/Invide is clicked only
        // when it is not.
        if (!leader.Show().Contains("InvidedPanel/Invide"))
            leader.Do("click Box/Invide");
        Assert.True(GameRun.UntilAll(() => leader.Show().Contains("InvidedPanel/Invide"), all));
        leader.Do("click InvidedPanel/Invide");
        // Waits until every invited account is listed, then lets 0.2 seconds pass before the rows
        // are read.
        Assert.True(GameRun.UntilAll(() => friends.All(f => leader.Show().Contains("Account: label \"" + f.Pref("PlayerAccount") + "\"")), all), leader.Show());
        GameRun.WaitAll(0.2f, all);
        // A row "X/Item_1/Account: label ..." becomes the click path X/Item_1/Check: the part
        // before ':' with Account swapped for Check.
        string[] rows = leader.Show().Split('\n').Where(l => l.Contains("/Account: label")).ToArray();
        foreach (GameRun f in friends)
            leader.Do("click " + rows.First(r => r.Contains(f.Pref("PlayerAccount"))).Split(':')[0].Replace("/Account", "/Check"));
        leader.Do("click InvidingPanel/Send");
    }

    [Fact]
    public void TeamServerConnectsAfterLoginAndClosedTeamModeShowsCountdown()
    {
        // With team mode opening in 600 seconds, the button shows a countdown instead of the room;
        // the regex takes 00:10:00 or anything from 00:00:00 to 00:09:59, since time may pass
        // before the text is read.
        using var game = new GameRun(settings: s => s.TeamOpenSeconds = 600);
        game.Call("UnityEngine.PlayerPrefs", "SetString", "PlayerName", "Ann");
        Assert.True(game.Until(() => game.Pref("ID") != "" && game.Server.Team.IsOnline(Id(game)), 60));
        Assert.True(game.Shows("GameName/Box/Invide"));
        game.Wait(0.5f);
        game.Do("click Box/Invide");
        Assert.True(game.Until(() => Regex.IsMatch(game.Show(), "Team mode opens in 00:(10:00|0[0-9]:[0-5][0-9])")), game.Show());
        Assert.DoesNotContain("InvidedPanel", game.Show());
    }

    [Fact]
    public void LeaderInvitesCheckedOnlineFriends()
    {
        GameServer server = GameRun.NewServer();
        using var ann = Player(server, "Ann");
        using var bob = Player(server, "Bob", ann);
        using var cid = Player(server, "Cid", ann, bob);
        GameRun[] all = { ann, bob, cid };
        // Ann follows Bob and Cid follows Ann. Ann's room reads 1/5 while she is alone, only Bob
        // is invited, and two seconds later Cid must have no invite box.
        Follow(server, ann, bob);
        Follow(server, cid, ann);
        ann.Do("click Box/Invide");
        Assert.True(GameRun.UntilAll(() => ann.Show().Contains("InvidedPanel/Title: label \"" + ann.Pref("PlayerAccount") + "'s team(1/5)\""), all), ann.Show());
        ann.Do("click InvidedPanel/Invide");
        Assert.True(GameRun.UntilAll(() => ann.Show().Contains(cid.Pref("PlayerAccount")), all), ann.Show());
        string list = ann.Show();
        Assert.Contains("Item/Account: label \"" + bob.Pref("PlayerAccount") + "\"", list);
        Assert.Contains("State: label \"Online\"", list);
        Invite(ann, all, bob);
        Assert.True(GameRun.UntilAll(() => bob.Show().Contains("InvideBoxPanel/Title: label \"Ann\ninvites you to join a team\""), all), bob.Show());
        Assert.True(ann.Shows("InvidedPanel/Title"));
        GameRun.PaceAll(2, all);
        Assert.DoesNotContain("InvideBoxPanel", cid.Show());
        server.Stop();
    }

    [Fact]
    public void InvitedPlayerAcceptsOrTurnsDown()
    {
        GameServer server = GameRun.NewServer();
        using var ann = Player(server, "Ann");
        using var bob = Player(server, "Bob", ann);
        using var cid = Player(server, "Cid", ann, bob);
        GameRun[] all = { ann, bob, cid };
        // Cid is invited first, then Bob, each just after Ann follows them; Bob accepts and Cid
        // declines.
        Follow(server, ann, cid);
        Invite(ann, all, cid);
        Follow(server, ann, bob);
        Invite(ann, all, bob);
        Assert.True(GameRun.UntilAll(() => bob.Show().Contains("InvideBoxPanel/Yes") && cid.Show().Contains("InvideBoxPanel/No"), all));
        bob.Do("click InvideBoxPanel/Yes");
        cid.Do("click InvideBoxPanel/No");
        // Bob's acceptance makes the team two of five, shown in his member room.
        string title = "Title: label \"" + ann.Pref("PlayerAccount") + "'s team(2/5)\"";
        Assert.True(GameRun.UntilAll(() => bob.Show().Contains("BeInvidePanel/" + title), all), bob.Show());
        Assert.Contains("BeInvidePanel/List/Item/Name: label \"Bob\"", bob.Show());
        Assert.Contains("BeInvidePanel/List/Item/NameInput/Random", bob.Show());
        Assert.DoesNotContain("InvideBoxPanel/Yes", cid.Show());
        // Reopening the invite list shows one friend In a team and another still Online.
        ann.Do("click InvidedPanel/Invide");
        Assert.True(GameRun.UntilAll(() => ann.Show().Contains("State: label \"In a team\""), all), ann.Show());
        Assert.True(ann.Show().Contains("State: label \"Online\""), ann.Show());
        server.Stop();
    }

    [Fact]
    public void TeamRoomListsMembersRenamesLeavesAndLeaderDissolves()
    {
        GameServer server = GameRun.NewServer();
        using var ann = Player(server, "Ann");
        using var bob = Player(server, "Bob", ann);
        GameRun[] all = { ann, bob };
        Follow(server, bob, ann);
        Invite(ann, all, bob);
        Assert.True(GameRun.UntilAll(() => bob.Show().Contains("InvideBoxPanel/Yes"), all));
        bob.Do("click InvideBoxPanel/Yes");
        Assert.True(GameRun.UntilAll(() => ann.Show().Contains("InvidedPanel/List/Item/Name: label \"Bob\"") && bob.Show().Contains("BeInvidePanel/List/Item/NameInput"), all), ann.Show());
        Assert.Contains("(2/5)", ann.Show());
        // Submitting a new name in the member room updates the leader's list and Bob's own
        // PlayerName pref.
        bob.Do("type BeInvidePanel/List/Item/NameInput Bobby");
        bob.Do("submit BeInvidePanel/List/Item/NameInput");
        Assert.True(GameRun.UntilAll(() => ann.Show().Contains("InvidedPanel/List/Item/Name: label \"Bobby\"") && bob.Pref("PlayerName") == "Bobby", all), ann.Show());
        // A member closing the room is asked to leave; confirming drops the count to 1/5 and
        // closes Bob's room.
        bob.Do("click BeInvidePanel/Close");
        Assert.True(bob.Shows("MessageBoxPanel/Content: label \"Leave the team?\""));
        bob.Do("click MessageBoxPanel/SureBtn");
        Assert.True(GameRun.UntilAll(() => ann.Show().Contains("(1/5)") && !bob.Show().Contains("BeInvidePanel"), all), ann.Show());
        Invite(ann, all, bob);
        Assert.True(GameRun.UntilAll(() => bob.Show().Contains("InvideBoxPanel/Yes"), all));
        bob.Do("click InvideBoxPanel/Yes");
        Assert.True(GameRun.UntilAll(() => bob.Show().Contains("BeInvidePanel/Title"), all));
        // When the leader closes the room, the member's room closes as well.
        ann.Do("click InvidedPanel/Close");
        Assert.True(GameRun.UntilAll(() => !bob.Show().Contains("BeInvidePanel") && !ann.Show().Contains("InvidedPanel"), all), bob.Show());
        server.Stop();
    }

    // Ann leads a team that Bob joined; both in the team room.
    static void Team(GameServer server, GameRun ann, GameRun bob, GameRun[] all)
    {
        Follow(server, bob, ann);
        Invite(ann, all, bob);
        Assert.True(GameRun.UntilAll(() => bob.Show().Contains("InvideBoxPanel/Yes"), all));
        bob.Do("click InvideBoxPanel/Yes");
        Assert.True(GameRun.UntilAll(() => ann.Show().Contains("(2/5)"), all), ann.Show());
    }

    [Fact]
    public void LeaderStartsTeamGameForAllMembers()
    {
        GameServer server = GameRun.NewServer();
        using var ann = Player(server, "Ann");
        using var bob = Player(server, "Bob", ann);
        GameRun[] all = { ann, bob };
        Team(server, ann, bob, all);
        // Both clients enter the game with the Team weight label, and Bob sees a Red team entry.
        // Both are online in the server's team room, and Ann's PlayerManager, read by reflection,
        // lists Bob's ID in TeamMemberList.
        ann.Do("click InvidedPanel/Start");
        Assert.True(GameRun.UntilAll(() => all.All(r => r.Show().Contains("PlayerInGame/Info/Sprite/UILabel_1: label \"Team weight\"")), all), bob.Show());
        Assert.True(GameRun.UntilAll(() => bob.Show().Contains("Label 1/Label: label \"[00FF00]Red[-]("), all), bob.Show());
        Assert.True(server.Team.Room.IsOnline(Id(ann)) && server.Team.Room.IsOnline(Id(bob)));
        object manager = ann.Get("PlayerManager", "instance");
        Assert.True(GameRun.UntilAll(() => ((System.Collections.Generic.List<ulong>)manager.GetType().GetField("TeamMemberList").GetValue(manager)).Contains(Id(bob)), all));
        server.Stop();
    }

    [Fact]
    public void MemberLoggingInWhileTeamPlaysJoinsTeamRoom()
    {
        GameServer server = GameRun.NewServer();
        using var ann = Player(server, "Ann");
        string persistent;
        using (var bob = Player(server, "Bob", ann))
        {
            // Bob's folder is kept before his client is disposed, so a new client can come back as
            // him.
            persistent = bob.Persistent;
            Team(server, ann, bob, new[] { ann, bob });
        }
        ann.Do("click InvidedPanel/Start");
        Assert.True(ann.Shows("Team weight", 30));
        // back logs in as Bob with his saved data while Ann's team game runs.
        using var back = Player(server, "Bob", persistent, ann);
        back.Do("click Box/StartGame");
        // The room link is up and the login not yet sent: the frames hold while the team room ranks (each second).
        object room = back.Get("NetManager", "instance");
        // isConnected is read by reflection from the client's NetManager instance.
        Assert.True(GameRun.UntilAll(() => (bool)room.GetType().GetProperty("isConnected").GetValue(room), ann, back));
        // Console.Error is swapped for a StringWriter during the wait and restored in finally, so
        // later output is not swallowed. No Exception text may be written while the held frames
        // span more than two ranking rounds.
        TextWriter log = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            Thread.Sleep(2500);
            Assert.True(GameRun.UntilAll(() => back.Show().Contains("UILabel_1: label \"Team weight\""), ann, back), back.Show());
        }
        finally
        {
            Console.SetError(log);
        }
        Assert.DoesNotContain("Exception", errors.ToString());
        Assert.True(server.Team.Room.IsOnline(Id(back)));
        server.Stop();
    }
}
