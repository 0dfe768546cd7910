/*
 * Player ball drawn with the Player type. On each enable it shows its name, friend badge,
 * location, mic state and effect, and creates a direction arrow the first time. Update runs the
 * base network movement and then turns the arrow.
 */
using UnityEngine;

public class ControlPlayer : ControlBase  {

    private Transform BallArrow;
    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.Player;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        ShowName();
        ShowHand();
        ShowLocal();
        ShowMic(MicPhoneCenter.instance.TalkingPlayerID == PlayerID);
        ShowEffect();
        if (BallArrow == null)
        {
            BallArrow = AbResMgr.GetGameObj(UICenter.instance.abRes, "BallArrow").transform;
            BallArrow.parent = SelfTF;

            BallArrow.localPosition = Vector3.zero;
            BallArrow.localRotation =Quaternion.identity;
            BallArrow.localScale = Vector3.one;
        }
    }
    protected override void Start()
    {
        base.Start();
    }
    protected void Update()
   { 
            NetMoveing();
            ArrowUpdate();
   }

    /// <summary>
    /// The arrow only updates while the squared velocity exceeds 0.001; it is activated if needed
    /// and turned from the right axis toward the velocity at rate 12 per second.
    /// </summary>
    protected void ArrowUpdate()
    {
        if (BallArrow != null && NetVelocity.sqrMagnitude > 0.001f)
        {
            if (!BallArrow.gameObject.activeInHierarchy)
            {
                BallArrow.gameObject.SetActive(true);
            }
            BallArrow.localRotation = Quaternion.Lerp(BallArrow.localRotation, Quaternion.FromToRotation(Vector3.right, NetVelocity), 12f * Time.deltaTime); ;
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (BallArrow != null)
        {
            Destroy(BallArrow.gameObject);
        }
    }
    public override void SetPlayer(ulong playerid, string pname)
    {
        base.SetPlayer(playerid, pname);
         // PlayerDic holds playerid here because base.SetPlayer adds it when missing; the icon ID
         // goes to DrawCircle as IconID.
         SelfDC.SetIconID(PlayerManager.instance.PlayerDic[playerid].IconID , 0);
    }
}
