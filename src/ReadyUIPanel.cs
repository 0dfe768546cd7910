/*
 * Counts down 15 seconds on the ready screen, then returns to the GameName panel and drops the
 * network connection.
 */
using UnityEngine;
public class ReadyUIPanel : BaseUIPanel {
    float OverTime = 15;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.ReadyGame;
    }

    public override void Open()
    {
        base.Open();
        OverTime = 15;
    }
    public override void Update()
    {
        OverTime -= Time.deltaTime;
        if (OverTime < 0) {
            UICenter.instance.ChangePanel(UIPanelType.GameName);
            // Resetting the timer keeps the timeout from firing again on every later frame.
            OverTime = 15;
            NetManager.instance.Disconnect(true);
        }
    }
}
