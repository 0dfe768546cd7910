/*
 * Shows the player's social lists (follows, fans, a black list and a praise tab) on a paged panel
 * of seven reusable rows. Each tab has an area sprite, icon, title, count and badge label. DoomTxt
 * restyles all four tabs from the RelationStat counts, and CheckRad shows badges from
 * LocalDataManager counters, which each Draw method zeroes for the tab it opens. Follow and black
 * lists are held whole in UINetData and paged locally by curPage, while fans are requested one
 * page at a time and stored back into FanList. The tab handlers only send requests with
 * PlayerHandle callbacks, and the Draw methods render the data held.
 */
using System;
using UnityEngine;
using usercmd;

public class RelationPanel : BaseUIPanel
{
    public static RelationPanel Instance;

    /// <summary>
    /// Sprite name prefixes for the tab icons; SetDoom appends "1" for the selected tab and "0" for
    /// the others.
    /// </summary>
    public static readonly string AttentionString = "Attention_";
    public static readonly string FansString = "Fans_";
    public static readonly string EnemyString = "Enemy_";
    public static readonly string PraiseString = "Praise_";

    public static readonly string AreaName = "Cir_";

    /// <summary>
    /// Page size and row count together: seven RelationUIItem rows are built once and reused for
    /// every page.
    /// </summary>
    private int Max_ItemNum = 7;
    private GameObject Info;

    private UISprite AttentionSpr;
    private UISprite FansSpr;
    private UISprite EnemySpr;
    private UISprite PraiseSpr;

    private UISprite AttentionArea;
    private UISprite FansArea;
    private UISprite EnemyArea;
    private UISprite PraiseArea;

    private UILabel AttentionName;
    private UILabel FansName;
    private UILabel EnemyName;
    private UILabel PraiseName;

    private UILabel AttentionNum;
    private UILabel FansNum;
    private UILabel EnemyNum;
    private UILabel PraiseNum;

    private UILabel AttentionMsgNum;
    private UILabel FansMsgNum;
    private UILabel EnemyMsgNum;
    private UILabel PraiseMsgNum;

    private UILabel NoDatas;
    private UILabel Page;

    /// <summary>
    /// One-based page number, used to offset list indexes as (curPage - 1) * Max_ItemNum.
    /// </summary>
    private int curPage = 1;
    private int totalPage;

    /// <summary>
    /// Static selected tab. The click handlers skip their request when it already matches, and Open
    /// and Return set it to Non.
    /// </summary>
    public static RelationButton.ButtonType curButtonType = RelationButton.ButtonType.Attention;

