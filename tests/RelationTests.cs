/*
 * Drives running game clients (GameRun) against a fresh test GameServer to check the relation
 * screen, its red-dot counts, paging, the follow-by-name box, player cards and the leaderboards.
 * Other players are either more game clients or Guests, which post form-encoded messages straight
 * to the server's HTTP endpoint. Each test waits for its clients to reach the name screen through
 * Player. It then seeds relations with Guest posts or a played room, clicks through screens with
 * Open and checks the text that Show dumps. EatInRoom is the shared step that makes one client eat
 * the other, so eaten counts and rank data exist.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

public class RelationTests
{
    // An account that speaks the HTTP messages as a client would (c=1 for a new guest, or with account and password).
    class Guest
    {
        public ulong Id;
        public string Name;
        HttpClient http;
        string url;

        /// <summary>
        /// Empty account and password ask for a new guest. The cookie container keeps any cookie
        /// the server sets here for later posts. The first 6 bytes of the reply are skipped, and
        /// the rest is read as RetLoginMsg, whose Id and Account fill Id and Name.
        /// </summary>
        public static Guest Login(GameServer s, string account = "", string password = "")
        {
            Guest g = new Guest { http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }), url = "http://127.0.0.1:" + s.HttpPort + "/msg" };
            byte[] reply = g.Post("c=1&a=" + account + "&p=" + password);
            var login = ProtoBuf.Serializer.Deserialize<usercmd.RetLoginMsg>(new MemoryStream(reply, 6, reply.Length - 6));
            g.Id = login.Id;
            g.Name = login.Account;
            return g;
        }

        public byte[] Post(string form)
        {
            // Blocks on Result for both the send and the body read, so each form is answered
            // before the next is sent; the raw reply bytes are returned.
            return http.PostAsync(url, new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Content.ReadAsByteArrayAsync().Result;
        }
    }

    // A returning player (a name saved by an earlier game) on the name screen, after the server ping saved its pick and logged in again.
    static GameRun Player(GameServer s, string name)
    {
        GameRun g = new GameRun(s);
        g.Call("UnityEngine.PlayerPrefs", "SetString", "PlayerName", name);
        Assert.True(g.Shows("GameName/Anchor/Relation: label", 30), g.Show());
        // The ID and Server prefs being set marks the finished login; Id parses ID later, so it
        // must not be empty when the test acts.
        Assert.True(g.Until(() => g.Pref("ID") != "" && g.Pref("Server") != ""));
        g.Wait(2);
        return g;
    }

    static ulong Id(GameRun g) => ulong.Parse(g.Pref("ID"));

    /// <summary>
    /// Fails with the whole screen dump as the message if the expected text does not appear within
    /// the wait that Shows allows.
    /// </summary>
    static void Open(GameRun g, string button, string shown)
    {
        g.Do("click " + button);
        Assert.True(g.Shows(shown), g.Show());
    }

    /// <summary>
    /// A line "ball ControlPlayer at -1.5,2 scale 0.8" yields (-1.5, 2, 0.8); F parses with the
    /// invariant culture, so "." is read as the decimal point whatever the machine's culture.
    /// </summary>
    static (float x, float y, float s)[] Balls(GameRun g, string type) => Regex.Matches(g.Show(), "ball " + type + " at ([-0-9.]+),([-0-9.]+) scale ([0-9.]+)")
        .Select(m => (F(m.Groups[1].Value), F(m.Groups[2].Value), F(m.Groups[3].Value))).ToArray();

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Both play one room; the victim feeds once to be smaller, then both steer at each other until the
    // eater eats it; then the room ends and both return to the name screen.
    static void EatInRoom(GameRun eater, GameRun victim)
    {
        GameRun[] both = { eater, victim };
        // For each client, the wait ends once the in-game Info panel shows. While the name screen
        // shows instead, Do clicks start inside the condition, and comparing its result with "x"
        // means the click alone does not end the wait.
        foreach (GameRun g in both)
        {
            // Start again if the room login fell back to the name screen, as a player would.
            Assert.True(GameRun.UntilAll(() => g.Show().Contains("PlayerInGame/Info/Count")
                || g.Show().Contains("GameName/Box/StartGame") && g.Do("click Box/StartGame") == "x", both), g.Show());
        }
        victim.Do("key W");
        Assert.True(GameRun.UntilAll(() =>
        {
            foreach (GameRun g in both)
            {
                var me = Balls(g, "ControlPlayer");
                var other = Balls(g, "ControlPlayerNpc");
                if (me.Length == 0 || other.Length == 0)
                    continue;
                // Turns the offset to the other ball into a drag of length 90: other at (4,6) and
                // me at (1,2) give dx 3, dy 4, d 5 and a drag of 54,72. A client missing either
                // ball skips that pass.
                float dx = other[0].x - me[0].x, dy = other[0].y - me[0].y, d = MathF.Sqrt(dx * dx + dy * dy);
                g.Do("press Mask");
                g.Do(FormattableString.Invariant($"drag Mask {dx / d * 90} {dy / d * 90}"));
            }
            // Steering repeats until the victim's screen shows a GameResult panel.
            return victim.Show().Contains("GameResult/");
        }, both), victim.Show());
        foreach (GameRun g in both)
        {
            // A client may get either an Over or a Restart button; the same regex picks whichever
            // is shown, and that one is clicked.
            Assert.True(GameRun.UntilAll(() => Regex.IsMatch(g.Show(), "GameResultRank/Root/Group/(Over|Restart)"), both), g.Show());
            g.Do("click Root/Group/" + Regex.Match(g.Show(), "GameResultRank/Root/Group/(Over|Restart)").Groups[1].Value);
            Assert.True(g.Shows("GameName/Anchor/Relation"), g.Show());
        }
        // Two seconds after both are back on the name screen, neither dump may contain Connection
        // lost.
        GameRun.WaitAll(2, both);
        Assert.DoesNotContain("Connection lost", victim.Show() + eater.Show());
    }

    [Fact]
    public void RelationScreenShowsRedDotAndFollowedRows()
    {
        GameServer s = GameRun.NewServer();
        GameRun a = Player(s, "Ann");
        // a2 logs in over HTTP with Ann's saved account and password, so its posts act for Ann
        // while her game client stays open.
        Guest b = Guest.Login(s), c = Guest.Login(s), a2 = Guest.Login(s, a.Pref("PlayerAccount"), a.Pref("Password"));
        // From b, one c=19 and one c=18 post to Ann; from Ann's session, one c=19 post each to c
        // and b. These are what the counts below are checked against.
        b.Post("c=19&u=" + Id(a));
        b.Post("c=18&u=" + Id(a));
        a2.Post("c=19&u=" + c.Id);
        a2.Post("c=19&u=" + b.Id);
        Open(a, "Anchor/Rank", "Rank/Group");
        a.Do("click Group/Return");
        Assert.True(a.Shows("Anchor/Relation/Red/UILabel: label \"4\""), a.Show());
        // The counts last until the lists are seen, also across a restart.
        a.Dispose();
        using GameRun again = new GameRun(s, a.Persistent);
        // again reuses Ann's Persistent folder, so the new client starts with her saved prefs and
        // must still show 4 because no list has been opened yet.
        Assert.True(again.Shows("Anchor/Relation/Red/UILabel: label \"4\""), again.Show());
        a = again;
        // The screen opens on the followed list: page 1/1 with rows for b and c in Item_0 and
        // Item_1, and no Item_2.
        Open(a, "Anchor/Relation", "Relation/Info/Page: label \"1/1\"");
        string screen = a.Show();
        Assert.Contains("Top/Attention/Num: label \"[859c72]2[-]\"", screen);
        Assert.Contains("Top/Fans/MessageNum: label \"1\"", screen);
        Assert.Contains("Top/Praise/MessageNum: label \"1\"", screen);
        Assert.Contains("Info/UserName: label \"" + b.Name + "\"", screen);
        Assert.Contains("Info/UserName: label \"" + c.Name + "\"", screen);
        Assert.Contains("Item_1/Info/State: label \"Online\"", screen);
        Assert.DoesNotContain("Item_2/Info", screen);
    }

    [Fact]
    public void FansPageOnwardAndTapOpensThatFan()
    {
        GameServer s = GameRun.NewServer();
        using GameRun a = Player(s, "Ann");
        // Nine guests each post c=19 to Ann. At seven rows a page, newest first, page 1 holds
        // fans[8] down to fans[2] in Item_0 to Item_6, and page 2 holds fans[1] and fans[0].
        Guest[] fans = Enumerable.Range(0, 9).Select(_ => Guest.Login(s)).ToArray();
        foreach (Guest f in fans)
            f.Post("c=19&u=" + Id(a));
        // Ann follows no one, so the default list shows NoDatas until the Fans tab is picked.
        Open(a, "Anchor/Relation", "Relation/NoDatas");
        Open(a, "Top/Fans", "Relation/Info/Page: label \"1/2\"");
        Assert.Contains("Item_6/Info/UserName: label \"" + fans[2].Name + "\"", a.Show());
        Open(a, "Info/Next", "Item_1/Info/UserName: label \"" + fans[0].Name + "\"");
        Assert.Contains("Relation/Info/Page: label \"2/2\"", a.Show());
        Assert.DoesNotContain("Item_2/Info", a.Show());
        Open(a, "ListGroup/Item_1", "Context/UserName: label \"" + fans[0].Name + "\"");
        // Clicking the card's collider closes the card before paging back.
        a.Do("click WatchAccout/Collider");
        Open(a, "Info/Last", "Item_6/Info/UserName: label \"" + fans[2].Name + "\"");
        Open(a, "ListGroup/Item_0", "Context/UserName: label \"" + fans[8].Name + "\"");
    }

    [Fact]
    public void BlackListCountsWhoAteYouAndStarsTabCountsLikes()
    {
        GameServer s = GameRun.NewServer(x => x.RoomSeconds = 25);
        using GameRun a = Player(s, "Ann");
        using GameRun e = Player(s, "Eve");
        // This guest's single c=18 post is what the Praise tab later reports as 1 like; Eve then
        // eats Ann once, which gives the Enemy row.
        Guest.Login(s).Post("c=18&u=" + Id(a));
        EatInRoom(e, a);
        Open(a, "Anchor/Relation", "Relation/Top");
        Open(a, "Top/Enemy", "Item_0/Info/StateInfo: label \"Ate you 1 times\"");
        Assert.Contains("Item_0/Info/UserName: label \"" + e.Pref("PlayerAccount") + "\"", a.Show());
        Open(a, "Top/Praise", "Relation/NoDatas: label \"You have 1 likes\"");
    }

    [Fact]
    public void FollowByNameTipsAndRefreshesOrTellsUnknownName()
    {
        GameServer s = GameRun.NewServer();
        using GameRun a = Player(s, "Ann");
        Guest b = Guest.Login(s);
        // With no follows yet, the list shows its empty text. An unknown name gives an error tip
        // and leaves the box open; a known one gives Followed, closes the box, adds the row and
        // sets the count to 1.
        Open(a, "Anchor/Relation", "Relation/NoDatas: label \"You are not following anyone yet\"");
        Open(a, "BottomLeft/AddAttention", "ChangeName/InputName/Label: label \"Enter an account name\"");
        a.Do("type ChangeName/InputName nobody");
        Open(a, "ChangeName/Check", "PopItem/Label: label \"Account does not exist\"");
        a.Do("type ChangeName/InputName " + b.Name);
        Open(a, "ChangeName/Check", "PopItem/Label: label \"Followed\"");
        Assert.True(a.Shows("Item_0/Info/UserName: label \"" + b.Name + "\""), a.Show());
        Assert.Contains("Top/Attention/Num: label \"[859c72]1[-]\"", a.Show());
        Assert.DoesNotContain("ChangeName", a.Show());
    }

    [Fact]
    public void CardFromRankAndRelationRowsShowsInfoHistoryAndFollows()
    {
        GameServer s = GameRun.NewServer(x => x.RoomSeconds = 3);
        using GameRun a = Player(s, "Ann");
        using GameRun b = Player(s, "Bob");
        // Only Bob starts a game; the wait ends as soon as the server's room has a match, and the
        // 3-second room then ends on its own.
        b.Do("click Box/StartGame");
        Assert.True(GameRun.UntilAll(() => s.Room.Matches.Count > 0, a, b));
        Guest.Login(s).Post("c=18&u=" + Id(b));
        // The rank screen's Praise tab lists Bob with 1 from the guest's c=18 post; his card then
        // shows Praise 1 and GameTime 1.
        Open(a, "Anchor/Rank", "Rank/Group/ContextBK/Label");
        Open(a, "Choice/Praise", "ScrollView/Item/EatNum: label \"1\"");
        Open(a, "ScrollView/Item", "Context/UserName: label \"" + b.Pref("PlayerAccount") + "\"");
        Assert.Contains("Context/Praise: label \"1\"", a.Show());
        Assert.Contains("Context/GameTime: label \"1\"", a.Show());
        Open(a, "Group/Attention", "PopItem/Label: label \"Followed\"");
        Assert.Contains("Attention/UILabel_25: label \"Unfollow\"", a.Show());
        a.Do("click WatchAccout/Collider");
        a.Do("click Group/Return");
        // The followed row's state text reflects Bob's game: rank 1, about a minute ago.
        Open(a, "Anchor/Relation", "Item_0/Info/StateInfo: label \"1 min ago: reached rank 1\"");
        Open(a, "ListGroup/Item_0", "WatchAccout/Group/Attention/UILabel_25: label \"Unfollow\"");
        // Unfollowing from the card flips its button back to Follow at once, but the list shows
        // empty only after the card is closed.
        Open(a, "Group/Attention", "PopItem/Label: label \"Unfollowed\"");
        Open(a, "Group/RaceRecord", "RaceRecord/Context/ScrollGroup/Scroll/Item_0/Info/Rank: label \"1\"");
        Assert.Contains("Attention/UILabel_25: label \"Follow\"", a.Show());
        a.Do("click WatchAccout/Collider");
        Assert.True(a.Shows("Relation/NoDatas: label \"You are not following anyone yet\""), a.Show());
    }

    [Fact]
    public void LeaderboardsRankEatFansStarsByPeriodMarkOwnRowAndOpenPlayers()
    {
        GameServer s = GameRun.NewServer(x => x.RoomSeconds = 25);
        using GameRun a = Player(s, "Ann");
        using GameRun e = Player(s, "Eve");
        // One guest sends c=19 to Ann and c=18 to Eve, so Ann heads the Fans board and Eve the
        // Praise board.
        Guest g = Guest.Login(s);
        g.Post("c=19&u=" + Id(a));
        g.Post("c=18&u=" + Id(e));
        EatInRoom(e, a);
        string me = e.Pref("PlayerAccount");
        // Eve's own row is wrapped in the [00ff00] colour tag, while Ann's row on the Fans board
        // carries no tag.
        Open(e, "Anchor/Rank", "ScrollView/Item/UserName: label \"[00ff00]" + me + "[-]\"");
        Assert.Contains("Group_8/UILabel_18: label \"Players eaten\"", e.Show());
        Assert.Contains("ScrollView/Item/EatNum: label \"1\"", e.Show());
        Open(e, "Choice/Fans", "ScrollView/Item/UserName: label \"" + a.Pref("PlayerAccount") + "\"");
        // Picking the Week period marks Week in white, and the Fans row then shows +1.
        Open(e, "Group/Data/Week", "Group/Data/Week/Label: label \"[ffffff]WEEK[-]\"");
        Assert.Contains("ScrollView/Item/Add: label \"+1\"", e.Show());
        Open(e, "Choice/Praise", "ScrollView/Item/UserName: label \"[00ff00]" + me + "[-]\"");
        Open(e, "Choice/Fans", "ScrollView/Item/UserName: label \"" + a.Pref("PlayerAccount") + "\"");
        Open(e, "ScrollView/Item", "Context/UserName: label \"" + a.Pref("PlayerAccount") + "\"");
        Assert.Contains("Context/Fans: label \"1\"", e.Show());
    }
}
