/*
 * Fills the personal-info tab from UINetData.Instance.SelfPlayerDetailInfo: icon, region, sign,
 * account name, match statistics and a level badge with a row of stars. Open calls RefreshPanel,
 * which also wires the sign input to SetSign. SetSign checks the text and sends it, and OnSetSign
 * copies an accepted sign into the cached info. The page keeps public statics for itself and the
 * current icon, and Change opens the ChangeIcon popup.
 */
using System;

using UnityEngine;

public class PersonInfoPage : BaseUIPanel
{
    public static PersonInfoPage instance = null;
    public override void Awake()
    {
        base.Awake();
        instance = this;
        PersonInfoButton.SelfPanel = this;
        // curIcon starts from the stored Icon preference, defaulting to 0, until RefreshPanel
        // replaces it with the server's icon.
        curIcon = PlayerPrefs.GetInt("Icon", 0);
        AddScript();
    }

    #region 添加组件
    UISprite Icon, ChinaFlag, Level;
    UILabel City;
    UIInput TalkInput;
    UILabel UserName, DouNums, TotalTime, WinTime, TotalEatNum, MaxWight, MaxEatNum, LevelName;
    CountryAndCityItem countryItem;    
    public void AddScript()
    {
        this.Add<PersonInfoButton>(Get("Group/ChangeIcon")).Button = PersonInfoButton.ButtonType.Change;

        Icon = Get<UISprite>(Get("Group/Icon"));
        ChinaFlag = Get<UISprite>(Get("Group/ChinaFlag"));
        City = Get<UILabel>(Get("Group/City"));
        countryItem = new CountryAndCityItem();
        countryItem.Set(ChinaFlag, City);

        TalkInput = Get<UIInput>(Get("Group/MessageInput"));

        UserName = Get<UILabel>(Get("UserName/Value"));

        DouNums = Get<UILabel>(Get("DouNum/Value"));

        TotalTime = Get<UILabel>(Get("GameTime/Value"));

        WinTime = Get<UILabel>(Get("WinNum/Value"));

        TotalEatNum = Get<UILabel>(Get("EatNum/Value"));

        MaxWight = Get<UILabel>(Get("MaxWight/Value"));

        MaxEatNum = Get<UILabel>(Get("MaxEatNum/Value"));

        // The UIReference list is used by fixed index: 0 is the level sprite, 1 to 7 are star
        // sprites, 8 is the level name label, and 9 is switched on here. Without a UIReference,
        // the level badge is left untouched.
        r = GetComponent<UIReference>();
        if (r != null)
        {
            Level = r.ObjectList[0].GetComponent<UISprite>();
            LevelName = r.ObjectList[8].GetComponent<UILabel>();
            r.ObjectList[9].SetActive(true);
        }
    }
    #endregion

