/*
 * Sends a Return click to the shared DeblockingIconPanel; a button left at Non only plays the
 * click sound.
 */
using UnityEngine;

public class DeblockingIconButton : BaseGameButton {

    public enum ButtonType {
        Non,
        Return
    }

    public static DeblockingIconPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Return:
                SelfPanel.Return();
                break;
        }
    }
}
