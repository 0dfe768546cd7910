using UnityEngine;

/// <summary>
/// Forwards rank-panel clicks to RankPanel. Each value except Non calls the panel method of the
/// same name, and Non only plays the click sound.
/// </summary>
public class RankButton : BaseGameButton {


    public enum ButtonType {
        Non,
        Eat,
        Fans,
        Praise,
        Day,
        Week,
        Month,
        Return
    }

    /// <summary>
    /// Static field shared by all RankButton instances; it must reference the live RankPanel before
    /// a click arrives.
    /// </summary>
    public static RankPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Eat:
                SelfPanel.Eat();
                break;
            case ButtonType.Fans:
                SelfPanel.Fans();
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
