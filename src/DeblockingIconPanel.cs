using UnityEngine;

/// <summary>
/// Icon unlock screen; its "Return" button goes back to the name screen.
/// </summary>
public class DeblockingIconPanel : BaseUIPanel
{
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.DeblockingIcon;
        DeblockingIconButton.SelfPanel = this;
        this.Add<DeblockingIconButton>(this.Get("Return").gameObject).Button = DeblockingIconButton.ButtonType.Return;
    }

    public void Return()
    {
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }
}
