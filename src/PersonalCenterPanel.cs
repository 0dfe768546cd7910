/*
 * Hosts three tabs (personal info, race record and account), each a child page added in AddScript.
 * DoomTxt is the one switch between them: it records curButtonType, underlines the active tab
 * label, opens its page and closes the other two. Open always starts on personal info. The
 * RaceRecord and PersonInfo handlers only start a server request with a PlayerHandle callback and
 * do not call DoomTxt themselves, whereas AccoutInfo switches at once.
 */
using UnityEngine;
/// <summary>
/// 个人中心界面
/// </summary>
public class PersonalCenterPanel : BaseUIPanel
{
    public static PersonalCenterPanel instance;
    public override void Awake()
    {
        base.Awake();
        instance = this;
        curPanel = UIPanelType.PersonalCenter;
        PersonalCenterButton.SelfPanel = this;
        AddScript();
    }

    UILabel personalData, account, raceRecord;
    /// <summary>
    /// Each page is added as a component on the Context child of its matching tab object.
    /// </summary>
    PersonInfoPage perInfoPage; AccountInfoPage accountInfoPage; RaceRecordPage raceRecordPage;

    public void AddScript()
    {
        Transform temp = Get("BottomRight");
        this.Add<PersonalCenterButton>(Get(temp, "Return")).Button = PersonalCenterButton.ButtonType.Return;
        this.Add<PersonalCenterButton>(Get(temp, "Set")).Button = PersonalCenterButton.ButtonType.Setting;

        temp = Get("TopLeft");

        this.Add<PersonalCenterButton>(Get(temp, "PersonalData")).Button = PersonalCenterButton.ButtonType.PersonInfo;
        personalData = Get<UILabel>(Get(temp, "PersonalData"));

        this.Add<PersonalCenterButton>(Get(temp, "RaceRecord")).Button = PersonalCenterButton.ButtonType.RaceRecord;
        raceRecord = Get<UILabel>(Get(temp, "RaceRecord"));

        this.Add<PersonalCenterButton>(Get(temp, "Account")).Button = PersonalCenterButton.ButtonType.AccoutInfo;
        account = Get<UILabel>(Get(temp, "Account"));


        temp = Get("PersonalData");
        perInfoPage = this.Add<PersonInfoPage>(Get(temp, "Context"));

        temp = Get("RaceRecord");
        raceRecordPage = this.Add<RaceRecordPage>(Get(temp, "Context"));

        temp = Get("Account");
        accountInfoPage = this.Add<AccountInfoPage>(Get(temp, "Context"));
    }



    /// <summary>
    /// Static, so it keeps the last tab across instances. The handlers compare against it to skip
    /// work for the tab already shown.
    /// </summary>
    public static PersonalCenterButton.ButtonType curButtonType = PersonalCenterButton.ButtonType.PersonInfo;


    public void DoomTxt(PersonalCenterButton.ButtonType type)
    {
        curButtonType = type;
        SetDoom(personalData, LanguageManager.GetLanguage("109"), type.Equals(PersonalCenterButton.ButtonType.PersonInfo));
        SetDoom(raceRecord, LanguageManager.GetLanguage("220"), type.Equals(PersonalCenterButton.ButtonType.RaceRecord));
        SetDoom(account, LanguageManager.GetLanguage("223"), type.Equals(PersonalCenterButton.ButtonType.AccoutInfo));

        SetDoom(perInfoPage, type.Equals(PersonalCenterButton.ButtonType.PersonInfo));
        SetDoom(raceRecordPage, type.Equals(PersonalCenterButton.ButtonType.RaceRecord));
        SetDoom(accountInfoPage, type.Equals(PersonalCenterButton.ButtonType.AccoutInfo));
    }

    /// <summary>
    /// Wraps the label text in NGUI [u] markup for the active tab.
    /// </summary>
    public void SetDoom(UILabel label, string name, bool doom)
    {
        label.text = doom ? "[u]" + name + "[/u]" : name;
    }

    public void SetDoom(BaseUIPanel panel, bool doom)
    {
        if (doom) panel.Open();
        else panel.Close();
    }


    public override void Open()
    {
        base.Open();
        DoomTxt(PersonalCenterButton.ButtonType.PersonInfo);
    }



    public void Return()
    {
        PlayerManager.instance.EntryInGameName(false);
    }

    /// <summary>
    /// Requests the match list only when another tab is active; the reply goes to
    /// PlayerHandle.Instance.RunMatchList.
    /// </summary>
    public void RaceRecord()
    {
        if (curButtonType != PersonalCenterButton.ButtonType.RaceRecord)
        {
            NetworkUpdater.instance.HttpReqMatchlist(PlayerHandle.Instance.RunMatchList);
        }
    }

    public void AccoutInfo()
    {
        if (curButtonType != PersonalCenterButton.ButtonType.AccoutInfo)
        {
            DoomTxt(PersonalCenterButton.ButtonType.AccoutInfo);
        }
    }

    /// <summary>
    /// Requests fresh detail info only when another tab is active, passing
    /// PlayerHandle.Instance.DetailInfoInPersion as the callback.
    /// </summary>
    public void PersonInfo()
    {
        if (curButtonType != PersonalCenterButton.ButtonType.PersonInfo)
        {
            NetworkUpdater.instance.HttpReqDetailInfoSelf(PlayerHandle.Instance.DetailInfoInPersion);
        }
    }

    public void Setting()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.SettingPanel);
        Debuger.Log("Setting");
    }
}
