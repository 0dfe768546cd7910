/*
 * Makes a ranking row clickable: Select passes the user id stored through SetId to
 * RankPanel.Select.
 */
using UnityEngine;

public class RankUserButton : BaseGameButton {

    public enum ButtonType {
        Non,
        Select
    }

    private int _index;
    /// <summary>
    /// Sent as it is; it stays 0 if SetId was never called.
    /// </summary>
    public ulong _id;

    public static RankPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Select:
                SelfPanel.Select(_id);
                break;


        }
    }

    public void SetIndex(int index) {
        _index = index;
    }

    public void SetId(ulong id) {
        _id = id;
    }

}
