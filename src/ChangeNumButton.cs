/*
 * Drives the rename pop-up: Finish submits through ChangeNamePopPanel.Finish, and Close closes the
 * panel.
 */
using UnityEngine;

public class ChangeNumButton : BaseGameButton {

    public enum ButtonType {
        Non,
        Close,
        Finish
    }

    public static ChangeNamePopPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Close:
                // While ForceOpen is set, Close does nothing, so Finish is the only way out of the
                // panel from here.
                if(!ChangeNamePopPanel.ForceOpen) {
                    SelfPanel.ClosePanel();
                }                
                break;

            case ButtonType.Finish:
                SelfPanel.Finish();
                break;
        }
    }
	
}
