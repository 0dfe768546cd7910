/*
 * Handles clicks on the settings pop-up. The music and sound toggles and the High, Middle and Low
 * choices call SettingPopPanel, while Close goes through UICenter.
 */
using UnityEngine;

public class SettingButton : BaseGameButton {

    public enum ButtonType {
        Non,
        MusicToggle,
        SoundToggle,
        High,
        Middle,
        Low,
        Close
    }

    public static SettingPopPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.MusicToggle:
                SelfPanel.MusicToggle();
                break;

            case ButtonType.SoundToggle:
                SelfPanel.SoundToggle();
                break;

            case ButtonType.High:
                SelfPanel.High();
                break;
            case ButtonType.Middle:
                SelfPanel.Middle();
                break;
            case ButtonType.Low:
                SelfPanel.Low();
                break;
            case ButtonType.Close:
                // Close does not touch SelfPanel. Instead it asks UICenter to open the None
                // pop-panel type.
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                break;
        }
    }
}
