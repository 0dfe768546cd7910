/*
 * Routes server replies for login, relations, profiles, match records and rankings into shared
 * client state and UI. PlayerHandle is a lazily created singleton whose methods are handed to
 * NetworkUpdater requests as callbacks. Each callback copies its reply into UINetData.Instance or
 * LocalDataManager, then opens, switches or redraws a panel. The login path runs
 * OnRecordIDAndAccountLogo, which records the account and then fires a relation-stat request and a
 * self-detail request, answered by RequestRelationInGameNameLogo and SelfDetailInfo. All
 * relation-stat replies funnel through RequestRelationStarGame, which adds the reply's deltas to
 * the local counters.
 */
using System;
using UnityEngine;
using System.Collections.Concurrent;
using usercmd;


public class PlayerHandle
{

    /// <summary>
    /// Invoked by RequestRelationInGameName after the stat deltas have been applied, and only when
    /// a handler is attached.
    /// </summary>
    public Action OnRelationInGameName;//排行榜中点关注开始比赛后回关注界面

    private PlayerHandle()
    {
    }

    static PlayerHandle _instance = null;
    /// <summary>
    /// Created on first access and reused afterwards; the private constructor leaves this property
    /// as the only way to get an instance.
    /// </summary>
    public static PlayerHandle Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new PlayerHandle();
            }
            return _instance;
        }
    }

    public void OnRecordIDAndAccount(RetLoginMsg msg, RetErrorMsg err)
    {
        // Returns only when an error arrives with no message; an error paired with a message still
        // proceeds.
        if (err != null && msg == null)
        {
            Debuger.Log(err.RetCode);
            return;
        }

        LocalDataManager.ID = msg.Id;
        // A different account from the stored one clears the cached share pictures before the new
        // account is saved, so pictures from the previous account are not kept.
        if (LocalDataManager.PlayerAccount != msg.Account)
        {
            ShareTool.Instance.DeleteCachePic();
        }

        LocalDataManager.PlayerAccount = msg.Account;
        // A null or empty password is stored as string.Empty, and that normalized value is what
        // AddAccount records.
        LocalDataManager.PlayerPassword = String.IsNullOrEmpty(msg.Password) ? string.Empty : msg.Password;
        LocalDataManager.AddAccount(msg.Id.ToString(), LocalDataManager.PlayerAccount, LocalDataManager.PlayerPassword);
        // The team-server connection and opening-time check start only after the ID and account
        // are saved.
        NetworkUpdater.instance.ConnectTeamSever();
        NetworkUpdater.instance.CheckTeamSeverOpenTime(false);
        Debuger.Log("Account:" + msg.Account);
        ShareTool.Instance.QRInit();
    }

    /// <summary>
    /// Adds the reply's deltas to the local counters rather than replacing them; for example,
    /// AttentionNum 10 with FollowAddNum 2 becomes 12. The whole reply also replaces
    /// UINetData.Instance.RelationStat, and each unsigned delta is cast to int.
    /// </summary>
    public void RequestRelationStarGame(RetRelationStat msg)
    {
        UINetData.Instance.RelationStat=msg;
        LocalDataManager.AttentionNum += (int)msg.FollowAddNum;
        LocalDataManager.FansNum += (int)msg.FansAddNum;
        LocalDataManager.EnemyNum += (int)msg.BlackAddNum;
        LocalDataManager.PraiseNum += (int)msg.StarAddNum;
    }


    /// <summary>
    /// Login variant that also refreshes relations and profile. After OnRecordIDAndAccount, it
    /// requests relation stats, handled by RequestRelationInGameNameLogo, and the player's own
    /// detail info, handled by SelfDetailInfo. Neither request waits for the other.
    /// </summary>
    public void OnRecordIDAndAccountLogo(RetLoginMsg msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }

        OnRecordIDAndAccount(msg, err);
        NetworkUpdater.instance.HttpReRelationStat(RequestRelationInGameNameLogo, true);
        NetworkUpdater.instance.HttpReqDetailInfoSelf(SelfDetailInfo);

    }



    public void RequestRelationInGameNameLogo(RetRelationStat msg, RetErrorMsg err)
    {
        // Returns on any error or on a missing message, unlike the callbacks that return only when
        // both conditions hold.
        if (err != null || msg == null)
        {
            return;
        }
        RequestRelationStarGame(msg);
      
    }

    /// <summary>
    /// 详细信息 com result
    /// </summary>
    public void DetailInfo(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
 
        // The stored detail is what the personal center panel shows once it is switched to.
        UINetData.Instance.SelfPlayerDetailInfo = msg;
        UICenter.instance.ChangePanel(UIPanelType.PersonalCenter);
    }
  

    /// <summary>
    /// 关注 com result
    /// </summary>
    public void RequestRelation(RetRelationStat msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        RequestRelationStarGame(msg);
        NetworkUpdater.instance.HttpReqFollowList(FollowList);//再取关注list
    }


    /// <summary>
    /// 关注 list com result
    /// </summary>
    public void FollowList(RetFollowList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.WorldFollowList = msg;
        // The stored list is sorted in place before the panel opens, so the panel sees it already
        // ordered.
        UINetData.Instance.WorldFollowList.players.Sort(Compare);
        UICenter.instance.ChangePanel(UIPanelType.Relation);

    }

    /// <summary>
    /// 游戏次数排行榜 回包
    /// </summary>
    public void RequestEatNumRankListGameName(RetEatNumRankList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        // Stores the same list as RequestEatNumRankList, but switches to the rank panel instead of
        // redrawing an open one.
        UINetData.Instance.EatNumList = msg;
        UICenter.instance.ChangePanel(UIPanelType.Rank);


    }

    /// <summary>
    /// 个人基础信息 回包
    /// </summary>
    public void SelfDetailInfo(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.SelfPlayerDetailInfo = msg;

    }

    /// <summary>
    /// 个人基础信息 回包
    /// </summary>
    public void DetailInfoInPersion(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.SelfPlayerDetailInfo = msg;
        // Unlike DetailInfo, this does not switch panels; it only refreshes the personal-info tab
        // of the open personal center.
        PersonalCenterPanel.instance.DoomTxt(PersonalCenterButton.ButtonType.PersonInfo);
    }

    /// <summary>
    /// 场次详情 回包
    /// </summary>
    public void RunMatchList(RetMatchList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.MatchList = msg;

        // Redraws the race-record tab from the list just stored.
        PersonalCenterPanel.instance.DoomTxt(PersonalCenterButton.ButtonType.RaceRecord);
    }

   

    /// <summary>
    /// 关注 com result
    /// </summary>
    public void RequestRelationRetrunAddAttention(RetRelationStat msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        RequestRelationStarGame(msg);
        // After the counters update, the relation panel is asked to fetch its data again.
        RelationPanel.Instance.ReQuestData();
    }

    /// <summary>
    /// 关注 list com result
    /// </summary>
    private int Compare(RetFollowList.FollowUser one, RetFollowList.FollowUser two)
    {
        // Orders follow entries with higher State first. When both States are equal and both Msg
        // values are non-empty, entries sort ascending by the integer before the first comma, so
        // "5,x" comes before "12,y". Equal States with an empty Msg compare as equal. Int32.Parse
        // throws if that leading part is not a number.
        if (two.State ==one.State && !String.IsNullOrEmpty(one.Msg) && !String.IsNullOrEmpty(two.Msg))
        {
            return Int32.Parse((one.Msg.Split(',')[0])).CompareTo(Int32.Parse((two.Msg.Split(',')[0])));
        }
        return (int)(two.State - one.State);
    }
    public void OnFollowList(RetFollowList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.WorldFollowList = msg;
        UINetData.Instance.WorldFollowList.players.Sort(Compare);
        // Stores and orders the list the same way as FollowList, but redraws the open relation
        // panel instead of switching to it.
        RelationPanel.Instance.DrawFollowList(true);

    }
    /// <summary>
    /// 粉丝 list com result
    /// </summary>
    private int Compare(RetFansList.FanUser one, RetFansList.FanUser two)
    {
        // Fans are ordered by State alone, higher first; equal States compare as equal.
        return (int)(two.State - one.State);
    }
    public void OnFansList(RetFansList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.FanList = msg;
        UINetData.Instance.FanList.players.Sort(Compare);
        RelationPanel.Instance.DrawFansList(true);

    }


    /// <summary>
    /// 黑名单 list com result
    /// </summary>
    public void OnBackList(RetBlackList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.BlackList = msg;
        // The black list is stored as received, with no sorting.
        RelationPanel.Instance.DrawBlackList(true);

    }
    /// <summary>
    ///查看他人单个信息 
    /// </summary>
    public void OnRequsetOtherPersonInfoPop(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.OtherPlayerDetailInfo = msg;
        // Opens the watch-account pop-up, which reads OtherPlayerDetailInfo.
        UICenter.instance.OpenPopPanel(UIPopPanelType.WatchAccout);
    }

    /// <summary>
    ///查看他人场次信息 
    /// </summary>
    public void OnRequsetRaceRecord(RetMatchList msg, RetErrorMsg err)
    {
        // Any error returns here, even when a message is also present.
        if (err != null)
        {
            return;
        }
        if (msg == null)
        {
            // A missing list shows warning string "239"; the null is then stored and the record
            // tab redrawn all the same.
            PopMessageUIItem.Show(LanguageManager.GetLanguage("239"), PopMessageUIItem.PopType.Warning);
        }
        UINetData.Instance.MatchList = msg;
        WatchAccoutPopPanel.Instance.DoomTxt(WatchAccoutButton.ButtonType.RaceRecord);
    }

    /// <summary>
    ///查看他人详细信息 
    /// </summary>
    public void OnRequsetOtherPersonInfo(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.OtherPlayerDetailInfo = msg;
        WatchAccoutPopPanel.Instance.DoomTxt(WatchAccoutButton.ButtonType.PersonInfo);
        // The follow-state display is refreshed from the IsFollow of the newly stored detail.
        WatchAccoutPopPanel.Instance.RefreshAttent();
    }
    /// <summary>
    /// 关注
    /// </summary>
    public void OnAttention(RetErrorMsg msg)
    {
        // A RetCode of 0 counts as success; any other code, or a null reply, changes nothing. This
        // relies on OtherPlayerDetailInfo having been stored by an earlier detail request.
        if (msg != null && msg.RetCode == 0)
        {
            UINetData.Instance.OtherPlayerDetailInfo.IsFollow = true;
            WatchAccoutPopPanel.Instance.RefreshAttent();
            PopMessageUIItem.Show(LanguageManager.GetLanguage("240"), PopMessageUIItem.PopType.Success);
        }
    }
    /// <summary>
    /// 取消关注
    /// </summary>
    public void OnCancelAttention(RetErrorMsg msg)
    {
        if (msg != null && msg.RetCode == 0)
        {
            // Mirrors OnAttention, but clears IsFollow and shows string "243".
            UINetData.Instance.OtherPlayerDetailInfo.IsFollow = false;
            WatchAccoutPopPanel.Instance.RefreshAttent();
            PopMessageUIItem.Show(LanguageManager.GetLanguage("243"), PopMessageUIItem.PopType.Success);
        }
    }

    /// <summary>
    /// 关注 com result
    /// </summary>
    public void RequestRelationInGameName(RetRelationStat msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        RequestRelationStarGame(msg);

        if (null != OnRelationInGameName)
        {
            OnRelationInGameName();
        }
    }

    /// <summary>
    /// 检查关系
    /// </summary>
    public void CheckFollows(RetCheckFollows msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.CheckFollows = msg;
        PlayerManager.instance.SetEndAttention();

    }

    /// <summary>
    /// 游戏次数排行榜 回包
    /// </summary>
    public void RequestEatNumRankList(RetEatNumRankList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.EatNumList = msg;
        // Each of the three ranking replies stores its own list, then asks RankPanel to redraw its
        // current page.
        RankPanel.Instance.UpdatePage();

    }

    /// <summary>
    /// 粉丝数排行榜 回包
    /// </summary>
    public void RequestFanNumRankList(RetFansNumRankList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.FanNumList = msg;
        RankPanel.Instance.UpdatePage();

    }

    /// <summary>
    /// 明星数排行榜 回包
    /// </summary>
    public void RequestStarNumRankList(RetStarsNumRankList msg, RetErrorMsg err)
    {
        if (err != null && msg == null)
        {
            return;
        }
        UINetData.Instance.StarNumList = msg;
        RankPanel.Instance.UpdatePage();

    }
}

public class PlayerResultData
{
    public uint TeamID;
    public ulong ID;
    public string UserName;
    public string CurName;
    public uint CountryId;
    public uint CityId;
    public uint Sex;
    public uint Icon;
    public uint Rank;
    public ulong TotalWight;
    public ulong Wight;
    public uint eatNum;
    public uint douNum;
    public Boolean IsAttention = false;//是否关注
    public Boolean isPlayer;
}
