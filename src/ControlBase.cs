/*
 * Base for every networked ball. OnEnable reads BallInfo, which must be assigned before the object
 * is activated, and uses it to set the ball's ID, owner, position, size, colour and velocity.
 * Subclasses call NetMoveing each frame to dead-reckon NetPosition from NetVelocity and ease the
 * transform toward it. A ball that leaves the play band is handed to PlayerManager for removal.
 * SetNetMovePos, SetNetOffsetPos and SetNetSpeed let other code correct that target. The Show
 * methods build their child widgets from the UI asset bundle on first need, then only toggle them,
 * and OnDisable hides them all and clears BallInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using usercmd;

[RequireComponent(typeof(DrawCircle))]
public class ControlBase : MonoBehaviour {

    public GameObject SelfGO { get; private set; }

    public Transform SelfTF { get; private set; }

    public DrawCircle SelfDC { get; private set; }

    /// <summary>
    /// Set once in Awake, so it keeps the first activation time even if the object is later
    /// disabled and re-enabled.
    /// </summary>
    public float LifeBeginTime { get; private set; }
    public ControlType curControlType;

    public uint ID;
    public ulong PlayerID;
    public MsgBall BallInfo;

    protected virtual void Awake()
    {
        SelfGO = gameObject;
        SelfTF = transform;
        SelfDC = GetComponent<DrawCircle>();
        LifeBeginTime = Time.time;
    }
    protected virtual void OnEnable()
    {
        ID = BallInfo.id;
        // Registers a PlayerBase with an empty name when the owner is not yet known; subclasses
        // override SetPlayer to also pick the icon material.
        SetPlayer(BallInfo.own, string.Empty);
        // The transform snaps to the reported point and the net target is set to the same point,
        // so NetMoveing starts with no gap to close.
        SelfTF.position = GameData.ToVec3(BallInfo.x , BallInfo.y);
        SetNetMovePos(GameData.ToVec3(BallInfo.x, BallInfo.y));
        // Score is scaled by 1/100 and colour by 1/256 before reaching DrawCircle; for example
        // score 2500 becomes 25 and colour 128 becomes 0.5.
        SelfDC.Set((float)BallInfo.score/100.0f, (float)BallInfo.color / 256.0f);
        // A next point of (0, 0) is read as no movement; otherwise velocity is the next point
        // minus the current one, which NetMoveing applies per second through Time.deltaTime.
        if (BallInfo.nx == 0 && BallInfo.ny == 0)
        {
            SetNetSpeed(Vector3.zero);
        }
        else 
        {
            SetNetSpeed(GameData.ToVec3(BallInfo.nx, BallInfo.ny) - GameData.ToVec3(BallInfo.x, BallInfo.y));
        }
    }
    public Vector3 Velocity{
        get
        {
           return NetVelocity;
        }
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// Widgets are hidden rather than destroyed so a later enable can reuse them; BallInfo is
    /// cleared so the next OnEnable needs freshly assigned data.
    /// </summary>
    protected virtual void OnDisable()
    {
        if (TLocal != null)
            TLocal.gameObject.SetActive(false);
        if (TFriend != null)
            TFriend.gameObject.SetActive(false );
        if (TMic != null)
            TMic.ShowHide(false);
        if (TEffect != null)
        {
            TEffect.gameObject.SetActive(false);
        }
        BallInfo = null;
        HideName();
    }

    protected virtual void OnDestroy()
    {
        HideName();
    }
    protected Vector3 NetPosition;
    protected Vector3 NetVelocity;
    private TargetFriendsScale TFriend;
    private TargetLocalScale TLocal;
    private TargetMicScale TMic;
    private TargetEffectScale TEffect;
    /// <summary>
    /// Each call first moves the target by velocity times frame time, then eases the transform
    /// toward it at a rate picked from the squared gap: over 100 uses 50, over 50 uses 25, over
    /// 0.0001 uses 10, and anything smaller leaves the ball still.
    /// </summary>
    public virtual void NetMoveing()
    {
        curpos = SelfTF.position;
        // Depth follows the transform, since DrawCircle places z at minus the radius and the lerp
        // must not fight that.
        NetPosition.z = curpos.z;
        NetPosition += NetVelocity * Time.deltaTime;
        // The target is bounded to [-100, 300] on each axis; past the narrower [-70, 270] band the
        // ball is handed to PlayerManager and no easing happens this frame.
        NetPosition.x = Mathf.Clamp(NetPosition.x , -100,300);
        NetPosition.y = Mathf.Clamp(NetPosition.y , -100, 300);
        if (NetPosition.x < -70 ||
           NetPosition.x > 270 ||
           NetPosition.y < -70 ||
           NetPosition.y > 270)
        {
            PlayerManager.instance.DestroyBall(this, null); 
            return;
        }
        sqrDistance = (curpos - NetPosition).sqrMagnitude;
        // With Time.deltaTime 0.02, a squared gap of 120 gives a lerp factor of 1 and snaps, 60
        // gives 0.5 and moves halfway, and 4 gives 0.2.
        if (sqrDistance > 100)
        {
            SelfTF.position = Vector3.Lerp(curpos, NetPosition, 50f * Time.deltaTime);
        }
        else if (sqrDistance > 50)
        {
            SelfTF.position = Vector3.Lerp(curpos, NetPosition, 25f*Time.deltaTime);
        }
        else if (sqrDistance > 0.0001f)
        {
            SelfTF.position = Vector3.Lerp(curpos, NetPosition, 10f * Time.deltaTime);
        }
    }
    private Vector3 pos;
    private float dx, dy, gap;
    public float sqrDistance;
    private Vector3 curpos;
    public virtual void SetNetMovePos(Vector3 pos)
    {
        NetPosition.x = pos.x;
        NetPosition.y = pos.y;
        NetPosition.z = SelfTF.position.z;
    }

    /// <summary>
    /// Pushes the target ahead along the current velocity, e.g. velocity (5, 0) and offset 0.1 add
    /// 0.5 to x; zero or negative offsets change nothing.
    /// </summary>
    public virtual void SetNetOffsetPos(float offsettime)
    {
        if (offsettime > 0)
        {
            NetPosition += NetVelocity * offsettime;
        }
    }

    public void SetNetSpeed(Vector3 Speed)
    {
        NetVelocity = Speed;

    }
    /// <summary>
    /// Coroutine that pulls this ball toward tf for at most about one second, re-reading tf each
    /// step so a moving target is followed; the lerp factor 1 - time rises from 0, reaching about
    /// 0.5 after half a second. It stops early within 0.1 units and calls over either way.
    /// </summary>
    public IEnumerator DeathMove(Transform tf, System.Action over = null)
    {
        float time = 1f;

        while (time > 0)
        {
            pos = tf.position;
            pos.z = SelfTF.position.z;
            SelfTF.position = Vector3.Lerp(SelfTF.position, pos, 1f - time / 1f);
            time -= Time.deltaTime;
            if ((SelfTF.position-pos).sqrMagnitude < 0.01f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        if (over != null)
            over();
    }
    /// <summary>
    /// The label is created once, parented at the ball's origin with scale 0.01, and stored on the
    /// DrawCircle so later calls only re-activate it; text and registration with the PlayerBase
    /// happen only when the player is in PlayerDic.
    /// </summary>
    public virtual UILabel ShowName()
    {
        if (SelfDC.NameLabel == null)
        {
            GameObject namego = AbResMgr.GetGameObj(UICenter.instance.abRes , "BallNameTarget");
            namego.AddComponent<TargetNameScale>();
          
            namego.transform.parent = SelfTF;
            namego.transform.localPosition = Vector3.zero;
            namego.transform.localScale = Vector3.one * 0.01f;

            SelfDC.NameLabel = namego.GetComponent<UILabel>();
        }
        else
        {
            SelfDC.NameLabel.gameObject.SetActive(true);
        }
        if (PlayerManager.instance.PlayerDic.ContainsKey(PlayerID))
        {
            SelfDC.NameLabel.text = PlayerManager.instance.PlayerDic[PlayerID].Name;
            PlayerManager.instance.PlayerDic[PlayerID].AddLable(SelfDC.NameLabel);
        }
         
        return SelfDC.NameLabel;
    }

    /// <summary>
    /// Reverses ShowName: clears the text, hides the label and removes it from the player's label
    /// list when the player is still known.
    /// </summary>
    public virtual void HideName()
    {
        if (SelfDC.NameLabel != null)
        {
            SelfDC.NameLabel.text = string.Empty;
            SelfDC.NameLabel.gameObject.SetActive(false);
            if (PlayerManager.instance.PlayerDic.ContainsKey(PlayerID))
            {
                PlayerManager.instance.PlayerDic[PlayerID].RemoveLabel(SelfDC.NameLabel);
            }
           
        }
    }


    /// <summary>
    /// An existing entry is left as is, so the name passed here only applies when the player is
    /// first added.
    /// </summary>
    public virtual void SetPlayer(ulong playerid , string pname)
    {
        PlayerID = playerid;
        if(!PlayerManager.instance.PlayerDic.ContainsKey(playerid))
        {
            PlayerManager.instance.PlayerDic.Add(playerid, new PlayerBase(playerid, pname, 0, 0));
        }
    }

    /// <summary>
    /// The friend badge is shown only for IDs in FriendList; it is built the first time it is
    /// needed and afterwards only toggled.
    /// </summary>
    public virtual void ShowHand()
    {
        if (PlayerManager.instance.FriendList.Contains(PlayerID))
        {
            if (TFriend == null)
            {
                GameObject hands = AbResMgr.GetGameObj(UICenter.instance.abRes , "TargetFriendScale");
                hands.transform.parent = transform;
                TFriend = hands.AddComponent<TargetFriendsScale>();
            }
            TFriend.gameObject.SetActive(true);
        }
        else if (TFriend != null)
        {
            TFriend.gameObject.SetActive(false);
        }
    }
    public virtual void ShowLocal()
    {
        PlayerBase p;
        PlayerManager.instance.PlayerDic.TryGetValue(PlayerID,out p);
        if (p != null)
        {
            ShowLocal(p.Contry , p.City);
        }
    }
    public virtual void ShowLocal(uint contry, uint city)
    {
        // Shown when either code is non-zero; both zero hides an existing widget.
        if (contry > 0 || city > 0)
        {
            if (TLocal == null)
            {
                GameObject locals = AbResMgr.GetGameObj(UICenter.instance.abRes, "TargetLocalScale");
                locals.transform.parent = transform;
                TLocal = locals.AddComponent<TargetLocalScale>();
            }
            TLocal.gameObject.SetActive(true);
            TLocal.set(contry, city);
        }
        else if (TLocal != null)
        {
            TLocal.gameObject.SetActive(false);
        }
    }
    public virtual void ShowMic(bool  show)
    {
        // Created on the first call even when show is false, so the widget exists before it is
        // hidden.
        if (TMic == null )
        {
            GameObject locals = AbResMgr.GetGameObj(UICenter.instance.abRes, "TargetMic");
            locals.transform.parent = transform;
            TMic = locals.AddComponent<TargetMicScale>();
        }
        TMic.ShowHide(show);
    }
    public void ShowEffect()
    {
        PlayerBase p;
        PlayerManager.instance.PlayerDic.TryGetValue(PlayerID, out p);
        // DrawEvent is cleared on every call, even when no effect ends up shown.
        SelfDC.DrawEvent = null;
        // An effect needs a known player, a non-empty shop effect table and a positive
        // BallEffectID; otherwise an existing effect is hidden.
        if (p != null && Config.ConfigObj.ShopConfig.EffectDictionary.Count > 0 && p.BallEffectID > 0)
        {
            if (TEffect == null)
                TEffect = TargetEffectScale.Create(SelfTF , SelfDC);
            TEffect.gameObject.SetActive(true);
            TEffect.SetEffect(p.BallEffectID);
        }
        else if (TEffect != null)
        {
            TEffect.gameObject.SetActive(false);
        }
    }

}
