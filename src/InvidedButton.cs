/*
 * Maps the three invite-panel buttons to InvidedPanel: Close to ToClose, Invide to ToInvide and
 * Start to ToStart. Close is 0, so it is the default.
 */
using UnityEngine;

public class InvidedButton : BaseGameButton {

    public enum ButtonType {
        Close,
        Start,
        Invide,
    }
    
    public ButtonType Button;

    public static InvidedPanel SelfPanel;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Close:
                SelfPanel.ToClose();
                break;

            case ButtonType.Invide:
                SelfPanel.ToInvide();
                break;
            case ButtonType.Start:
                SelfPanel.ToStart();
                break;
        }
    }
}
