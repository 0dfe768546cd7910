/*
 * Dispatches main-menu clicks to GameNameUIPanel, calling the panel method named like the chosen
 * Button value. Free and Team have no case, so those buttons only play the click sound.
 */
using UnityEngine;

public class GameNameButton : BaseGameButton {

    public enum ButtonType {
        /// <summary>
        /// Numbers start at 1 and are stored by Unity as integers, so renumbering changes what
        /// configured buttons do.
        /// </summary>
        StartGame = 1,
        ChangeName = 2,
        PersonalCenter = 3,
        Relation = 4,
        Rank = 5,
        Free = 6,
        Team = 7,   //组队
        Invide = 8, //邀请
        Shop = 9,   //商店
    }

    public static GameNameUIPanel SelfPanel;

    /// <summary>
    /// Defaults to StartGame, so a newly added component starts the game until it is set otherwise.
    /// </summary>
    public ButtonType Button = ButtonType.StartGame;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.StartGame:
                SelfPanel.StartGame();
                break;

            case ButtonType.ChangeName:
                SelfPanel.ChangeName();
                break;

            case ButtonType.PersonalCenter:
                SelfPanel.PersonalCenter();
                break;
            case ButtonType.Relation:
                SelfPanel.Relation();
                break;

            case ButtonType.Rank:
                SelfPanel.Rank();
                break;

            case ButtonType.Invide:
                SelfPanel.Invide();
                break;

            case ButtonType.Shop:
                SelfPanel.Shop();
                break;

                
        }
    }
}
