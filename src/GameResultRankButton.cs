/*
 * Routes clicks on the ranked result screen to GameResultRankPanel. Attention and Praise act on
 * one row, identified by the index stored with SetIndex; No matches no case.
 */
using UnityEngine;

public class GameResultRankButton : BaseGameButton {

    public enum ButtonType {
        No,
        RestartGame,
        ShareGame,      
        Attention,
        Praise
    }

    private int _index;

    public static GameResultRankPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.RestartGame:
                SelfPanel.RestartGame();
                break;

            case ButtonType.ShareGame:
                SelfPanel.ShareGame();
                break;

            case ButtonType.Attention:
                SelfPanel.Attention(_index);
                break;

            case ButtonType.Praise:
                SelfPanel.Praise(_index);
                break;
        }
    }

    public void SetIndex(int index) {
        _index = index;
    }


    /// <summary>
    /// Reads the row from a name such as "Row_3", giving 3. A null or empty name, or one without an
    /// underscore, keeps the old index, and a non-numeric second part makes int.Parse throw.
    /// </summary>
    public void SetIndex(string name) {
        if (string.IsNullOrEmpty(name))
            return;
        string[] temp = name.Split('_');
        if (temp == null || temp.Length < 2)
            return;
        _index = int.Parse(temp[1]);
    }
}
