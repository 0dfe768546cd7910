/*
 * Routes personal-center clicks to PersonalCenterPanel. Each value calls the panel method of the
 * same name, keeping the AccoutInfo spelling.
 */
using UnityEngine;

public class PersonalCenterButton : BaseGameButton {
    public enum ButtonType {
        Non,
        PersonInfo,
        AccoutInfo,
        RaceRecord,
        Return,
        Setting
    }

    /// <summary>
    /// Static, so one panel serves every one of these buttons, and it must be assigned before the
    /// first click.
    /// </summary>
    public static PersonalCenterPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.PersonInfo:
                SelfPanel.PersonInfo();
                break;
            case ButtonType.AccoutInfo:
                SelfPanel.AccoutInfo();
                break;
            case ButtonType.RaceRecord:
                SelfPanel.RaceRecord();
                break;
            case ButtonType.Return:
                SelfPanel.Return();
                break;
            case ButtonType.Setting:
                SelfPanel.Setting();
                break;
        }
    }
}
