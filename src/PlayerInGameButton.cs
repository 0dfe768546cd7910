/*
 * Handles in-game controls. Devide, Spit and Move go to the local player through PlayerManager,
 * while Hide, Mic and NotMic call PlayerInGameUIPanel.
 */
using UnityEngine;

public class PlayerInGameButton : BaseGameButton {

    public static PlayerInGameUIPanel SelfPanel;
    public enum ButtonType {
        None,
        Devide,//分身
        Spit,//吐球
        Move,//中心点 抛射
        Hide,//隐藏
        Mic,    //麦克风
        NotMic, //不打开麦克风

    }

    public ButtonType Button;

    /// <summary>
    /// base.OnClick is not called, so these buttons play no click sound. The three player actions
    /// pass the enum value itself to SelfPlayerEvent, so that method depends on these members.
    /// </summary>
    public override void OnClick() {
        switch (Button) {
            case ButtonType.Devide:
            case ButtonType.Spit:
            case ButtonType.Move:
                PlayerManager.instance.SelfPlayerEvent(Button);
                break;
            case ButtonType.Hide:
                SelfPanel.Hide();
                break;
            case ButtonType.Mic:
                SelfPanel.Mic();
                break;
            case ButtonType.NotMic:
                SelfPanel.NotTalk();
                break;
        }
    }

}