    #region 刷新信息
    UIReference r;
    public static int curIcon ;
    public override void Open()
    {
        base.Open();
        RefreshPanel();
    }
    public void RefreshPanel()
    {
        usercmd.RetDetailInfo info = UINetData.Instance.SelfPlayerDetailInfo;
        if (info != null)
        {
            curIcon = (int)info.Icon;
            Icon.spriteName = info.Icon.ToString();
            uint province = info.Location >> 16;
            uint city = info.Location & 0xffff;
            countryItem.Rend(province, city);
            EventDelegate et = new EventDelegate(SetSign);
            // Clearing before adding keeps a single SetSign handler, even though RefreshPanel runs
            // on every open.
            TalkInput.onSubmit.Clear();
            TalkInput.onSubmit.Add(et);
            // A missing sign or account falls back to a language text.
            TalkInput.label.text = string.IsNullOrEmpty(info.Sign) ? LanguageManager.GetLanguage("189") : info.Sign;
            UserName.text = string.IsNullOrEmpty(info.Account) ? LanguageManager.GetLanguage("231") : info.Account;
            DouNums.text = info.Money.ToString();
            TotalTime.text = info.PlayNum.ToString();
            WinTime.text = info.FirstNum.ToString();
            TotalEatNum.text = info.EatNum.ToString();
            MaxWight.text = QQMath.GetWight(info.MaxWeight);
            MaxEatNum.text = info.MaxEatNum.ToString();

            if (r != null)
            {
                Level.spriteName = info.Level.ToString();
                // Every star is first reset to "xing" so that no "xing1" from an earlier refresh
                // remains.
                for (int i = 1; i < 8; i++)
                {
                    r.ObjectList[i].GetComponent<UISprite>().spriteName = "xing";
                }
                // For a level within LevelConfig, stars 1 to Scores stay "xing", stars after that
                // up to GetCountByID(Level) become "xing1", and the rest are hidden. For example,
                // with Scores 2 and a count of 5, stars 1 and 2 are "xing", stars 3 to 5 are
                // "xing1", and stars 6 and 7 are hidden. That count must stay within 1 to 7, since
                // index 8 is the label.
                if (info.Level <= Config.ConfigObj.LevelConfig.Count)
                {
                    for (int i = 1; i < 8; i++)
                    {
                        r.ObjectList[i].SetActive(i <= info.Scores);
                    }

                    for (int i = (int)info.Scores + 1; i <= Config.ConfigObj.LevelConfig.GetCountByID((int)info.Level); i++)
                    {
                        r.ObjectList[i].SetActive(true);
                        r.ObjectList[i].GetComponent<UISprite>().spriteName = "xing1";
                    }



                    // The level name sits 18 units right of the last star slot, on the row's
                    // center line. Its text key is 734 plus the level, and it is set only for a
                    // level above 0.
                    Vector3 pos = r.ObjectList[Config.ConfigObj.LevelConfig.GetCountByID((int)info.Level)].transform.localPosition + Vector3.right * 18f;
                    pos.y = 0;
                    LevelName.transform.localPosition = pos;
                    if (info.Level > 0)
                        LevelName.text = LanguageManager.GetLanguage((734 + info.Level).ToString());
                }
                else
                {
                    // Beyond the configured levels, only star 1 shows. The label sits 20 units to
                    // its right and reads x, the score, and the level text.
                    for (int i = 1; i < 8; i++)
                    {
                        r.ObjectList[i].SetActive(false);

                    }
                    r.ObjectList[1].SetActive(true);
                    LevelName.transform.localPosition = r.ObjectList[1].transform.localPosition + Vector3.right * 20f;
                    LevelName.text = "x" + info.Scores + " " + LanguageManager.GetLanguage((734 + info.Level).ToString());
                }
            }
        }
    }
    #endregion

    public void Change()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeIcon);
    }



    /// <summary>
    /// Rejects an empty sign, or text that unsafeconfig.CheckTextSafe refuses, each with a warning;
    /// otherwise it sends the sign with HttpReqSetUserSign.
    /// </summary>
    public void SetSign()
    {
        if (string.IsNullOrEmpty(TalkInput.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"), PopMessageUIItem.PopType.Warning);
            return;
        }
        if (!unsafeconfig.CheckTextSafe(TalkInput.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("181"), PopMessageUIItem.PopType.Warning);
            return;
        }

        NetworkUpdater.instance.HttpReqSetUserSign(OnSetSign, TalkInput.value);
    }

    /// <summary>
    /// On success, the accepted text is stored in the cached detail info so the next RefreshPanel
    /// shows it without a refetch. The error code does nothing.
    /// </summary>
    void OnSetSign(usercmd.RetErrorMsg msg)
    {
        ResultCode result = (ResultCode)(int)msg.RetCode;
        switch (result)
        {
            case ResultCode.ACCOUNT_SIGN_ERROR:
                break;
            case ResultCode.ACCOUNT_SIGN_SUCCESS:
                UINetData.Instance.SelfPlayerDetailInfo.Sign = TalkInput.value;
                PopMessageUIItem.Show(LanguageManager.GetLanguage("245"), PopMessageUIItem.PopType.Success);
                break;
        }
    }

}
