/*
 * Checks the personal center a returning player opens from the name screen: profile, match
 * records, account binding and settings. Player gives a run already logged in as a guest, and
 * OpenCenter opens the panel and an optional tab. Results are checked both on Show's text and in
 * the server's Account through Me, or through the client's prefs and sound sources by reflection.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PersonalCenterTests
{
    /// <summary>
    /// Waits up to 30 game seconds for the text.
    /// </summary>
    static bool Sees(GameRun g, string text) => g.Until(() => g.Show().Contains(text));

    // A player who has played before (GameName shows Anchor), logged in as a guest.
    static GameRun Player()
    {
        var g = GameRun.Returning(null, "Mel");
        // Both a guest account in prefs and the anchor on the name screen must appear before the
        // player is handed out.
        Assert.True(g.Until(() => g.Pref("PlayerAccount") != "" && g.Show().Contains("Anchor/PersonalCenter")), g.Show());
        return g;
    }

    static void OpenCenter(GameRun g, string tab = null)
    {
        g.Do("click Anchor/PersonalCenter");
        Assert.True(Sees(g, "TopLeft/PersonalData: label \"[u]Profile[/u]\""), g.Show());
        if (tab != null)
        {
            g.Do("click TopLeft/" + tab);
            // The chosen tab's label is underlined once it is the open one.
            Assert.True(Sees(g, "TopLeft/" + tab + ": label \"[u]"), g.Show());
        }
    }

    /// <summary>
    /// Looks the account up on the server by the ID the client saved.
    /// </summary>
    static Account Me(GameRun g) => g.Server.Store.Get(ulong.Parse(g.Pref("ID")));

    static Account Other(GameRun g, string name, string email)
    {
        // Making the guest and setting its fields are done under a lock on the store, so other
        // code locking the store never sees the account half filled.
        lock (g.Server.Store)
        {
            Account a = g.Server.Store.NewGuest();
            a.Name = name;
            a.Email = email;
            return a;
        }
    }

    static void Fill(GameRun g, string name, string mail, string password, string age)
    {
        g.Do("type Context/UserName " + name);
        g.Do("type Context/Mail " + mail);
        g.Do("type Context/Secret " + password);
        g.Do("type Context/Old " + age);
        // Sure sends the four typed fields together.
        g.Do("click Context/Sure");
    }

    // The input's error mark is showing (its alpha fades in and out).
    static bool Marked(GameRun g, string input)
    {
        Match m = Regex.Match(g.Show(), input + "/Err: sprite cuowu(?: alpha ([0-9.]+))?\n");
        // No alpha means the mark is fully shown; otherwise it counts only above 0.3. "alpha 0.8"
        // gives true, "alpha 0.1" false, and no match false.
        return m.Success && (!m.Groups[1].Success || float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) > 0.3f);
    }

    // Any sound of SoundManager playing.
    static bool Playing(GameRun g)
    {
        object sm = g.Type("SoundManager").GetField("instance").GetValue(null);
        Type audio = g.Type("UnityEngine.AudioSource");
        // Calls GetComponents for AudioSource on the SoundManager instance by reflection and
        // checks every source found.
        var sources = (IEnumerable)sm.GetType().GetMethod("GetComponents").MakeGenericMethod(audio).Invoke(sm, null);
        return sources.Cast<object>().Any(s => (bool)audio.GetProperty("isPlaying").GetValue(s));
    }

    [Fact]
    public void ProfileShowsOwnDetailTabsSwitchAndReturnGoesBack()
    {
        using var g = Player();
        OpenCenter(g);
        string show = g.Show();
        Assert.Contains("Context/UserName/Value: label \"" + g.Pref("PlayerAccount") + "\"", show);
        // A fresh guest profile shows Beijing, the level Speck and zero game time.
        Assert.Contains("Group/City: label \"Beijing\"", show);
        Assert.Contains("LevelGroup/Name: label \"Speck\"", show);
        Assert.Contains("GameTime/Value: label \"0\"", show);
        g.Do("click TopLeft/RaceRecord");
        Assert.True(Sees(g, "TopLeft/RaceRecord: label \"[u]Match records[/u]\""));
        Assert.DoesNotContain("Context/UserName/Value", g.Show());
        g.Do("click TopLeft/Account");
        // The Account tab's popup shows the saved account name.
        Assert.Contains("Account/Context/Account: popup \"" + g.Pref("PlayerAccount") + "\"", g.Show());
        g.Do("click TopLeft/PersonalData");
        Assert.True(Sees(g, "Context/UserName/Value"));
        g.Do("click BottomRight/Return");
        Assert.True(Sees(g, "GameName/Box/StartGame"));
        Assert.DoesNotContain("PersonalCenter/", g.Show());
    }

    [Fact]
    public void SignatureIsSavedAndShownAgainButAnUnsafeOneIsRefused()
    {
        using var g = Player();
        OpenCenter(g);
        g.Do("type Group/MessageInput off to eat");
        g.Do("submit Group/MessageInput");
        Assert.True(Sees(g, "PopItem/Label: label \"Signature saved\""));
        Assert.Equal("off to eat", Me(g).Sign);
        g.Do("click BottomRight/Return");
        Assert.True(Sees(g, "GameName/Anchor/PersonalCenter"));
        OpenCenter(g);
        Assert.Contains("MessageInput/Label: label \"off to eat\"", g.Show());
        g.Do("type Group/MessageInput the admin");
        g.Do("submit Group/MessageInput");
        Assert.True(Sees(g, "PopItem/Label: label \"The name contains words that are not allowed\""));
        // Two real-time seconds let any late reply arrive before checking that the refused
        // signature did not replace the saved one.
        GameRun.PaceAll(2, g);
        Assert.Equal("off to eat", Me(g).Sign);
    }

    [Fact]
    public void PickedIconIsSavedAndShownOnTheProfile()
    {
        using var g = Player();
        OpenCenter(g);
        g.Do("click Group/ChangeIcon");
        // The picker marks the current icon, Group_0, with the xuanze sprite.
        Assert.Contains("ChangeIcon/Group_0: sprite xuanze", g.Show());
        g.Do("click ChangeIcon/Group_3");
        // Picking Group_3 must show icon 3 on the profile, close the picker and save Icon 3 on the
        // server.
        Assert.True(Sees(g, "Group/Icon: sprite 3"));
        Assert.DoesNotContain("ChangeIcon/", g.Show());
        Assert.Equal(3u, Me(g).Icon);
    }

    [Fact]
    public void MatchHistoryListsTheGamePlayed()
    {
        // A fresh player in a 2-second room passes the three guide steps, then the room ends at
        // once.
        using var g = new GameRun(settings: s => s.RoomSeconds = 2);
        Assert.True(g.Until(() => g.Pref("PlayerAccount") != "" && g.Show().Contains("GameName/Box/StartGame")));
        g.Do("type Box/InputName Ann");
        g.Do("click Box/StartGame");
        for (int i = 0; i < 3; i++)
            g.Do("click Next");
        Assert.True(Sees(g, "GameResultRank/Root/Group/Restart"), g.Show());
        g.Do("click Group/Restart");
        Assert.True(Sees(g, "GameName/Anchor/PersonalCenter"));
        OpenCenter(g, "RaceRecord");
        string show = g.Show();
        Assert.Contains("Item_0/Info/UserName: label \"Ann\"", show);
        Assert.Contains("Item_0/Info/Rank: label \"1\"", show);
        // After one game the record list holds exactly one row, Ann ranked 1.
        Assert.DoesNotContain("Item_1/", show);
        g.Do("click BottomRight/Return");
        Assert.True(Sees(g, "GameName/Box/StartGame"));
        g.Do("type Box/InputName Bea");
        // The second game skips the guide, and its record must come first, above Ann's.
        g.Do("click Box/StartGame");
        Assert.True(Sees(g, "GameResultRank/Root/Group/Restart"), g.Show());
        g.Do("click Group/Restart");
        Assert.True(Sees(g, "GameName/Anchor/PersonalCenter"));
        OpenCenter(g, "RaceRecord");
        show = g.Show();
        Assert.Contains("Item_0/Info/UserName: label \"Bea\"", show);
        Assert.Contains("Item_1/Info/UserName: label \"Ann\"", show);
    }

    [Fact]
    public void AccountInfoIsBoundAndThePasswordKept()
    {
        using var g = Player();
        OpenCenter(g, "Account");
        // After two clicks on Woman and one on DrawArea the saved account must hold Sex 1 and
        // ShowPos false.
        g.Do("click Context/Woman");
        g.Do("click Context/Woman");
        g.Do("click Context/DrawArea");
        Fill(g, "mel_1", "mel.b@x.co.uk", "abc123", "20");
        Assert.True(Sees(g, "PopItem/Label: label \"Account saved\""));
        // Binding renames the account, and the client must keep the new name and the password in
        // its prefs.
        Assert.True(g.Until(() => g.Pref("PlayerAccount") == "mel_1"));
        Assert.Equal("abc123", g.Pref("Password"));
        Account me = Me(g);
        Assert.Equal(("mel.b@x.co.uk", 20u, 1u, false), (me.Email, me.Age, me.Sex, me.ShowPos));
        string show = g.Show();
        Assert.Contains("Context/Woman/Doom: sprite duigou", show);
        Assert.Contains("Context/Account: popup \"mel_1\"", show);
        // Once bound, the user name has no sprite on the Account tab.
        Assert.DoesNotContain("Context/UserName/Sprite", show);
    }

    [Fact]
    public void BadAccountFieldsAreMarkedAndServerRefusalsShown()
    {
        using var g = Player();
        Other(g, "taken", "taken@x.org");
        OpenCenter(g, "Account");
        Fill(g, "m", "mel@x.org", "abc123", "20");
        // A one-letter name and a mail without @ are caught on the client, marking the field
        // within a second.
        Assert.True(g.Until(() => Marked(g, "UserName"), 1));
        Fill(g, "mel_1", "mel-at-x", "abc123", "20");
        Assert.True(g.Until(() => Marked(g, "Mail"), 1));
        Fill(g, "taken", "mel@x.org", "abc123", "20");
        // A name or email another account already holds is refused by the server and shown as a
        // pop-up.
        Assert.True(Sees(g, "PopItem/Label: label \"This account name is already taken\""));
        Fill(g, "mel_1", "taken@x.org", "abc123", "20");
        Assert.True(Sees(g, "PopItem/Label: label \"This email is already bound\""));
        // No refused attempt leaves email, age or the bound flag on the account.
        Assert.Equal(("", 0u, false), (Me(g).Email, Me(g).Age, Me(g).Bound));
    }

    [Fact]
    public void AccountPopupAddsAnotherAccountAndSwitchesBack()
    {
        using var g = Player();
        string first = g.Pref("PlayerAccount");
        Account other = Other(g, "bob_2", "");
        OpenCenter(g, "Account");
        g.Do("pick Context/Account Add account");
        Assert.True(Sees(g, "ChangeName/Check/Label: label \"Log in\""));
        g.Do("type ChangeName/InputName bob_2");
        g.Do("type ChangeName/InputPassword wrong1");
        g.Do("click ChangeName/Check");
        // A wrong password must leave the current account in place.
        Assert.True(Sees(g, "PopItem/Label: label \"Wrong password"), g.Show());
        Assert.Equal(first, g.Pref("PlayerAccount"));
        g.Do("type ChangeName/InputPassword " + other.Password);
        g.Do("click ChangeName/Check");
        // A right password must switch to bob_2, and the popup must list both accounts plus Add
        // account.
        Assert.True(Sees(g, "Context/Account: popup \"bob_2\" of [" + first + " | bob_2 | Add account]"), g.Show());
        Assert.Equal(other.Id.ToString(), g.Pref("ID"));
        // Picking the first account from the popup must log back in with it.
        g.Do("pick Context/Account " + first);
        Assert.True(g.Until(() => g.Pref("PlayerAccount") == first));
        Assert.True(Sees(g, "Context/Account: popup \"" + first + "\""));
    }

    [Fact]
    public void SettingsAreKeptAndSoundFollowsTheSwitch()
    {
        using var g = Player();
        OpenCenter(g);
        g.Do("click BottomRight/Set");
        Assert.True(Sees(g, "SettingPanel/SoundToggle: toggle on"));
        // Sound starts switched on, and some SoundManager source is playing.
        Assert.True(Playing(g));
        g.Do("click SettingPanel/SoundToggle");
        g.Do("click SettingPanel/MusicToggle");
        g.Do("click BallQuality/Low");
        g.Do("pick SettingPanel/Mic Voice off");
        // A tenth of a second lets the switches stop the playing sources.
        g.Wait(0.1f);
        Assert.False(Playing(g));
        g.Do("click SettingPanel/CloseBtn");
        Assert.False(Playing(g));
        // Sound, music, ball quality and voice must each be saved as 0 in PlayerPrefs.
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "IsSoundON", "IsMusicON", "BallQuality", "TalkON" }.Select(k => (int)g.Call("UnityEngine.PlayerPrefs", "GetInt", k)));
        Assert.DoesNotContain("SettingPanel/", g.Show());
        g.Do("click BottomRight/Set");
        // Reopening the settings must show the kept values.
        Assert.True(Sees(g, "SettingPanel/SoundToggle: toggle off"));
        string show = g.Show();
        Assert.Contains("BallQuality/Low: toggle on", show);
        Assert.Contains("SettingPanel/Mic: popup \"Voice off\"", show);
    }
}
