/*
 * Handles the two invite buttons. Close asks BeInvidePanel to close, while Start only shows a
 * success pop-up with text key "725" and calls no panel method.
 */
using UnityEngine;

public class BeInvideButton : BaseGameButton {
    public static BeInvidePanel SelfPanel;

    public enum ButtonType {
        /// <summary>
        /// Close is 0, so it is also the default value of the field.
        /// </summary>
        Close,//关闭
        Start,//开始
    }
    
    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Close:
                SelfPanel.ToClose();
                break;
            case ButtonType.Start:
                PopMessageUIItem.Show(LanguageManager.GetLanguage("725"), PopMessageUIItem.PopType.Success, false);
                break;
        }
    }
}
