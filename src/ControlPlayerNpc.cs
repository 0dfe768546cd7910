/*
 * Player-type ball without a direction arrow. After the base enable, its widget setup is queued
 * through Loom.QueueOnMainThread instead of run directly, and Update only runs network movement.
 */
using UnityEngine;

public class ControlPlayerNpc : ControlBase
{
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Player;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        Loom.QueueOnMainThread(() => {
            ShowName();
            ShowHand();
            ShowLocal();
            ShowEffect();
            ShowMic(MicPhoneCenter.instance.TalkingPlayerID == PlayerID);
        });
       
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
        // Uses the player's IconID, read after base.SetPlayer has made sure the entry exists.
        SelfDC.SetIconID(PlayerManager.instance.PlayerDic[playerid].IconID, 0);
    }

   
}
