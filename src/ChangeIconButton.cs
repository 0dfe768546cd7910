/*
 * Forwards icon-choice clicks to the shared ChangeIconPopPanel: Doom sends the stored icon index
 * and Return closes the panel.
 */
using UnityEngine;

public class ChangeIconButton : BaseGameButton {

    public enum ButtonType {
        Non,
        Return,
        Doom
    }
    /// <summary>
    /// Set through SetIndex when ChangeIconUIItem builds a cell, and passed to Doom unchanged.
    /// </summary>
    public int _index;

    public static ChangeIconPopPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Doom:
                SelfPanel.Doom(_index);
                break;

            case ButtonType.Return:
                SelfPanel.ClosePanel();
                break;
        }
    }

    public void SetIndex(int index) {
        _index = index;
    }
	
}
