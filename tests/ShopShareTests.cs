/*
 * Checks the shop, result sharing and the QR invite card of a running game client against a test
 * server. Returning players come from GameRun.Returning and wait for the team login, Click pairs
 * an action with a wait for given text, and PlayRoom plays one room alone to earn beans. Calls the
 * client makes to platform code (ShareSDK shares, Android Java calls) are read back through
 * Recorded, which reads a static list by reflection inside the client's own load context. QR
 * images are read back with Decode, and server-side values are checked directly in the server's
 * Store.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

public class ShopShareTests
{
    // A player who has played before (a saved name: no guide, the shop button shows), on the name screen.
    static GameRun Player(GameServer server, string name)
    {
        GameRun g = GameRun.Returning(server, name);
        // Once the team login is done, a start is not cut short by it (jobs.md §4, 24).
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("GameName/Anchor/Shop") && g.TeamLoggedIn, g), g.Show());
        return g;
    }

    /// <summary>
    /// Looks the account up in the server's store by the client's ID pref, so values such as
    /// UseEffect come from the server, not the client's view.
    /// </summary>
    static Account Me(GameRun g) => g.Server.Store.Get(ulong.Parse(g.Pref("ID")));

    static void Click(GameRun g, string path, string shows)
    {
        g.Do("click " + path);
        Assert.True(GameRun.UntilAll(() => g.Show().Contains(shows), g), g.Show());
    }

    // The program's own static list (ShareSDK's shares, the Android calls) in its own load context.
    static IList Recorded(GameRun g, string type, string field) => (IList)g.Type(type).GetField(field).GetValue(null);

    // The text of a QR code in a PNG file.
    static string Decode(string png)
    {
        // StbImageSharp decodes the PNG to RGBA bytes, which are handed to ZXing as an RGBA32
        // luminance source; the hybrid binarizer turns them black and white before the QR reader
        // returns the text.
        var img = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(png), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
        var source = new ZXing.RGBLuminanceSource(img.Data, img.Width, img.Height, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32);
        return new ZXing.QrCode.QRCodeReader().decode(new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(source))).Text;
    }

    // Plays a room to its end (alone: rank 1, 10 beans) and comes back to the name screen.
    static void PlayRoom(GameRun g)
    {
        g.Do("click Box/StartGame");
        // The Restart button marks the room's end; a level-up panel may cover it and is closed
        // first.
        Assert.True(GameRun.UntilAll(() => g.Show().Contains("GameResultRank/Root/Group/Restart"), g), g.Show());
        if (g.Show().Contains("LevelUpPanel/Close"))
            g.Do("click LevelUpPanel/Close");
        Click(g, "Group/Restart", "GameName/Anchor/Shop");
    }

    [Fact]
    public void ShopSellsForEarnedBeansAndUsedLooksShowInNextGame()
    {
        using GameRun g = Player(GameRun.NewServer(s => s.RoomSeconds = 3), "Shopper");
        Click(g, "Anchor/Shop", "Scroll/Item/Name: label \"Sparkle\"");
        string list = g.Show();
        Assert.Contains("Coins/Caidou: label \"0\"", list);
        // The regex ties each price to its currency: an item at 6 with sprite caidou, and Flames
        // at 2 with sprite bbtang; (.*\n)* lets other lines sit between them.
        Assert.Matches("Item/Buy/Money: label \"6\"\n.*Item/Buy/Type: sprite caidou\n(.*\n)*.*Item/Name: label \"Flames\"\n.*Item/Buy/Money: label \"2\"\n.*Item/Buy/Type: sprite bbtang", list);
        g.Do("click Scroll/Item#2");
        Click(g, "BuyTips/Buy", "Not enough lollipops");
        // The lollipop refusal shows at once; the two-second pace gives any later reply time to
        // reach the screen before the check.
        GameRun.PaceAll(2, g);
        Assert.DoesNotContain("Not enough beans", g.Show()); // the server's answer (22) to a c=44 sent anyway
        g.Do("click Scroll/Item#1");
        Click(g, "BuyTips/Buy", "Not enough beans");
        Click(g, "ShopUIPanel/Return", "GameName/Anchor/Shop");

        // One room alone earns 10 beans. Item#1 costs 6, so the first buy leaves 4; later clicks
        // only switch it between Owned and In use, and the balance is still 4 after all four.
        PlayRoom(g);
        Click(g, "Anchor/Shop", "Coins/Caidou: label \"10\"");
        foreach (string state in new[] { "Owned", "In use", "Owned", "In use" })
        {
            g.Do("click Scroll/Item#1");
            Click(g, "BuyTips/Buy", "Item/State: label \"" + state + "\"");
        }
        Assert.Contains("Coins/Caidou: label \"4\"", g.Show());
        // Watermelon takes the remaining 4 beans (4 to 0); a second click puts it in use, after
        // which the store holds effect 1 and skin 1.
        Click(g, "Tabs/Skin", "Item/Name: label \"Watermelon\"");
        g.Do("click Scroll/Item#1");
        Click(g, "BuyTips/Buy", "Coins/Caidou: label \"0\"");
        g.Do("click Scroll/Item#1");
        Click(g, "BuyTips/Buy", "Item/State: label \"In use\"");
        Assert.Equal((1u, 1u), (Me(g).UseEffect, Me(g).UseSkin));

        Click(g, "ShopUIPanel/Return", "GameName/Box/StartGame");
        g.Do("click Box/StartGame");
        // In the next game, the player's ball carries effect E01, hidden at first; after one W key
        // a ControlStaticMove ball appears with material S01.
        Assert.True(GameRun.UntilAll(() => Regex.IsMatch(g.Show(), "ball ControlPlayer .* effect E01 hidden"), g), g.Show());
        g.Do("key W");
        Assert.True(GameRun.UntilAll(() => Regex.IsMatch(g.Show(), "ball ControlStaticMove .* material S01"), g), g.Show());
    }

    [Fact]
    public void ResultsAreSharedFromDeathAndFromRoomEnd()
    {
        GameServer server = GameRun.NewServer(s => s.RoomSeconds = 25);
        using GameRun eater = Player(server, "Eater"), victim = Player(server, "Victim");
        GameRun[] both = { eater, victim };
        foreach (GameRun g in both)
        {
            g.Do("click Box/StartGame");
            Assert.True(GameRun.UntilAll(() => g.Show().Contains("ball ControlPlayer "), both), g.Show());
        }
        victim.Do("key W");
        Assert.True(GameRun.UntilAll(() =>
        {
            foreach (GameRun g in both)
            {
                // Same steering as in the relation tests: other at (4,6) and me at (1,2) give a
                // drag of 54,72; MathF.Max keeps d at least 0.01 when the two balls share a spot.
                Match me = Regex.Match(g.Show(), "ball ControlPlayer at ([-0-9.]+),([-0-9.]+)"), other = Regex.Match(g.Show(), "ball ControlPlayerNpc at ([-0-9.]+),([-0-9.]+)");
                if (!me.Success || !other.Success)
                    continue;
                float F(Match m, int i) => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
                float dx = F(other, 1) - F(me, 1), dy = F(other, 2) - F(me, 2), d = MathF.Max(0.01f, MathF.Sqrt(dx * dx + dy * dy));
                g.Do("press Mask");
                g.Do(FormattableString.Invariant($"drag Mask {dx / d * 90} {dy / d * 90}"));
            }
            // The victim waits for the GameResult panel's Share button; the eater later waits for
            // the GameResultRank one.
            return victim.Show().Contains("GameResult/Root/Group/Share");
        }, both), victim.Show());

        Click(victim, "GameResult/Root/Group/Share", "ShareUIPanel/Root/Back/QZone");
        Click(victim, "Back/QZone", "share result :Success");
        // Each recorded share is a pair of platform key and content Hashtable. Here the image is
        // sharepic.jpg in the victim's Persistent folder and must exist on disk, and the url
        // carries the account, the rank parameters and the ID.
        dynamic share = Recorded(victim, "cn.sharesdk.unity3d.ShareSDK", "Shares")[0];
        Hashtable content = share.Value;
        Assert.Equal("QZone", share.Key.ToString());
        Assert.Equal(Path.Combine(victim.Persistent, "sharepic.jpg"), content["image"]);
        Assert.True(File.Exists((string)content["image"]));
        Assert.StartsWith("http://127.0.0.1:" + server.HttpPort + "/download?Account=" + victim.Pref("PlayerAccount") + "&paihangbang=0&benlunmingci=", (string)content["url"]);
        Assert.EndsWith("&id=" + victim.Pref("ID") + "&isshow=1", (string)content["url"]);
        Assert.Equal("Eat or be eaten!", content["title"]);

        Assert.True(GameRun.UntilAll(() => eater.Show().Contains("GameResultRank/Root/Group/Share"), both), eater.Show());
        string[] buttons = { "WeiXin", "WeiXinQuan", "QZone", "SinaWeibo", "FaceBook", "Twitter" };
        IList shares = Recorded(eater, "cn.sharesdk.unity3d.ShareSDK", "Shares");
        // Each pass reopens the share panel, picks one button and waits until that share is
        // recorded (Count above i) before the next. The buttons are recorded under the names in
        // the Join check, such as WeiXin as WeChat and FaceBook as Facebook.
        for (int i = 0; i < buttons.Length; i++)
        {
            Click(eater, "GameResultRank/Root/Group/Share", "ShareUIPanel/Root/Back/" + buttons[i]);
            eater.Do("click Back/" + buttons[i]);
            Assert.True(GameRun.UntilAll(() => shares.Count > i, eater));
            eater.Wait(0.1f);
        }
        Assert.Equal("WeChat WeChatMoments QZone SinaWeibo Facebook Twitter", string.Join(" ", shares.Cast<dynamic>().Select(x => (string)x.Key.ToString())));
        // Every share the eater made carries benlunmingci=1.
        foreach (dynamic x in shares)
            Assert.Contains("&benlunmingci=1&", (string)x.Value["url"]);
        content = ((dynamic)shares[0]).Value;
        // For these shares, content is description followed by url, and the image is a server icon
        // URL numbered 1 to 3 rather than a saved file.
        Assert.Equal((string)content["description"] + content["url"], content["content"]);
        Assert.Matches("^http://localhost:[0-9]+/icon/[1-3]\\.png$", (string)content["image"]);
        // Both accounts are read under the store's lock, and the wait runs until the totals are 6
        // and 1.
        Assert.True(GameRun.UntilAll(() => { lock (server.Store) return server.Store.EMoney(Me(eater)) == 6 && server.Store.EMoney(Me(victim)) == 1; }, both));
    }

    [Fact]
    public void QrLinkIsShortenedAndWrittenAsReadablePngAfterLogin()
    {
        using GameRun g = new GameRun();
        string png = null;
        // A fresh client with no saved name still logs in and writes QRShare_<ID>.png. png is
        // assigned inside the condition, so it holds the path once the file is found.
        Assert.True(GameRun.UntilAll(() => g.Pref("ID") != "" && File.Exists(png = Path.Combine(g.Persistent, "QRShare_" + g.Pref("ID") + ".png")), g), string.Join(",", Directory.GetFiles(g.Persistent)));
        g.Wait(0.5f);
        string shortUrl = Decode(png);
        Assert.Matches("^http://127.0.0.1:" + g.Server.HttpPort + "/s/[0-9]+$", shortUrl);
        // The code's text ends in /s/<number>; that number is the key in the server's ShortUrls,
        // mapped to the full qr link with the ID and account.
        Assert.Equal("http://127.0.0.1:" + g.Server.HttpPort + "/qr?id=" + g.Pref("ID") + "&Account=" + g.Pref("PlayerAccount"), g.Server.Store.ShortUrls[shortUrl.Substring(shortUrl.LastIndexOf('/') + 1)]);
        Assert.Single(Directory.GetFiles(g.Persistent, "QRShare_*"));
    }

    [Fact]
    public async System.Threading.Tasks.Task QrCardShowsLinkFramesAndRewardsAndCopiesAndSaves()
    {
        using GameRun g = Player(GameRun.NewServer(), "Inviter");
        Assert.True(GameRun.UntilAll(() => File.Exists(Path.Combine(g.Persistent, "QRShare_" + g.Pref("ID") + ".png")), g));
        File.Delete(Path.Combine(g.Persistent, "QRShare_" + g.Pref("ID") + ".png"));
        Click(g, "Anchor/Shop", "Coins/ShareCoin: label \"0\"");
        Click(g, "Tabs/BBt", "ShareCoinPopTip/QR: texture 300x300");
        string url = Regex.Match(g.Show(), "ShareCoinPopTip/Url: label \"(.*)\"").Groups[1].Value;
        Assert.Contains("ShareCoinPopTip/Today/Num: label \"0\"", g.Show());
        // Fetching the invite url with a plain HttpClient acts as a friend's visit; after the shop
        // is reopened, the share coin and the Total and Today counters read 1.
        using (HttpClient friend = new HttpClient())
            Assert.Contains(g.Pref("PlayerAccount") + " invites you", await friend.GetStringAsync(url));
        Click(g, "ShareCoinPopTip/Close", "ShopUIPanel/Tabs/BBt");
        Click(g, "ShopUIPanel/Return", "GameName/Anchor/Shop");
        Click(g, "Anchor/Shop", "Coins/ShareCoin: label \"1\"");
        Click(g, "Tabs/BBt", "ShareCoinPopTip/Total/Num: label \"1\"");
        Assert.Contains("ShareCoinPopTip/Today/Num: label \"1\"", g.Show());

        // Left and then Right set the saved QRSharePic choice to 3 and then 1, and the saved file
        // name carries _1.
        g.Do("click ShareCoinPopTip/Left");
        Assert.Equal(3, (int)g.Call("UnityEngine.PlayerPrefs", "GetInt", "QRSharePic"));
        g.Do("click ShareCoinPopTip/Right");
        Assert.Equal(1, (int)g.Call("UnityEngine.PlayerPrefs", "GetInt", "QRSharePic"));
        Click(g, "ShareCoinPopTip/Copy", "Copied to the clipboard");
        // The save target is a fixed device path. An old file there is removed first, and the new
        // one is deleted in finally, so reruns start clean even if decoding fails.
        string saved = "/mnt/sdcard/DCIM/Camera/QRShare_" + g.Pref("ID") + "_1.png";
        if (File.Exists(saved))
            File.Delete(saved);
        Click(g, "ShareCoinPopTip/Save", "Saved to the photo album");
        try
        {
            Assert.Equal(url, Decode(saved));
        }
        finally
        {
            if (File.Exists(saved))
            File.Delete(saved);
        }
        // Only the PasteBoard and UpdataPic Java calls are kept. Copy passes the url, and Save
        // passes the path under Camera, with a doubled slash collapsed before comparing.
        var calls = Recorded(g, "UnityEngine.AndroidJavaObject", "Calls").Cast<(string cls, string member, object[] args)>().Where(c => c.member == "PasteBoard" || c.member == "UpdataPic").ToList();
        Assert.Equal(new[] { "PasteBoard " + url, "UpdataPic Camera/QRShare_" + g.Pref("ID") + "_1.png" }, calls.Select(c => c.member + " " + ((string)c.args[0]).Replace("Camera//", "Camera/")));
    }
}
