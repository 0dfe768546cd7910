/*
 * Handles clicks on the inviting panel. Close calls ToClose and Send calls ToInvide, while Check
 * does nothing beyond the click sound.
 */
using UnityEngine;

public class InvidingButton : BaseGameButton {

    public enum ButtonType {
        Close,
        Check,
        Send,
    }
    
    public ButtonType Button;

    public static InvidingPanel SelfPanel;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Close:
                SelfPanel.ToClose();
                break;

            case ButtonType.Check:
                break;

            case ButtonType.Send:
                SelfPanel.ToInvide();
                break;
        }
    }
}
