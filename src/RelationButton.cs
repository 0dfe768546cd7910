/*
 * Routes relation-list clicks to RelationPanel. Each value except Non calls the panel method of
 * the same name. Doom also passes the index held in Index.
 */
using UnityEngine;

public class RelationButton : BaseGameButton {

    public enum ButtonType {
        Non,
        Attention,//关注
        Fans,//粉丝
        Enemy,//死敌
        Praise,//赞过
        Last,//上一页
        Next,//下一页
        AddAttention,//添加关注

        /// <summary>
        /// Return is pinned to 9, which leaves 8 free, and Doom follows as 10. Unity stores the
        /// field as an integer, so these numbers decide which action a configured button runs.
        /// </summary>
        Return = 9,
        Doom,
    }

    private int _index;

    /// <summary>
    /// Holds the index that Doom sends to the panel; it is set from outside through this property.
    /// </summary>
    public int Index {
        get { return _index; }
        set { _index = value; }
    }

    public static RelationPanel SelfPanel;

    public ButtonType Button;

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Attention:
                SelfPanel.Attention();
                break;

            case ButtonType.Fans:
                SelfPanel.Fans();
                break;

            case ButtonType.Enemy:
                SelfPanel.Enemy();
                break;

            case ButtonType.Praise:
                SelfPanel.Praise();
                break;
            case ButtonType.Last:
                SelfPanel.Last();
                break;

            case ButtonType.Next:
                SelfPanel.Next();
                break;

            case ButtonType.AddAttention:
                SelfPanel.AddAttention();
                break;

            case ButtonType.Return:
                SelfPanel.Return();
                break;

            case ButtonType.Doom:
                SelfPanel.Doom(_index);
                break;
        }
    }

}
