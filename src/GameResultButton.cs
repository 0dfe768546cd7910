/*
 * Routes result-screen clicks to GameResultUIPanel, which restarts, shares or retries depending on
 * the Button value.
 */
using UnityEngine;

public class GameResultButton : BaseGameButton {

    public enum ButtonType {
        /// <summary>
        /// Numbering starts at 1, so no member is 0; the field initializer gives RestartGame.
        /// </summary>
        RestartGame = 1,
        ShareGame = 2,
        Retry = 3,
    }

    public static GameResultUIPanel SelfPanel;

    public ButtonType Button = ButtonType.RestartGame;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.RestartGame:
                SelfPanel.RestartGame();
                break;

            case ButtonType.ShareGame:
                SelfPanel.ShareGame();
                break;

            case ButtonType.Retry:
                SelfPanel.Retry();
                break;
        }
    }
}
