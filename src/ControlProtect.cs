/*
 * Protect ball drawn with the Protect type, which animates resizing and uses the toothed 42-step
 * mesh; it follows network movement each frame.
 */
using UnityEngine;

public class ControlProtect : ControlBase {

    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Protect;
    }
    protected override void Start()
    {
        base.Start();
    }
    protected void Update()
    {
            NetMoveing();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
