/*
 * Drives the in-game HUD shared by the player and viewer panels: the score label, room countdown,
 * top-player list with viewer count, microphone indicators, and, in team rooms, edge-of-screen
 * arrows pointing at teammates. Awake stores the static instance and calls the virtual AddScript,
 * which binds child objects by path; subclasses extend AddScript and Update. Update refreshes the
 * text and list about every tenth of a second, but moves the talking indicator and the arrows
 * every frame. The arrows live in TeamDic, keyed by member id; TeamPosUpdate fills it, and Close
 * destroys and empties it.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;
/// <summary>
/// One row of the ranking list: the row object and its name label. A new row starts hidden until
/// Update shows it.
/// </summary>
public class Rank
{
    public GameObject obj;
    public UILabel userName;
    public Rank(GameObject obj, UILabel userName)
    {
        this.obj = obj;
        this.userName = userName;
        obj.SetActive(false);
    }
    public void Update(string pname, bool isActive)
    {
        userName.text = UICenter.Trim(pname);
        obj.SetActive(isActive);
    }
}

/// <summary>
/// Lays out the top-player list. The background sprite shrinks to fit the visible rows, and the
/// viewer-count label is moved to sit just below it.
/// </summary>
public class PlayerRankAndViewer
{
    public UISprite BK;
    public GameObject bkObj;
    public Transform BKTrans;
    public List<Rank> Ranks;
    public Transform viewerNumTrans;
    public UILabel ViewerNum;
    /// <summary>
    /// Row objects "Label 1" through "Label 10" must exist under Info/Rank/rank, because the
    /// constructor looks up one per index from 1 to MaxNum.
    /// </summary>
    public int MaxNum = 10;
    public float maxBKHeight = 0;
    public float rankToRankDistance = 0.0f;
    public float rankHeight = 0;
    public int distance = 2;
    public bool isHide = false;
    public PlayerRankAndViewer(Transform trans)
    {
        BKTrans = trans.Find("Info/Rank/rank");
        BK = BKTrans.GetComponent<UISprite>();
        maxBKHeight = BK.height;

        viewerNumTrans = trans.Find("Info/Rank/ViewerNum");
        ViewerNum = viewerNumTrans.Find("Num").GetComponent<UILabel>();
        ViewerNum.text = "0";
        Ranks = new List<Rank>();
        // Row height is taken from the first row's label only, so every row is assumed to be the
        // same height.
        for (int i = 1; i < MaxNum + 1; ++i)
        {
            var rankObj = trans.Find("Info/Rank/rank/Label " + i).gameObject;
            var userName = rankObj.transform.Find("Label").GetComponent<UILabel>();
            Rank rank = new Rank(rankObj, userName);
            Ranks.Add(rank);
            if (rankHeight == 0)
            {
                rankHeight = userName.height;
            }
        }
        // Splits the leftover height into equal gaps, one above each row plus one below the last.
        // Example: background 420, row height 30, MaxNum 10 gives (420 − 300) / 11 ≈ 10.9 per gap.
        rankToRankDistance = (maxBKHeight - MaxNum * rankHeight) / (MaxNum + 1);
    }

    /// <summary>
    /// The number of rows shown is the player count, capped at the number of rows. It is 0 when the
    /// list is hidden, null or empty, so UpdateRank blanks every row and the background collapses.
    /// </summary>
    public void Update(List<MsgPlayer> players, uint viewerNum)
    {
        int minNum = 0;
        if (!isHide)
        {
            if (players != null && players.Count > 0)
            {
                minNum = players.Count;
            }
        }
        minNum = Mathf.Min(Ranks.Count, minNum);
        UpdateRank(players, minNum);
        UpdatePos(minNum);
        UpdataViewerNum(viewerNum);
    }

    void UpdateRank(List<MsgPlayer> player, int minNum)
    {
        for (int i = 0; i < Ranks.Count; ++i)
        {
            // Only the first minNum entries of the list are read, so a list longer than the row
            // count is cut off.
            if (i < minNum)
            {
                Ranks[i].Update(player[i].name, true);
            }
            else
            {
                Ranks[i].Update(string.Empty, false);
            }
        }
    }
    void UpdatePos(int minNum)
    {
        // Background height is rows plus gaps, truncated to int. Example: 3 rows with the numbers
        // above give 3·30 + 4·10.9 ≈ 133.6, which becomes 133.
        BK.height = minNum == 0 ? 0 : (int)(minNum * rankHeight + (minNum + 1) * rankToRankDistance);
        int bkHeight = isHide ? 0 : BK.height;
        // Puts the viewer label 'distance' units below the bottom of the background, or right
        // under its top edge when hidden.
        viewerNumTrans.localPosition = new Vector3(viewerNumTrans.localPosition.x, BKTrans.localPosition.y - bkHeight - distance, viewerNumTrans.localPosition.z);
    }
    void UpdataViewerNum(uint viewerNum)
    {
        string watcherAdd = string.Empty;
        if (UINetData.Instance.AddWatcher != null)
        {
            // Appends the extra watcher count in parentheses only when it is non-zero. Example: 12
            // viewers plus 3 gives "12(3)".
            watcherAdd = UINetData.Instance.AddWatcher.Num == 0 ? string.Empty : "(" + UINetData.Instance.AddWatcher.Num.ToString() + ")";
        }
        ViewerNum.text = viewerNum.ToString() + watcherAdd;
    }
    /// <summary>
    /// Flips the hidden state and hides the background object. The rows are hidden on the next
    /// throttled Update, which passes 0 as the row count.
    /// </summary>
    public void ClickHide()
    {
        isHide = !isHide;
        BKTrans.gameObject.SetActive(!isHide);
    }
}

public class BaseInGameUIPanel : BaseUIPanel
{
    public static BaseInGameUIPanel instance { get; private set; }
    public UILabel WightTip;
    public UILabel SelfWight;
    public UILabel RoomTime;
    public PlayerRankAndViewer playerRankAndViewer;

    public UILabel MicingName;
    public GameObject Micing;
    private float time;
    public GameObject NotMic;

    public GameObject ArrowItem;//UI箭头
    public GameObject ArrowRoot;
    public UIReference r;//UI引用类可外部赋值
    /// <summary>
    /// Maps each team member id to that member's arrow. Close destroys and clears the entries, so
    /// the next opening rebuilds them.
    /// </summary>
    private Dictionary<ulong, Transform> TeamDic = new Dictionary<ulong, Transform>();//判断field列表中是否有新成员加入
    /// <summary>
    /// Set again for each member before GetUIPos writes it, then read to decide whether that
    /// member's arrow is active.
    /// </summary>
    private bool ArrowisShow = true;


    public override void Awake()
    {
        base.Awake();
        instance = this;
        AddScript();
    }

    /// <summary>
    /// Virtual so subclasses can add their own buttons after calling the base version. Subclasses
    /// attach handlers to Micing, so this base lookup must run first.
    /// </summary>
    public virtual void AddScript()
    {
        SelfWight = transform.Find("Info/Sprite/SelfWight").GetComponent<UILabel>();
        WightTip = transform.Find("Info/Sprite/UILabel_1").GetComponent<UILabel>();
        Micing = transform.Find("Info/Micing").gameObject;
        NotMic = transform.Find("Info/Micing/Not").gameObject;
        MicingName = transform.Find("Info/Micing/MicingName").GetComponent<UILabel>();
        RoomTime = transform.Find("Info/Count").GetComponent<UILabel>();
        playerRankAndViewer = new PlayerRankAndViewer(transform);

        // UIReference is optional. Without it ArrowItem and ArrowRoot stay null, and every arrow
        // step is skipped. The arrow template is the first entry in ObjectList, and its parent is
        // used as the arrow container.
        r = GetComponent<UIReference>();//获取UIReference组件
        if (r != null)
        {
            ArrowItem = r.ObjectList[0];//获取存储在UIReference组件里的物体
            ArrowRoot = r.ObjectList[0].transform.parent.gameObject;
        }

    }

    public override void Start()
    {
        base.Start();

        SelfWight.text = "0";
    }

    public override void Open()
    {
        base.Open();
        // Starts with the talking indicator hidden, and shows the muted icon whenever the saved
        // talk setting is off.
        Micing.SetActive(false);
        NotMic.SetActive(!LocalDataManager.IsTalkON);
        // Room types other than Free and Team leave the tip text and the arrow root as they were.
        switch (PlayerManager.instance.curRoomType)
        {
            case RoomType.Free:
                WightTip.text = LanguageManager.GetLanguage("133");
                if (ArrowRoot != null)
                ArrowRoot.SetActive(false);
                break;
            case RoomType.Team:
                WightTip.text = LanguageManager.GetLanguage("726");
                if (ArrowRoot != null)
                ArrowRoot.SetActive(true);
                break;
        }
    }
    //玩家退出游戏时销毁箭头
    public override void Close()
    {
        base.Close();
        // Destroys every arrow object, then empties the map so stale transforms are not reused.
        foreach (Transform t in TeamDic.Values)
        {
            Destroy(t.gameObject);
        }
        TeamDic.Clear();
    }
    //箭头坐标更新
    public override void Update()
    {
        base.Update();
        // Throttles the text and list refresh to once per 0.1 s or more. The timer is reset when
        // the block runs and grows by the frame time on every frame.
        if (time > 0.1f)
        {
            time = 0;

            if (PlayerManager.instance.curRoomType == RoomType.Free)
            {
                // Free rooms show the score through the weight formatter; team rooms show it as a
                // plain integer.
                SelfWight.text = QQMath.GetWight(PlayerManager.instance.CurScore);
            }
            else
            {
                SelfWight.text = ((int)PlayerManager.instance.CurScore).ToString();
            }

            RoomTime.text = QQMath.GetCountTime(PlayerManager.instance.GetLastTime());
            playerRankAndViewer.Update(PlayerManager.instance.TopPlayers, PlayerManager.instance.ViewerNum);
        }
        time += Time.deltaTime;

        if (MicPhoneCenter.instance.isTalking)
        {
            // Name and position are set only when the indicator first appears. Its x is −(28 +
            // name width)/2, which centres it: a name 100 units wide gives x = −64.
            if (!Micing.activeInHierarchy)
            {
                Micing.SetActive(true);
                MicingName.text = MicPhoneCenter.instance.TalkingPlayerName;
                Micing.transform.localPosition = new Vector3(-(28 + MicingName.width) * 0.5f, 250, 0f);
            }
        }
        else
        {
            if (Micing.activeInHierarchy)
            {
                Micing.SetActive(false);
            }
        }

        TeamPosUpdate();//实时更新团队其他玩家方向
    }
    #region   其他玩家方向UI
    /// <summary>
    /// Updates one arrow per teammate each frame, and runs only in team rooms that have an arrow
    /// root. Every id in TeamMemberList must have an entry in PlayerDic, or the dictionary indexer
    /// throws.
    /// </summary>
    public void TeamPosUpdate()
    {
        if (PlayerManager.instance.curRoomType == RoomType.Team && ArrowRoot != null)
        {
            foreach (ulong id in PlayerManager.instance.TeamMemberList)
            {
                ArrowisShow = true;

                if (!TeamDic.ContainsKey(id))
                {
                    // A new member's arrow is copied from the template and placed at once. Later
                    // frames ease position and rotation toward the target with factor
                    // deltaTime·12.
                    var uiGo = Instantiate(ArrowItem) as GameObject;
                    uiGo.transform.parent = ArrowRoot.transform;
                    TeamDic.Add(id, uiGo.transform);
                    TeamDic[id].position = GetUIPos(PlayerManager.instance.PlayerDic[id].Pos, ref ArrowisShow);//获取屏幕内箭头坐标
                    // Rotation turns the arrow's right axis toward its local offset from the root,
                    // so it points away from the root's centre.
                    TeamDic[id].rotation = Quaternion.FromToRotation(Vector3.right, TeamDic[id].localPosition);//箭头朝向
                    TeamDic[id].transform.localScale = Vector3.one;
                }
                else
                {
                    TeamDic[id].position = Vector3.Lerp(TeamDic[id].position, GetUIPos(PlayerManager.instance.PlayerDic[id].Pos, ref ArrowisShow), Time.deltaTime * 12);
                    TeamDic[id].rotation = Quaternion.Lerp(TeamDic[id].rotation, Quaternion.FromToRotation(Vector3.right, TeamDic[id].localPosition), Time.deltaTime * 12);
                }
                // 玩家在屏幕内则方向箭头消失
                if (!ArrowisShow)
                {
                    if (TeamDic[id].gameObject.activeInHierarchy)
                    {
                        TeamDic[id].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!TeamDic[id].gameObject.activeInHierarchy)
                    {
                        TeamDic[id].gameObject.SetActive(true);
                    }
                }
            }
            // The loop stops after one removal because the key collection can't change while it is
            // being enumerated. So at most one departed member's arrow is removed per frame.
            if (TeamDic.Count != PlayerManager.instance.TeamMemberList.Count)
            {
                foreach (ulong id in TeamDic.Keys)
                {
                    if (!PlayerManager.instance.TeamMemberList.Contains(id))
                    {
                        Destroy(TeamDic[id].gameObject);
                        TeamDic.Remove(id);
                        break;
                    }
                }
            }
        }
    }
    /////****玩家坐标转换******/////
    Vector3 view;
    /// <summary>
    /// Turns a world position into a viewport point on the follow camera. The point is clamped to
    /// the 0.025–0.975 margin on each axis, and isshow is set from GameData.InRange on the clamped
    /// values. The result is returned as a world point on the UI camera with depth 0.
    /// </summary>
    private Vector3 GetUIPos(Vector3 pos,ref bool isshow)
    {
        view = CameraFollow.selfCamera.WorldToViewportPoint(pos);
        view.x = Mathf.Clamp(view.x, 0.025f, 0.975f);
        view.y = Mathf.Clamp(view.y, 0.025f, 0.975f);
        view.z = 0;
        if (GameData.InRange(view.x, 0.025f, 0.975f) && GameData.InRange(view.y, 0.025f, 0.975f))
        {
            isshow = false;
        }
        else
        {
            isshow = true;
        }
        return UICamera.currentCamera.ViewportToWorldPoint(view);
    }
    #endregion

    /// <summary>
    /// Guarded because the Rank object is created only once AddScript has run.
    /// </summary>
    public void Hide()
    {
        if (playerRankAndViewer!=null)
        playerRankAndViewer.ClickHide();
    }
    public void NotTalk()
    {
		// Ignored while recording. Otherwise the muted icon's active state stands for the current
		// setting: turning it on unregisters the mic and saves talk off, and turning it off does
		// the reverse.
		if (!MicPhoneCenter.instance.isRecord){
	        if (!NotMic.activeInHierarchy)
	        {
	            LocalDataManager.IsTalkON = false;
	            MicPhoneCenter.instance.DegisterMic();
	            NotMic.SetActive(true);
	        }
	        else
	        {
	            LocalDataManager.IsTalkON = true;
	            MicPhoneCenter.instance.RegisterMic();
	            NotMic.SetActive(false);
	        }
		}
    }
}
