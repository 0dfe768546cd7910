/*
 * Checks the client from boot to the name screen by driving a GameRun. Each test steps frames
 * through Wait, Until or Shows, sends input with Do and reads the printed scene from Show. It then
 * checks the saved prefs or the in-process server's store.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class BootTests
{
    [Fact]
    public void LogoShowsThenGameNameReplacesIt()
    {
        using var game = new GameRun();
        Assert.True(game.Shows("GameLogo/Logo/Logo: sprite e_LOGO", 1));
        // The logo must show within one game second, and the name screen must still be absent
        // after 3.5 seconds of frames yet appear within the next 1.5.
        game.Wait(3.5f);
        Assert.DoesNotContain("GameName", game.Show());
        Assert.True(game.Shows("GameName/Box/StartGame: label \"Start\"", 1.5f));
        Assert.DoesNotContain("GameLogo", game.Show());
    }

    [Fact]
    public void FirstRunGetsGuestAccountAndNextRunLogsInWithIt()
    {
        // The test makes the server itself so it outlives both runs; a GameRun given a server does
        // not stop it on Dispose, hence the Stop below.
        GameServer server = GameRun.NewServer();
        string persistent;
        using (var first = new GameRun(server))
        {
            // Keeping the first run's persistentDataPath lets the second run read the same saved
            // prefs, as a relaunch on one device would.
            persistent = first.Persistent;
            Assert.True(first.Until(() => first.Pref("PlayerAccount") != ""));
            Assert.Equal(server.Store.Accounts.Single().Name, first.Pref("PlayerAccount"));
        }
        Account guest = server.Store.Accounts.Single();
        // Counting sessions first means only a login made by the second run can satisfy the wait
        // below.
        int sessions = server.Store.Sessions.Count;
        using (var next = new GameRun(server, persistent))
        {
            Assert.True(next.Until(() => server.Store.Sessions.Count > sessions));
            Assert.Equal(guest.Id.ToString(), next.Pref("ID"));
        }
        server.Stop();
        // Still one account shows the second run logged in with the saved guest rather than making
        // a new one.
        Assert.Single(server.Store.Accounts);
    }

    [Fact]
    public void NewerServedVersionShowsUpdateBox()
    {
        using var game = new GameRun(settings: s => s.Version = "9.0.0");
        Assert.True(game.Shows("MessageBoxPanel/Content: label \"A new version is available."));
    }

    [Fact]
    public void ServerPickerPingsAndPickingAnotherLogsInAgain()
    {
        using var game = new GameRun();
        // Waits until the server popup shows a ping with its quality word for the first item and a
        // second item of the form Local server 2, six hex digits in brackets, the dot, then a
        // millisecond ping and its quality.
        Assert.True(game.Until(() => Regex.IsMatch(game.Show(), @"MS\((Good|Fair|Poor)\) \| Local server 2\[[0-9A-F]{6}\]●\[-\]\d+MS\((Good|Fair|Poor)\)")), game.Show());
        int sessions = game.Server.Store.Sessions.Count;
        string items = game.Show().Split('\n').First(l => l.Contains("Box/Sever"));
        // Items follow " | " on the popup line, so the text after the first separator with the
        // closing bracket trimmed is the second item; "[A | B]" gives "B".
        game.Do("pick Box/Sever " + items.Substring(items.IndexOf(" | ") + 3).TrimEnd(']'));
        Assert.Equal("502", game.Pref("Server"));
        Assert.True(game.Until(() => game.Server.Store.Sessions.Count > sessions));
    }

    [Fact]
    public void NameIsFilledAndChecked()
    {
        using var game = new GameRun();
        Assert.True(game.Shows("GameName/Box/StartGame"));
        // Reads the name box's current text from a fresh Show on every call.
        string Name() => Regex.Match(game.Show(), "Box/InputName: input \"(.*)\"").Groups[1].Value;
        string before = Name();
        Assert.NotEqual("", before);
        // NameConfig may give the same name again: a few taps give another.
        bool changed = false;
        for (int i = 0; i < 5 && !changed; i++)
        {
            game.Do("click Box/ChangeName");
            changed = Name() != before;
        }
        Assert.True(changed, game.Show());
        game.Do("type Box/InputName my admin");
        game.Do("click Box/StartGame");
        Assert.Contains("ErrorLabel: label \"The name contains words that are not allowed\"", game.Show());
        // The typed text is only whitespace, which must count as an empty name.
        game.Do("type Box/InputName  ");
        game.Do("click Box/StartGame");
        Assert.Contains("ErrorLabel: label \"The name cannot be empty\"", game.Show());
    }

    [Fact]
    public void EscapeTwiceQuits()
    {
        using var game = new GameRun();
        game.Wait(3);
        game.Do("key Escape");
        // The first Escape must show the prompt within a second without quitting; the second, a
        // second later, must set QuitRequested within 0.1 seconds, three frames.
        Assert.True(game.Shows("Press again to quit", 1));
        Assert.False(game.QuitRequested);
        game.Wait(1);
        game.Do("key Escape");
        game.Wait(0.1f);
        Assert.True(game.QuitRequested);
    }

    [Fact]
    public void TextsComeFromSystemLanguageColumnOrEnglish()
    {
        using (var chinese = new GameRun(language: "Chinese"))
            Assert.True(chinese.Shows("Box/Sever: popup \"本地服务器"));
        // ChineseSimplified has no column of its own here, so its texts must fall back to English.
        using (var fallback = new GameRun(language: "ChineseSimplified"))
            Assert.True(fallback.Shows("Box/Sever: popup \"Local server"));
        using (var french = new GameRun(language: "French"))
            Assert.True(french.Shows("Box/Sever: popup \"Serveur local"));
    }
}
