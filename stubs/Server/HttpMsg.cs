// Part of a plain stand-in for the game's servers: the /msg commands (c=13 .. c=47), each answered from what the store holds.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using usercmd;

public partial class HttpService
{
    static readonly byte[] Ok = Err(0);

    // null = unknown command.
    byte[] Command(int c, NameValueCollection q, Account me)
    {
        Account other = q["u"] != null ? store.Get(Id(q["u"])) : me;
        switch (c)
        {
            case 13:
                return other == null ? Err(11) : Frame(13, Detail(other, me));
            case 14:
                return other == null ? Err(11) : Frame(14, MatchList(other));
            case 17:
                if (other != me)
                {
                    return Err(6);
                }
                me.Icon = UInt(q["i"]);
                return Ok;
            case 18:
                if (other == null)
                {
                    return Err(11);
                }
                if (other == me)
                {
                    return Err(16);
                }
                store.Stars.Add(new Mark { From = me.Id, To = other.Id, Time = DateTime.UtcNow });
                return Ok;
            case 19:
                other = q["a"] != null ? store.ByName(q["a"]) : other;
                if (other == null)
                {
                    return Err(11);
                }
                if (other == me)
                {
                    return Err(16);
                }
                if (store.IsFollowing(me.Id, other.Id))
                {
                    return Err(15);
                }
                store.Follows.Add(new Mark { From = me.Id, To = other.Id, Time = DateTime.UtcNow });
                return Ok;
            case 20:
                if (other == null)
                {
                    return Err(11);
                }
                store.Follows.RemoveAll(f => f.From == me.Id && f.To == other.Id);
                return Ok;
            case 21:
                return Frame(21, FollowList(me));
            case 22:
                return Frame(22, FansList(me, q["p"]));
            case 23:
                return Frame(23, BlackList(me));
            case 26:
                return Err(SetAccount(me, q));
            case 28:
                return Frame(28, RelationStat(me));
            case 29:
                return (q["s"] ?? "").Length > 64 ? Err(6) : Set(() => me.Sign = q["s"] ?? "");
            case 30:
                RetCheckFollows cf = new RetCheckFollows();
                foreach (string s in (q["f"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    cf.Follows.Add(new RetCheckFollows.FollowState { Id = Id(s), IsFollow = store.IsFollowing(me.Id, Id(s)) });
                }
                return Frame(30, cf);
            case 31:
            case 32:
            case 33:
                return Frame(c, Ranking(c, (int)UInt(q["t"]), me));
            case 34:
                RetFriendsList fl = new RetFriendsList();
                fl.Players.AddRange(store.FollowsOf(me.Id).Select(a => a.Id));
                return Frame(34, fl);
            case 39:
                return Frame(39, new RetTeamAddr { Address = "127.0.0.1:" + server.TeamPort, Key = me.TeamKey });
            case 42:
                double open = (server.Started.AddSeconds(server.Settings.TeamOpenSeconds) - DateTime.UtcNow).TotalSeconds;
                return Frame(42, new ReqCheckTeam { OpenTime = (uint)Math.Max(0, Math.Ceiling(open)) });
            case 43:
                return Frame(43, ShopList(me));
            case 44:
            case 46:
                return Err(Buy(me, c == 44 ? 1 : 2, UInt(q["id"])));
            case 45:
            case 47:
                return Err(Use(me, c == 45 ? 1 : 2, UInt(q["id"])));
        }
        return null;
    }

    static byte[] Set(Action a)
    {
        a();
        return Ok;
    }

    static bool ValidPassword(string p) => p != null && p.Length >= 6 && p.Length <= 14 && p.All(char.IsLetterOrDigit);

    RetDetailInfo Detail(Account a, Account me)
    {
        List<MatchRecord> ms = store.Matches(a.Id).ToList();
        (uint level, uint scores) = store.LevelOf(a.Id);
        return new RetDetailInfo
        {
            Id = a.Id,
            Account = a.Name,
            Password = a == me ? a.Password : "",
            Email = a == me ? a.Email : "",
            Sign = a.Sign,
            Icon = a.Icon,
            Sex = a.Sex,
            Age = a.Age,
            Location = a.ShowPos || a == me ? a.Location : 0,
            ShowPos = a.ShowPos,
            CanModify = a == me && !a.Bound,
            IsFollow = store.IsFollowing(me.Id, a.Id),
            Level = level,
            Scores = scores,
            Money = store.Money(a),
            PlayNum = (uint)ms.Count,
            FirstNum = (uint)ms.Count(m => m.Rank == 1),
            EatNum = (uint)ms.Sum(m => (long)m.EatNum),
            MaxEatNum = ms.Count == 0 ? 0 : ms.Max(m => m.EatNum),
            MaxWeight = ms.Count == 0 ? 0 : ms.Max(m => m.Weight),
            StarNum = (uint)store.Stars.Count(s => s.To == a.Id),
            FollowNum = (uint)store.Follows.Count(f => f.From == a.Id),
            FansNum = (uint)store.Follows.Count(f => f.To == a.Id),
        };
    }

    RetMatchList MatchList(Account a)
    {
        RetMatchList l = new RetMatchList();
        foreach (MatchRecord m in store.Matches(a.Id).Reverse().Take(20))
        {
            l.Datas.Add(new RetMatchList.MatchData
            {
                Time = m.Time,
                NickName = m.Name,
                Icon = a.Icon,
                Rank = m.Rank,
                Weight = m.Weight,
                EatNum = m.EatNum,
                LiveTime = m.LiveTime,
                Money = Store.RewardFor(m),
            });
        }
        return l;
    }

    // FollowUser.Msg is "<seconds ago>,<AttentionTalkConfig id = MFollowType>[,<figure>]" about the followed player's last match.
    string LastNews(Account a)
    {
        MatchRecord m = store.Matches(a.Id).LastOrDefault();
        if (m == null)
        {
            return "";
        }
        long ago = Math.Max(0, (long)(DateTime.UtcNow - Store.TimeOf(m)).TotalSeconds);
        if (m.Rank >= 1 && m.Rank <= 10)
        {
            return ago + "," + (int)MFollowType.InTopList + "," + m.Rank;
        }
        if (m.EatNum > 0)
        {
            return ago + "," + (int)MFollowType.EatMuch + "," + m.EatNum;
        }
        return ago + "," + (int)MFollowType.Play;
    }

    RetFollowList FollowList(Account me)
    {
        RetFollowList l = new RetFollowList();
        foreach (Account a in store.FollowsOf(me.Id))
        {
            l.players.Add(new RetFollowList.FollowUser { Id = a.Id, Account = a.Name, Icon = a.Icon, Sex = a.Sex, State = store.StateOf(a), Msg = LastNews(a) });
        }
        return l;
    }

    // p = "min,max", both indexes included.
    RetFansList FansList(Account me, string p)
    {
        string[] r = (p ?? "0,6").Split(',');
        int min = (int)UInt(r[0]), max = r.Length > 1 ? (int)UInt(r[1]) : min + 6;
        RetFansList l = new RetFansList();
        foreach (Account a in store.FansOf(me.Id).Skip(min).Take(Math.Max(0, max - min + 1)))
        {
            l.players.Add(new RetFansList.FanUser { Id = a.Id, Account = a.Name, Icon = a.Icon, Sex = a.Sex, State = store.StateOf(a) });
        }
        return l;
    }

    RetBlackList BlackList(Account me)
    {
        RetBlackList l = new RetBlackList();
        foreach (var kv in store.EatenBy(me.Id).OrderByDescending(kv => kv.Value))
        {
            Account a = store.Get(kv.Key);
            if (a != null)
            {
                l.players.Add(new RetBlackList.BlackUser { Id = a.Id, Account = a.Name, Icon = a.Icon, Sex = a.Sex, State = store.StateOf(a), BeEatNum = kv.Value });
            }
        }
        return l;
    }

    // The *AddNum fields count what is new since the player last asked.
    RetRelationStat RelationStat(Account me)
    {
        uint[] now =
        {
            (uint)store.Follows.Count(f => f.From == me.Id),
            (uint)store.Follows.Count(f => f.To == me.Id),
            (uint)store.EatenBy(me.Id).Count,
            (uint)store.Stars.Count(s => s.To == me.Id),
        };
        uint Add(int i) => now[i] > me.SeenStat[i] ? now[i] - me.SeenStat[i] : 0;
        RetRelationStat r = new RetRelationStat
        {
            FollowNum = now[0], FansNum = now[1], BlackNum = now[2], StarNum = now[3],
            FollowAddNum = Add(0), FansAddNum = Add(1), BlackAddNum = Add(2), StarAddNum = Add(3),
        };
        me.SeenStat = now;
        return r;
    }

    // c=26 a(account, empty = keep) s(sex) e(e-mail, empty = keep) n(age) p(password) pos(show location).
    uint SetAccount(Account me, NameValueCollection q)
    {
        string account = q["a"] ?? "", email = q["e"] ?? "";
        if (account.Length > 0 && account != me.Name)
        {
            if (me.Bound || account.Length > 14)
            {
                return 6;
            }
            if (store.Accounts.Any(x => x != me && x.Name == account))
            {
                return 10;
            }
        }
        if (email.Length > 0 && email != me.Email)
        {
            if (!email.Contains('@') || !email.Contains('.'))
            {
                return 20;
            }
            if (store.Accounts.Any(x => x != me && x.Email == email))
            {
                return 19;
            }
        }
        if (!ValidPassword(q["p"]) || !uint.TryParse(q["n"], out uint age) || age > 999)
        {
            return 6;
        }
        if (account.Length > 0 && account != me.Name)
        {
            me.Name = account;
            me.Bound = true;
        }
        if (email.Length > 0)
        {
            me.Email = email;
        }
        me.Sex = UInt(q["s"]);
        me.Age = age;
        me.Password = q["p"];
        me.ShowPos = q["pos"] != "0";
        return 0;
    }

    // t = 1 day, 2 week, 3 month; All = the period's sum, Inc = how much more than the period before.
    object Ranking(int c, int t, Account me)
    {
        TimeSpan span = TimeSpan.FromDays(t == 3 ? 30 : t == 2 ? 7 : 1);
        DateTime now = DateTime.UtcNow, from = now - span, before = from - span;
        IEnumerable<(ulong id, DateTime time, uint n)> events = c == 31
            ? (server.Room?.Matches ?? new List<MatchRecord>()).Select(m => (m.PlayerId, Store.TimeOf(m), m.EatNum))
            : (c == 32 ? store.Follows : store.Stars).Select(f => (f.To, f.Time, 1u));
        List<(Account a, uint all, uint inc)> rows = events.ToList().GroupBy(e => e.id).Select(g =>
        {
            uint all = (uint)g.Where(e => e.time > from).Sum(e => (long)e.n);
            uint prev = (uint)g.Where(e => e.time > before && e.time <= from).Sum(e => (long)e.n);
            return (a: store.Get(g.Key), all, inc: all > prev ? all - prev : 0);
        }).Where(r => r.a != null && r.all > 0).OrderByDescending(r => r.all).Take(50).ToList();
        switch (c)
        {
            case 31:
                RetEatNumRankList e = new RetEatNumRankList();
                e.Players.AddRange(rows.Select(r => new RetEatNumRankList.EatUser { Id = r.a.Id, Account = r.a.Name, Icon = r.a.Icon, Sex = r.a.Sex, AllEatNum = r.all, IncEatNum = r.inc }));
                return e;
            case 32:
                RetFansNumRankList f = new RetFansNumRankList();
                f.Players.AddRange(rows.Select(r => new RetFansNumRankList.FansUser { Id = r.a.Id, Account = r.a.Name, Icon = r.a.Icon, Sex = r.a.Sex, AllFanNum = r.all, IncFanNum = r.inc }));
                return f;
            default:
                RetStarsNumRankList s = new RetStarsNumRankList();
                s.Players.AddRange(rows.Select(r => new RetStarsNumRankList.StarsUser { Id = r.a.Id, Account = r.a.Name, Icon = r.a.Icon, Sex = r.a.Sex, AllStarNum = r.all, IncStarNum = r.inc }));
                return s;
        }
    }

    RetShopList ShopList(Account me)
    {
        DateTime today = DateTime.UtcNow.Date;
        RetShopList l = new RetShopList
        {
            Money = store.Money(me),
            EMoney = store.EMoney(me),
            DEMoney = (uint)store.ShareRewards.Count(r => r.To == me.Id && r.Time >= today),
            HEMoney = (uint)store.ShareRewards.Count(r => r.To == me.Id),
            UseEffects = me.UseEffect,
            UseSkins = me.UseSkin,
        };
        l.ExcEffects.AddRange(me.Effects);
        l.ExcSkins.AddRange(me.Skins);
        return l;
    }

    // type 1 = ball effect, 2 = food skin.
    uint Buy(Account me, int type, uint id)
    {
        List<uint> owned = type == 1 ? me.Effects : me.Skins;
        var price = store.Price(type, id);
        if (price == null)
        {
            return 6;
        }
        if (owned.Contains(id))
        {
            return 0;
        }
        if (!store.Spend(me, price.Value.moneyType, price.Value.money))
        {
            return 22;
        }
        owned.Add(id);
        return 0;
    }

    // id 0 takes the used one off.
    uint Use(Account me, int type, uint id)
    {
        if (id != 0 && !(type == 1 ? me.Effects : me.Skins).Contains(id))
        {
            return 6;
        }
        if (type == 1)
        {
            me.UseEffect = id;
        }
        else
        {
            me.UseSkin = id;
        }
        return 0;
    }
}
