/*
 * Routes a click on an account-info button to the shared AccountInfoPage, choosing the page method
 * from the Button value set on the component.
 */
using UnityEngine;

public class AccountInfoButton : BaseGameButton {
    public enum ButtonType {
        Non,
        Sex_Man,
        Sex_Woman,
        Draw_Area,
        /// <summary>
        /// Unity stores enum fields as integers, so a button set to Finish holds 6, and changing
        /// this number would change which action such a button runs.
        /// </summary>
        Finish = 6,
    }

    private int _index;
    public static AccountInfoPage SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Sex_Man:
                SelfPanel.SelectMan();
                break;

            case ButtonType.Sex_Woman:
                SelfPanel.SelectWoman();
                break;
            case ButtonType.Draw_Area:
                SelfPanel.DrawArea();
                break;
            case ButtonType.Finish:
                SelfPanel.Finish();
                break;
        }
    }

}
