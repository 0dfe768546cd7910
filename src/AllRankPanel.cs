/*
 * 功能：全区排行界面
 * */

using UnityEngine;

public class AllRankPanel : BaseUIPanel
{
    /// <summary>
    /// Sets curPanel to PersonalCenter and stores this panel in AllRankButton's static SelfPanel
    /// before AddScript attaches the buttons.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.PersonalCenter;
        AllRankButton.SelfPanel = this;
        AddScript();
    }

    public void AddScript()
    {
        // Seven AllRankButton components are attached: Return, three ranking categories under
        // Choice and three periods under Rank, each tagged with its own ButtonType.
        this.Add<AllRankButton>(this.Get("Return").gameObject).Button = AllRankButton.ButtonType.Return;
        this.Add<AllRankButton>(this.Get("Choice/EatedNum").gameObject).Button = AllRankButton.ButtonType.EatNum;
        this.Add<AllRankButton>(this.Get("Choice/Frans").gameObject).Button = AllRankButton.ButtonType.Fans;
        this.Add<AllRankButton>(this.Get("Choice/Praise").gameObject).Button = AllRankButton.ButtonType.Praise;
        this.Add<AllRankButton>(this.Get("Rank/Day").gameObject).Button = AllRankButton.ButtonType.Day;
        this.Add<AllRankButton>(this.Get("Rank/Week").gameObject).Button = AllRankButton.ButtonType.Week;
        this.Add<AllRankButton>(this.Get("Rank/Month").gameObject).Button = AllRankButton.ButtonType.Month;
    }

    public void DoomTxt(PersonalCenterButton.ButtonType type)
    {
    }

    /// <summary>
    /// Wraps the name in NGUI [u] markup so the active label is underlined; inactive labels get the
    /// plain name.
    /// </summary>
    public void SetDoom(UILabel label, string name, bool doom)
    {
        label.text = doom ? "[u]" + name + "[/u]" : name;
    }

    /// <summary>
    /// Opens the panel when doom is true and closes it otherwise.
    /// </summary>
    public void SetDoom(BaseUIPanel panel, bool doom)
    {
        if (doom) panel.Open();
        else panel.Close();
    }


    /// <summary>
    /// Passes PersonInfo to DoomTxt each time the panel opens.
    /// </summary>
    public override void Open()
    {
        base.Open();
        DoomTxt(PersonalCenterButton.ButtonType.PersonInfo);
    }



    /// <summary>
    /// Leaves the rankings by switching UICenter to the GameName panel.
    /// </summary>
    public void Return()
    {
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }

    public void RaceRecord()
    {
        DoomTxt(PersonalCenterButton.ButtonType.RaceRecord);
    }

    public void AccoutInfo()
    {
        DoomTxt(PersonalCenterButton.ButtonType.AccoutInfo);

    }

    public void PersonInfo()
    {
        DoomTxt(PersonalCenterButton.ButtonType.PersonInfo);
    }

    public void EatNum()
    {
    }

    public void Praise()
    {
    }

    public void Frans()
    {
    }

    public void Day()
    {
    }

    public void Week()
    {
    }

    public void Month()
    {
    }
}
