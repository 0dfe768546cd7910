/*
 * Plays free games end to end with one or two GameRun clients that share one server. Play brings a
 * client from the name screen into the room. Ball, Label and SteerTo then read ball positions and
 * labels from Show's text and steer with the stick. Multi-client waits go through UntilAll with
 * every client listed, so each one's frames keep running while another is checked.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

public class FreeGameTests
{
    // The name screen, once the background logins (account, team server) are done, as a player takes a moment.
    static void NameScreen(GameRun g, params GameRun[] others)
    {
        // Gives the name screen up to 30 game seconds to appear.
        Assert.True(g.Until(() => g.Show().Contains("GameName/Box/StartGame"), 30));
        // The other clients are stepped too, so their own logins and replies keep moving while
        // this client's team login finishes.
        Assert.True(GameRun.UntilAll(() => g.TeamLoggedIn, others.Append(g).ToArray()), g.Show());
    }

    // From the name screen into the room.
    static void Play(GameRun g, params GameRun[] others)
    {
        NameScreen(g, others);
        g.Do("click Box/StartGame");
        bool ready = false;
        // The |= latches the tip once seen in any step, so the wait can still pass when the own
        // ball first shows after the tip is gone; e.g. the tip at step 5, gone by step 9 when the
        // ball appears, still passes at step 9.
        Assert.True(GameRun.UntilAll(() => (ready |= g.Show().Contains("ReadyGame/Tip: label \"Entering the room...\"")) && g.Show().Contains("ball ControlPlayer "), others.Append(g).ToArray()), g.Show());
    }

    // Where the first ball of this kind is (own: ControlPlayer, another player's: ControlPlayerNpc).
    static (float x, float y) Ball(GameRun g, string kind = "ControlPlayer")
    {
        // First throws when no ball of that kind is on screen, so callers wait for one before
        // asking.
        string line = g.Show().Split('\n').First(l => l.StartsWith("ball " + kind + " "));
        // A ball line reads "ball <kind> at x,y ...", so the fourth word holds the position; "ball
        // ControlPlayer at 12.5,40" gives (12.5, 40).
        string[] xy = line.Split(' ')[3].Split(',');
        return (float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }

    static string Label(GameRun g, string path)
    {
        string line = g.Show().Split('\n').FirstOrDefault(l => l.Contains(path + ": label \""));
        // Gives null when the label is not on screen, and otherwise the text from the first quote
        // with quotes trimmed at both ends; Info/Count: label "00:29" gives 00:29.
        return line?.Substring(line.IndexOf('"')).Trim('"');
    }

    // Drags the stick toward that point and holds it there.
    static void SteerTo(GameRun g, (float x, float y) to)
    {
        var at = Ball(g);
        // d is floored at 0.01 so a target on the ball itself gives a zero drag instead of
        // dividing by zero.
        float dx = to.x - at.x, dy = to.y - at.y, d = MathF.Max(0.01f, MathF.Sqrt(dx * dx + dy * dy));
        g.Do("press Mask");
        // The drag is the unit direction scaled to 90; steering from (40, 50) to (50, 50) gives dx
        // 10, d 10 and "drag Mask 90 0". The stick is never released, so the ball keeps that
        // heading.
        g.Do(FormattableString.Invariant($"drag Mask {dx / d * 90} {dy / d * 90}"));
    }

    [Fact]
    public void FirstGameGoesThroughTheGuideThenLogsIn()
    {
        using var g = new GameRun();
        NameScreen(g);
        // A first-time player has no saved name, so the name screen shows no personal-center
        // anchor.
        Assert.DoesNotContain("Anchor/PersonalCenter", g.Show());
        g.Do("type Box/InputName Ann");
        g.Do("click Box/StartGame");
        Assert.Contains("NewGuidePanel/Step_1: label \"Drag anywhere", g.Show());
        g.Do("click Next");
        Assert.Contains("NewGuidePanel/Step_2", g.Show());
        g.Do("click Next");
        Assert.Contains("NewGuidePanel/Step_3", g.Show());
        // Up to the third guide step the player has not joined the room; only the last Next does
        // that.
        Assert.False(g.Server.Room.IsOnline(ulong.Parse(g.Pref("ID"))));
        g.Do("click Next");
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("PlayerInGame/Info/Rank/rank/Label 1/Label: label \"Ann\""), g), g.Show());
        Assert.Equal("Ann", g.Pref("PlayerName"));
        Assert.True(g.Server.Room.IsOnline(ulong.Parse(g.Pref("ID"))));
    }

    [Fact]
    public void TwoPlayersStartFreeGamesInOneRoomAndSeeEachOther()
    {
        // Using declarations dispose in reverse, so b goes first and a, whose run made the server,
        // stops it last.
        using var a = GameRun.Returning(null, "Ann");
        using var b = GameRun.Returning(a.Server, "Bob");
        Play(a, b);
        // Food balls are already in the room once the first player enters.
        Assert.Contains("ball ControlFood ", a.Show());
        Play(b, a);
        // Each client must see the other player as a ControlPlayerNpc ball.
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("ball ControlPlayerNpc ") && b.Show().Contains("ball ControlPlayerNpc "), a, b), a.Show());
        Assert.True(GameRun.UntilAll(() => Label(a, "rank/Label 2/Label") != null && Label(b, "rank/Label 2/Label") != null, a, b), b.Show());
        // Names are sorted before the check, so either player may lead the rank list.
        foreach (GameRun g in new[] { a, b })
            Assert.Equal(new[] { "Ann", "Bob" }, new[] { Label(g, "rank/Label 1/Label"), Label(g, "rank/Label 2/Label") }.OrderBy(n => n));
    }

    [Fact]
    public void StickAndArrowKeysSteerTheBall()
    {
        using var g = GameRun.Returning(null, "Ann");
        Play(g);
        var start = Ball(g);
        // Picks the direction from the start: x below 50 steers toward larger x, else smaller. A
        // start at 30 gives side 1, target 40, and the wait passes once x exceeds 35.
        float side = start.x < 50 ? 1 : -1;
        SteerTo(g, (start.x + side * 10, start.y));
        Assert.True(GameRun.UntilAll(() => (Ball(g).x - start.x) * side > 5, g), g.Show());
        // A horizontal steer must leave y within 0.5 of where it began.
        Assert.Equal(start.y, Ball(g).y, 0.5);
        start = Ball(g);
        string key = start.y < 50 ? "UpArrow" : "DownArrow";
        side = start.y < 50 ? 1 : -1;
        // Holding UpArrow must raise y and DownArrow lower it, by more than 5; the key is released
        // after.
        g.Do("hold " + key);
        Assert.True(GameRun.UntilAll(() => (Ball(g).y - start.y) * side > 5, g), g.Show());
        g.Do("up " + key);
    }

    [Fact]
    public void EatingFoodItIsSteeredToGrowsTheWeight()
    {
        using var g = GameRun.Returning(null, "Ann");
        Play(g);
        string weight = Label(g, "Info/Sprite/SelfWight");
        var at = Ball(g);
        // Picks the food nearest the own ball by squared distance.
        var food = g.Show().Split('\n').Where(l => l.StartsWith("ball ControlFood ")).Select(l => l.Split(' ')[3].Split(','))
            .Select(xy => (x: float.Parse(xy[0], CultureInfo.InvariantCulture), y: float.Parse(xy[1], CultureInfo.InvariantCulture)))
            .OrderBy(f => (f.x - at.x) * (f.x - at.x) + (f.y - at.y) * (f.y - at.y)).First();
        SteerTo(g, food);
        // The food's screen text at one decimal; food at (12.3, 5) gives "ball ControlFood at
        // 12.3,5 ". Its disappearance means it was eaten.
        string spot = FormattableString.Invariant($"ball ControlFood at {food.x:0.#},{food.y:0.#} ");
        Assert.True(GameRun.UntilAll(() => !g.Show().Contains(spot), g), g.Show());
        Assert.True(GameRun.UntilAll(() => Label(g, "Info/Sprite/SelfWight") != weight, g));
    }

    [Fact]
    public void FeedButtonSpitsMassAndSpaceSplits()
    {
        using var g = GameRun.Returning(null, "Ann");
        Play(g);
        string weight = Label(g, "Info/Sprite/SelfWight");
        g.Do("click Skills/DevideButton");
        // Feeding must put a ControlStaticMove ball on screen.
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("ball ControlStaticMove "), g), g.Show());
        // The weight label must change and read in g rather than kg afterwards.
        Assert.True(GameRun.UntilAll(() => Label(g, "Info/Sprite/SelfWight") != weight && !Label(g, "Info/Sprite/SelfWight").EndsWith("kg"), g), g.Show());
        g.Do("key Space");
        // Space must split the own ball into exactly two ControlPlayer balls.
        Assert.True(GameRun.UntilAll(() => g.Show().Split('\n').Count(l => l.StartsWith("ball ControlPlayer ")) == 2, g), g.Show());
    }

    [Fact]
    public void HudShowsTopListCountdownAndWeightAndTheRankTapHidesTheList()
    {
        using var g = GameRun.Returning(null, "Ann");
        Play(g);
        Assert.True(GameRun.UntilAll(() => Label(g, "Info/Rank/rank/Label 1/Label") == "Ann", g), g.Show());
        Assert.Equal("Weight", Label(g, "Info/Sprite/UILabel_1"));
        Assert.Matches("^[0-9]+k?g$", Label(g, "Info/Sprite/SelfWight"));
        Assert.Equal("0", Label(g, "Info/Rank/ViewerNum/Num"));
        string count = Label(g, "Info/Count");
        // The countdown reads 00:SS with SS under 40, fitting the 30-second room the server gets
        // by default.
        Assert.Matches("^00:[0-3][0-9]$", count);
        // Ordinal comparison works since both texts are zero-padded and of equal length; "00:28"
        // sorts before "00:29".
        Assert.True(GameRun.UntilAll(() => string.CompareOrdinal(Label(g, "Info/Count"), count) < 0, g));
        g.Do("click Info/Rank");
        g.Wait(0.2f);
        // Tapping the rank hides the list rows while the viewer count stays on screen.
        Assert.Null(Label(g, "Info/Rank/rank/Label 1/Label"));
        Assert.NotNull(Label(g, "Info/Rank/ViewerNum/Num"));
    }

    [Fact]
    public void NewsTickerTellsWhoLeads()
    {
        using var g = GameRun.Returning(null, "Ann");
        Play(g);
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("PopItem/Label: label \"Ann is now first!\""), g), g.Show());
    }

    [Fact]
    public void EatenPlayerSeesResultThenRestartBringsThemBackRenamed()
    {
        // Room settings apply only through a, whose run makes the server; 120 seconds keeps the
        // room open while the chase runs.
        using var a = GameRun.Returning(null, "Ann", s => s.RoomSeconds = 120);
        using var b = GameRun.Returning(a.Server, "Bob");
        Play(a, b);
        Play(b, a);
        b.Do("key W");
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("ball ControlPlayerNpc ") && b.Show().Contains("ball ControlPlayerNpc "), a, b));
        // Each step steers both clients toward the other's ball while both balls are visible,
        // until b shows its result screen.
        Assert.True(GameRun.UntilAll(() =>
        {
            if (b.Show().Contains("GameResult/"))
                return true;
            foreach (GameRun g in new[] { a, b })
                if (g.Show() is string screen && screen.Contains("ball ControlPlayerNpc ") && screen.Contains("ball ControlPlayer "))
                    SteerTo(g, Ball(g, "ControlPlayerNpc"));
            return false;
        }, a, b), b.Show());
        // The exact text with its colour markup; Bob ate nothing, so the eat count is 0.
        Assert.Equal("[859c72]You were eaten by [-][ff8d87]Ann[-][859c72][-]", Label(b, "Root/TopEnd"));
        Assert.Equal("0", Label(b, "Root/Eat/Num"));
        Assert.NotNull(Label(b, "Root/Wight/Num"));
        Assert.NotNull(Label(b, "Root/Time/Num"));
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("PopItem/Label: label \"Bob was eaten by Ann\""), a, b), a.Show());
        // Restarting from the result returns to the name screen, and the new name must appear on
        // a's rank list.
        b.Do("click Root/Group/RestartName");
        Assert.True(GameRun.UntilAll(() => b.Show().Contains("GameName/Box/StartGame"), a, b), b.Show());
        b.Do("type Box/InputName Ben");
        b.Do("click Box/StartGame");
        Assert.True(GameRun.UntilAll(() => b.Show().Contains("ball ControlPlayer ") && Label(a, "rank/Label 2/Label") == "Ben", a, b), a.Show());
    }

    [Fact]
    public void IdlePlayersHeartbeatThenRoomEndsWithLevelUpAndRankingsToFollowAndLikeFrom()
    {
        // A 25-second room ends within the 30-second waits, so both clients reach the result
        // ranking.
        using var a = GameRun.Returning(null, "Ann", s => s.RoomSeconds = 25);
        using var b = GameRun.Returning(a.Server, "Bob");
        Play(a, b);
        Play(b, a);
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("GameResultRank/") && b.Show().Contains("GameResultRank/"), a, b), a.Show());
        // The clients sent heartbeats while idle in the room.
        Assert.True(a.Server.Room.HeartBeats > 0);
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("LevelUpPanel/LevelName") && b.Show().Contains("LevelUpPanel/LevelName"), a, b));
        string[] names = { Label(a, "Item_0/Info/UserName"), Label(a, "Item_1/Info/UserName") };
        Assert.Equal(new[] { "Ann", "Bob" }, names.OrderBy(n => n));
        Assert.Contains(names[0], Label(a, "Root/WinInfo"));
        Assert.Equal("Ann", Label(a, "Root/Self/Info/UserName"));
        // Ann's level name depends on where she ranked: Droplet when she is first in the result
        // list, otherwise Speck.
        Assert.True(GameRun.UntilAll(() => Label(a, "LevelUpPanel/LevelName") == (names[0] == "Ann" ? "Droplet" : "Speck"), a, b), a.Show());
        a.Do("click LevelUpPanel/Close");
        Assert.DoesNotContain("LevelUpPanel", a.Show());
        ulong ann = ulong.Parse(a.Pref("ID")), bob = ulong.Parse(b.Pref("ID"));
        // Bob's row index depends on how the two ranked, so it is looked up in the names read
        // above.
        string row = "Item_" + Array.IndexOf(names, "Bob") + "/Info/";
        Assert.Equal("Follow", Label(a, row + "Attention/Root/EatNum"));
        Assert.Contains(row + "Attention: sprite Attention_Small_0", a.Show());
        a.Do("click " + row + "Attention");
        Assert.True(GameRun.UntilAll(() => Label(a, row + "Attention/Root/EatNum") == "Following", a, b), a.Show());
        Assert.True(a.Server.Store.IsFollowing(ann, bob));
        a.Do("click " + row + "Praise");
        // Praising Bob removes his Praise button, and the server then holds exactly one star from
        // Ann to Bob.
        Assert.True(GameRun.UntilAll(() => !a.Show().Contains(row + "Praise"), a, b), a.Show());
        Assert.Single(a.Server.Store.Stars, m => m.From == ann && m.To == bob);
        a.Do("click Root/Group/Restart");
        // Three game seconds of frames are stepped for both clients without pacing to real time.
        GameRun.WaitAll(3, a, b);
        Assert.Contains("GameName/Box/StartGame", a.Show());
        Assert.DoesNotContain("Connection lost", a.Show());
    }

    [Fact]
    public void LoginOnAnotherDeviceSendsTheOlderBackWithBox701AndTheNewerPlaysOn()
    {
        using var a = GameRun.Returning(null, "Ann");
        Play(a);
        // Copying a's saved prefs into a new directory makes b log in as the same account, as a
        // second device would.
        string copy = Directory.CreateTempSubdirectory("game-").FullName;
        foreach (string file in Directory.GetFiles(a.Persistent))
            File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
        using var b = new GameRun(a.Server, copy);
        Assert.True(GameRun.UntilAll(() => a.Show().Contains("MessageBoxPanel/Content: label \"Your account has logged in on another device\""), a, b), a.Show());
        Assert.Contains("GameName/Box/StartGame", a.Show());
        Play(b, a);
        int sessions = a.Server.Store.Sessions.Count;
        // Six real-time seconds with no new sessions show that neither client logs in again after
        // the handover.
        GameRun.PaceAll(6, a, b);
        Assert.DoesNotContain("Connection lost", a.Show() + b.Show());
        Assert.Equal(sessions, a.Server.Store.Sessions.Count);
        Assert.Contains("ball ControlPlayer ", b.Show());
    }

    [Fact]
    public void LostRoomConnectionReturnsToNameAndLogsInAgain()
    {
        using var g = GameRun.Returning(null, "Ann");
        Play(g);
        int sessions = g.Server.Store.Sessions.Count;
        // Stopping only the room server must send the client back to the name screen and make it
        // log in again.
        g.Server.Room.Stop();
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("Connection lost. Reconnecting...") && g.Show().Contains("GameName/Box/StartGame"), g), g.Show());
        Assert.True(GameRun.UntilAll(() => g.Server.Store.Sessions.Count > sessions, g));
    }
}
