/*
 * Handles spectator controls. JoinGame and ExitWatch go straight to PlayerManager, and NotMic
 * calls ViewerInGameUIPanel.NotTalk.
 */
using UnityEngine;

public class ViewerInGameButton : BaseGameButton {

    public static ViewerInGameUIPanel SelfPanel;
    public enum ButtonType {
        None,
        JoinGame,
        ExitWatch,
        NotMic,
      

    }

    /// <summary>
    /// Left at None, a click only plays the base sound.
    /// </summary>
    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.JoinGame:
                PlayerManager.instance.JoinFriendGame();
                break;
            case ButtonType.ExitWatch:
                PlayerManager.instance.ExitRoom();
                break;

            case ButtonType.NotMic:
                SelfPanel.NotTalk();
                break;
        }
    }

}