    RelationUIItem[] relationUIItems;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        curPanel = UIPanelType.PersonalCenter;
        RelationButton.SelfPanel = this;
        AddScript();
    }

    public void AddScript()
    {
        Add<RelationButton>(Get("BottomRight/Return").gameObject).Button = RelationButton.ButtonType.Return;
        Add<RelationButton>(Get("Top/Attention").gameObject).Button = RelationButton.ButtonType.Attention;
        Add<RelationButton>(Get("Top/Fans").gameObject).Button = RelationButton.ButtonType.Fans;
        Add<RelationButton>(Get("Top/Enemy").gameObject).Button = RelationButton.ButtonType.Enemy;
        Add<RelationButton>(Get("Top/Praise").gameObject).Button = RelationButton.ButtonType.Praise;
        Add<RelationButton>(Get("Info/Last").gameObject).Button = RelationButton.ButtonType.Last;
        Add<RelationButton>(Get("Info/Next").gameObject).Button = RelationButton.ButtonType.Next;
        Add<RelationButton>(Get("BottomLeft/AddAttention").gameObject).Button = RelationButton.ButtonType.AddAttention;


        AttentionArea = Get<UISprite>(Get("Top/Attention"));
        FansArea = Get<UISprite>(Get("Top/Fans"));
        EnemyArea = Get<UISprite>(Get("Top/Enemy"));
        PraiseArea = Get<UISprite>(Get("Top/Praise"));

        AttentionSpr = Get<UISprite>(Get("Top/Attention/People"));
        FansSpr = Get<UISprite>(Get("Top/Fans/People"));
        EnemySpr = Get<UISprite>(Get("Top/Enemy/People"));
        PraiseSpr = Get<UISprite>(Get("Top/Praise/People"));

        AttentionName = Get<UILabel>(Get("Top/Attention/Title"));
        FansName = Get<UILabel>(Get("Top/Fans/Title"));
        EnemyName = Get<UILabel>(Get("Top/Enemy/Title"));
        PraiseName = Get<UILabel>(Get("Top/Praise/Title"));

        AttentionNum = Get<UILabel>(Get("Top/Attention/Num"));
        FansNum = Get<UILabel>(Get("Top/Fans/Num"));
        EnemyNum = Get<UILabel>(Get("Top/Enemy/Num"));
        PraiseNum = Get<UILabel>(Get("Top/Praise/Num"));

        AttentionMsgNum = Get<UILabel>(Get("Top/Attention/MessageNum"));
        FansMsgNum = Get<UILabel>(Get("Top/Fans/MessageNum"));
        EnemyMsgNum = Get<UILabel>(Get("Top/Enemy/MessageNum"));
        PraiseMsgNum = Get<UILabel>(Get("Top/Praise/MessageNum"));

        NoDatas = Get<UILabel>(Get("NoDatas"));

        Info = Get("Info").gameObject;
        Page = Get<UILabel>(Get(Info.transform, "Page"));

        // The rows are created once from the ListGroup children, with each row told its own index.
        relationUIItems = new RelationUIItem[Max_ItemNum];
        Transform tran = Get(Info.transform, "ListGroup");
        for (int i = 0; i < Max_ItemNum; i++)
        {
            relationUIItems[i] = new RelationUIItem(tran, i);
        }
    }

    public override void Open()
    {
        base.Open();
        // Clears the selection so the follow list draws as a fresh tab; DrawFollowList then sets
        // it to Attention.
        curButtonType = RelationButton.ButtonType.Non;
        DrawFollowList(true);
    }

    /// <summary>
    /// Refreshes all four badges from the LocalDataManager counters after the Draw methods have
    /// zeroed the one being opened.
    /// </summary>
    private void CheckRad()
    {
        ChangeOneRad(AttentionMsgNum, LocalDataManager.AttentionNum);
        ChangeOneRad(FansMsgNum, LocalDataManager.FansNum);
        ChangeOneRad(EnemyMsgNum, LocalDataManager.EnemyNum);
        ChangeOneRad(PraiseMsgNum, LocalDataManager.PraiseNum);
    }

    /// <summary>
    /// A null label is skipped. A count above zero shows the badge with the number, and zero or a
    /// negative count hides it.
    /// </summary>
    private void ChangeOneRad(UILabel label, int num)
    {
        if (label != null)
        {
            if (num > 0)
            {
                label.gameObject.SetActive(true);
                label.text = num.ToString();
            }
            else
            {
                label.gameObject.SetActive(false);
            }
        }
    }

    public void DoomTxt(RelationButton.ButtonType type)
    {
        SetDoom(AttentionNum, AttentionName, AttentionSpr, AttentionString, AttentionArea, LanguageManager.GetLanguage("167"), UINetData.Instance.RelationStat.FollowNum, type.Equals(RelationButton.ButtonType.Attention));
        SetDoom(FansNum, FansName, FansSpr, FansString, FansArea, LanguageManager.GetLanguage("169"), UINetData.Instance.RelationStat.FansNum, type.Equals(RelationButton.ButtonType.Fans));
        SetDoom(EnemyNum, EnemyName, EnemySpr, EnemyString, EnemyArea, LanguageManager.GetLanguage("183"), UINetData.Instance.RelationStat.BlackNum, type.Equals(RelationButton.ButtonType.Enemy));
        SetDoom(PraiseNum, PraiseName, PraiseSpr, PraiseString, PraiseArea, LanguageManager.GetLanguage("180"), UINetData.Instance.RelationStat.StarNum, type.Equals(RelationButton.ButtonType.Praise));
    }

    /// <summary>
    /// Restyles one tab. The area and icon sprites switch between suffix 1 and 0, and the title and
    /// count switch between two NGUI colour tags depending on whether this tab is selected.
    /// </summary>
    public void SetDoom(UILabel label, UILabel title, UISprite sprite, string namePre, UISprite area, string titleName, uint num, bool doom)
    {
        area.spriteName = AreaName + (doom ? "1" : "0");
        sprite.spriteName = namePre + (doom ? "1" : "0");
        title.text = doom ? "[859c72]" + titleName + "[-]" : "[bddba3]" + titleName + "[-]";
        label.text = doom ? "[859c72]" + num.ToString() + "[-]" : "[bddba3]" + num.ToString() + "[-]";
    }

    public void UpdateNum()
    {

    }

    private void SetNoDatasText(RelationButton.ButtonType type)
    {
        switch (type)
        {
            case RelationButton.ButtonType.Attention:
                NoDatas.text = LanguageManager.GetLanguage("232");
                break;
            case RelationButton.ButtonType.Fans:
                NoDatas.text = LanguageManager.GetLanguage("233");
                break;
            case RelationButton.ButtonType.Enemy:
                NoDatas.text = LanguageManager.GetLanguage("234");
                break;
            case RelationButton.ButtonType.Praise:
                // The praise text takes the current star count as a format argument, unlike the
                // other three texts.
                NoDatas.text = LanguageManager.GetLanguage("235", UINetData.Instance.RelationStat.StarNum.ToString());
                break;
        }
    }

    /// <summary>
    /// With no data the list area is hidden and a tab-specific message is shown; with data only the
    /// visibility flips and the message text is left as it was.
    /// </summary>
    public void SetPage(RelationButton.ButtonType type, bool isHaveData)
    {
        if (!isHaveData)
        {
            Info.SetActive(false);
            NoDatas.gameObject.SetActive(true);
            SetNoDatasText(type);
        }
        else
        {
            Info.SetActive(true);
            NoDatas.gameObject.SetActive(false);
        }
    }

    private void SetPageText(int curPage, int totalPage)
    {
        // Formats as current over total, for example "2/3".
        Page.text = curPage + "/" + totalPage;
    }

    public void DrawFollowList(bool isUpdate)
    {
        curButtonType = RelationButton.ButtonType.Attention;
        // Zeroes the follow badge counter before CheckRad, so opening this tab hides its badge.
        LocalDataManager.AttentionNum = 0;
        DoomTxt(curButtonType);
        CheckRad();
        // With isUpdate false only the tabs and badges are restyled, and the list rows and page
        // state stay as they were.
        if (isUpdate)
        {
            if (UINetData.Instance.WorldFollowList == null || UINetData.Instance.WorldFollowList.players == null || UINetData.Instance.WorldFollowList.players.Count == 0)
            {
                SetPage(RelationButton.ButtonType.Attention, false);
            }
            else
            {
                SetPage(RelationButton.ButtonType.Attention, true);
                curPage = 1;
                // Ceiling division of the player count by the page size: 15 players gives 14 / 7 +
                // 1 = 3 pages, 7 gives 1 and 8 gives 2.
                totalPage = (UINetData.Instance.WorldFollowList.players.Count - 1) / Max_ItemNum + 1;
                SetPageText(curPage, totalPage);
                UpdataFollowList(UINetData.Instance.WorldFollowList);
            }
        }
    }
    public void DrawFansList(bool isUpdate)
    {
        curButtonType = RelationButton.ButtonType.Fans;
        LocalDataManager.FansNum = 0;
        DoomTxt(curButtonType);
        CheckRad();
        if (isUpdate)
        {
            if (UINetData.Instance.FanList == null || UINetData.Instance.FanList.players == null || UINetData.Instance.FanList.players.Count == 0)
            {
                SetPage(RelationButton.ButtonType.Fans, false);
            }
            else
            {
                SetPage(RelationButton.ButtonType.Fans, true);
                curPage = 1;
                // FanList holds only one page, so the page count comes from the total fan count in
                // RelationStat instead. For example, FansNum 15 gives 3 pages.
                totalPage = (int)(UINetData.Instance.RelationStat.FansNum - 1) / Max_ItemNum + 1;
                SetPageText(curPage, totalPage);
                UpdataFansList(UINetData.Instance.FanList, null);
            }
        }
    }
    public void DrawBlackList(bool isUpdate)
    {
        curButtonType = RelationButton.ButtonType.Enemy;
        LocalDataManager.EnemyNum = 0;
        DoomTxt(curButtonType);
        CheckRad();
        if (isUpdate)
        {
            if (UINetData.Instance.BlackList == null || UINetData.Instance.BlackList.players == null || UINetData.Instance.BlackList.players.Count == 0)
            {
                SetPage(RelationButton.ButtonType.Enemy, false);
            }
            else
            {
                SetPage(RelationButton.ButtonType.Fans, true);
                curPage = 1;
                totalPage = (UINetData.Instance.BlackList.players.Count - 1) / Max_ItemNum + 1;
                SetPageText(curPage, totalPage);
                UpdataBlackList(UINetData.Instance.BlackList);
            }
        }
    }

    private void UpdataFollowList(RetFollowList datas)
    {
        // Rows left from this page's start: with 15 players on page 3, 15 - 14 = 1, so one row is
        // filled and the other six are cleared with null.
        int leftNum = datas.players.Count - (curPage - 1) * Max_ItemNum;
        int curCount = Math.Min(leftNum, Max_ItemNum);
        for (int i = 0; i < Max_ItemNum; i++)
        {
            if (i < curCount)
            {
                relationUIItems[i].SetAttention(datas.players[i + (curPage - 1) * Max_ItemNum]);
            }
            else
            {
                relationUIItems[i].SetAttention(null);
            }
        }
    }

    /// <summary>
    /// The praise tab never lists players and always shows its no-data message with the star count.
    /// </summary>
    private void DrawPraise()
    {
        curButtonType = RelationButton.ButtonType.Praise;
        DoomTxt(curButtonType);
        LocalDataManager.PraiseNum = 0;
        CheckRad();
        SetPage(curButtonType, false);
    }

    private void UpdataFansList(RetFansList datas, RetErrorMsg msg)
    {
        // When an error message arrives, nothing changes and the previous rows stay on screen.
        if (msg != null) return;
        if (datas != null && datas.players.Count > 0)
        {
            // The returned page replaces FanList, so Doom can index it directly by row and rows
            // are filled from index 0 with no page offset.
            UINetData.Instance.FanList = datas;
            int leftNum = datas.players.Count;
            int curCount = Math.Min(leftNum, Max_ItemNum);
            for (int i = 0; i < Max_ItemNum; i++)
            {
                if (i < curCount)
                {
                    relationUIItems[i].SetFans(datas.players[i]);
                }
                else
                {
                    relationUIItems[i].SetFans(null);
                }
            }
        }
    }

    private void UpdataBlackList(RetBlackList datas)
    {
        int leftNum = datas.players.Count - (curPage - 1) * Max_ItemNum;
        int curCount = Math.Min(leftNum, Max_ItemNum);
        for (int i = 0; i < Max_ItemNum; i++)
        {
            if (i < curCount)
            {
                relationUIItems[i].SetBlackList(datas.players[i + (curPage - 1) * Max_ItemNum]);
            }
            else
            {
                relationUIItems[i].SetBlackList(null);
            }
        }
    }

    private void Updata(RelationButton.ButtonType type)
    {
        switch (type)
        {
            case RelationButton.ButtonType.Attention:
                UpdataFollowList(UINetData.Instance.WorldFollowList);
                break;
            case RelationButton.ButtonType.Fans:
                // Fans are fetched per page with a start and an end index. For page 2 these are 7
                // and 13, and UpdataFansList redraws when the reply arrives.
                NetworkUpdater.instance.HttpReqFansList(UpdataFansList, (curPage - 1) * Max_ItemNum, (curPage - 1) * Max_ItemNum + (Max_ItemNum - 1));
                break;
            case RelationButton.ButtonType.Enemy:
                UpdataBlackList(UINetData.Instance.BlackList);
                break;
        }
    }

    public void Return()
    {
        curButtonType = RelationButton.ButtonType.Non;
        PlayerManager.instance.EntryInGameName(false);
    }

    public void AddAttention()
    {
        ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.AddAttention;
        UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
    }

    public void Next()
    {
        // Moves forward only when there is a later page. The clamp then keeps curPage within 0 to
        // totalPage before the rows redraw.
        if (curPage < totalPage && totalPage > 1)
        {
            curPage++;
            curPage = Mathf.Clamp(curPage, 0, totalPage);
            SetPageText(curPage, totalPage);
            Updata(curButtonType);
        }
    }

    public void Last()
    {
        // Moves back only from page 2 or later, redrawing through Updata for the current tab.
        if (curPage > 1 && totalPage > 1)
        {
            curPage--;
            curPage = Mathf.Clamp(curPage, 0, totalPage);
            SetPageText(curPage, totalPage);
            Updata(curButtonType);
        }
    }

    public void Praise()
    {
        if (curButtonType != RelationButton.ButtonType.Praise)
        {
            DrawPraise();
        }
    }

    public void Enemy()
    {
        if (curButtonType != RelationButton.ButtonType.Enemy)
        {
            NetworkUpdater.instance.HttpReqBackList(PlayerHandle.Instance.OnBackList);
        }
    }

    public void Fans()
    {
        if (curButtonType != RelationButton.ButtonType.Fans)
        {
            // Asks for the first page of fans; 0 and 6 match what Updata sends for page 1.
            NetworkUpdater.instance.HttpReqFansList(PlayerHandle.Instance.OnFansList, 0, 6);
        }
    }

    public void Attention()
    {
        if (curButtonType != RelationButton.ButtonType.Attention)
        {
            NetworkUpdater.instance.HttpReqFollowList(PlayerHandle.Instance.OnFollowList);
        }
    }

    /// <summary>
    /// 点击了用户列表
    /// </summary>
    public void Doom(int index)
    {
        // Converts the clicked row into a list index. For the paged local lists, row 3 on page 2
        // becomes 3 + 7 = 10, and an index beyond the list is ignored.
        int i = 0;
        switch (curButtonType)
        {
            case RelationButton.ButtonType.Attention:
                i = index + (curPage - 1) * Max_ItemNum;
                if (i < UINetData.Instance.WorldFollowList.players.Count)
                {
                    Select(UINetData.Instance.WorldFollowList.players[i].Id);
                }
                break;
            case RelationButton.ButtonType.Fans:
                // FanList holds the page shown, so the row is its index.
                i = index;
                if (i < UINetData.Instance.FanList.players.Count)
                {
                    Select(UINetData.Instance.FanList.players[i].Id);
                }
                break;
            case RelationButton.ButtonType.Enemy:
                i = index + (curPage - 1) * Max_ItemNum;
                if (i < UINetData.Instance.BlackList.players.Count)
                {
                    Select(UINetData.Instance.BlackList.players[i].Id);
                }
                break;
        }
    }

    private void Select(UInt64 id)
    {
        // Records the selected id and the Relation source on WatchAccoutPopPanel before requesting
        // the player's details.
        WatchAccoutPopPanel.curWatchPalyer = id;
        WatchAccoutPopPanel.WatchAccout = WatchAccoutPopPanel.PopType.Relation;
        NetworkUpdater.instance.HttpReqDetailInfo(PlayerHandle.Instance.OnRequsetOtherPersonInfoPop, id);
    }

    public void ReQuestData()
    {
        // Only the follow tab is fetched again. Fans and black list just restyle their tabs from
        // the data held, and the praise tab does nothing.
        switch (curButtonType)
        {
            case RelationButton.ButtonType.Attention:
                NetworkUpdater.instance.HttpReqFollowList(PlayerHandle.Instance.OnFollowList);
                break;
            case RelationButton.ButtonType.Fans:
                DrawFansList(false);
                break;
            case RelationButton.ButtonType.Enemy:
                DrawBlackList(false);
                break;
        }
    }
}
