/*
 * Turns a click into a call on the shared AllRankPanel. Each value except Non calls the panel
 * method of the same name, except Fans, which calls Frans. Non only plays the base click sound.
 */
using UnityEngine;

public class AllRankButton : BaseGameButton {

    public enum ButtonType {
        Non,
        EatNum,
        Fans,
        Praise,
        Day,
        Week,
        Month,
        Return
    }

    /// <summary>
    /// One static reference serves every AllRankButton, so it must point at the live panel before
    /// any click reaches a case that uses it.
    /// </summary>
    public static AllRankPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.EatNum:
                SelfPanel.EatNum();
                break;
            case ButtonType.Fans:
                SelfPanel.Frans();
                break;
            case ButtonType.Praise:
                SelfPanel.Praise();
                break;

            case ButtonType.Day:
                SelfPanel.Day();
                break;

            case ButtonType.Week:
                SelfPanel.Week();
                break;

            case ButtonType.Month:
                SelfPanel.Month();
                break;

            case ButtonType.Return:
                SelfPanel.Return();
                break;

        }
    }

}
