/*
 * Drives a leaderboard panel with three ranking categories and three time ranges. Awake attaches
 * button components to child objects and caches labels, sprites and localized texts. Open resets
 * the selection to the first category and the day range, then redraws two frames later from lists
 * held in UINetData. The category and range handlers only send a network request with a
 * PlayerHandle callback and do not redraw. UpdatePage highlights the current tabs and fills the
 * scroll view, or shows a no-rank label when the selected list is empty; menuIndex and dataIndex
 * are the state shared between the handlers and the redraw.
 */
using common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class RankPanel : BaseUIPanel
{
    /// <summary>
    /// Static handle to this panel, assigned in Awake, so the last panel to awake is the one
    /// reachable here.
    /// </summary>
    public static RankPanel Instance;
    //Label
    private UILabel EatNumLab;
    private UILabel FansLab;
    private UILabel PraiseLab;

    private UILabel RankPeopleLab;
    private UILabel RankPeopleAddLab;

    private UILabel DayLab;
    private UILabel WeekLab;
    private UILabel MonthLab;

    private UISprite DaySprite;
    private UISprite WeekSprite;
    private UISprite MonthSprite;

    private GameObject noRank;

    /// <summary>
    /// Current category and range. The click handlers compare against them to skip a request when
    /// the tab is already selected, and Open resets both.
    /// </summary>
    private MenuType menuIndex = MenuType.Eat;
    private DataType dataIndex = DataType.Day;

    private RankScrollViewTool rankTool;

    /// <summary>
    /// Shared tab captions, filled from LanguageManager in AddScript; they stay empty until a panel
    /// has run Awake.
    /// </summary>
    public static string EatStr = string.Empty;
    public static string FansStr = string.Empty;
    public static string PraiseStr = string.Empty;
    public static string DayStr = string.Empty;
    public static string WeekStr = string.Empty;
    public static string MonthStr = string.Empty;

    /// <summary>
    /// Prefix of the range tab sprite names; SetDoom appends "1" for the selected tab and "2" for
    /// the others.
    /// </summary>
    public static string DoomStrt = "liebiao";
    public enum MenuType
    {
        Eat,
        Fans,
        Praise,
    }
    public enum DataType
    {
        Day,
        Week,
        Month,
    }

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        curPanel = UIPanelType.Rank;
        // Button scripts route their clicks through these static fields, so they are set before
        // AddScript attaches any buttons.
        RankButton.SelfPanel = this;
        RankUserButton.SelfPanel = this;
        AddScript();
    }

    public void AddScript()
    {

        // All lookups are paths under this panel's transform; a renamed child in the prefab breaks
        // the lookup.
        RankPeopleLab = Get<UILabel>(Get("Group/Group_8/UILabel_18"));
        RankPeopleAddLab = Get<UILabel>(Get("Group/Group_8/UILabel_17"));

        Add<RankButton>(Get("Group/Return").gameObject).Button = RankButton.ButtonType.Return;


        GameObject g = Get("Choice/EatNum").gameObject;
        EatNumLab = Get<UILabel>(g);
        Add<RankButton>(g).Button = RankButton.ButtonType.Eat;

        g = Get("Choice/Fans").gameObject;
        FansLab = Get<UILabel>(g);
        Add<RankButton>(g).Button = RankButton.ButtonType.Fans;

        g = Get("Choice/Praise").gameObject;
        PraiseLab = Get<UILabel>(g);
        Add<RankButton>(g).Button = RankButton.ButtonType.Praise;

        g = Get("Group/Data/Day").gameObject;
        Add<RankButton>(g).Button = RankButton.ButtonType.Day;
        DaySprite = Get<UISprite>(g);
        DayLab = Get<UILabel>(Get(g.transform, "Label"));

        g = Get("Group/Data/Week").gameObject;
        Add<RankButton>(g).Button = RankButton.ButtonType.Week;
        WeekSprite = Get<UISprite>(g);
        WeekLab = Get<UILabel>(Get(g.transform, "Label"));


        g = Get("Group/Data/Month").gameObject;
        Add<RankButton>(g).Button = RankButton.ButtonType.Month;
        MonthSprite = Get<UISprite>(g);
        MonthLab = Get<UILabel>(Get(g.transform, "Label"));

        // The scroll view helper is added as a component at runtime, not found on the prefab.
        rankTool = transform.Find("Group/ScrollView").gameObject.AddComponent<RankScrollViewTool>();
        noRank = Get("Group/ContextBK/Label").gameObject;
        EatStr = LanguageManager.GetLanguage("183");
        FansStr = LanguageManager.GetLanguage("169");
        PraiseStr = LanguageManager.GetLanguage("180");
        // Range captions are upper-cased once here; the category captions keep their localized
        // case.
        DayStr = LanguageManager.GetLanguage("264").ToUpper();
        WeekStr = LanguageManager.GetLanguage("265").ToUpper();
        MonthStr = LanguageManager.GetLanguage("266").ToUpper();
    }

    public void DoomTxt(MenuType menuType)
    {
        menuIndex = menuType;
        // Maps the category to a button value by offset, so the ButtonType values for Eat, Fans
        // and Praise must sit one above the matching MenuType values. For example, Fans (1)
        // becomes 2, which must equal ButtonType.Fans for its label to be underlined.
        RankButton.ButtonType wTemp = (RankButton.ButtonType)((int)menuType + 1);
        SetDoom(EatNumLab, EatStr, wTemp.Equals(RankButton.ButtonType.Eat));
        SetDoom(FansLab, FansStr, wTemp.Equals(RankButton.ButtonType.Fans));
        SetDoom(PraiseLab, PraiseStr, wTemp.Equals(RankButton.ButtonType.Praise));
    }

    public void DoomDataText(DataType datatype)
    {
        dataIndex = datatype;
        // Same offset mapping for ranges: Day (0), Week (1) and Month (2) become 4, 5 and 6, which
        // must equal ButtonType.Day, Week and Month.
        RankButton.ButtonType wTemp = (RankButton.ButtonType)((int)datatype + 4);
        SetDoom(DaySprite, DayLab, DayStr, wTemp.Equals(RankButton.ButtonType.Day));
        SetDoom(WeekSprite, WeekLab, WeekStr, wTemp.Equals(RankButton.ButtonType.Week));
        SetDoom(MonthSprite, MonthLab, MonthStr, wTemp.Equals(RankButton.ButtonType.Month));

        // The increase label is hidden only for the month range and shown for day and week.
        if (datatype == DataType.Month)
        {
            RankPeopleAddLab.enabled = false;
        }
        else
        {
            RankPeopleAddLab.enabled = true;
        }
    }

    public void SetDoom(UILabel label, string name, bool doom)
    {
        // Wraps the selected category caption in NGUI underline tags; the others show plain text.
        label.text = doom ? "[u]" + name + "[/u]" : name;
    }

    public void SetDoom(UISprite sprite, UILabel label, string name, bool doom)
    {
        sprite.spriteName = DoomStrt + (doom ? "1" : "2");
        // Selected range captions use one NGUI colour tag and the others a second; "[-]" closes
        // the colour.
        label.text = doom ? "[ffffff]" + name + "[-]" : "[bddba3]" + name + "[-]";
    }

    public override void Open()
    {
        base.Open();
        // The selection is reset on every open, but the tabs are not restyled until UpdatePage
        // runs.
        menuIndex = MenuType.Eat;
        dataIndex = DataType.Day;
        StartCoroutine(StartPage());
    }

    IEnumerator StartPage()
    {
        // UpdatePage runs only after two frames have ended since Open started this coroutine.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        UpdatePage();
    }

    public void Eat()
    {
        // Sets the category before requesting, so a later UpdatePage draws this list. The range is
        // sent as dataIndex + 1, for example Week (1) is sent as 2.
        if (menuIndex != MenuType.Eat)
        {
            menuIndex = MenuType.Eat;
            NetworkUpdater.instance.HttpEatNumRankList(PlayerHandle.Instance.RequestEatNumRankList, (int)(dataIndex + 1));
        }
    }

    public void Fans()
    {
        if (menuIndex != MenuType.Fans)
        {
            menuIndex = MenuType.Fans;
            NetworkUpdater.instance.HttpRetFansNumRankList(PlayerHandle.Instance.RequestFanNumRankList, (int)(dataIndex + 1));
        }
    }

    public void Praise()
    {
        if (menuIndex != MenuType.Praise)
        {
            menuIndex = MenuType.Praise;
            NetworkUpdater.instance.HttpStarsNumRankList(PlayerHandle.Instance.RequestStarNumRankList, (int)(dataIndex + 1));
        }
    }

    /// <summary>
    /// Changing the range re-requests the current category through HttpRankList; selecting the
    /// range already shown does nothing.
    /// </summary>
    public void Day()
    {
        if (dataIndex != DataType.Day)
        {
            dataIndex = DataType.Day;
            HttpRankList();
        }
    }

    public void Week()
    {
        if (dataIndex != DataType.Week)
        {
            dataIndex = DataType.Week;
            HttpRankList();
        }
    }

    public void Month()
    {
        if (dataIndex != DataType.Month)
        {
            dataIndex = DataType.Month;
            HttpRankList();
        }
    }

    /// <summary>
    /// Sends the request for whichever category is selected, with the range encoded as 1 to 3.
    /// </summary>
    private void HttpRankList()
    {
        if (menuIndex == MenuType.Eat)
        {
            NetworkUpdater.instance.HttpEatNumRankList(PlayerHandle.Instance.RequestEatNumRankList, (int)(dataIndex + 1));
        }
        else if (menuIndex == MenuType.Fans)
        {
            NetworkUpdater.instance.HttpRetFansNumRankList(PlayerHandle.Instance.RequestFanNumRankList, (int)(dataIndex + 1));
        }
        else if (menuIndex == MenuType.Praise)
        {
            NetworkUpdater.instance.HttpStarsNumRankList(PlayerHandle.Instance.RequestStarNumRankList, (int)(dataIndex + 1));
        }
    }

    public void Return()
    {
        PlayerManager.instance.EntryInGameName(false);
    }

    /// <summary>
    /// Stores the chosen player id and the Rank source as static state on WatchAccoutPopPanel, then
    /// asks for that player's details with the PlayerHandle popup callback.
    /// </summary>
    public void Select(UInt64 id)
    {
        WatchAccoutPopPanel.curWatchPalyer = id;
        WatchAccoutPopPanel.WatchAccout = WatchAccoutPopPanel.PopType.Rank;
        NetworkUpdater.instance.HttpReqDetailInfo(PlayerHandle.Instance.OnRequsetOtherPersonInfoPop, id);
    }

    public void UpdatePage()
    {
        // Restyles both tab rows from the stored selection before the list is rebuilt.
        DoomTxt(menuIndex);
        DoomDataText(dataIndex);
        // Clear runs before any AddItem in this redraw, so each redraw starts from an empty scroll
        // view.
        rankTool.Clear();
        if (menuIndex == MenuType.Eat)
        {
            RankPeopleLab.text = LanguageManager.GetLanguage("276");
            UpdateEat();
        }
        else if (menuIndex == MenuType.Fans)
        {
            RankPeopleLab.text = LanguageManager.GetLanguage("277");
            UpdateFans();
        }
        else if (menuIndex == MenuType.Praise)
        {
            RankPeopleLab.text = LanguageManager.GetLanguage("278");
            UpdateStar();
        }
    }

    private void UpdateEat()
    {
        // A null list, null Players or zero entries all take the else branch, which hides the
        // scroll view and shows the no-rank label.
        if (UINetData.Instance.EatNumList != null && UINetData.Instance.EatNumList.Players != null && UINetData.Instance.EatNumList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            RetEatNumRankList.EatUser wUser = null;
            for (int i = 0; i < UINetData.Instance.EatNumList.Players.Count; i++)
            {
                wUser = UINetData.Instance.EatNumList.Players[i];
                // Only the eat list in the week range records the player's own rank. The rank is
                // list position plus one, so if the player's id is the third entry, MyWeekRank
                // becomes 3.
                if (dataIndex == DataType.Week && wUser.Id == LocalDataManager.ID)
                {
                    LocalDataManager.MyWeekRank = i + 1;
                }
                // The list order is the rank. IncEatNum fills Add and AllEatNum fills EatNum, and
                // isSelf marks the local player's row.
                rankTool.AddItem(new RankUserInfo { ID = wUser.Id, isSelf = wUser.Id == LocalDataManager.ID, Sex = wUser.Sex, Icon = wUser.Icon, UserName = wUser.Account, Rank = (uint)(i + 1), Add = wUser.IncEatNum, EatNum = wUser.AllEatNum });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    private void UpdateFans()
    {
        if (UINetData.Instance.FanNumList != null && UINetData.Instance.FanNumList.Players != null && UINetData.Instance.FanNumList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            RetFansNumRankList.FansUser wUser = null;
            for (int i = 0; i < UINetData.Instance.FanNumList.Players.Count; i++)
            {
                wUser = UINetData.Instance.FanNumList.Players[i];
                // The fan totals go into the same RankUserInfo fields, so EatNum carries AllFanNum
                // and Add carries IncFanNum.
                rankTool.AddItem(new RankUserInfo { ID = wUser.Id, isSelf = wUser.Id == LocalDataManager.ID, Sex = wUser.Sex, Icon = wUser.Icon, UserName = wUser.Account, Rank = (uint)(i + 1), Add = wUser.IncFanNum, EatNum = wUser.AllFanNum });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }

    private void UpdateStar()
    {
        if (UINetData.Instance.StarNumList != null && UINetData.Instance.StarNumList.Players != null && UINetData.Instance.StarNumList.Players.Count > 0)
        {
            rankTool.gameObject.SetActive(true);
            noRank.SetActive(false);
            RetStarsNumRankList.StarsUser wUser = null;
            for (int i = 0; i < UINetData.Instance.StarNumList.Players.Count; i++)
            {
                wUser = UINetData.Instance.StarNumList.Players[i];
                // Star counts use the same layout: IncStarNum goes into Add and AllStarNum into
                // EatNum.
                rankTool.AddItem(new RankUserInfo { ID = wUser.Id, isSelf = wUser.Id == LocalDataManager.ID, Sex = wUser.Sex, Icon = wUser.Icon, UserName = wUser.Account, Rank = (uint)(i + 1), Add = wUser.IncStarNum, EatNum = wUser.AllStarNum });
            }
        }
        else
        {
            rankTool.gameObject.SetActive(false);
            noRank.SetActive(true);
        }
    }
}
