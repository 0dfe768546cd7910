/*
 * Runs the client side of a ball-eating arena match: room state, the local player's balls, other
 * players, rankings and end-of-match results. Server scene packets enter through UpdateScene,
 * which applies adds, score changes, eats, moves and removes in that order. The local player's own
 * balls are created at once. Other balls wait in PreBallDic/PreBallList until Update drains at
 * most six of them per frame, so moves, scores and eats are applied to both the live and the
 * pending sets. Removed balls are hidden and pooled per ControlType in the static EatedBallDic,
 * and NewBall reuses them before it instantiates new ones. GameStart, gameOver and cleanRoom reset
 * this state around each match.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using usercmd;

/// <summary>
/// Scene-wide singleton; other code reaches it through PlayerManager.instance, which Awake assigns.
/// </summary>
public class PlayerManager : MonoBehaviour {
    public static PlayerManager instance {
        get;
        private set;
    }
    public PlayerResultData SelfPlayerResultData;
    //房间号
    public uint RoomID = 0;
    //自己的房间内队伍ID
    public uint TeamID = 0;
    //自己的玩家ID
    public ulong SelfPlayerID = 0;
    //自己的玩家ID
    public int selfplayerid = 0;
    //最大容量
    public ulong MaxWight;
    //最大吃球数量
    public int MaxEat;
    //存活时间
    public uint AliveTime;
    //出生时间
    public float StartTime;
    //房间注视时间
    public uint RoomTime;
    //观战数量
    public uint ViewerNum;
    //最大排名
    [HideInInspector]
    public int MaxTop = 10000;
    //吃掉哪个玩家
    [HideInInspector]
    public string EatedName = string.Empty;
    //本人球
    public List<uint> SelfPlayers = new List<uint>();
    //排行榜数据
    public List<MsgPlayer> TopPlayers = new List<MsgPlayer>();
    //球群
    public Dictionary<uint, ControlBase> BallDic = new Dictionary<uint, ControlBase>();
    /// <summary>
    /// Balls announced by the server but not yet spawned, keyed by ball id; PreBallList holds the
    /// same entries in arrival order so AddBallUpdate can drain them. Scores stored here use the
    /// server's ×100 integer scale, so 2500 means 25 points.
    /// </summary>
    public Dictionary<uint, MsgBall> PreBallDic = new Dictionary<uint, MsgBall>();
    public List<MsgBall> PreBallList = new List<MsgBall>();
    //结算排名
    public List<PlayerResultData> ResultRankDatas = new List<PlayerResultData>();
    //只有用户id信息
    public Dictionary<ulong, PlayerBase> PlayerDic = new Dictionary<ulong, PlayerBase>();
    //队员坐标信息
    public List<ulong> TeamMemberList = new List<ulong>();
    //房间对战记录
    public List<RetMatchList.MatchData> raceRecords = new List<RetMatchList.MatchData>();
    //边缘提示文本
    public RetSystemMsg systemMsg;
    //对战信息
    public RetMatchList matchList;
    //对战信息
    public RetRelationStat RelationStat;
    //好友列表（游戏结束后查询对战信息的时候返回，好友列表和关注列表）
    public List<ulong> FriendList = new List<ulong>();
    //服务器剩余记录队列
    public static Dictionary<ControlType, Queue<ControlBase>> EatedBallDic = new Dictionary<ControlType, Queue<ControlBase>>();
    /// <summary>
    /// Static, so it survives room resets; EndRoom sets it to false after the first finished match.
    /// </summary>
    public static bool IsNew = true;
    //游戏前信息同步
    public uint oldLevel;//当前第一场时的等级
    public uint oldStars;//当前第一场时的星级
    public uint Level;//当前等级
    public uint Stars;//当前星级
    /// <summary>
    /// netTime, syncTime and netFrame are set together in Relife and give CheckOffsetTime its
    /// reference point.
    /// </summary>
    public float netTime = 0f;
    public DateTime syncTime = DateTime.Now;
    public uint netFrame = 0;
    //本人判断
    public bool isRealSelf
    {
        get
        {
            // Logs both IDs on every read. The property is true when either ID is still zero, and
            // otherwise true only if the room's self ID matches the logged-in account; false marks
            // a viewer.
            Debuger.Log("SelfPlayerID  "+SelfPlayerID);
            Debuger.Log("LocalDataManager.ID  "+LocalDataManager.ID);
            if (SelfPlayerID != 0 && LocalDataManager.ID != 0)
            {
                return SelfPlayerID == LocalDataManager.ID;
            }
            else
            {
                return true;
            }
        }
    }
    //团队颜色标记
    public static Color TeamColor = Color.green;
    public float CurScore;
    /// <summary>
    /// Scratch fields reused by GetPlayerView on every frame.
    /// </summary>
    private float posup, posdown, posleft, posright, radius;
    private Vector3 pos;
    private int count = 0;
    /// <summary>
    /// Reset when a move is sent and grown by deltaTime each SendMove call, so it holds the seconds
    /// since the last move message.
    /// </summary>
    private float timeoffset;
    /// <summary>
    /// Seconds between the last two move messages sent.
    /// </summary>
    public float SendPer;
    private float lastTime;
    private float lastMsgTime;
    private ControlBase sta;
    /// <summary>
    /// Network clock drift in seconds, computed by CheckOffsetTime.
    /// </summary>
    private float offset;
    private int ballcount = 0;
    /// <summary>
    /// Ball prefab, loaded once by NewBall and kept inactive as a template.
    /// </summary>
    private GameObject Item;
    private GameObject go;

    void Awake()
    {
        instance=this;
  
    }

    void Start()
    {
        // Starts the periodic asset and GC sweep, which runs for the life of this component.
        StartCoroutine(xClear());
    }

    #region 游戏开始设定
    //游戏开始感知清理环境
    public void GameStart()
    {
        // Unlike gameOver, this replaces every collection with a new instance instead of clearing
        // it, so references other code took to the old lists keep their stale contents.
        SoundManager.instance.setAllVol(1f);
        //清理房间相关信息，自己的ID，排行类
        cleanRoom();
        RoomID = 0;
        TeamID = 0;
        SelfPlayers = new List<uint>();
        TopPlayers = new List<MsgPlayer>();
        BallDic = new Dictionary<uint, ControlBase>();
        PreBallDic = new Dictionary<uint, MsgBall>();
        PreBallList = new List<MsgBall>();
        PlayerDic = new Dictionary<ulong, PlayerBase>();
        TeamMemberList = new List<ulong>();
        ResultRankDatas = new List<PlayerResultData>();
       raceRecords = new List<RetMatchList.MatchData>();
        SelfPlayerID = 0;
        MaxTop = 1000;
        MaxWight = 0;
        MaxEat = 0;
        MaxTop = 10000;
        EatedName = string.Empty;
        AliveTime = 0;
        RoomTime = 0;
        SrcRoomTime = 0;
        JostickDir = Vector3.zero;
        systemMsg = null;
        matchList = null;
        RelationStat = null;
        offset = 0f;
        //缓存信息清空
        Level = 0;
        Stars = 0;
        //缓存信息清空
        oldLevel = 0;
        oldStars = 0;
    }
    //游戏结束感知清理环境
    public IEnumerator GameOver(bool endnet = true)
    {
        //延迟0.1秒，等待网络清理数据。
        yield return new WaitForSeconds(0.1f);
       
        // The actual reset runs after the delay, and assets are unloaded one frame later, once the
        // destroyed ball objects are gone.
        gameOver(endnet);
        yield return new WaitForEndOfFrame();
        //卸载资源
        Resources.UnloadUnusedAssets();
    }
    // 游戏结束
    private void gameOver(bool endnet = true)
    {
        //清理房间相关信息，自己的ID，排行类
        cleanRoom();
        RoomID = 0;
        TeamID = 0;
        MaxTop = 10000;
        MaxWight = 0;
        MaxEat = 0;
        EatedName = string.Empty;
        AliveTime = 0;
        RoomTime = 0;
        SrcRoomTime = 0;
        //缓存信息清空
        systemMsg = null;
        matchList = null;
        RelationStat = null;
        Level = 0;
        Stars = 0;
        //缓存信息清空
        oldLevel = 0;
        oldStars = 0;
        offset = 0f;
            
        // EndRoom relies on this default: it saves SelfPlayerID before calling here.
        if (endnet)
        {
            SelfPlayerID = 0;
            TopPlayers.Clear();
            PlayerDic.Clear();
            TeamMemberList.Clear();
        }
       
        JostickDir = Vector3.zero;
    }
    //清理房间里的数据
    private void cleanRoom()
    {
        // Clears work queued on the main thread, so callbacks from the previous room do not run
        // after the reset.
        Loom.Clear();
        //销毁小球实例
        Destroys(BallDic);
        SelfPlayers.Clear();
        BallDic.Clear();
        PreBallDic.Clear();
        PreBallList.Clear();
        ResultRankDatas.Clear();
        raceRecords.Clear();
        PopMessageUIItem.HideStayShow();
        UINetData.Instance.Clear();
    }

    #endregion
    #region 每帧更新数据
    /// <summary>
    /// Sums the scores of all own balls and keeps MaxWight as the running peak; it is called every
    /// frame from Update. Throws if an id in SelfPlayers is missing from BallDic.
    /// </summary>
    public float GetSelfPlayerScore()
    {
        CurScore = 0;
        foreach (uint id in SelfPlayers)
        {
            CurScore += BallDic[id].SelfDC.Score;
        }
        if (CurScore > MaxWight)
        {
            MaxWight = (ulong)CurScore;
        }
        return CurScore;
    }

    //获取视野区域
    public Vector4 GetPlayerView()
    {
        if (SelfPlayers.Count == 0)
        {
            return new Vector4(0, 0, 0, 0);
        }
        if (SelfPlayers.Count == 1)
        {
            pos = BallDic[SelfPlayers[0]].SelfTF.position;
            return new Vector4(pos.x, pos.y, SelfPlayers.Count, BallDic[SelfPlayers[0]].SelfDC.Radius);
        }
        // Start values are sentinels that any ball inside ±1000 replaces; together the four values
        // form a bounding box that includes each ball's radius.
        posup = -1000;
        posdown = 1000;
        posleft = 1000;
        posright = -1000;
        radius = 0;
        foreach (uint id in SelfPlayers)
        {
            radius = BallDic[id].SelfDC.Radius;
            pos = BallDic[id].SelfTF.position;
            if (pos.y + radius > posup)
            {
                posup = pos.y + radius;
            }
            if (pos.y - radius < posdown)
            {
                posdown = pos.y - radius;
            }
            if (pos.x + radius > posright)
            {
                posright = pos.x + radius;
            }
            if (pos.x - radius < posleft)
            {
                posleft = pos.x - radius;
            }
        }
        // The half-size is half of the larger of the box height and its width scaled by screen
        // aspect. Example: box 10 wide and 4 tall on a 1920×1080 screen gives max(4,
        // 10×1080/1920=5.625)/2 ≈ 2.81.
        return new Vector4((posright - posleft) * 0.5f + posleft, (posup - posdown) * 0.5f + posdown, SelfPlayers.Count, (Mathf.Max(posup - posdown, (posright - posleft) * Screen.height / Screen.width) * 0.5f));
    }

    /// <summary>
    /// Caps spawning at six balls per frame to spread the instantiation cost. Walks from the end of
    /// the list so RemoveAt does not shift the indices still to be visited, which means the newest
    /// pending balls appear first.
    /// </summary>
    private void AddBallUpdate()
    {
        //加入已经为显示的的球。每次加载6个
        count = Mathf.Min(6, PreBallList.Count);
        while (count-- > 0)
        {
            MsgBall ball = PreBallList[count];
            AddBall(ball);
            PreBallDic.Remove(ball.id);
            PreBallList.RemoveAt(count);
        }
    }
    /// <summary>
    /// Every 300 seconds, unloads unreferenced assets and forces a garbage collection.
    /// </summary>
    private IEnumerator xClear()
    {
        while (true)
        {
            yield return new WaitForSeconds(300f);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Debuger.Log("------------------UnloadUnusedAssets--------------");
        }
    }
    
    /// <summary>
    /// Order matters: newly spawned balls count toward the score in the same frame, and the
    /// joystick direction is sent before the score is read.
    /// </summary>
    void Update()
    {
        AddBallUpdate();
        SendMove();
        GetSelfPlayerScore();
    }
    #endregion
    #region 游戏中操作
    private Vector3 JostickDir = Vector3.zero;
    private Vector3 lastJostickDir = Vector3.zero;

    /// <summary>
    /// Only stores the direction; SendMove decides whether it is worth sending.
    /// </summary>
    public void Move(Vector3 direction)
    {
        JostickDir = direction;
    }
    //发送移动指令
    public void SendMove()
    {
        if (SelfPlayers.Count > 0)
        {
            // Sends only on a real change: the magnitude differs by more than 0.1, or the angle
            // turns by more than 10° while the stick is not at rest. Example: (1,0,0)→(0.95,0.2,0)
            // turns about 11.9° and is sent, while a slight jitter is not.
            if (Mathf.Abs(JostickDir.magnitude - lastJostickDir.magnitude) > 0.1 || (Vector3.Angle(lastJostickDir, JostickDir) > 10 && JostickDir.magnitude > 0))
            {
                SendPer = Time.time - lastTime;
                lastTime = Time.time;
                timeoffset = 0f;
                NetworkUpdater.instance.MsgMove(JostickDir);
                lastJostickDir = JostickDir;
            }
        }
        timeoffset += Time.deltaTime;
    }
    //更新排行和提示
    public bool EndRoomisRealSelf = true;
    public void UpdateSystemMsg(RetSystemMsg msg)
    {
        // Throttled to one popup per 0.618 s, and shown only while the player has balls on the
        // field. The UI call is queued onto the main thread.
        if (Time.time - lastMsgTime > 0.618f && SelfPlayers.Count > 0)
        {
            string msgStr = TalkTool.Instance.GetRandomTrend(msg);

            Loom.QueueOnMainThread(() =>
            {
                PopMessageUIItem.ShowTalk(msgStr);
            });

            lastMsgTime = Time.time;
        }
    }

    /// <summary>
    /// Replaces the ranking list and keeps MaxTop as the best (lowest) 1-based rank the self player
    /// has reached this round. SrcRoomTime is restamped only when the server's end time changes, so
    /// GetLastTime counts down from that moment.
    /// </summary>
    public void UpdateTopPlayers(MsgTop top)
    {
        TopPlayers = top.players;
        if (RoomTime != top.EndTime)
        {
            SrcRoomTime = Time.realtimeSinceStartup;
        }
        RoomTime = top.EndTime;
        ViewerNum = top.WatchNum;
        int i = 1;
        foreach (var v in top.players)
        {
            if (v.id == SelfPlayerID && i < MaxTop)
            {
                MaxTop = i;
            }
            i++;
        }
    }
    //队伍专用TopPlayer更新
    public void UpdateTopPlayers(RetTeamRankList top)
    {
        TopPlayers = new List<MsgPlayer>();
        if (RoomTime != top.EndTime)
        {
            SrcRoomTime = Time.realtimeSinceStartup;
        }
        RoomTime = top.EndTime;
        ViewerNum = top.WatchNum;
        int i = 1;
        foreach (var v in top.Teams)
        {
            if (v.Tname == PlayerDic[SelfPlayerID].TeamNameID && i < MaxTop)
            {
                MaxTop = i;
            }
            MsgPlayer mp = new MsgPlayer();
            if (TeamID==v.Tname)
            {
                mp.name = NGUIText.EncodeColor(LanguageManager.GetLanguage(v.Tname + ""), TeamColor) + string.Format("({0})", v.Num);
            }
            else
            {
                mp.name = LanguageManager.GetLanguage(v.Tname + "") + String.Format("({0})", v.Num);
            }
          
            TopPlayers.Add(mp);
            i++;
        }
    }
    //加入空球，控制延迟显示
    public void AddPreBall(MsgBall ball)
    {
        if (ball.own == SelfPlayerID)
        {
            AddBall(ball);
        }
        else
        {
            if (!PreBallDic.ContainsKey(ball.id)&& !BallDic.ContainsKey(ball.id))
            {
                PreBallDic.Add(ball.id, ball);
                PreBallList.Add(ball);
            }
        }
    }
    //增加小球
    public void AddBall(MsgBall ball)
    {
        if (BallDic.ContainsKey(ball.id))
        {
            Debuger.Log("AddBallXXXXXXXXXXXXXXXXXXXXX ID=id"+ball.id);
            return;
        }
        sta = null;
        switch ((DrawCircle.DrawType)ball.type)
        {
            //普通球
            case DrawCircle.DrawType.Normal:
                sta = NewBall<ControlFood>(ControlType.controlFood);
                // Plain food always carries a fixed score and gets a random colour index in 0–254
                // (the upper bound of Random.Range is exclusive for ints).
                ball.score = 100;
                ball.color = (uint)UnityEngine.Random.Range(0, 255);//随机颜色
                break;
            //保护球
            case DrawCircle.DrawType.Protect:
                sta = NewBall<ControlProtect>(ControlType.controlProtect); 
                break;
            //玩家球
            case DrawCircle.DrawType.Player:
                // Only balls owned by the self ID are controllable and tracked in SelfPlayers.
                if (ball.own == SelfPlayerID)
                {
                    sta = NewBall<ControlPlayer>(ControlType.controlPlayer); 
                    SelfPlayers.Add(ball.id);
                    Debuger.Log("---------------------------" +ball.id + "     " + ball.own);
                }
                else
                {
                    sta = NewBall<ControlPlayerNpc>(ControlType.controlPlayerNpc); 
                }
                break;
            //移动小球
            case DrawCircle.DrawType.NormalMove:
                sta = NewBall<ControlStaticMove>(ControlType.controlStaticMove); 
                ball.score = 1400;
                break;
        }
        
        if (sta!=null)
        {
             // BallInfo is set before activation; NewBall returns objects that are inactive at
             // this point.
             sta.BallInfo = ball;
            sta.gameObject.SetActive(true);
        
            BallDic.Add(ball.id, sta);
        }
    }
    //增加玩家
    public  void AddPlayer(MsgPlayer player)
    {
        if (!PlayerDic.ContainsKey(player.id))
        {
            PlayerBase playerdata = new PlayerBase(player.id, player.name, player.local,player.tname);
            PlayerDic.Add(playerdata.ID, playerdata);
            PlayerDic[player.id].BallEffectID = (int)player.Effects;
            PlayerDic[player.id].FoodIconID = (int)player.Skins;
            Debuger.Log("AddPlayer:" + playerdata.ID);
        }
        else
        {
            PlayerDic[player.id].Rename(player.name);
            PlayerDic[player.id].BallEffectID =(int) player.Effects;
            PlayerDic[player.id].FoodIconID = (int)player.Skins;
        }
    }
    //删除玩家
    public void RemovePlayer(ulong id)
    {
        if (PlayerDic.ContainsKey(id))
        {
            PlayerDic.Remove(id);
        }
    }
    //移动小球
    public void MoveBall(BallMove move, float offset = 0)
    {
        if (BallDic.ContainsKey(move.id))
        {
            BallDic[move.id].SetNetMovePos(GameData.ToVec3(move.x, move.y));
            if (move.nx == 0 && move.ny == 0)
            {
                BallDic[move.id].SetNetSpeed(Vector3.zero);
            }
            else
            {
                BallDic[move.id].SetNetSpeed(GameData.ToVec3(move.nx - move.x, move.ny - move.y));
            }
            BallDic[move.id].SetNetOffsetPos(offset);
        }
        if (PreBallDic.ContainsKey(move.id))
        {
            MsgBall ball = PreBallDic[move.id];
            ball.x = move.x;
            ball.y = move.y;
            ball.nx = move.nx;
            ball.ny = move.ny;
            PreBallDic[move.id] = ball;
        }
    }
    //吃球
    public void EatBall(BallEat eat)
    {
        //记录数据
        float addScore = 0f;
        bool isNpc = false;
        bool isSelf = false;
        if (BallDic.ContainsKey(eat.target))
        {
            // Set when the target is a player ball, not food.
            isNpc = BallDic[eat.target].SelfDC.curDrawType == DrawCircle.DrawType.Player;
            isSelf = BallDic[eat.target].PlayerID == SelfPlayerID;
            addScore = BallDic[eat.target].SelfDC.Score;
        }
        else
        {
            if (PreBallDic.ContainsKey(eat.target))
            {
                isNpc = PreBallDic[eat.target].type == (int)DrawCircle.DrawType.Player;
                addScore = PreBallDic[eat.target].score / 100f;
            }
        }
        if (BallDic.ContainsKey(eat.source))
        {
            BallDic[eat.source].SelfDC.SetScore(BallDic[eat.source].SelfDC.Score + addScore);
            //播放声音
            if (BallDic[eat.source].SelfDC.curDrawType == DrawCircle.DrawType.Player && isNpc)
            {
                if (BallDic[eat.source].PlayerID == SelfPlayerID)
                {
                    if (isSelf)
                    {
                        SoundManager.instance.PlayEvent(SoundType.Combine);
                    }
                    else
                    {
                        SoundManager.instance.PlayEvent(SoundType.Eat);
                    }

                }
                else if (isSelf)
                {
                    SoundManager.instance.PlayEvent(SoundType.BeEat);
                }
            }
        }
        else
        {
            if (PreBallDic.ContainsKey(eat.source))
            {
                PreBallDic[eat.source].score += (uint)(addScore * 100f);
            }
        }
        
        // The eater is passed along so that eaten food can animate toward it before it is pooled.
        RemoveBall(eat.target,eat.source);
    }
    //删除球
    private void RemoveBall(uint id,uint sid=0)
    {
        
        if (BallDic.ContainsKey(id))
        {
           
            DestroyBall(BallDic[id], BallDic.ContainsKey(sid) ? BallDic[sid] : null);
        }
        else
        {
            if (PreBallDic.ContainsKey(id))
            {
                PreBallList.Remove(PreBallDic[id]);
                PreBallDic.Remove(id);
             
            }
           
        }
    }

    //刷新球积分
    public float UpdateBallScore(BallScore bs)
    {
        if (BallDic.ContainsKey(bs.id))
        {
            BallDic[bs.id].SelfDC.SetScore((float)bs.score / 100f);
        }
        if (PreBallDic.ContainsKey(bs.id))
        {
            PreBallDic[bs.id].score = bs.score;
        }
        return 0f;
    }
    //刷新场景
    private void CheckOffsetTime(uint frame)
    {

        if (frame > 0)
        {
            offset = (float)(DateTime.Now - syncTime).TotalSeconds - (float)(frame - netFrame) * 0.1f;
            if (offset < 0)
            {
                
            }
        }
    }
    /// <summary>
    /// Each list is walked from its end. Adds come before eats and moves so that balls created in
    /// the same packet can be eaten or moved at once.
    /// </summary>
    public void UpdateScene(MsgScene scene)
    {
        CheckOffsetTime(scene.frame);
        ballcount = scene.adds.Count;
        while (ballcount-- > 0)
        {
            AddPreBall(scene.adds[ballcount]);
        }

        ballcount = scene.score.Count;
        while (ballcount-- > 0)
        {
            UpdateBallScore(scene.score[ballcount]);
        }
        
        ballcount = scene.eats.Count;
        while (ballcount-- > 0)
        {
            EatBall(scene.eats[ballcount]);
        }

        ballcount = scene.moves.Count;
        while (ballcount-- > 0)
        {
            MoveBall(scene.moves[ballcount],0f);
        }

        ballcount = scene.removes.Count;
        while (ballcount-- > 0)
        {
            RemoveBall(scene.removes[ballcount]);
        }
    }
    //刷新队友坐标
    public void UpdateTeamMember(RetTeamMemPos poslist)
    {
        TeamMemberList.Clear();
        foreach (var v in poslist.Mems)
        {
            if (PlayerDic.ContainsKey(v.Id))
            {
                PlayerDic[v.Id].Pos = GameData.ToVec3(v.X, v.Y);
                TeamMemberList.Add(v.Id);
            }
        }
    }
    //重命名
    public void Rename(MsgRename rename)
    {
        if (PlayerDic.ContainsKey(rename.id))
        {
            PlayerDic[rename.id].Rename(rename.name);
        }
    }

    //复活
    public void Relife(MsgRelife relife)
    {
        StartTime = Time.time;
        netFrame = relife.frame;
        netTime = ((float)relife.time) / 1000f;
        syncTime = DateTime.Now;
        // Throws if the self ID has not been registered through AddPlayer.
        PlayerDic[SelfPlayerID].Rename(relife.name);
        cleanRoom();
        if (!isRealSelf)
        {
            return;
        }
        Debuger.Log("Relife1");
        UICenter.instance.ChangePanel(UIPanelType.PlayerInGame);
        Debuger.Log("Relife2");
        SoundManager.instance.PlayBack(SoundType.Bk);
        Debuger.Log("Relife3");
        if (LocalDataManager.IsTalkON)
        {
            Debuger.Log("Relife3.5");
            MicPhoneCenter.instance.RegisterMic();
        }
        Debuger.Log("Relife4");
    }
    //死亡
    public void Death(MsgDeath death)
    {
        if (!isRealSelf)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("255"), PopMessageUIItem.PopType.Success);
            return;
        }
        SoundManager.instance.PlayBack(SoundType.None);
        if (death.top != 0)
        {
            MaxTop = (int)death.top;
        }
        if (MaxWight < death.maxScore)
        {
            MaxWight = death.maxScore;
        }
        
        EatedName = death.killName;
        MaxEat = (int)death.killNum;
        AliveTime = death.liveTime;
        SelfPlayers.Clear();
      
        ResultRankDatas.Clear();
        PlayerResultData player= new PlayerResultData();
        player.Rank = (uint)MaxTop;
        player.Wight = (uint)MaxWight;
        player.eatNum = (uint)MaxEat;
        player.isPlayer = true;
        ResultRankDatas.Add(player);
        //copy至结算界面
        UINetData.Instance.MaxEat = MaxEat;
        UINetData.Instance.MaxTop = MaxTop;
        UINetData.Instance.MaxWight = MaxWight;
       
        UICenter.instance.ChangePanel(UIPanelType.GameResult);
        MicPhoneCenter.instance.DegisterMic();
    }
    
    //结束房间
    public void EndRoom(MsgEndRoom endroom)
    {   
        ulong tempPlayerId = SelfPlayerID;
        EndRoomisRealSelf = isRealSelf;
        //copy至结算界面
        UINetData.Instance.MaxEat = MaxEat;
        UINetData.Instance.MaxTop = MaxTop;
        UINetData.Instance.MaxWight = MaxWight;
        gameOver();
        // Index 0 is passed because only the server's own Rank field is used.
        SelfPlayerResultData = GetPlayerResultData(endroom.UserSelf,0);
        // A message without the self row (as a viewer may get) leaves no rank of this round.
        UINetData.Instance.EndTop = SelfPlayerResultData != null ? (int)SelfPlayerResultData.Rank : 0;
        int i = 1;
        string ids = string.Empty;
        foreach (var v in endroom.players)
        {
            PlayerResultData p = GetPlayerResultData(v,i);
            if (tempPlayerId == v.Id)
            {
                p.isPlayer = true;
            }
            else
            {
                // SetEndAttention later pairs follow results with non-self rows by position, so
                // this list must keep ResultRankDatas order.
                ids +=p.ID + ",";
            }
            
            
            if (SelfPlayerResultData != null && SelfPlayerResultData.ID == p.ID)
            {
                SelfPlayerResultData.Rank = p.Rank;
            }
            ResultRankDatas.Add(p);
            i++;
        }
        IsNew = false;
        SoundManager.instance.PlayBack(SoundType.None);
        SoundManager.instance.PlayEvent(SoundType.End, true);
        //判断
        oldLevel = endroom.OldLevel;
        oldStars = endroom.OldScores;
        Level = endroom.Level;
        Stars = endroom.Scores;
        if (EndRoomisRealSelf)
        {
             
            //显示升级动画
            Loom.QueueOnMainThread(() =>
            {
                if (Level!=oldLevel || Stars!=oldStars)
                {
                    //升级了
                    UICenter.instance.OpenPopPanel(UIPopPanelType.LevelUpPanel);
                }
            }, 0.5f);
        }
        
        
        if (string.IsNullOrEmpty(ids))
        {
            UICenter.instance.ChangePanel(UIPanelType.GameResultRank);
        }
        else
        {
            //查找关注的人
            NetworkUpdater.instance.HttpCheckFollows(PlayerHandle.Instance.CheckFollows,ids.TrimEnd(','));
        }
        MicPhoneCenter.instance.DegisterMic();
    }

    /// <summary>
    /// Maps a server result row to display data; a null row gives null. Location packs two IDs: the
    /// high 16 bits are the country and the low 16 bits the city, so 0x00030005 gives country 3 and
    /// city 5.
    /// </summary>
    private PlayerResultData GetPlayerResultData(EndPlayer p,int i)
    {
        PlayerResultData result = null;
        if (p != null)
        {
            result = new PlayerResultData();
            result.TeamID = p.TName;
            result.ID = p.Id;
            result.UserName = p.UName;
            result.CurName = p.Name;
            result.Rank = p.Rank;
            result.Wight = p.Score;
            result.douNum = p.Money;
            result.CountryId = p.Location >> 16;
            result.CityId = p.Location & 0xffff;
            result.Sex = p.Sex;
            result.Icon = p.Icon;
            result.Sex = p.Sex;
            result.Icon = p.Icon;
            result.eatNum = p.KillNum;

        }
        return result;
    }

    //增加观战人员
    public void AddWatcher(RetAddWatcher msg)
    {
        UINetData.Instance.AddWatcher = msg;
        if (!string.IsNullOrEmpty(msg.Name)&&msg.Id!=LocalDataManager.ID)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("256", msg.Name), PopMessageUIItem.PopType.Success,false);
        }
    }
   
    //玩家语音消息提示
    public void ShowBallMic(bool show, ulong playerid,float time=0)
    {
        
        foreach (var v in BallDic.Values)
        {
            if (v.PlayerID == playerid)
            {
                v.ShowMic(show);
            }
        }
        if (show)
        {
            // The indicator hides after 90% of the clip length, for example after 4.5 s for a 5 s
            // clip, unless a newer clip has started by then. Hiding also clears TalkingPlayerID.
            StartCoroutine(delayHideBallMic(time * 0.9f, playerid, ++micClip));
        }
        else
        {
            MicPhoneCenter.instance.TalkingPlayerID = 0;
        }
    }

    /// <summary>
    /// Increases with each clip shown, so only the coroutine for the newest clip can hide the icon;
    /// older timers find a different value and do nothing.
    /// </summary>
    private int micClip;
    IEnumerator delayHideBallMic(float time,ulong playerid,int clip)
    {
        yield return new WaitForSeconds(time);
        if (clip == micClip)
            ShowBallMic(false, playerid);
    }

    #endregion
    #region 进入拉房间
    //进入好友房间
    public void JoinFriendGame()
    {
        NetworkUpdater.instance.LoginWithFriend(SelfPlayerID);
    }
    public void JoinFriendGameOK()
    {
        SoundManager.instance.PlayBack(SoundType.None); 
    }
    //退出房间
    public void ExitRoom()
    {
        
        NetManager.instance.Disconnect(true);
        MicPhoneCenter.instance.DegisterMic();
        gameOver();
        SoundManager.instance.PlayBack(SoundType.None);
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }
    #endregion
    #region 游戏中操作
    //玩家操作
    public void SelfPlayerEvent(PlayerInGameButton.ButtonType button)
    {
        if (SelfPlayers.Count > 0)
        {
            switch (button)
            {
                case PlayerInGameButton.ButtonType.Devide:
                    SendDevide(JostickDir);
                    break;
                case PlayerInGameButton.ButtonType.Spit:
                    SendSpit(JostickDir);
                    break;
            }
        }

    }

    /// <summary>
    /// Sends an empty break request; the server applies it to the player's current balls.
    /// </summary>
    private void SendDevide(Vector3 direction)
    {
        MsgBreak msg = new MsgBreak();
        NetworkUpdater.instance.MsgBreak(msg);
    }

    private void SendSpit(Vector3 direction)
    {
        MsgFeed msg = new MsgFeed();
        NetworkUpdater.instance.MsgFeed(msg);
    }
    #endregion

    #region 释放方法

    /// <summary>
    /// Destroys the GameObjects but leaves the dictionary to be cleared by the caller.
    /// </summary>
    private void Destroys(Dictionary<uint, ControlBase> dic)
    {
        foreach (var v in dic.Values)
        {
            Destroy(v.SelfGO);
        }
    }

    private void Destroys(List<ControlBase> list)
    {
        foreach (var v in list)
        {
            Destroy(v.gameObject);
        }
    }

    #endregion
    #region 重复使用
    /// <summary>
    /// Takes a pooled controller of this ControlType if there is one. Otherwise it clones the
    /// inactive prefab at zero scale under this object, adds DrawCircle and T, and tags the
    /// controller with its type so DestroyBall can pool it again. The cast assumes each pool holds
    /// only T, which holds because each type is pooled under its own ControlType.
    /// </summary>
    public T NewBall<T>(ControlType type) where T: ControlBase
    {
        T re = default(T);
        if (EatedBallDic.ContainsKey(type) && EatedBallDic[type].Count > 0)//重复的控制类继续用
        {
            re =(T) EatedBallDic[type].Dequeue();
        }
        else
        {
            if (Item == null)
            {
                Item = AbResMgr.GetResouse<GameObject>(UICenter.instance.abRes, "BallItem");
                Item.SetActive(false);
            }
            go = Instantiate(Item) as GameObject;
            go.AddComponent<DrawCircle>();
            go.name = typeof(T).Name;
            go.transform.parent = instance.transform;
            go.transform.localScale = Vector3.zero;
            re = go.AddComponent<T>();
            re.curControlType = type;
            
        }
        return re;
    }

    /// <summary>
    /// Eaten food with a known eater first runs DeathMove toward the eater; all other cases are
    /// pooled at once. Pooling drops the ball from SelfPlayers and BallDic, shrinks it to zero and
    /// deactivates it.
    /// </summary>
    public void DestroyBall(ControlBase ball,ControlBase sourse=null)
    {
        Action death = () =>
        {
            //回收像素小球，球+特效
            if (ball.PlayerID == SelfPlayerID)
            {
                SelfPlayers.Remove(ball.ID);
            }
            if (BallDic.ContainsKey(ball.ID))
            {
                BallDic.Remove(ball.ID);
            }
            ball.SelfTF.localScale = Vector3.zero;
            ball.SelfGO.SetActive(false);
            if (EatedBallDic.ContainsKey(ball.curControlType))
            {
                EatedBallDic[ball.curControlType].Enqueue(ball);
            }
            else
            {
                EatedBallDic[ball.curControlType] = new Queue<ControlBase>();
                EatedBallDic[ball.curControlType].Enqueue(ball);
            }
        };
        if (sourse == null||ball.SelfDC.curDrawType!= DrawCircle.DrawType.Normal)
        {
            death();
        }
        else
        {
            ball.StartCoroutine(ball.DeathMove(sourse.SelfTF, death));
        }
        
    }





    #endregion
    #region 匹配

    /// <summary>
    /// Returns whole seconds left in the room. RoomTime is the remaining time at the moment
    /// SrcRoomTime was stamped. Example: RoomTime 300 with 120 s elapsed gives 180. The result is
    /// clamped to 0 and never wraps around.
    /// </summary>
    public uint GetLastTime()
    {
        uint curtime=(uint) (Time.realtimeSinceStartup-SrcRoomTime);
        return (uint)(RoomTime <= curtime ? 0:RoomTime-curtime);
    }

    public void ReadyGame()
    {
        UICenter.instance.ChangePanel(UIPanelType.ReadyGame);
    }

    /// <summary>
    /// A viewer without balls is passed to Death(null), which only shows the viewer notice.
    /// </summary>
    public void ReadyGameOK()
    {
        if (isRealSelf)
        {
            UICenter.instance.ChangePanel(UIPanelType.PlayerInGame);
        }
        else
        {
            UICenter.instance.ChangePanel(UIPanelType.ViewerInGame);
            if (SelfPlayers.Count == 0)
            {
                Death(null);
            }
        }
        SoundManager.instance.PlayBack(SoundType.Bk);
    }

    #endregion
    #region 排队拉好友

    /// <summary>
    /// Clears the list first; it is refilled only on success, so after an error it stays empty.
    /// </summary>
    public void HttpGetFriendList(){
        FriendList.Clear();
        NetworkUpdater.instance.HttpRetFriendsList(OnHttpGetFriendList);
    }
    private void OnHttpGetFriendList(RetFriendsList list, RetErrorMsg msy)
    {
        if (msy==null)
        {
            FriendList =list.Players;
            
        }
        else
        {
            Debuger.Log("OnHttpGetFriendList ERR");
        }
    }
    
    #endregion

    #region 进入起名界面
    //一进入房间先取GameNmae
    public void EntryInGameName(bool isEndRoom=false)
    {
        if (isEndRoom)
        {
            NetManager.instance.Disconnect(true);
        }
        NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationInGameName, false);
        instance.ChangeGameNameType();
    }
  
    public void ChangeGameNameType()
    {
        //输入游戏起名界面
        UICenter.instance.ChangePanel(UIPanelType.GameName);   
    }
    #endregion
    #region 关注好友
    /// <summary>
    /// Pairs follow results with non-self result rows by position, in the order EndRoom built the
    /// ID list, and copies the follow flag where the IDs match.
    /// </summary>
    public void SetEndAttention()
    {
        if (UINetData.Instance.CheckFollows!=null&&UINetData.Instance.CheckFollows.Follows.Count>0)
        {
            int i = 0;
            for (int j = 0; j < ResultRankDatas.Count; j++)
            {
                if (!ResultRankDatas[j].isPlayer)
                {
                    if (ResultRankDatas[j].ID== UINetData.Instance.CheckFollows.Follows[i].Id)
                    {
                        ResultRankDatas[j].IsAttention = UINetData.Instance.CheckFollows.Follows[i].IsFollow;
                    }
                    i++;
                }
               
            }
        }
        UICenter.instance.ChangePanel(UIPanelType.GameResultRank);
    }
    #endregion

    #region 匹配和战局


    /// <summary>
    /// realtimeSinceStartup at which the current RoomTime was received; reset to 0 by GameStart and
    /// gameOver.
    /// </summary>
    public float SrcRoomTime;

    public RoomType curRoomType;

    #endregion
}
