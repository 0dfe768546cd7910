/*
 * Player-type ball that follows network movement each frame and takes its material from the
 * player's FoodIconID skin instead of IconID.
 */
using UnityEngine;

public class ControlStaticMove : ControlBase {
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Player;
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
    public override void SetPlayer(ulong playerid, string pname)
    {
        base.SetPlayer(playerid, pname);
        // IconID 0 makes DrawCircle fall through to the FoodIconID material.
        SelfDC.SetIconID(0, PlayerManager.instance.PlayerDic[playerid].FoodIconID);
    }
}
