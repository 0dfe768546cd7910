/*
 * Food ball drawn with the Normal type, fixed at radius 0.3; with no Update it never runs network
 * movement.
 */
using UnityEngine;

public class ControlFood : ControlBase {
    
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Normal;
    }
    protected override void Start()
    {
        base.Start();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
