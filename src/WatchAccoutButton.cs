/*
 * Routes clicks on the account pop-up to WatchAccoutPopPanel, with one panel method per Button
 * value; Non only plays the click sound.
 */
using UnityEngine;

public class WatchAccoutButton : BaseGameButton {

    public enum ButtonType {
        Non,
        PersonInfo,//个人情报
        RaceRecord,//比赛记录
        Join,//加入
        Watch,//观战
        Attention,//关注
        Close,
        CancelAttention,

    }

    public static WatchAccoutPopPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.PersonInfo:
                // PersonInfo always passes true to RequsetPersonInfo, while RaceRecord calls
                // RequsetRaceRecord with no argument.
                SelfPanel.RequsetPersonInfo(true);
                break;

            case ButtonType.RaceRecord:
                SelfPanel.RequsetRaceRecord();
                break;

            case ButtonType.Join:
                SelfPanel.JoinGame();
                break;
            case ButtonType.Watch:
                SelfPanel.Watch();
                break;
            case ButtonType.Attention:
                SelfPanel.Attention();
                break;

            case ButtonType.Close:
                SelfPanel.ClosePanel();
                break;

            // CancelAttention has its own method and does not go through Attention.
            case ButtonType.CancelAttention:
                SelfPanel.CancelAttention();
                break;
        }
    }

}
