using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the program as the start does, against a server stand-in in this process on free ports,
/// with a fresh persistentDataPath, and lets its frames run in fixed steps. Each run loads the
/// engine, the game and the start anew, so it begins with fresh statics, as a new process would.
/// </summary>
public sealed class GameRun : IDisposable
{
    const float Frame = 1f / 30f;
    public readonly GameServer Server;
    public readonly string Persistent;
    readonly bool ownServer;
    readonly Assembly[] client;

    class ClientContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            if (name.Name == "Engine" || name.Name == "Game" || name.Name == "Start")
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            return null;
        }
    }

    public static GameServer NewServer(Action<ServerSettings> settings = null)
    {
        ServerSettings s = new ServerSettings { HttpPort = 0, RoomPort = 0, TeamPort = 0, VoicePort = 0, RoomSeconds = 30,
            ConfigDir = Path.Combine(UnityEngine.Application.dataPath, "common", "config") };
        if (settings != null)
            settings(s);
        return GameServer.Start(s);
    }

    public GameRun(GameServer server = null, string persistent = null, string language = "English",
        Action<ServerSettings> settings = null)
    {
        ownServer = server == null;
        Server = server ?? NewServer(settings);
        Persistent = persistent ?? Directory.CreateTempSubdirectory("game-").FullName;
        string assets = UnityEngine.Application.dataPath;
        string copy = Directory.CreateTempSubdirectory("assets-").FullName;
        foreach (string file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(copy, Path.GetRelativePath(assets, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllText(target, File.ReadAllText(file).Replace(":8700", ":" + Server.HttpPort));
        }
        ClientContext context = new ClientContext();
        client = new[] { "Start", "Game", "Engine" }.Select(n => context.LoadFromAssemblyName(new AssemblyName(n))).ToArray();
        Set("UnityEngine.Application", "dataPath", copy);
        Set("UnityEngine.Application", "persistentDataPath", Persistent);
        Set("UnityEngine.Application", "systemLanguage", Enum.Parse(Type("UnityEngine.SystemLanguage"), language));
        Call("Boot", "Scene");
    }

    /// <summary>
    /// A player who has played on this device before: a fresh persistentDataPath that holds the saved name and,
    /// when given, the saved server.
    /// </summary>
    public static GameRun Returning(GameServer server, string name, Action<ServerSettings> settings = null, string savedServer = null)
    {
        string dir = Directory.CreateTempSubdirectory("game-").FullName;
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"strings\":{\"PlayerName\":\"" + name + "\""
            + (savedServer == null ? "" : ",\"Server\":\"" + savedServer + "\"") + "}}");
        return new GameRun(server, dir, settings: settings);
    }

    /// <summary>The login's last step, the team server's, is done.</summary>
    public bool TeamLoggedIn
    {
        get
        {
            object team = Get("NetManager", "instanceTeam");
            return (bool)team.GetType().GetProperty("isConnectedLoginOK").GetValue(team);
        }
    }

    public Type Type(string name)
    {
        return client.Select(a => a.GetType(name)).First(t => t != null);
    }

    /// <summary>Calls a static method of the program, e.g. Call("UnityEngine.PlayerPrefs", "GetString", "ID").</summary>
    public object Call(string type, string method, params object[] args)
    {
        return Type(type).GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);
    }

    public object Get(string type, string property)
    {
        return Type(type).GetProperty(property).GetValue(null);
    }

    void Set(string type, string property, object value)
    {
        Type(type).GetProperty(property).SetValue(null, value);
    }

    public string Pref(string key)
    {
        return (string)Call("UnityEngine.PlayerPrefs", "GetString", key);
    }

    public bool QuitRequested
    {
        get { return (bool)Get("UnityEngine.EngineLoop", "QuitRequested"); }
    }

    void Step()
    {
        Call("UnityEngine.EngineLoop", "Step", Frame);
    }

    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += Frame)
        {
            Step();
            Thread.Sleep(1);
        }
    }

    /// <summary>Lets the frames of several clients run side by side.</summary>
    public static void WaitAll(float seconds, params GameRun[] runs)
    {
        for (float t = 0; t < seconds; t += Frame)
        {
            foreach (GameRun run in runs)
                run.Step();
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Lets the clients' frames run at the pace of real time, as network replies and the client's
    /// own timeouts do, until the condition holds, at most the given game seconds.
    /// </summary>
    static bool Pace(Func<bool> condition, float seconds, GameRun[] runs)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (float t = 0; t < seconds && !condition(); t += Frame)
        {
            foreach (GameRun run in runs)
                run.Step();
            Thread.Sleep(Math.Max(1, (int)(t * 1000 - clock.ElapsedMilliseconds)));
        }
        return condition();
    }

    /// <summary>Lets the clients' frames run at the pace of real time for the given seconds.</summary>
    public static void PaceAll(float seconds, params GameRun[] runs)
    {
        Pace(() => false, seconds, runs);
    }

    public bool Until(Func<bool> condition, float seconds = 30)
    {
        return Pace(condition, seconds, new[] { this });
    }

    public static bool UntilAll(Func<bool> condition, params GameRun[] runs)
    {
        return Pace(condition, 30, runs);
    }

    public string Do(string line)
    {
        return (string)Call("Commands", "Run", line);
    }

    public string Show()
    {
        return (string)Call("Commands", "Show");
    }

    public bool Shows(string text, float seconds = 30)
    {
        return Until(() => Show().Contains(text), seconds);
    }

    public void Dispose()
    {
        Call("UnityEngine.EngineLoop", "Reset");
        if (ownServer)
            Server.Stop();
    }
}
