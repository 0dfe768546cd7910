/*
 * End-of-round results screen showing the best weight, best eat count, survival time and the name
 * of the player who ate the local player. Awake registers the panel with GameResultButton, binds
 * the labels and adds the restart and share buttons; Open fills the labels from PlayerManager.
 */
using UnityEngine;
using usercmd;

public class GameResultUIPanel : BaseUIPanel
{
    #region button lable
    public UILabel TopEndLabel;

    public UILabel TopWightLable;

    public UILabel TopEatLabel;

    public UILabel TopTimeLabel;
    #endregion
    #region public fun (button event)
    public GameResultUIPanel()
    {

    }

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.GameResult;
        addScript();
        // GameResultButton handlers reach this panel through this static field.
        GameResultButton.SelfPanel = this;
    }

    void addScript()
    {
       
        TopEndLabel = this.Get<UILabel>(Get("Root/TopEnd"));
        TopWightLable = this.Get<UILabel>(Get("Root/Wight/Num"));
        TopEatLabel = this.Get<UILabel>(Get("Root/Eat/Num"));
        TopTimeLabel = this.Get<UILabel>(Get("Root/Time/Num"));
        this.Add<GameResultButton>(Get("Root/Group/RestartName")).Button = GameResultButton.ButtonType.RestartGame;
        this.Add<GameResultButton>(Get("Root/Group/Share")).Button = GameResultButton.ButtonType.ShareGame;
    }

    public override void Open()
    {
        base.Open();
        RefreshPanel();
    }
    void RefreshPanel()
    {
        TopWightLable.text = QQMath.GetWight(PlayerManager.instance.MaxWight);
        // Builds the text from the NGUI color tags, with [-] closing each one. The eater's name is
        // passed into language entry 112 in its own color.
        TopEndLabel.text = "[859c72]" + LanguageManager.GetLanguage("112",new object[] { "[-][ff8d87]"+ PlayerManager.instance.EatedName + "[-][859c72]"})+"[-]";
        TopEatLabel.text = PlayerManager.instance.MaxEat.ToString();
		// Uses the stored alive time when it is positive. Otherwise it uses the seconds since
		// StartTime, truncated to a uint.
		TopTimeLabel.text = QQMath.GetTime((PlayerManager.instance.AliveTime>0?PlayerManager.instance.AliveTime:(uint)(Time.time - PlayerManager.instance.StartTime)));
    }

    public void RestartGame()
    {
        // Free rooms re-enter the game locally; team rooms send a relife message with the saved
        // player name. Other room types do nothing.
        switch (PlayerManager.instance.curRoomType)
        {
            case RoomType.Free:
                    PlayerManager.instance.EntryInGameName(false);
                    break;
            case RoomType.Team:
                    NetworkUpdater.instance.MsgRelife(LocalDataManager.PlayerName);
                    break;
        }
    }
    public void ShareGame()
    {
        ShareTool.Instance.shareContent = ShareTextTool.GetShareTextTimeOut(false);
        // EndType is set before the popup opens so the share panel can read it as it opens.
        ShareUIPopPanel.EndType = 0;
        UICenter.instance.OpenPopPanel(UIPopPanelType.ShareUIPanel);
    }
    
    public void Retry()
    {
    }
    #endregion
}
