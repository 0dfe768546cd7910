/*
 * Sends a Change click to the shared PersonInfoPage; Non only plays the click sound.
 */
using UnityEngine;

public class PersonInfoButton : BaseGameButton {

    public enum ButtonType {
        Non,
        Change,
    }

    public static PersonInfoPage SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Change:
                SelfPanel.Change();
                break;
        }
    }

}
