/*
 * Runs two game clients against one shared server and checks three features through the text each
 * client's screen shows: watching a friend, joining a friend's room, and paid voice chat. The
 * first client gets a null server and the second reuses a.Server, so both are on the same server.
 * Tests build up in a fixed order: Ready waits for the name screens, Play starts a game, and
 * OpenCard follows the friend and opens their card. Every wait goes through GameRun.UntilAll,
 * which is given each client the condition depends on.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

// Watching and joining a friend, and voice chat (jobs J22-J24, J46): two clients side by side against one server stand-in.

public class WatchVoiceTests
{
    // The name screens, once the boots' logins (HTTP, team server) are done.
    static void Ready(params GameRun[] runs)
    {
        // Waiting for TeamLoggedIn as well as the StartGame button keeps a test from clicking
        // before login has finished.
        Assert.True(GameRun.UntilAll(() => runs.All(g => g.Show().Contains("GameName/Box/StartGame") && g.TeamLoggedIn), runs));
    }

    // From the name screen into a free game.
    static void Play(GameRun g)
    {
        g.Do("click Box/StartGame");
        // Passing g.Show() as the message makes a failed wait print the screen the client was on.
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("PlayerInGame/Info/Count"), g), g.Show());
    }

    // A player who has played on this device before: its name and server are saved (the name screen then offers the friends list).
    static GameRun Returning(GameServer server, string name, Action<ServerSettings> settings = null) => GameRun.Returning(server, name, settings, "501");

    // The viewer follows the friend by name and opens the friend's card from the followed list.
    static void OpenCard(GameRun g, GameRun friend)
    {
        g.Do("click Anchor/Relation");
        // The friend is passed to UntilAll as well, so its client keeps running while the viewer
        // waits.
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("Relation/BottomLeft/AddAttention"), g, friend), g.Show());
        g.Do("click BottomLeft/AddAttention");
        // The search uses the friend's saved PlayerAccount pref, not their display name.
        g.Do("type ChangeName/InputName " + friend.Pref("PlayerAccount"));
        g.Do("click ChangeName/Check");
        // Item_0 is the first row, so this expects the friend to be the only entry in the followed
        // list.
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("Item_0/Info/UserName"), g, friend), g.Show());
        g.Do("click ListGroup/Item_0");
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("WatchAccout/Group/Watch"), g, friend), g.Show());
    }

    [Fact]
    public void WatchFriendFromCardShowsTheirGameAndLeaveReturnsToName()
    {
        using var a = Returning(null, "Ann");
        using var b = Returning(a.Server, "Bob");
        Ready(a, b);
        Play(a);
        OpenCard(b, a);
        b.Do("click Group/Watch");
        Assert.True(GameRun.UntilAll(() => b.Show().Contains("ViewerInGame/Info/Rank/rank/Label 1/Label: label \"Ann"), a, b), b.Show());
        // While Bob watches, Ann's counter reads "1(1)". After he leaves, the check further down
        // expects "0(1)", where only the first number drops.
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("ViewerNum/Num: label \"1(1)\""), a, b), a.Show());
        Assert.Contains(b.Pref("PlayerName") + " is watching you", a.Show());
        Assert.Contains("ViewerInGame/Info/Sprite/SelfWight", b.Show());
        Assert.Contains("ball ControlPlayer at", b.Show());
        // A viewer's screen shows no stick control.
        Assert.DoesNotContain("Stick", b.Show());
        b.Do("click Skills/ExitWatch");
        // Both clients run for a while so Bob can return to the name screen, and the checks
        // confirm no "Connection lost" message appeared.
        GameRun.WaitAll(3, a, b);
        Assert.Contains("GameName/Box/StartGame", b.Show());
        Assert.DoesNotContain("Connection lost", b.Show());
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("ViewerNum/Num: label \"0(1)\""), a, b), a.Show());
    }

    // An end-of-room message may come without the self row (as for a viewer): the ranking still shows.
    [Fact]
    public void RoomEndWithoutSelfRowShowsTheRankingToTheViewer()
    {
        using var a = Returning(null, "Ann");
        using var b = Returning(a.Server, "Bob");
        var ending = a.Server.Room.Ending;
        // The server's existing Ending handler runs first, then UserSelf is cleared, so every
        // end-of-room message goes out without the self row.
        a.Server.Room.Ending = (r, m) => { ending(r, m); m.UserSelf = null; };
        Ready(a, b);
        Play(a);
        OpenCard(b, a);
        b.Do("click Group/Watch");
        Assert.True(GameRun.UntilAll(() => b.Show().Contains("ViewerInGame/Skills/ExitWatch"), a, b), b.Show());
        // Setting RoomSeconds to 0 only after Bob is watching lets the room end while he is a
        // viewer.
        a.Server.Settings.RoomSeconds = 0;
        Assert.True(GameRun.UntilAll(() => b.Show().Contains("GameResultRank/Root/Group/Over"), a, b), b.Show());
    }

    [Fact]
    public void JoinFriendFromWatchingPlaysInTheirRoom()
    {
        using var a = Returning(null, "Ann");
        // Ids from 2^25 + 1, which a float cannot hold: the friend's id must reach the server whole.
        typeof(Store).GetField("nextId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(a.Server.Store, 33554433UL);
        using var b = Returning(a.Server, "Bob");
        Ready(a, b);
        Play(a);
        OpenCard(b, a);
        b.Do("click Group/Watch");
        Assert.True(GameRun.UntilAll(() => b.Show().Contains("ViewerInGame/Skills/JoinGame"), a, b), b.Show());
        b.Do("click Skills/JoinGame");
        Assert.True(GameRun.UntilAll(() => b.Show().Contains("PlayerInGame/Skills/SpitButtion") && b.Show().Contains("Label: label \"Bob\""), a, b), b.Show());
        Assert.Contains("Label: label \"Ann\"", b.Show());
        // Bob's account is created after nextId was moved, so his ID, parsed from his prefs, is
        // one a float would round; the server must still find it online in the room.
        Assert.True(a.Server.Room.IsOnline(ulong.Parse(b.Pref("ID"))));
    }

    [Fact]
    public void JoiningFriendNotInGameShowsTipAndStays()
    {
        using var a = Returning(null, "Ann");
        using var b = Returning(a.Server, "Bob");
        Ready(a, b);
        OpenCard(b, a);
        b.Do("click Group/JoinGame");
        Assert.True(GameRun.UntilAll(() => b.Show().Contains("The player is not in a game"), a, b), b.Show());
        Assert.Contains("Relation/BottomLeft/AddAttention", b.Show());
        // Without a game to join, Bob stays on the relation screen and no ReadyGame screen opens.
        Assert.DoesNotContain("ReadyGame", b.Show());
    }

    // The samples in the client's voice playback clip that are not silent.
    static int Heard(GameRun g)
    {
        // The playback clip is reached by reflection: the private aud field of the MicPhoneCenter
        // instance, then its clip. The buffer is sized by the clip's samples property and filled
        // from offset 0.
        object mic = g.Get("MicPhoneCenter", "instance");
        object aud = mic.GetType().GetField("aud", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mic);
        object clip = aud.GetType().GetProperty("clip").GetValue(aud);
        float[] data = new float[(int)clip.GetType().GetProperty("samples").GetValue(clip)];
        clip.GetType().GetMethod("GetData").Invoke(clip, new object[] { data, 0 });
        return data.Count(v => v != 0);
    }

    [Fact]
    public void VoiceIsPaidSentHeardAndTheIndicatorTurnsItOffAndOn()
    {
        using var a = Returning(null, "Ann", s => s.RoomSeconds = 2);
        GameServer server = a.Server;
        using var b = Returning(server, "Bob");
        Ready(a, b);
        Play(a);   // a first, short room earns the coins
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("LevelUpPanel/Close"), a, b));
        // The rooms after this one run for 120 seconds, long enough for all the voice checks.
        server.Settings.RoomSeconds = 120;
        a.Do("click LevelUpPanel/Close");
        a.Do("click Group/Restart");
        Play(a);
        Play(b);
        Account speaker = server.Store.Accounts.Single(x => x.Id == ulong.Parse(a.Pref("ID")));
        uint coins;
        // Money is read under a lock on the Store, the same lock used for the comparison after the
        // click.
        lock (server.Store)
            coins = server.Store.Money(speaker);
        a.Do("click Info/Sprite/MicButton");
        // The button shows a cost of "-5", and the balance check below expects exactly 5 coins
        // fewer than before the click.
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("MicButton/MicCost: label \"-5\"") && a.Show().Contains("ReMicing/MicLabel: label \"Recording("), a, b), a.Show());
        lock (server.Store)
            Assert.Equal(coins - 5, server.Store.Money(speaker));
        // A nonzero sample count on Bob's clip shows that Ann's recording reached and played on
        // the other client.
        Assert.True(GameRun.UntilAll(() => b.Show().Contains("Micing/MicingName: label \"Ann\"") && Heard(b) > 0, a, b), b.Show());

        b.Do("click Info/Micing");
        Assert.Contains("Info/Micing/Not", b.Show());
        // With Micing switched off, the count of heard samples must stay the same across 1.5 of
        // pacing.
        GameRun.PaceAll(1.5f, a, b);
        int heard = Heard(b);
        GameRun.PaceAll(1.5f, a, b);
        Assert.Equal(heard, Heard(b));
        b.Do("click Info/Micing");
        Assert.DoesNotContain("Info/Micing/Not", b.Show());
        // Once Micing is switched back on, new samples must be heard again.
        Assert.True(GameRun.UntilAll(() => Heard(b) > heard, a, b));
    }

    [Fact]
    public void SpeakingWithoutCoinsShowsTipAndDoesNotRecord()
    {
        using var a = Returning(null, "Ann");
        Ready(a);
        Play(a);
        a.Do("click Info/Sprite/MicButton");
        // This test has no short room beforehand to earn coins, so Ann cannot pay for voice and
        // sees the tip instead of a recording.
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("Not enough beans"), a), a.Show());
        Assert.DoesNotContain("Recording", a.Show());
        Assert.DoesNotContain("MicCost", a.Show());
    }
}
