/*
 * Several NGUI panels for a game client: another player's profile with level stars, a match-record
 * list, an avatar picker, an account or follow input box, a level-change animation, settings, a
 * QR-code share tip, a share menu and a network-wait overlay. Most panels follow one pattern:
 * Awake calls base.Awake and then finds child widgets by path or by UIReference.ObjectList index
 * and attaches button scripts, and Open calls base.Open and then fills the widgets from shared
 * singletons such as UINetData.Instance, PlayerManager.instance and LocalDataManager. Pop panels
 * close by asking UICenter to open UIPopPanelType.None. Some panels are driven by static fields
 * (ChangeNamePopPanel.type, InputNameString, OnFinishOk, ShareUIPopPanel.EndType,
 * WaitNetPanel.maxTime), which a caller sets before the panel opens and which some close paths
 * reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
/// <summary>
/// Read-only profile page for another player, filled from UINetData.Instance.OtherPlayerDetailInfo
/// each time it opens.
/// </summary>
public class WatchPersonInfoPage : BaseUIPanel
{
    private GameObject context;

    private UISprite Icon;
    private UISprite ChinaFlag;
    private UILabel City;
    private UISprite Sex;
    private UILabel UserName;
    private UILabel UserTalk;
    private UILabel AttentionNum;
    private UILabel FansNum;
    private UILabel PraiseNum;
    private UILabel DouNums;

    private UILabel TotalTime;
    private UILabel WinTime;
    private UILabel TotalEatNum;
    private UILabel MaxWight;
    private UILabel MaxEatNum;

    /// <summary>
    /// Owns the flag sprite and city label after AddScript hands them over, and renders the decoded
    /// location into them.
    /// </summary>
    private CountryAndCityItem countryItem;

    private UISprite Level;
    private UILabel LevelName;
    /// <summary>
    /// Optional UIReference; when present, ObjectList[0] is the level sprite, 1..7 are star
    /// sprites, 8 is the level-name label and 9 is switched on in AddScript.
    /// </summary>
    private UIReference r;

    public WatchPersonInfoPage()
        : base()
    {

    }

    public override void Awake()
    {
        base.Awake();
        AddScript();

       
    }
    /// <summary>
    /// Must run before Open, because Open uses every field assigned here; the string paths must
    /// match the prefab's child names.
    /// </summary>
    public void AddScript()
    {
        Icon = this.Get<UISprite>(Get("Icon"));
        ChinaFlag = this.Get<UISprite>(Get("ChinaFlag"));
        City = this.Get<UILabel>(Get("City"));
        countryItem = new CountryAndCityItem();
        countryItem.Set(ChinaFlag, City);
        Sex = this.Get<UISprite>(Get("Sex"));
        UserName = this.Get<UILabel>(Get("UserName"));
        UserTalk = this.Get<UILabel>(Get("Message"));
        AttentionNum = this.Get<UILabel>(Get("Attention"));
        FansNum = this.Get<UILabel>(Get("Fans"));
        PraiseNum = this.Get<UILabel>(Get("Praise"));
        DouNums = this.Get<UILabel>(Get("DouNum"));

        TotalTime = this.Get<UILabel>(Get("GameTime"));
        WinTime = this.Get<UILabel>(Get("WinNum"));
        TotalEatNum = this.Get<UILabel>(Get("EatNum"));
        MaxWight = this.Get<UILabel>(Get("MaxWight"));
        MaxEatNum = this.Get<UILabel>(Get("MaxEatNum"));

        r = GetComponent<UIReference>();
        if (r != null)
        {
            Level = r.ObjectList[0].GetComponent<UISprite>();
            LevelName = r.ObjectList[8].GetComponent<UILabel>();
            r.ObjectList[9].SetActive(true);
        }
    }

    public override void Open()
    {
        base.Open();
        // When no detail info has arrived yet, the method returns after base.Open and the widgets
        // keep whatever they last showed.
        usercmd.RetDetailInfo info = UINetData.Instance.OtherPlayerDetailInfo;
        if (info == null)
            return;
        Icon.spriteName = info.Icon + "";
        // Location packs the country in the high 16 bits and the city in the low 16 bits, e.g.
        // 0x00560123 gives country 0x56 = 86 and city 0x0123 = 291.
        uint country = info.Location >> 16;
        uint mCity = info.Location & 0x0000FFFF;

        countryItem.Rend(country, mCity);
        
        UserTalk.text = info.Sign;
        UserName.text = UICenter.Trim(info.Account);
        Sex.spriteName = ResNameTool.GetSex((int)info.Sex);
        // Places the sex icon to the right of the name: name x plus half the name width plus the
        // icon width, e.g. name at x 0 and 120 wide with a 30-wide icon puts the icon at x 90.
        Sex.transform.localPosition = new Vector3(UserName.transform.localPosition.x + UserName.width * 0.5f + Sex.width,
            UserName.transform.localPosition.y, UserName.transform.localPosition.z);


        DouNums.text = info.Money + "";
        TotalTime.text = info.PlayNum + "";
        WinTime.text = info.FirstNum + "";
        TotalEatNum.text = info.EatNum + "";
        MaxWight.text = QQMath.GetWight(info.MaxWeight);
        MaxEatNum.text = info.MaxEatNum + "";
  
        AttentionNum.text = info.FollowNum + "";
        FansNum.text = info.FansNum + "";
        PraiseNum.text = info.StarNum + "";

        if (r != null)
        {
            Level.spriteName = info.Level + "";
            // Resets all seven stars to the filled sprite first, so stars later shown as filled
            // never keep the empty sprite from an earlier Open.
            for (int i = 1; i < 8; i++)
            {
                r.ObjectList[i].GetComponent<UISprite>().spriteName = "xing";
            }
            // Levels up to the configured count show a row of stars; higher levels fall to the
            // else branch, which shows one star plus a count.
            if (info.Level <= Config.ConfigObj.LevelConfig.Count)
            {
                for (int i = 1; i < 8; i++)
                {
                    // Shows the earned stars (indices 1..Scores) and hides the rest, which the
                    // next loop may re-enable.
                    r.ObjectList[i].SetActive(i <= info.Scores);
                }
                // Re-enables the unearned stars up to the level's star count with the empty
                // sprite, e.g. Scores 3 and count 5 gives stars 1-3 filled, 4-5 empty and 6-7
                // hidden.
                for (int i = (int)info.Scores + 1; i <= Config.ConfigObj.LevelConfig.GetCountByID((int)info.Level); i++)
                {
                    r.ObjectList[i].SetActive(true);
                    r.ObjectList[i].GetComponent<UISprite>().spriteName = "xing1";
                }
                // Puts the level name 18 units right of the last star in use (index equal to the
                // level's star count) and centres it vertically at y 0.
                Vector3 p = r.ObjectList[Config.ConfigObj.LevelConfig.GetCountByID((int)info.Level)].transform.localPosition + Vector3.right * 18;
                p.y = 0;
                LevelName.transform.localPosition = p;
                // At level 0 the name text is not set, so the label keeps its previous text.
                if (info.Level > 0)
                {
                    // The addition happens before the string concatenation, so level 3 looks up
                    // language key "737".
                    LevelName.text = LanguageManager.GetLanguage(734 + info.Level + "");
                }
            }
            else
            {
                for (int i = 1; i < 8; i++)
                {
                    r.ObjectList[i].SetActive(false);
                }
                r.ObjectList[1].SetActive(true);
                LevelName.transform.localPosition = r.ObjectList[1].transform.localPosition + Vector3.right * 20;
                // Past the configured levels the label reads "x" plus the score, then the level
                // name, next to the single visible star.
                LevelName.text = "x" + info.Scores + " " + LanguageManager.GetLanguage(734 + info.Level + "");
            }
        }
    }
}

/// <summary>
/// Scrollable list of up to Max_RaceRecord match results, built from UINetData.Instance.MatchList.
/// </summary>
public class WatchRaceRecordPage : BaseUIPanel
{
    private WatchRaceRecordUIITem[] raceRecordItems;
    private UIScrollView ScrollView;
    private int Max_RaceRecord = 20;
    public WatchRaceRecordPage()
        : base()
    {

    }

    public override void Awake()
    {
        base.Awake();
        AddScript();
    }
    public void AddScript()
    {
        // Creates all 20 item views once under the scroll node; Open only shows, hides and refills
        // them.
        Transform Scroll = Get(transform, "ScrollGroup/Scroll");
        ScrollView = Scroll.GetComponent<UIScrollView>();
        raceRecordItems = new WatchRaceRecordUIITem[Max_RaceRecord];
        for (int i = 0; i < Max_RaceRecord; i++)
        {
            raceRecordItems[i] = new WatchRaceRecordUIITem(Scroll, i);
        }
    }

    /// <summary>
    /// Sorts ascending by Time, so the earliest matches come first and fill the 20 slots.
    /// </summary>
    private int Compare(usercmd.RetMatchList.MatchData one, usercmd.RetMatchList.MatchData two)
    {
        return (int)(one.Time - two.Time);
    }


    /// <summary>
    /// Sorts the shared list in place, which changes the order seen by any other reader of
    /// MatchList.Datas.
    /// </summary>
    public override void Open()
    {
        base.Open();
        if (UINetData.Instance.MatchList != null && UINetData.Instance.MatchList.Datas != null)
        {
            int length = Math.Min(UINetData.Instance.MatchList.Datas.Count, Max_RaceRecord);
            List<usercmd.RetMatchList.MatchData> list = UINetData.Instance.MatchList.Datas;
            list.Sort(Compare);
            // Slots past the available count are hidden rather than destroyed, e.g. 12 matches
            // shows slots 0-11 and hides 12-19.
            for (int i = 0; i < Max_RaceRecord; i++)
            {
                if (i < length)
                {
                    raceRecordItems[i].ShowHide(true);
                    raceRecordItems[i].SetRaceRecord(list[i]);
                }
                else
                {
                    raceRecordItems[i].ShowHide(false);
                }
            }
            if (ScrollView != null)
            {
                // Returns the scroll view to its start after the item count may have changed.
                ScrollView.ResetPosition();
            }
        }
    }
}

/// <summary>
/// Picker for one of six avatar icons; the chosen index is sent to the server and kept locally only
/// after the server accepts it.
/// </summary>
public class ChangeIconPopPanel : BaseUIPopPanel
{
    private const int MAX_ITEMNUM = 6;
    private ChangeIconUIItem[] changeIcons;
    /// <summary>
    /// Index of the highlighted icon; it can differ from PersonInfoPage.curIcon while a change
    /// request is pending or after a refused one.
    /// </summary>
    private int iconID = 0;

    public ChangeIconPopPanel()
        : base()
    {

    }

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.ChangeIcon;
        // Registers this instance in a static field so ChangeIconButton handlers can reach it; a
        // later instance replaces the reference.
        ChangeIconButton.SelfPanel = this;
        AddScript();
    }
    public void AddScript()
    {
        this.Add<ChangeIconButton>(Get("Collider")).Button = ChangeIconButton.ButtonType.Return;
        changeIcons = new ChangeIconUIItem[MAX_ITEMNUM];
        for (int i = 0; i < MAX_ITEMNUM; i++)
        {
            changeIcons[i] = new ChangeIconUIItem(transform, i);
        }
    }

    public override void Open()
    {
        base.Open();
        // Starts from the icon stored on PersonInfoPage, which drops any choice that was never
        // confirmed.
        iconID = PersonInfoPage.curIcon;
        RefreshItem();
    }


    private void RefreshItem()
    {
        for (int i = 0; i < MAX_ITEMNUM; i++)
        {
            changeIcons[i].Update(i == iconID ? true : false);
        }
    }

    /// <summary>
    /// Highlights the tapped icon at once and then requests the change; OnChangeIcon runs when the
    /// reply arrives.
    /// </summary>
    public void Doom(int _index)
    {
        iconID = _index;
        RefreshItem();
        NetworkUpdater.instance.HttpReqChangeIcon(OnChangeIcon, iconID);
    }

    private void OnChangeIcon(usercmd.RetErrorMsg msg)
    {
        ResultCode result = (ResultCode)msg.RetCode;
        // On any non-OK result the panel stays open and the stored icon is unchanged.
        if (result != ResultCode.RC_OK)
            return;

        PersonInfoPage.curIcon = iconID;
        UINetData.Instance.SelfPlayerDetailInfo.Icon = (uint)iconID;
        ClosePanel();
        // Reopens the profile page so it redraws with the new icon.
        PersonInfoPage.instance.Open();
        
    }

    public void ClosePanel()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
}

/// <summary>
/// One input box reused for two jobs chosen by the static type: following another player by name,
/// or logging in with an account and password.
/// </summary>
public class ChangeNamePopPanel : BaseUIPopPanel
{
    public enum ChangeType
    {
        Non = 0,
        AddAttention = 3,
        ChangeAccount = 4
    }

    private UILabel Name;
    private UILabel buttonName;
    private UIInput inputName;
    private UIInput inputPassword;

    /// <summary>
    /// Set by the caller before opening; ClosePanel puts it back to Non along with InputNameString,
    /// OnFinishOk and ForceOpen.
    /// </summary>
    public static ChangeType type = ChangeType.Non;
    public static string InputNameString = string.Empty;

	private string srcString = string.Empty;
    private string changeNamestr = string.Empty;
    private string TipPasswordstr = string.Empty;
    private string TipAttentionstr = string.Empty;

    /// <summary>
    /// Called with a synthesized OK message after a successful account login; ClosePanel clears it.
    /// </summary>
    public static Action<usercmd.RetErrorMsg> OnFinishOk;

	public static bool ForceOpen = false;

	private Transform CheckTF;

    public ChangeNamePopPanel()
        : base()
    {

    }

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.ChangeName;
        ChangeNumButton.SelfPanel = this;
        AddScript();
    }
    public void AddScript()
    {
        Name = this.Get<UILabel>(Get("InputName/Label"));
        inputName = this.Get<UIInput>(Get("InputName"));
        inputPassword = this.Get<UIInput>(Get("InputPassword"));
        buttonName = this.Get<UILabel>(Get("Check/Label"));

		srcString = inputName.value;

		CheckTF = Get("Check");
        this.Add<ChangeNumButton>(Get("Check")).Button = ChangeNumButton.ButtonType.Finish;
        this.Add<ChangeNumButton>(Get("Collider")).Button = ChangeNumButton.ButtonType.Close;
        // Caches the prompt strings; Finish compares the input against TipAttentionstr to tell
        // placeholder text from a real entry.
        changeNamestr = LanguageManager.GetLanguage("260");
        TipPasswordstr = LanguageManager.GetLanguage("261");
        TipAttentionstr = LanguageManager.GetLanguage("262");

        
    }

    public override void Open()
    {
        base.Open();
        Set();
    }

    public void OnChange()
    {
    }


    /// <summary>
    /// Clears the input's change handlers and then lays out the box for the current type; with type
    /// Non nothing else is changed.
    /// </summary>
    public void Set()
    {
        inputName.onChange.Clear();
        switch (type)
        {
		case ChangeType.AddAttention:
			// Follow mode hides the password field and moves the name field and button closer
			// together.
			CheckTF.localPosition = new Vector3(0f, -58.95001f, 0f);
            inputName.transform.localPosition = new Vector3(0f, 59.75f , 0f);
            inputPassword.gameObject.SetActive(false);
            Name.text = LanguageManager.GetLanguage("274");
            inputName.inputType = UIInput.InputType.Standard;
            inputName.validation = UIInput.Validation.None;
            inputName.value = string.Empty;
            inputName.label.text = TipAttentionstr;
            buttonName.text = LanguageManager.GetLanguage("211");
                break;
            case ChangeType.ChangeAccount:

			CheckTF.localPosition = new Vector3(0f, -103, 0f);
            inputName.transform.localPosition = new Vector3(0f, 96, 0f);
            inputPassword.gameObject.SetActive(true);
            Name.text = LanguageManager.GetLanguage("204");
            inputName.inputType = UIInput.InputType.Standard;
            inputName.validation = UIInput.Validation.None;
            // Account mode pre-fills the name from InputNameString when the caller set one, and
            // always empties the password field.
            if (InputNameString.Length > 0)
            {
                inputName.value = InputNameString;
            }
            else
            {
                inputName.value = string.Empty;
                inputName.label.text = TipAttentionstr;
            }
            inputPassword.value = string.Empty;
            buttonName.text = LanguageManager.GetLanguage("106");
            break;
        }
    }



    public void ClosePanel()
    {
        type = ChangeType.Non;
		OnFinishOk = null;
		InputNameString = string.Empty;
		ForceOpen = false;
		
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }


    /// <summary>
    /// Ignores an empty box; otherwise trims the name and writes it back to the input before it is
    /// used.
    /// </summary>
    public void Finish()
    {
        if (string.IsNullOrEmpty(inputName.value))
            return;

        inputName.value = UICenter.Trim(inputName.value);
        switch (type)
        {
		case ChangeType.AddAttention:
			// Input equal to the prompt text counts as nothing entered, so no request is sent.
			if (!inputName.value.Equals(TipAttentionstr))
			{
				NetworkUpdater.instance.HttpAddFollow(OnFinish, inputName.value);
			}
			break;
		case ChangeType.ChangeAccount:
			if (!inputName.value.Equals(TipAttentionstr))
			{
				inputPassword.value = UICenter.Trim(inputPassword.value);
				// Runs after trimming, so it catches a name that the trim left empty.
				if (string.IsNullOrEmpty (inputName.value) ) {
					PopMessageUIItem.Show(TipAttentionstr, PopMessageUIItem.PopType.Success, false);
					return;
				}
				if (string.IsNullOrEmpty(inputPassword.value))
                {
					PopMessageUIItem.Show(TipPasswordstr, PopMessageUIItem.PopType.Success, false);
					return;
				}

				// Sends the trimmed account and password; OnLoginFinish handles the reply.
				NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, inputName.value, inputPassword.value);
			}
			break;
		}
	}

    /// <summary>
    /// A non-OK reply returns early and leaves the panel open for another try.
    /// </summary>
    private void OnFinish(usercmd.RetErrorMsg msg)
    {
        ResultCode result = (ResultCode)msg.RetCode;
        if (result != ResultCode.RC_OK)
            return;

        switch (type)
        {
		case ChangeType.AddAttention:
			PopMessageUIItem.Show (LanguageManager.GetLanguage ("240"), PopMessageUIItem.PopType.Success,false);
            // After a follow succeeds, requests the relation stats again so the follow numbers can
            // refresh.
            NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationRetrunAddAttention, true);
            break;
        }
        ClosePanel();
    }

    /// <summary>
    /// Counts as success only when no error message came back and login data is present; any other
    /// reply leaves the panel open.
    /// </summary>
    private void OnLoginFinish(usercmd.RetLoginMsg login, usercmd.RetErrorMsg msg)
    {
        if (msg == null && login != null)
        {
            PlayerHandle.Instance.OnRecordIDAndAccountLogo(login, msg);
            msg = new usercmd.RetErrorMsg();
            msg.RetCode = (uint)ResultCode.RC_OK;
            if (OnFinishOk != null)
            {
                // Must run before ClosePanel, since closing sets OnFinishOk to null.
                OnFinishOk(msg);
            }
            ClosePanel();
        }
    }
}

/// <summary>
/// Pop-up that animates the player's stars from the old level and stars to the new ones.
/// </summary>
public class LevelUpPanel : BaseUIPopPanel
{
    public LevelUpPanel()
        : base()
    {

    }
    private UIReference r;
    public UISprite Level;
    public GameObject MaxLevel;
    public UILabel MaxStarsCount;
    public UILabel LevelName;

    public Animation shakeAnima;
    /// <summary>
    /// Holds ObjectList[1..7] in order, so Stars[k] is ObjectList[k + 1]; InitInfo and showPartical
    /// rely on this shift.
    /// </summary>
    public List<UISprite> Stars = new List<UISprite>();

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.LevelUpPanel;
        r = GetComponent<UIReference>();
        if (r != null)
        {
            // ObjectList layout: 0 level sprite, 1-7 stars, 8 max-level marker, 9 close button, 10
            // animation, 11 level name, 12 max-level star count, 13 and 14 flash templates.
            r.ObjectList[9].GetComponent<UIEventListener>().onClick = Close;
            for (int i = 1; i < 8; i++)
            {
                Stars.Add(r.ObjectList[i].GetComponent<UISprite>());
            }
            Level = r.ObjectList[0].GetComponent<UISprite>();
            LevelName = r.ObjectList[11].GetComponent<UILabel>();

            MaxLevel = r.ObjectList[8];
            MaxStarsCount = r.ObjectList[12].GetComponent<UILabel>();

            shakeAnima = r.ObjectList[10].GetComponent<Animation>();
        }

    }

   


    public override void Open()
    {
        base.Open();
        // Reads the old and new values from PlayerManager when the panel opens, so they must be
        // set before then.
        StartCoroutine(delayInitInfo((int)PlayerManager.instance.oldLevel, (int)PlayerManager.instance.oldStars, (int)PlayerManager.instance.Level, (int)PlayerManager.instance.Stars));
    }

    /// <summary>
    /// Shows the old state for 0.5 s; a level change then jumps straight to the new state, while a
    /// change within one level steps one star at a time every 0.3 s with a flash.
    /// </summary>
    private IEnumerator delayInitInfo(int oldlevel, int oldscore, int level, int score)
    {
        InitInfo(oldlevel, oldscore);
        yield return new WaitForSeconds(0.5f);
        if (oldlevel != level)
        {
            InitInfo(level, score);
        }
        else
        {
            if (oldscore > score)
            {
                // Losing stars counts down; InitInfo returns start + i, and the +1 turns that into
                // the ObjectList index of the star just emptied, Stars[start + i].
                for (int i = oldscore - 1; i >= score; i--)
                {
                    showPartical(InitInfo(level, i) + 1, false);
                    yield return new WaitForSeconds(0.3f);
                }
            }
            else
            {
                // Gaining stars counts up; start + i is already the ObjectList index of the newly
                // filled star, Stars[start + i - 1].
                for (int i = oldscore + 1; i <= score; i++)
                {
                    showPartical(InitInfo(level, i), true);
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }
    }

    /// <summary>
    /// Redraws the level sprite, name and stars for the given values and returns an ObjectList
    /// index used as the flash position.
    /// </summary>
    public int InitInfo(int level, int score)
    {
        #region Update Stars and Level's Info
        foreach (UISprite s in Stars)
        {
            s.enabled = false;
        }
        MaxLevel.SetActive(false);

        Level.spriteName = level + "";
        LevelName.text = LanguageManager.GetLanguage(734 + level + "");
        #endregion
        if (level <= Config.ConfigObj.LevelConfig.Count)
        {
            int count = Config.ConfigObj.LevelConfig.GetCountByID(level);
            // Centres the row in the seven slots by integer division: 5 stars gives start 7/2 -
            // 5/2 = 1 (slots 1-5), 3 stars gives start 2 (slots 2-4).
            int start = Stars.Count / 2 - count / 2;
            for (int i = 0; i < count; i++)
            {
                Stars[i + start].enabled = true;
                // The first score stars of the row use the filled sprite and the rest use the
                // empty one.
                Stars[i + start].spriteName = i < score ? "xing" : "xing1";
            }
            return start + score;
        }
        else
        {
            // Past the configured levels, shows the max-level marker with only the middle star and
            // the score as a number.
            MaxLevel.SetActive(true);
            Stars[3].enabled = true;
            Stars[3].spriteName = "xing";
            MaxStarsCount.text = score + "";
            return 3;
        }
    }

    /// <summary>
    /// Needs at least 15 entries in ObjectList; clones template 14 for a gain or 13 for a loss at
    /// the star's world position and destroys the clone after 0.5 s.
    /// </summary>
    public void showPartical(int index, bool isup)
    {
        if (r != null && r.ObjectList.Count > 14)
        {
            GameObject flash = Instantiate(isup ? r.ObjectList[14] : r.ObjectList[13]
                , r.ObjectList[index].transform.position, Quaternion.identity) as GameObject;
            flash.SetActive(true);
            Destroy(flash, 0.5f);
        }
    }


    public void Close(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
}



/// <summary>
/// 设置界面
/// </summary>
public class SettingPopPanel : BaseUIPopPanel
{
    /// <summary>
    /// Each UIToggle mirrors a LocalDataManager setting; the handlers below write the setting first
    /// and then the toggle.
    /// </summary>
    private UIToggle MusicTog;
    private UIToggle SoundTog;
    private UIToggle HighTog;
    private UIToggle MiddleTog;
    private UIToggle LowTog;

    private UIPopupList MicPopup;

    public SettingPopPanel()
        : base()
    {

    }

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.SettingPanel;
        SettingButton.SelfPanel = this;
        AddScript();
    }
    public void AddScript()
    {
        this.Add<SettingButton>(Get("SoundToggle")).Button = SettingButton.ButtonType.SoundToggle;
        this.Add<SettingButton>(Get("MusicToggle")).Button = SettingButton.ButtonType.MusicToggle;
        this.Add<SettingButton>(Get("CloseBtn")).Button = SettingButton.ButtonType.Close;
        this.Add<SettingButton>(Get("Collider")).Button = SettingButton.ButtonType.Close;

        Transform ballqualitytf = Get("BallQuality");
        this.Add<SettingButton>(Get(ballqualitytf, "High")).Button = SettingButton.ButtonType.High;
        this.Add<SettingButton>(Get(ballqualitytf, "Middle")).Button = SettingButton.ButtonType.Middle;
        this.Add<SettingButton>(Get(ballqualitytf, "Low")).Button = SettingButton.ButtonType.Low;

        SoundTog = this.Get<UIToggle>(Get("SoundToggle"));
        MusicTog = this.Get<UIToggle>(Get("MusicToggle"));
        HighTog = this.Get<UIToggle>(Get(ballqualitytf, "High"));
        MiddleTog = this.Get<UIToggle>(Get(ballqualitytf, "Middle"));
        LowTog = this.Get<UIToggle>(Get(ballqualitytf, "Low"));
        MicPopup = this.Get<UIPopupList>(Get("Mic"));

        MicPopup.Clear();

        // The mic items carry data 0, 1 and 2; OnMicSet sends that data on.
        MicPopup.AddItem(LanguageManager.GetLanguage("728"), 0);
        MicPopup.AddItem(LanguageManager.GetLanguage("729"), 1);
        MicPopup.AddItem(LanguageManager.GetLanguage("730"), 2);
        // The stored "TalkON" value, default 2, is used as an index into items, so it must lie
        // between 0 and 2.
        MicPopup.value = MicPopup.items[PlayerPrefs.GetInt("TalkON", 2)];
        MicPopup.onChange.Add(new EventDelegate(OnMicSet));
    }



    /// <summary>
    /// Syncs the toggles in Start; the ball-quality codes are 0 low, 1 middle and 2 high, and any
    /// other value leaves all three toggles as they are.
    /// </summary>
    public override void Start()
    {
        base.Start();

        MusicTog.value = LocalDataManager.IsMusicON;
        SoundTog.value = LocalDataManager.IsSoundON;

        switch (LocalDataManager.BallQuality)
        {
            case 0:
                LowTog.value = true;
                break;
            case 1:
                MiddleTog.value = true;
                break;
            case 2:
                HighTog.value = true;
                break;
        }
    }



    /// <summary>
    /// Flips the stored flag and then matches the toggle to it, so the toggle follows the stored
    /// value instead of its own click state.
    /// </summary>
    public void MusicToggle()
    {
        bool value = !LocalDataManager.IsMusicON;
        LocalDataManager.IsMusicON = value;
        MusicTog.value = value;
    }

    public void SoundToggle()
    {
        bool value = !LocalDataManager.IsSoundON;
        LocalDataManager.IsSoundON = value;
        SoundTog.value = value;
    }

    public void High()
    {
        HighTog.value = true;
        LocalDataManager.BallQuality = 2;
    }

    public void Middle()
    {
        MiddleTog.value = true;
        LocalDataManager.BallQuality = 1;
    }

    public void Low()
    {
        LowTog.value = true;
        LocalDataManager.BallQuality = 0;
    }

    public void OnMicSet()
    {
        LocalDataManager.SetTalk((int)MicPopup.data);
    }
}

/// <summary>
/// Share-reward tip that shows a QR image with a chosen background, the share URL and reward
/// totals, with save, copy and left/right picture browsing.
/// </summary>
public class ShareCoinPopTip : BaseUIPopPanel
{
    private UIReference r;

    private UITexture QRCodeTexture;
    private UILabel UrlLabel;
    private UILabel todayAward;
    private UILabel totalAward;

    
    /// <summary>
    /// Number of selectable QR backgrounds; the picture number cycles from 1 to this value.
    /// </summary>
    private int MaxQRPicNum = 0;
    private string Path_save;

    public ShareCoinPopTip()
        : base()
    {

    }

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.LevelUpPanel;
        r = GetComponent<UIReference>();
        if (r != null)
        {
            // ObjectList layout: 0 and 1 close, 2 URL label, 3 copy, 4 QR texture, 5 save, 6
            // previous, 7 next, 8 today's award, 9 total award.
            r.ObjectList[0].GetComponent<UIEventListener>().onClick = Close;
            r.ObjectList[1].GetComponent<UIEventListener>().onClick = Close;
            r.ObjectList[5].GetComponent<UIEventListener>().onClick = SaveHandler;
            r.ObjectList[3].GetComponent<UIEventListener>().onClick = CopyHandler;
            r.ObjectList[6].GetComponent<UIEventListener>().onClick = LeftBtnHandler;
            r.ObjectList[7].GetComponent<UIEventListener>().onClick = RightBtnHandler;

            todayAward = r.ObjectList[8].GetComponent<UILabel>();
            totalAward = r.ObjectList[9].GetComponent<UILabel>();

            QRCodeTexture = r.ObjectList[4].GetComponent<UITexture>();
            UrlLabel = r.ObjectList[2].GetComponent<UILabel>();
        }

        // int.Parse throws if the "QR_PIC_NUM" config value is not an integer.
        MaxQRPicNum = int.Parse(Config.ConfigManager.Instance.GetGameConfig("QR_PIC_NUM").Config);

    }

    private void Init()
    {
        if (UrlLabel != null)
        {
            UrlLabel.text = ShareTool.Instance.QRShareUrl;
        }
        
        GetQRPic();
        // The reward labels are left as they were when the shop list has not been loaded.
        if (ShopUIPanel.instance.curShopList != null)
        {
            todayAward.text = ShopUIPanel.instance.curShopList.DEMoney.ToString();
            totalAward.text = ShopUIPanel.instance.curShopList.HEMoney.ToString();
        }
    }

    private void GetQRPic()
    {       
        // The callback ignores its texture argument and edits ShareTool.Instance.CurrTexture2D,
        // writing a 64x64 block at (118, 118) and uploading it with Apply.
        ShareTool.Instance.GetQRPic(delegate(Texture2D texture)
        {
            Texture2D bottomTexture2D = AbResMgr.GetResouse<Texture2D>(UICenter.instance.abRes, "QR_" + LocalDataManager.QRSharePicNum);
            if (bottomTexture2D == null)
            {
                // Falls back to background 1 when no asset exists for the current number.
                bottomTexture2D = AbResMgr.GetResouse<Texture2D>(UICenter.instance.abRes, "QR_" + 1);
            }
            // Texture2D.SetPixels with a block needs exactly 64 x 64 colours, so each "QR_" asset
            // must be 64x64.
            ShareTool.Instance.CurrTexture2D.SetPixels(118, 118, 64, 64, bottomTexture2D.GetPixels());
            ShareTool.Instance.CurrTexture2D.Apply();
            QRCodeTexture.mainTexture = ShareTool.Instance.CurrTexture2D;
        }, true);
    }

    public override void Open()
    {
        base.Open();
        Init();
    }

    public void Close(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    string destination;
    /// <summary>
    /// Writes the current QR texture as a PNG into the camera folder and then calls the Android
    /// activity's UpdataPic with the path relative to DCIM.
    /// </summary>
    private void SaveHandler(GameObject go)
    {
        if (!VersionTool.Instance.CheckVersion("2.7.1"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"));
            return;
        }

        destination = "/mnt/sdcard/DCIM/Camera";
        // The file name includes the player ID and picture number, so saving the same picture
        // again overwrites the earlier file.
        string name = "/QRShare_" + LocalDataManager.ID.ToString() + "_" + LocalDataManager.QRSharePicNum.ToString() + ".png";
        if (!Directory.Exists(destination))
        {
            Directory.CreateDirectory(destination);
        }
        destination = destination + "/" + name;
        Path_save = destination;
        if (ShareTool.Instance.CurrTexture2D != null)
        {
            File.WriteAllBytes(Path_save, ShareTool.Instance.CurrTexture2D.EncodeToPNG());
        }

        // Uses Unity's Android bridge to reach the current activity, so this path depends on
        // running in the Android player.
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jot = jo.GetStatic<AndroidJavaObject>("currentActivity");
        jot.Call("UpdataPic", "Camera/" + name);
        PopMessageUIItem.Show(LanguageManager.GetLanguage("782"), PopMessageUIItem.PopType.Success, false);
    }

    private void CopyHandler(GameObject go)
    {
        if (!VersionTool.Instance.CheckVersion("2.7.1"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"));
            return;
        }

        // Copies the text shown in the label, which Init set from ShareTool.Instance.QRShareUrl.
        string url = UrlLabel.text;
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jot = jo.GetStatic<AndroidJavaObject>("currentActivity");
        jot.Call("PasteBoard", url);
        PopMessageUIItem.Show(LanguageManager.GetLanguage("785"), PopMessageUIItem.PopType.Success, false);
    }

    /// <summary>
    /// Steps back with wrap-around: with 5 pictures, 1 goes to 5 and 3 goes to 2.
    /// </summary>
    private void LeftBtnHandler(GameObject go)
    {
        if (LocalDataManager.QRSharePicNum < 2)
        {
            LocalDataManager.QRSharePicNum = MaxQRPicNum;
        }
        else
        {
            LocalDataManager.QRSharePicNum--;
        }
        GetQRPic();
    }

    private void RightBtnHandler(GameObject go)
    {
        // Steps forward with wrap-around: with 5 pictures, 5 > 4 goes back to 1, and 2 goes to 3.
        if (LocalDataManager.QRSharePicNum > MaxQRPicNum -1)
        {
            LocalDataManager.QRSharePicNum = 1;
        }
        else
        {
            LocalDataManager.QRSharePicNum++;
        }
        GetQRPic();
    }
}

public class ShareUIPopPanel : BaseUIPopPanel
{
    public ShareUIPopPanel()
        : base()
    {

    }

    /// <summary>
    /// Passed to every share call; a caller sets it before opening to pick the kind of share.
    /// </summary>
    public static int EndType = 0;
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.ShareUIPanel;
        ShareUIButton.SelfPanel = this;
        AddScript();
    }
    public void AddScript()
    {
        this.Add<ShareUIButton>(Get("Root/Back/WeiXin")).Button = ShareUIButton.ButtonType.WeiXinHaoYou;
        this.Add<ShareUIButton>(Get("Root/Back/WeiXinQuan")).Button = ShareUIButton.ButtonType.WeiXinPengYouQuan;
        this.Add<ShareUIButton>(Get("Root/Back/QZone")).Button = ShareUIButton.ButtonType.Qzone;
        this.Add<ShareUIButton>(Get("Root/Back/SinaWeibo")).Button = ShareUIButton.ButtonType.SinaWeibo;
        this.Add<ShareUIButton>(Get("Root/Back/FaceBook")).Button = ShareUIButton.ButtonType.Facebook;
        this.Add<ShareUIButton>(Get("Root/Back/Twitter")).Button = ShareUIButton.ButtonType.Twitter;
        this.Add<ShareUIButton>(Get("Root/Return")).Button = ShareUIButton.ButtonType.Return;
        this.Add<ShareUIButton>(Get("Mask")).Button = ShareUIButton.ButtonType.Return;
    }

    /// <summary>
    /// Starts the share for the tapped platform and closes the menu right away without waiting for
    /// the result.
    /// </summary>
    public void ShareFunc(ShareUIButton.ButtonType buttonType)
    {
        ShareTool.Instance.ShowShareView(buttonType, EndType);
        BackFunc();
    }

    
    public void BackFunc() 
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
}

/// <summary>
/// Overlay that fades its "bk" sprite in and destroys its own GameObject once the shared static
/// countdown runs out.
/// </summary>
public class WaitNetPanel : MonoBehaviour
{
    /// <summary>
    /// Static, so one countdown is shared by every overlay, and other code can change it while one
    /// is showing.
    /// </summary>
    public static float maxTime = 7.0f;
    private UISprite back;
    void Awake()
    {
        back = transform.Find("bk").GetComponent<UISprite>();
    }

    void OnEnable()
    {
        back.alpha = 0;
    }

    /// <summary>
    /// Puts the countdown back to 7 s when the overlay is disabled or destroyed, so the next
    /// overlay gets the full time.
    /// </summary>
    void OnDisable()
    {
        maxTime = 7.0f;
    }
    void OnDestroy()
    {
        OnDisable();
    }
    void Update()
    {
        // The check comes before the decrement, so destruction happens on the frame after the
        // countdown goes negative; Destroy is deferred, so the rest of Update still runs.
        if (maxTime < 0)
        {
            Destroy(this.gameObject);
        }
        // Alpha rises by the frame time each frame, so the fade from 0 to full takes about one
        // second.
        back.alpha = Mathf.Clamp01(back.alpha + Time.deltaTime);
        maxTime -= Time.deltaTime;
    }
}
