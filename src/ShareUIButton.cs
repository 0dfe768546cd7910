/*
 * Sends share clicks to ShareUIPopPanel. Return calls BackFunc, and every other value, Non
 * included, calls ShareFunc with the enum so the panel can pick the target.
 */
using UnityEngine;

public class ShareUIButton : BaseGameButton {

    public enum ButtonType {
        Non,
        WeiXinHaoYou,
        WeiXinPengYouQuan,
        Facebook,
        Twitter,
        Qzone,
        SinaWeibo,
        /// <summary>
        /// Pinned to 10 to keep it apart from the share targets numbered 1 to 6.
        /// </summary>
        Return = 10

    }

    public static ShareUIPopPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Return:
                SelfPanel.BackFunc();
                break;

            default:
                SelfPanel.ShareFunc(Button);              
                break;
        }
    }
}
