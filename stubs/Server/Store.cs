// Part of a plain stand-in for the game's servers: what they keep while running (accounts, follows, stars, shop), in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

public class Account
{
    public ulong Id;
    public string Name = "", Password = "", Nick = "", Email = "", Sign = "";
    public uint Icon, Sex, Age, Location;
    public bool ShowPos = true, Bound;
    public uint MoneySpent, EMoneySpent, UseEffect, UseSkin;
    public List<uint> Effects = new List<uint>(), Skins = new List<uint>();
    public string TeamKey = Guid.NewGuid().ToString("N");
    public DateTime LastSeen;
    public uint[] SeenStat = new uint[4];
}

public class Mark
{
    public ulong From, To;
    public DateTime Time;
}

// Lock the Store object around every use: the HTTP service does, the room and team services must too.
public class Store
{
    public readonly List<Account> Accounts = new List<Account>();
    public readonly List<Mark> Follows = new List<Mark>(), Stars = new List<Mark>(), ShareRewards = new List<Mark>();
    public readonly Dictionary<string, ulong> Sessions = new Dictionary<string, ulong>();
    public readonly Dictionary<string, string> ShortUrls = new Dictionary<string, string>();
    public RoomService Room;
    readonly ServerSettings settings;
    readonly List<int> levelStars = new List<int>();
    readonly Dictionary<(int type, uint id), (uint money, int moneyType)> prices = new Dictionary<(int, uint), (uint, int)>();
    readonly Random random = new Random();
    ulong nextId = 10001;

    public Store(ServerSettings settings)
    {
        this.settings = settings;
        string dir = settings.ConfigDir ?? FindConfigDir();
        if (dir != null && File.Exists(Path.Combine(dir, "LevelConfig.xml")))
        {
            foreach (XmlElement e in Rows(Path.Combine(dir, "LevelConfig.xml")).OrderBy(e => int.Parse(e.GetAttribute("Id"))))
            {
                levelStars.Add(int.Parse(e.GetAttribute("Content")));
            }
        }
        if (dir != null && File.Exists(Path.Combine(dir, "ShopConfig.xml")))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(dir, "ShopConfig.xml"));
            foreach (XmlNode group in doc.DocumentElement.ChildNodes)
            {
                int type = group.Name == "BallEffect" ? 1 : group.Name == "BallSkin" ? 2 : 0;
                foreach (XmlNode n in group.ChildNodes)
                {
                    if (type > 0 && n is XmlElement e)
                    {
                        prices[(type, uint.Parse(e.GetAttribute("Id")))] = (uint.Parse(e.GetAttribute("Money")), int.Parse(e.GetAttribute("MoneyType")));
                    }
                }
            }
        }
    }

    static IEnumerable<XmlElement> Rows(string file)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(file);
        return doc.DocumentElement.ChildNodes.OfType<XmlElement>();
    }

    static string FindConfigDir()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "assets", "common", "config");
                if (Directory.Exists(p))
                {
                    return p;
                }
            }
        }
        return null;
    }

    public Account Get(ulong id) => Accounts.FirstOrDefault(a => a.Id == id);
    public Account ByName(string name) => Accounts.FirstOrDefault(a => a.Name == name) ?? Accounts.FirstOrDefault(a => a.Nick == name);
    public Account ByTeamKey(string key) => Accounts.FirstOrDefault(a => a.TeamKey == key);

    public Account NewGuest()
    {
        const string chars = "abcdefghijkmnpqrstuvwxyz23456789";
        while (ByName("guest" + nextId) != null)
        {
            nextId++;
        }
        Account a = new Account { Id = nextId++, Location = settings.Location };
        a.Name = "guest" + a.Id;
        a.Nick = a.Name;
        a.Password = new string(Enumerable.Range(0, 8).Select(_ => chars[random.Next(chars.Length)]).ToArray());
        Accounts.Add(a);
        return a;
    }

    public string NewSession(Account a)
    {
        string sid = Guid.NewGuid().ToString("N");
        Sessions[sid] = a.Id;
        return sid;
    }

    // Match records of ended rooms, newest last.
    public IEnumerable<MatchRecord> Matches(ulong id) => (Room?.Matches ?? new List<MatchRecord>()).Where(m => m.PlayerId == id);

    public static DateTime TimeOf(MatchRecord m) => DateTimeOffset.FromUnixTimeSeconds(m.Time).UtcDateTime;

    // Stars a match earns toward the level, and the coins (caidou) it rewards.
    public static int StarsFor(uint rank) => rank == 1 ? 3 : rank >= 2 && rank <= 3 ? 2 : rank >= 4 && rank <= 10 ? 1 : 0;
    public static uint RewardFor(uint rank, uint eatNum) => eatNum + (rank >= 1 && rank <= 10 ? 11 - rank : 0);
    public static uint RewardFor(MatchRecord m) => RewardFor(m.Rank, m.EatNum);

    // Level (from 1) and the stars within it, from the stars all matches earned; LevelConfig gives each level's star count.
    public (uint level, uint scores) LevelOf(ulong id, int moreStars = 0)
    {
        int stars = Matches(id).Sum(m => StarsFor(m.Rank)) + moreStars;
        int level = 1;
        while (level <= Math.Max(levelStars.Count, 1))
        {
            int need = levelStars.Count > 0 ? levelStars[level - 1] : 5;
            if (stars < need)
            {
                break;
            }
            stars -= need;
            level++;
        }
        return ((uint)level, (uint)stars);
    }

    public uint Money(Account a) => (uint)Matches(a.Id).Sum(m => (long)RewardFor(m)) - a.MoneySpent;
    public uint EMoney(Account a) => (uint)ShareRewards.Count(r => r.To == a.Id) - a.EMoneySpent;

    // Spends coins (money type 1 caidou, 2 the share coin); false when they do not reach.
    public bool Spend(Account a, int moneyType, uint amount)
    {
        if ((moneyType == 2 ? EMoney(a) : Money(a)) < amount)
        {
            return false;
        }
        if (moneyType == 2)
        {
            a.EMoneySpent += amount;
        }
        else
        {
            a.MoneySpent += amount;
        }
        return true;
    }

    public (uint money, int moneyType)? Price(int type, uint id) => prices.TryGetValue((type, id), out var p) ? p : null;

    public bool IsFollowing(ulong from, ulong to) => Follows.Any(f => f.From == from && f.To == to);
    public IEnumerable<Account> FollowsOf(ulong id) => Follows.Where(f => f.From == id).OrderByDescending(f => f.Time).Select(f => Get(f.To));
    public IEnumerable<Account> FansOf(ulong id) => Follows.Where(f => f.To == id).OrderByDescending(f => f.Time).Select(f => Get(f.From));

    // The players that ate this one in recorded rooms, with how often.
    public Dictionary<ulong, uint> EatenBy(ulong id)
    {
        Dictionary<ulong, uint> d = new Dictionary<ulong, uint>();
        foreach (MatchRecord m in Matches(id).Where(m => m.EatenBy != null))
        {
            foreach (var kv in m.EatenBy.Where(kv => kv.Key != id))
            {
                d[kv.Key] = (d.TryGetValue(kv.Key, out uint n) ? n : 0) + kv.Value;
            }
        }
        return d;
    }

    // PlayerGameState: 0 offline, 1 online (asked the HTTP service in the last 10 minutes), 2 in a room.
    public uint StateOf(Account a) => Room != null && Room.IsOnline(a.Id) ? 2u : DateTime.UtcNow - a.LastSeen < TimeSpan.FromMinutes(10) ? 1u : 0u;
}
