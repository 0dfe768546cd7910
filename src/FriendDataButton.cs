using UnityEngine;

/// <summary>
/// Relays friend-data clicks to a GameResultRankPanel. Message calls RestartGame and Add calls
/// ShareGame, while Delete, Return and Watch only play the base click sound.
/// </summary>
public class FriendDataButton : BaseGameButton {

    public enum ButtonType {
        Non,
        Message,
        Add,
        Delete,
        Return,
        Watch
    }

    private int _index;

    public static GameResultRankPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Message:
                SelfPanel.RestartGame();
                break;

            case ButtonType.Add:
                SelfPanel.ShareGame();
                break;

            case ButtonType.Delete:
                break;

            case ButtonType.Return:
                break;

            case ButtonType.Watch:
                break;
        }
    }

    public void SetIndex(int index) {
        _index = index;
    }

    /// <summary>
    /// Takes the index from the text after the first underscore, so "Item_4" gives 4. A name with
    /// no underscore leaves _index as it was, and a non-numeric second part makes int.Parse throw.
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
