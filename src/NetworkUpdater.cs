/*
 * Connects the client to its game servers and routes their messages, as one MonoBehaviour
 * singleton that drives two NetManager sockets (NetManager.instance for the game room,
 * NetManager.instanceTeam for the team server) and the numbered HTTP requests. A room login starts
 * in RequestLogin, which builds a URL against LoginServer. RequestLogining fetches that URL and
 * retries it for a limited time; on Err 0 it reads the room address and key. CheckConnectedNet
 * then opens the socket and sends MsgLogin, and OnMsgLoginResult fills PlayerManager from the
 * reply. The team path runs the same way: ConnectTeamSever fetches an address, connects
 * instanceTeam and logs in, and OnRetStartGame later hands over a game-room address. Error codes
 * from HTTP, from both sockets and from the login JSON all end in ErrCodeTips. Several pending
 * callbacks are kept in single fields and run once, and many steps call StopAllCoroutines, which
 * cancels every retry loop running on this behaviour.
 */
using UnityEngine;
using UnityNetwork;
using usercmd;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Umeng;

public class NetworkUpdater : MonoBehaviour
{
    /// <summary>
    /// Set by ReqDoInvite and run once by OnRetDoInvite on a success code, then cleared; a second
    /// ReqDoInvite before the reply replaces the first callback.
    /// </summary>
    public System.Action DoInviteOK;
    /// <summary>
    /// Set by ReqChangeName and run and cleared by OnRetChangeName on success; only one change-name
    /// callback can be pending at a time.
    /// </summary>
    public static System.Action ChangeNameOK = null;
    /// <summary>
    /// Defaults only; RequestLogining overwrites ServerIP and ServerPort with the host and port
    /// from the login reply's "Address" field.
    /// </summary>
    public string ServerIP = "127.0.0.1";
    public int ServerPort = 8080;
	/// <summary>
	/// Filled from the login reply's "Key" field and sent to the room server in MsgLogin.
	/// </summary>
	public string LoginKey = string.Empty;
    /// <summary>
    /// Base URL for the HTTP endpoints; LoginURL and HttpMsgURL append their paths to it, so
    /// changing it moves both.
    /// </summary>
    public static string LoginServer = Driver.SERVER_URL;
    public string PlayerName = string.Empty;
    public string Account = string.Empty;
    public string Password = string.Empty;
    /// <summary>
    /// Assigned in Awake, so the last NetworkUpdater to wake is the one that the static message
    /// handlers reach through this property.
    /// </summary>
    public static NetworkUpdater instance { get; private set; }

    /// <summary>
    /// curPlayerName, curModel and curDev are captured in RequestLogin and read later, after the
    /// HTTP reply and the socket login reply, so they describe the most recent login request.
    /// curModel is 0 for a plain login, 1 for joining a friend and 2 for watching a friend.
    /// </summary>
    string curPlayerName;
    int curModel;

    string curDev;

    /// <summary>
    /// cutTime (wall clock) and curTime (accumulated frame time) together let LostCheck notice long
    /// stalls in frame updates.
    /// </summary>
    private System.DateTime cutTime;
    float curTime = 0;

    void Awake()
    {
        // The singleton and the starting watchdog timestamp are set here, before any Start runs.
        instance = this;
        cutTime = System.DateTime.Now;
        Loom.Initialize();
    }
    void Start()
    {
        // Saved credentials are loaded before the socket handlers are registered; both sockets
        // report closure to OnLostConnect from here on.
        PlayerName = LocalDataManager.PlayerName;
        Password = LocalDataManager.PlayerPassword;

        NetManagerInit();
        NetManagerTeamInit();
    }
    /// <summary>
    /// Links the waiting indicator to NetManager's HTTP load start and end events; nothing in this
    /// class calls it, so the link exists only after outside code calls it.
    /// </summary>
    public void OnLoginGameOk()
    {
        NetManager.instance.OnHttpMsgLoadStart = () =>
        {
            UICenter.instance.ShowHideWaiting(true);
        };
        NetManager.instance.OnHttpMsgLoadOver = () =>
        {
            UICenter.instance.ShowHideWaiting(false);
        };
    }
    /// <summary>
    /// Connects a socket and runs LoginAC once the socket reports connected. The method polls
    /// isConnected every frame for about 4 seconds of scaled game time, then always waits 4 more
    /// seconds for the login reply to set isConnectedLoginOK. If the flag is still unset, it
    /// restarts itself with times reduced by one. With times = 5 that gives five attempts in total:
    /// the call made with times = 1 drops it to 0 and stops. If Connect returns false, the polling
    /// is skipped and only the 4-second wait and the retry remain.
    /// </summary>
    System.Collections.IEnumerator CheckConnectedNet(NetManager instance, string ip, int port, System.Action LoginAC,int times = 5, bool showWaiting = true)
    {
        Debuger.Log("CheckConnectedNet:" + Time.realtimeSinceStartup);
        // Drops any old connection first, so a retry or a new server always starts from a closed
        // socket.
        instance.Disconnect(true);
        yield return new WaitForEndOfFrame();

        if (instance.Connect(ip, port))
        {
            if (showWaiting)
            {
                UICenter.instance.ShowHideWaiting(true);
            }
            // Counted down by Time.deltaTime, so this limit stretches or shrinks with the game's
            // time scale.
            float time = 4;
            while (time > 0)
            {
                yield return new WaitForEndOfFrame();
                if (instance.isConnected)
                {
                    Debuger.Log("Connect Server OK");
                    LoginAC();
                    if (showWaiting)
                    {
                        UICenter.instance.ShowHideWaiting(false);
                    }
                    // Clears the waiting indicator even when showWaiting is false, because the
                    // team path connects without showing it.
                    UICenter.instance.ClearWaiting();
                    break;
                }
                time -= Time.deltaTime;
            }
        }
        // Gives the server time to answer the login that LoginAC just sent; OnMsgLoginResult and
        // OnLoginTeamSever set LoginOk on their managers.
        yield return new WaitForSeconds(4);

        if (!instance.isConnectedLoginOK)
        {
            times--;
            if (times > 0)
            {
                // Stopping every coroutine before starting the new attempt leaves exactly one
                // retry chain alive; the new coroutine is started after the stop, so it survives.
                StopAllCoroutines();
                StartCoroutine(CheckConnectedNet(instance, ip, port, LoginAC,times, showWaiting));
            }
        }
    }
    #region Login
    /// <summary>
    /// The three working entry points differ only in the model code (0, 1, 2) and the friend id
    /// that RequestLogin sends.
    /// </summary>
    public void Login(string playername)
    {
        Debuger.Log("-------------------LoginRoom");

        RequestLogin(playername, 0, 0);
    }
    public void LoginWithFriend(ulong oid)
    {
        Debuger.Log("---------------LoginWithFriendRoom");
        RequestLogin(LocalDataManager.PlayerName, 1, oid);
    }

    public void LoginWatchFriend(ulong oid)
    {
        Debuger.Log("---------------------LoginWatchFriendRoom");
        RequestLogin(LocalDataManager.PlayerName, 2, oid);
    }
    public void LoginWatchRandom()
    {
        Debuger.Log("---------------------LoginWatchRandom");
    }


    public void LoginRoomWithTeam(string playername)
    {
        Debuger.Log("-------------------LoginTeam");
    }
    #region RequestLogin
    /// <summary>
    /// Builds the login request from the saved account and password, the chosen display name, the
    /// version, the device identifiers, the model and the target id. form.ToString() is the URL
    /// that RequestLogining fetches. Stopping coroutines and resetting AutoRequestTime to -1
    /// cancels any earlier login attempt, so the new one gets a fresh retry budget.
    /// </summary>
    void RequestLogin(string playername, int model, ulong oid)
    {
        curPlayerName = playername;
        curModel = model;
        curDev = GetDeviceInfo();

        Debuger.Log("------------------url------------------" + LoginURL);
        MForm form = new MForm(LoginURL);
        form.AddField("a", System.Uri.EscapeDataString(LocalDataManager.PlayerAccount));

        form.AddField("p", System.Uri.EscapeDataString(LocalDataManager.PlayerPassword));
        form.AddField("u", System.Uri.EscapeDataString(curPlayerName));
        form.AddField("ver", Driver.VERSION);
        Debuger.Log("dev:" + curDev);
        form.AddField("dev", System.Uri.EscapeUriString(curDev));
        form.AddField("device", System.Uri.EscapeDataString(platform.platformString));
        form.AddField("model", curModel);
        form.AddField("oid", oid.ToString());

        StopAllCoroutines();
        AutoRequestTime = -1;
        StartCoroutine(RequestLogining(form.ToString()));
    }
    /// <summary>
    /// Seconds of retry budget left for the current login URL; -1 means no budget is armed.
    /// RequestLogining arms it to 14, and each 1.2-second check that finds no reply re-sends the
    /// request and subtracts 1.2. That runs 14, 12.8, … 0.8, so 12 re-sends happen before the value
    /// reaches -0.4 and the waiting indicator is cleared.
    /// </summary>
    static float AutoRequestTime = -1;
    /// <summary>
    /// Each RequestLogining starts one of these checks, and each re-send starts the next one, so
    /// the checks form a single chain until the budget runs out or a reply arrives and stops all
    /// coroutines.
    /// </summary>
    IEnumerator delayCheckToReRequest()
    {
        yield return new WaitForSeconds(1.2f);
        if (AutoRequestTime > 0)
        {
            Debuger.Log("重连中");
            // HttpLoginKey still holds the URL in flight; if a reply has already emptied it, the
            // new RequestLogining returns at once.
            StartCoroutine(RequestLogining(HttpLoginKey));
            AutoRequestTime -= 1.2f;
        }
        else
        {
            UICenter.instance.ClearWaiting();
        }
    }
    /// <summary>
    /// URL of the login request in flight, empty when none. Copies of the same request from retries
    /// all compare equal to it.
    /// </summary>
    static string HttpLoginKey = string.Empty;
    IEnumerator RequestLogining(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        UICenter.instance.ClearWaiting();
        UICenter.instance.ShowHideWaiting(true);
        HttpLoginKey = url;
        string curHttpLoginKey = HttpLoginKey;
        // The budget is armed only when none is set, so retries of the same login do not refill
        // it.
        if (AutoRequestTime < 0) {
            AutoRequestTime =14f;
        }
        StartCoroutine(delayCheckToReRequest());
        WWW www = new WWW(url.ToString());
        yield return www;
        // A reply is processed only if no different login URL was started meanwhile. The first
        // reply for the current URL wins, because it empties HttpLoginKey and stops every
        // coroutine, which drops the other in-flight copies.
        if (curHttpLoginKey.CompareTo(HttpLoginKey) != 0) {
            Debuger.Log("RequestLogin 请求多次 以相同为准");
            yield break;
        }
        UICenter.instance.ShowHideWaiting(false);
        HttpLoginKey = string.Empty;
        AutoRequestTime = -1;
        StopAllCoroutines();
        if (www.error == null && www.text != null)
        {
            Debuger.Log(www.text);
            JsonData json = JsonMapper.ToObject(www.text);
            // "Err" arrives as a JSON value and is parsed from its string form; 0 means success,
            // 26 means the player must join a team room, and any other code goes to ErrCodeTips.
            switch (int.Parse(json["Err"].ToString()))
            {
                case 0:
                    PlayerName = curPlayerName;
                    // "Address" is "host:port". The port is parsed from the full string before
                    // ServerIP is cut down to the host, so this order matters. For example,
                    // "host:9000" gives ServerPort 9000 and ServerIP "host".
                    ServerIP = json["Address"].ToString();
                    LoginKey = json["Key"].ToString();
                    ServerPort = int.Parse(ServerIP.Split(new char[] { ':' })[1]);
                    ServerIP = ServerIP.Split(new char[] { ':' })[0];
                    // Only model 1 (joining a friend) needs an extra notification; every
                    // successful login refreshes the friend list.
                    switch (curModel)
                    {
                        case 1:
                            PlayerManager.instance.JoinFriendGameOK();
                            break;
                    }
                    PlayerManager.instance.HttpGetFriendList();
                    Debuger.Log("RoomIP: " + ServerIP + ":" + ServerPort);
                    OnLoginSendMessage(curDev);
                    OnRegisterSendMessage(curDev);
					// Connects the room socket with up to 5 attempts and the waiting indicator
					// shown, then sends MsgLogin with the key just received.
					StartCoroutine(CheckConnectedNet(NetManager.instance, ServerIP, ServerPort, () =>
					{
						MsgLogin(PlayerName, LoginKey, PlayerManager.IsNew);
					}, 5, true));
                    break;
                // Code 26 from the login URL carries a RoomId, and the client joins that room
                // through the team server instead of showing a tip.
                case 26:
                    uint RoomID = uint.Parse(json["RoomId"].ToString());
                    ReqJoinTeamGame(RoomID);
                    break;
                default:
                    ErrCodeTips(uint.Parse(json["Err"].ToString()));
                    break;
            }
        }
        else
        {
            Debuger.Log(www.error);
            // A transport failure shows the raw WWW error text, without any retry beyond the
            // budget already running.
            PopMessageUIItem.Show("Err:"+www.error, PopMessageUIItem.PopType.Success, false);
        }
        yield break;
    }
    #endregion
    /// <summary>
    /// Readies and starts the game in PlayerManager before sending message 1 on the room socket;
    /// the reply comes back as MsgLoginResult through the handler registered for id 1 in
    /// NetManagerInit.
    /// </summary>
    public void MsgLogin(string name, string key,bool isNew)
    {
        Debuger.Log("MsgLogin");
        usercmd.MsgLogin login = new usercmd.MsgLogin();
        login.key = key;
        login.name = name;
		login.IsNew = isNew;

        PlayerManager.instance.ReadyGame();
        PlayerManager.instance.GameStart();
        NetManager.instance.Send(1, login);
        P2PWorkUpdate.instance.Init ();
    }

    /// <summary>
    /// Derived from LoginServer on every read, so a changed LoginServer takes effect immediately.
    /// </summary>
    public static string HttpMsgURL
    {
        get
        {
            return LoginServer + "/msg";
        }
    }

    public static string LoginURL
    {
        get
        {
            return LoginServer + "/login";
        }
    }

    /// <summary>
    /// Appends "/echo" to whatever base URL is passed in; the result is the URL for the delay
    /// check.
    /// </summary>
    public static string GetCheckDelayURL(string url)
    {
        return url + "/echo";
    }

    #endregion
    #region CMD
    /// <summary>
    /// Turns a server error code into a localized popup, and for a few codes into extra action. It
    /// always clears the waiting indicator first, so code 0 does nothing else. Code 5 forces the
    /// account panel open unless it is already shown. Code 7 logs in again over HTTP. Code 13
    /// leaves the ready screen. Code 21 goes to OnLoginOther, and 79995 goes to OnBigErr. Codes 31
    /// to 33 show only the number. An unlisted code such as 99 shows the generic text followed by
    /// "(99)".
    /// </summary>
    public static void ErrCodeTips(uint err)
    {
        UICenter.instance.ClearWaiting();
        switch (err)
        {
            case 0:
                break;
            case 1:
                Debuger.Log("名字非法");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("246"), PopMessageUIItem.PopType.Success, false);
                break;
            case 2:
                Debuger.Log("版本号错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("247"), PopMessageUIItem.PopType.Success, false);
                break;
            case 3:
                Debuger.Log("未找到房间");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("248"), PopMessageUIItem.PopType.Success, false);
                break;
            case 4:
                Debuger.Log("数据库错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("249"), PopMessageUIItem.PopType.Success, false);
                break;
			case 5:
				Debuger.Log("密码错误");
				PopMessageUIItem.Show(LanguageManager.GetLanguage("271"), PopMessageUIItem.PopType.Success, false);
				// Skipped when the change-name panel is already open, so repeated password errors
				// do not reopen it or reset its input.
				if (UICenter.instance.CurUIPopPanel != UIPopPanelType.ChangeName)
				{
					ChangeNamePopPanel.ForceOpen = true;
					ChangeNamePopPanel.InputNameString = LocalDataManager.PlayerAccount;
					ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
					UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
				}
				break;
			case 6:
				Debuger.Log("参数错误");
				PopMessageUIItem.Show(LanguageManager.GetLanguage("250"), PopMessageUIItem.PopType.Success, false);
				break;
            case 7:
                Debuger.Log("session错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("251"), PopMessageUIItem.PopType.Success, false);
                // Uses the singleton, so this code path needs an awakened NetworkUpdater.
                instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);
                break;
            case 8:
                Debuger.Log("解码错误");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("252"), PopMessageUIItem.PopType.Success, false);
                break;
            case 9:
                Debuger.Log("未知指令");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("267"), PopMessageUIItem.PopType.Success, false);
                break;
            case 10:
                Debuger.Log("账号名已存在");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("258"), PopMessageUIItem.PopType.Success, false);
                break;
            case 11:
                Debuger.Log("账号不存在");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("253"), PopMessageUIItem.PopType.Success, false);
                break;
            case 12:
                Debuger.Log("玩家离线");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("254"), PopMessageUIItem.PopType.Success, false);
                break;
            case 13:
                Debuger.Log("目标房间已满");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("268"), PopMessageUIItem.PopType.Success, false);
                // Only the ready screen is abandoned; a full room reported at any other time just
                // shows the popup.
                if (UICenter.instance.CurUIPanel == UIPanelType.ReadyGame)
                {
                    instance.StopAllCoroutines();
                    NetManager.instance.Disconnect(true);
                    UICenter.instance.ChangePanel(UIPanelType.GameName);
                }
                break;
            case 14:
                Debuger.Log("玩家不在游戏");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("269"), PopMessageUIItem.PopType.Success, false);
                break;
            case 15:
                Debuger.Log("关注人数满");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("270"), PopMessageUIItem.PopType.Success, false);
                break;
            case 16:
                Debuger.Log("不能关注自己");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("272"), PopMessageUIItem.PopType.Success, false);
                break;
            case 17:
                Debuger.Log("验证失败");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("241"), PopMessageUIItem.PopType.Success, false);
                break;
            case 18:
                Debuger.Log("操作太快");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("241"), PopMessageUIItem.PopType.Success, false);
                break;
            case 19:
                Debuger.Log("邮箱已绑定");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("290"), PopMessageUIItem.PopType.Success, false);
                break;
            case 20:
                Debuger.Log("邮箱不合法");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("289"), PopMessageUIItem.PopType.Success, false);
                break;
            case 21:
                Debuger.Log("其它地方登录");
                OnLoginOther();
                break;
            case 22:
                Debuger.Log("彩豆不足");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("702"), PopMessageUIItem.PopType.Success, false);
                break;
            case 23:
                Debuger.Log("麦上有人");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("703"), PopMessageUIItem.PopType.Success, false);
                break;
            case 24:
                Debuger.Log("语音服务器出错");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("705"), PopMessageUIItem.PopType.Success, false);
                break;
            case 25:
                Debuger.Log("未找到组队服务器");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("716"), PopMessageUIItem.PopType.Success, false);
                break;
            case 26:
                Debuger.Log("组队模式暂不能加入");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("721"), PopMessageUIItem.PopType.Success, false);
                break;
            case 27:
                Debuger.Log("已在组队游戏中");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("722"), PopMessageUIItem.PopType.Success, false);
                break;
            case 28:
                Debuger.Log("队伍已满");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("723"), PopMessageUIItem.PopType.Success, false);
                break;
            case 29:
                Debuger.Log("组队邀请失效");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("724"), PopMessageUIItem.PopType.Success, false);
                break;
            case 30:
                Debuger.Log("只有队长才能点开始游戏");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("725"), PopMessageUIItem.PopType.Success, false);
                break;
            case 31:
                Debuger.Log("不在组队状态");
                PopMessageUIItem.Show(""+err, PopMessageUIItem.PopType.Success, false);
                break;
            case 32:
                Debuger.Log("未找到目标房间");
                PopMessageUIItem.Show("" + err, PopMessageUIItem.PopType.Success, false);
                break;
            case 33:
                Debuger.Log("未找到目标队伍");
                PopMessageUIItem.Show("" + err, PopMessageUIItem.PopType.Success, false);
                break;
            case 79995:
                OnBigErr();
                break;
            default:
                Debuger.Log("未知错误("+err+")");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("241") + "(" + err + ")", PopMessageUIItem.PopType.Success, false);
                break;
        }
    }
    #endregion
    /// <summary>
    /// Each frame calls Update on both managers, then the stall watchdog, then the heartbeat check.
    /// </summary>
    void Update()
    {
        NetManager.instance.Update();
        NetManager.instanceTeam.Update();
        LostCheck();
		SendHeartPack();
    }
    /// <summary>
    /// About once per second of accumulated frame time, this compares the wall-clock time since the
    /// previous check. During normal play that gap is about 1 second. It grows only when frames
    /// stop, for example while the app is suspended: after a 45-second pause the next check sees
    /// more than 30 seconds, drops the room socket and runs OnLostConnect.
    /// </summary>
    void LostCheck()
    {
        if (this.curTime > 1)
        {
            if ((System.DateTime.Now - this.cutTime).TotalSeconds > 30)
            {
                NetManager.instance.Disconnect(true);
                OnLostConnect();
            }
            this.cutTime = System.DateTime.Now;
            this.curTime = 0;
        }
        curTime += Time.deltaTime;
    }

    /// <summary>
    /// Sends a heartbeat on each socket only after its login succeeded and real time has reached
    /// its SendHeartTime; moving SendHeartTime forward is left to NetManager.
    /// </summary>
    void SendHeartPack()
    {
        if (NetManager.instance.isConnectedLoginOK && Time.realtimeSinceStartup >= NetManager.instance.SendHeartTime)
        {
            SendClientHeartBeat();
        }
        if (NetManager.instanceTeam.isConnectedLoginOK && Time.realtimeSinceStartup >= NetManager.instanceTeam.SendHeartTime)
        {
            SendReqHeartBeat();
        }
    }
    /// <summary>
    /// Registers the room socket's handlers by message id, some as literal numbers and some through
    /// the cmd enum. An HTTP error is passed to ErrCodeTips only when its runtime type is exactly
    /// RetErrorMsg; any other error type is ignored.
    /// </summary>
    public void NetManagerInit()
    {
        NetManager.instance.listenClose(OnLostConnect);
        NetManager.instance.RegHttpErrorType(new RetErrorMsg().GetType());
        NetManager.instance.OnHttpMsgErrCallBack = (err) =>
        {
            if (err.GetType() != new RetErrorMsg().GetType())
            {
                return;
            }
            RetErrorMsg msg = (RetErrorMsg)err;
            ErrCodeTips(msg.RetCode);
        };
        MessageData getMsgData = NetManager.instance.getMessageData;
        getMsgData.RegHandle<MsgLoginResult>(1, OnMsgLoginResult);
		getMsgData.RegHandle<MsgTop>(2, OnMsgTop);
		getMsgData.RegHandle<RetTeamRankList>((int)cmd.RETTEAMTOP, OnMsgTeamTop);
        getMsgData.RegHandle<MsgAddPlayer>(3, OnMsgAddPlayer);
        getMsgData.RegHandle<MsgScene>(5, OnMsgScene);
        getMsgData.RegHandle<BallMove>(6, OnMsgMove);
        getMsgData.RegHandle<MsgRelife>(9, OnMsgRelife);
        getMsgData.RegHandle<MsgDeath>(10, OnMsgDeath);
        getMsgData.RegHandle<MsgEndRoom>(11, OnMsgEndRoom);
        getMsgData.RegHandle<MsgRename>(12, OnMsgRename);
        getMsgData.RegHandle<RetSystemMsg>(24, OnMsgSystemMsg);
        getMsgData.RegHandle<MsgBreak>(7, OnMsgBreak);
        getMsgData.RegHandle<MsgFeed>(8, OnMsgFeed);
        getMsgData.RegHandle<RetAddWatcher>(35, OnAddWatched);
		getMsgData.RegHandle<RetErrorMsg>(25, OnErrorMsg);
		getMsgData.RegHandle<ClientHeartBeat>((int)cmd.CLIENTHEARTBEAT, OnMsgClientHeartBeat);

        getMsgData.RegHandle<RetVoiceInfo>((int)cmd.RETVOICEINFO, OnRetVoiceInfo);
        getMsgData.RegHandle<RetToSpeak>((int)cmd.RETTO_SPEAK, OnToSpeak);
        getMsgData.RegHandle<RetSpeakUser>((int)cmd.RETSPEAKUSER, OnRetSpeakUser);
		getMsgData.RegHandle<RetTeamMemPos>((int)cmd.RETTEAMMEMPOS, OnRetTeamMemPos);
    }
	/// <summary>
	/// Room-socket error messages go to the same ErrCodeTips table as HTTP and team errors; a null
	/// message is ignored.
	/// </summary>
	public static void OnErrorMsg(RetErrorMsg msg)
	{
		if (msg != null)
		{
			ErrCodeTips(msg.RetCode);
		}
	}


    #region OnMsg

    /// <summary>
    /// Power is the direction's length scaled by 100 and truncated, so a length of 0.756 sends 75;
    /// the direction itself is converted to a way value by GameData.Vec3ToWay.
    /// </summary>
    public void MsgMove(Vector3 dir)
    {
        usercmd.MsgMove move = new usercmd.MsgMove();
        move.power = (int)(dir.magnitude * 100);
        move.way = GameData.Vec3ToWay(dir);
        NetManager.instance.Send(6, move);
    }

    public void MsgDetailInfo(RetDetailInfo detailInfo)
    {
        NetManager.instance.Send(13, detailInfo);
    }
    public void MsgBreak(MsgBreak brek)
    {
        NetManager.instance.Send(7, brek);
    }
    /// <summary>
    /// BeBreak 0 plays the sound for the player's own split, and any other value plays the sound
    /// for another player's split.
    /// </summary>
    public static void OnMsgBreak(usercmd.MsgBreak brek)
    {
        if (brek.BeBreak == 0)
		{
			SoundManager.instance.PlayEvent(SoundType.SelfSpilt, false,1);
		}
        else
		{
			SoundManager.instance.PlayEvent(SoundType.OtherSpilt, false,1);
		}
    }
    public void MsgFeed(MsgFeed feed)
    {
        NetManager.instance.Send(8, feed);
    }
    public static void OnMsgFeed(MsgFeed feed)
    {
		SoundManager.instance.PlayEvent(SoundType.Pop, false, 1);
    }

    /// <summary>
    /// Asks the room server to bring the named player back; the reply arrives as MsgRelife and is
    /// forwarded to PlayerManager.Relife.
    /// </summary>
    public void MsgRelife(string playerName)
    {
        usercmd.MsgRelife msg = new usercmd.MsgRelife();
        msg.name = playerName;
        NetManager.instance.Send(9, msg);
    }

	public void SendClientHeartBeat()
	{
		usercmd.ClientHeartBeat msg = new ClientHeartBeat();
		NetManager.instance.Send(16, msg);
	}

	#endregion
	#region ReceiveMsg
	public static void OnMsgClientHeartBeat(usercmd.ClientHeartBeat beat)
	{
	}
    public static void OnMsgRelife(usercmd.MsgRelife msg)
    {
        PlayerManager.instance.Relife(msg);
    }
    public static void OnMsgRename(usercmd.MsgRename msg)
    {
        PlayerManager.instance.Rename(msg);
    }
    public static void OnMsgDeath(usercmd.MsgDeath msg)
    {
        PlayerManager.instance.Death(msg);
    }
    public static void OnMsgEndRoom(usercmd.MsgEndRoom msg)
    {
        PlayerManager.instance.EndRoom(msg);
    }
    static void OnAddWatched(RetAddWatcher msg)
    {
        PlayerManager.instance.AddWatcher(msg);
    }

	/// <summary>
	/// Voice setup runs only when the microphone feature is open. It points MicPhoneCenter at the
	/// voice server, stores the voice RoomId on PlayerManager, and registers the microphone only if
	/// talking is switched on locally.
	/// </summary>
	static void OnRetVoiceInfo(RetVoiceInfo info)
	{
		if (!MicPhoneCenter.isOpenMic)
		{
			return;
		}
		Debuger.Log("OnRetVoiceInfo:" + info.Address);

		MicPhoneCenter.instance.SetIP(info.Address);
		MicPhoneCenter.instance.Init();
		PlayerManager.instance.RoomID = info.RoomId;
		if (LocalDataManager.IsTalkON)
		{
			MicPhoneCenter.instance.RegisterMic();
		}
	}
	/// <summary>
	/// Only one speak callback can wait at a time; it receives the Money value from a successful
	/// RetToSpeak.
	/// </summary>
	public void ToSpeak(System.Action<int> onok)
	{
		Debuger.Log("ToSpeak");
		OnOk = onok;
		NetManager.instance.Send((int)cmd.REQTO_SPEAK, new usercmd.ReqToSpeak());
	}
	static System.Action<int> OnOk = null;
	/// <summary>
	/// The callback runs and is cleared only on a success code while the local player is really
	/// playing; after a failure it stays stored until a later success or the next ToSpeak.
	/// </summary>
	static void OnToSpeak(RetToSpeak speak)
	{
		if (!MicPhoneCenter.isOpenMic)
		{
			return;
		}
		if (PlayerManager.instance.isRealSelf)
		{
			Debuger.Log("OnToSpeak:" + speak.RetCode);
			
			if (speak.RetCode == (uint)CmdErrCode.ERR_SUCCESS)
			{
				MicPhoneCenter.instance.StartRecordMic((uint)speak.Time);
				if (OnOk != null)
				{
					OnOk(((int)speak.Money));
					OnOk = null;
				}
			}
			
		}
	}
    
    /// <summary>
    /// Every client shows the mic marker on the speaking ball, but only clients other than the
    /// speaker play the audio, and they set OverTime to the current time plus NeedTm.
    /// </summary>
    static void OnRetSpeakUser(RetSpeakUser user)
	{
		if (!MicPhoneCenter.isOpenMic)
		{
			return;
		}
		Debuger.Log("OnRetSpeakUser:" + user.Name);
		MicPhoneCenter.instance.TalkingPlayerID = user.Id;
		MicPhoneCenter.instance.TalkingPlayerName = user.Name;
		PlayerManager.instance.ShowBallMic(true, user.Id, user.NeedTm);
		if (user.Id != LocalDataManager.ID)
		{
			MicPhoneCenter.instance.OverTime = Time.time + user.NeedTm;
			MicPhoneCenter.instance.StartPlayMic(user.TotalTm, user.NeedTm);
		}
	}
	#endregion


    #region Team


	/// <summary>
	/// Configures the team socket: it sets the heartbeat scale, sends closure to the same
	/// OnLostConnect as the room socket, and registers the team message handlers.
	/// </summary>
	public void NetManagerTeamInit()
    {
		NetManager.instanceTeam.HaertTimeScale = 3;
		NetManager.instanceTeam.listenClose(OnLostConnect);
        MessageData getMsgData = NetManager.instanceTeam.getMessageData;
       
        getMsgData.RegHandle<RetTeamLogin>((int)cmd.RETTEAMLOGIN, OnLoginTeamSever);
        getMsgData.RegHandle<RetOnlineFriendList>((int)cmd.RETONLINEFRIENDLIST, OnRetOnlineFriendList);
        getMsgData.RegHandle<RetTeamInvite>((int)cmd.RETTEAMINVITE, OnRetTeamInvite);
        getMsgData.RegHandle<RetDoInvite>((int)cmd.RETDOINVITE, OnRetDoInvite);
        getMsgData.RegHandle<RetTeamInviteList>((int)cmd.RETTEAMINVITELIST, OnRetTeamInviteList);
        getMsgData.RegHandle<RetStartGame>((int)cmd.RETSTARTGAME, OnRetStartGame);
        getMsgData.RegHandle<RetDissolveTeam>((int)cmd.RETDISSOLVETEAM, OnRetDissolveTeam);
        getMsgData.RegHandle<RetChangeName>((int)cmd.RETCHANGENAME, OnRetChangeName);
        getMsgData.RegHandle<RetErrorCmd>((int)usercmd.cmd.RETERRORCMD, OnRetErrorCmd);
    }

    /// <summary>
    /// Starts at load time, so isTeamSeverOpen is true until a check stores a later time.
    /// GetSeverOpenTime returns the seconds still to wait, and the value turns negative once the
    /// server is open. For example, an OpenTime 90 seconds ahead reads 90 and closed.
    /// </summary>
    static System.DateTime OpenTime = System.DateTime.Now;
    public static bool isTeamSeverOpen{get{ return (System.DateTime.Now - OpenTime).TotalSeconds >= 0; }}
    public static int GetSeverOpenTime()
    {
        return (int)(OpenTime - System.DateTime.Now).TotalSeconds;
    }
    static System.Action OnTeamSeverTime = null;
    /// <summary>
    /// Sends HTTP request 42 with the chosen loading flag and keeps onok for
    /// OnCheckTeamSeverOpenTime; a later call replaces a callback that is still pending.
    /// </summary>
    public void CheckTeamSeverOpenTime(bool needloading = false, System.Action onok = null)
    {
		Debuger.Log("CheckTeamSeverOpenTime");
        NetManager.instance.NeedLoading = needloading;
        ReqCheckTeam(OnCheckTeamSeverOpenTime);
        OnTeamSeverTime = onok;
    }
    /// <summary>
    /// Converts the server's remaining seconds to an absolute time, so 120 means the server opens
    /// two minutes from now and 0 means it is open already. The stored callback runs once only on
    /// success and stays stored after an error.
    /// </summary>
    public void OnCheckTeamSeverOpenTime(ReqCheckTeam time,RetErrorMsg msg)
    {
        if(msg == null && time != null)
        {
			Debuger.Log("OnCheckTeamSeverOpenTime");

            OpenTime = System.DateTime.Now.AddSeconds((int)time.OpenTime);

            if(OnTeamSeverTime != null)
            {
                OnTeamSeverTime();
                OnTeamSeverTime = null;
            }
        }
    }
    /// <summary>
    /// Closes any team connection and asks for the team server's address through HTTP request 39,
    /// without the loading indicator.
    /// </summary>
    public void ConnectTeamSever()
    {
        NetManager.instanceTeam.Disconnect(true);
        NetManager.instance.NeedLoading = false;
        HttpRetTeamAddr(OnConnectTeamSever);
    }
    /// <summary>
    /// Splits "host:port" and connects the team socket with 5 attempts and no waiting indicator,
    /// then logs in with the key from the same reply. StopAllCoroutines here also ends any
    /// room-socket retry loop or login retry in progress.
    /// </summary>
    public void OnConnectTeamSever(RetTeamAddr data, RetErrorMsg msg)
    {
        if (msg == null && data != null)
        {
            Debuger.Log("TeamSever: " + data.Address);
            string[] ips = data.Address.Split(new char[] { ':' });

			StopAllCoroutines();
			StartCoroutine(CheckConnectedNet(NetManager.instanceTeam, ips[0], int.Parse(ips[1]), () => 
			{
				LoginTeamSever(LocalDataManager.PlayerName, data.Key);
			}, 5, false));
        }
    }
    public void LoginTeamSever(string playername, string key)
    {
		Debuger.Log("LoginTeamSever");
        usercmd.ReqTeamLogin login = new usercmd.ReqTeamLogin();
        login.Name = playername;
        login.Key = key;
        NetManager.instanceTeam.Send((int)usercmd.cmd.REQTEAMLOGIN, login);
    }
	/// <summary>
	/// True while Time.time has not passed LeftLastRoomTime. For example, a team login at time 100
	/// with RemTime 30 keeps this true until time 130.
	/// </summary>
	public static bool IFNeedReLoginTeamRoom
	{
		get
		{
			return Time.time - LeftLastRoomTime <= 0f;
		}
	}
	public static float LeftLastRoomTime = 0f;
    /// <summary>
    /// Setting LoginOk lets SendHeartPack start team heartbeats and stops CheckConnectedNet from
    /// retrying the team socket.
    /// </summary>
    public static void OnLoginTeamSever(RetTeamLogin ok)
    {
		Debuger.Log("登录Team成功");
        NetManager.instanceTeam.LoginOk = true;
		LeftLastRoomTime = Time.time + ok.RemTime;
    }

    /// <summary>
    /// Shows the waiting indicator until OnRetOnlineFriendList hides it; the list updates the
    /// invite panel only if that panel is open.
    /// </summary>
    public void ReqOnlineFriendList()
    {
		Debuger.Log("ReqOnlineFriendList");
        UICenter.instance.ShowHideWaiting(true);
        NetManager.instanceTeam.Send((int)usercmd.cmd.REQONLINEFRIENDLIST, new usercmd.ReqOnlineFriendList());
    }
    public static void OnRetOnlineFriendList(RetOnlineFriendList list)
    {
        UICenter.instance.ShowHideWaiting(false);
		Debuger.Log("OnRetOnlineFriendList");
        if (InvidingButton.SelfPanel != null)
        {
            InvidingButton.SelfPanel.RefreshPanel(list.Players);
        }
    }

    /// <summary>
    /// The id list is copied into the request, so later changes to the caller's list do not affect
    /// it.
    /// </summary>
    public void ReqTeamInvite(List<ulong> ids)
    {
        usercmd.ReqTeamInvite invite = new usercmd.ReqTeamInvite();
        invite.Ids.AddRange(ids.ToArray());
        NetManager.instanceTeam.Send((int)usercmd.cmd.REQTEAMINVITE, invite);
    }
    public static void OnRetTeamInvite(RetTeamInvite inv)
    {
		Debuger.Log("OnRetTeamInvite");
        InvideBoxPanel.instance.Open(inv);
    }
    public void ReqDoInvite(ulong leaderid, System.Action okAction, uint yes = 1)
    {
        DoInviteOK = okAction;
        usercmd.ReqDoInvite dinv = new usercmd.ReqDoInvite();
        dinv.LeaderId = leaderid;
        dinv.Options = yes;//1是接受 0是拒绝
        NetManager.instanceTeam.Send((int)usercmd.cmd.REQDOINVITE, dinv);
    }
    public static void OnRetDoInvite(RetDoInvite ok)
    {
		Debuger.Log("OnRetDoInvite:" + ok.RetCode);
        if (ok.RetCode == (uint)usercmd.CmdErrCode.ERR_SUCCESS)
        {
            if (instance.DoInviteOK != null)
            {
                instance.DoInviteOK();
                instance.DoInviteOK = null;
            }
        }
    }
    public void ReqTeamInviteList()
    {
        NetManager.instanceTeam.Send((int)usercmd.cmd.REQTEAMINVITELIST, new ReqTeamInviteList());
    }
    /// <summary>
    /// The list refreshes whichever of the two invite panels is current; if neither is shown, the
    /// reply is dropped.
    /// </summary>
    public static void OnRetTeamInviteList(RetTeamInviteList list)
    {
		Debuger.Log("OnRetTeamInviteList");
        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.InvidedPanel)
        {
            InvidedButton.SelfPanel.RefreshPanel(list.Players);
        }
        else if (UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel)
        {
            BeInvideButton.SelfPanel.RefreshPanel(list.Players);
        }
    }
	/// <summary>
	/// Both team-game requests show the waiting indicator; the start reply hides it in
	/// OnRetStartGame.
	/// </summary>
	public void ReqStartTeamGame()
	{
		UICenter.instance.ShowHideWaiting(true);
		WaitNetPanel.maxTime = 3f;
		NetManager.instanceTeam.Send((int)usercmd.cmd.REQSTARTGAME, new usercmd.ReqStartGame());
	}
    /// <summary>
    /// Called from the login flow when the login URL answers with code 26 and a RoomId.
    /// </summary>
    public void ReqJoinTeamGame(uint roomid)
	{
		UICenter.instance.ShowHideWaiting(true);
		WaitNetPanel.maxTime = 3f;
		usercmd.ReqJoinTeamGame join = new ReqJoinTeamGame();
        join.RoomId = roomid;
        NetManager.instanceTeam.Send((int)usercmd.cmd.REQJOINTEAMGAME,join);
    }
	/// <summary>
	/// The team server answers with a game-room "host:port" and key. The client closes popups and
	/// connects the room socket as in a normal login, sending MsgLogin with that key.
	/// </summary>
	public static void OnRetStartGame(RetStartGame msg)
	{
		UICenter.instance.ShowHideWaiting(false);
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        Debuger.Log("TeamRoomIP: " + msg.Address);
        PlayerManager.instance.HttpGetFriendList();
		string[] ips = msg.Address.Split(new char[] { ':' });
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.CheckConnectedNet(NetManager.instance, ips[0], int.Parse(ips[1]), () =>
		{
			instance.MsgLogin(LocalDataManager.PlayerName, msg.Key, PlayerManager.IsNew);
		}, 5, true));
	}
	public void ReqDissolveTeam()
	{
		NetManager.instanceTeam.Send((int)usercmd.cmd.REQDISSOLVETEAM, new RetDissolveTeam());
	}
	public static void OnRetDissolveTeam(RetDissolveTeam team)
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
	}
	public void ReqChangeName(string newname,System.Action OK)
	{
		usercmd.ReqChangeName change = new ReqChangeName();
		change.Name = newname;
		ChangeNameOK = OK;
		NetManager.instanceTeam.Send((int)cmd.REQCHANGENAME, change);
	}
	/// <summary>
	/// The change-name callback runs and is cleared only on a success code; otherwise it stays
	/// stored until the next ReqChangeName.
	/// </summary>
	public static void OnRetChangeName(RetChangeName cn)
	{
		if(cn.RetCode == (uint)usercmd.CmdErrCode.ERR_SUCCESS)
		{
			Debuger.Log("改名成功");
			if (ChangeNameOK != null)
			{
				ChangeNameOK();
				ChangeNameOK = null;
			}
		}
	}
	/// <summary>
	/// Team-socket errors use the same code table as every other error source.
	/// </summary>
	public static void OnRetErrorCmd(RetErrorCmd err)
	{
		ErrCodeTips(err.RetCode);
	}

	public void SendReqHeartBeat()
	{
		usercmd.ReqHeartBeat msg = new ReqHeartBeat();
		NetManager.instanceTeam.Send((int)cmd.REQHEARTBEAT, msg);
	}
    #endregion
    #region Login Again
    
    /// <summary>
    /// Called when either socket closes and by the stall watchdog. It resets the UI and sound, ends
    /// the game, stops this behaviour's coroutines and starts an HTTP login again through
    /// HttpReqLogo, which also drops the room socket.
    /// </summary>
    public static void OnLostConnect()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        UICenter.instance.ChangePanel(UIPanelType.GameName);
        SoundManager.instance.PlayBack(SoundType.None);
        SoundManager.instance.PlayEvent(SoundType.End, true, 1);
        PlayerManager.instance.StartCoroutine(PlayerManager.instance.GameOver(true));
        PopMessageUIItem.Show(LanguageManager.GetLanguage("186"), PopMessageUIItem.PopType.Success, false);
        instance.StopAllCoroutines();
		instance.HttpReqLogo (PlayerHandle.Instance.OnRecordIDAndAccount);
        P2PWorkUpdate.instance.Init();
		MicPhoneCenter.instance.DegisterMic();
	}
	/// <summary>
	/// Same reset as a lost connection, but without the popup and without deregistering the
	/// microphone.
	/// </summary>
	public static void OnBigErr()
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		UICenter.instance.ChangePanel(UIPanelType.GameName);
		SoundManager.instance.PlayBack(SoundType.None);
		SoundManager.instance.PlayEvent(SoundType.End, true, 1);
		PlayerManager.instance.StartCoroutine(PlayerManager.instance.GameOver(true));
		instance.StopAllCoroutines();
		instance.HttpReqLogo (PlayerHandle.Instance.OnRecordIDAndAccount);
		P2PWorkUpdate.instance.Init();
	}
    /// <summary>
    /// Drops both sockets and shows a message box, and unlike OnLostConnect it does not log in
    /// again.
    /// </summary>
    public static void OnLoginOther()
    {
        UICenter.instance.ChangePanel(UIPanelType.GameName);
        SoundManager.instance.PlayBack(SoundType.None);
        SoundManager.instance.PlayEvent(SoundType.End, true, 1);
        PlayerManager.instance.StartCoroutine(PlayerManager.instance.GameOver(true));
        NetManager.instance.Disconnect(true);
        NetManager.instanceTeam.Disconnect(true);

        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("701"));
    }
    


    #endregion

    void OnDestroy()
    {
        NetManager.instance.Destory();
        NetManager.instanceTeam.Destory();
    }

    /// <summary>
    /// Uses Umeng's device info and falls back to Unity's device identifier when that is null.
    /// </summary>
    public string GetDeviceInfo() {
		string devInfo = Umeng.Analytics.GetDeviceInfo();
		if (devInfo == null)
		{
			devInfo = SystemInfo.deviceUniqueIdentifier;
			Debuger.Log("SystemInfo.deviceUniqueIdentifier: " +devInfo);
		}
		return devInfo;
    }
	private void OnLoginSendMessage(string userID)
	{
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }
	}
	private void OnRegisterSendMessage(string userID)
	{
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }
    }

	public void OnIosComment()
	{

	}
    public void SetAudioRoute(bool isopen)
    {
		Loom.RunAsync(() =>
        {
        });
    }


    /// <summary>
    /// The HTTP helpers pass a numeric request id and a flat array of alternating keys (a char or a
    /// string) and values to NetManager.httpRequest; the typed callback receives the decoded reply
    /// or a RetErrorMsg.
    /// </summary>
    public void HttpReqChangeIcon(System.Action<RetErrorMsg> callBack, int index)
    {
        NetManager.instance.httpRequest(17, callBack, new object[] { 'u', LocalDataManager.ID, 'i', index});
    }
    public void HttpReqSetUserSign(System.Action<RetErrorMsg> callBack, string sign)
    {
        NetManager.instance.httpRequest(29, callBack, new object[] { 's', sign});
    }
    public void HttpReqDetailInfoSelf(System.Action<RetDetailInfo, RetErrorMsg> callBack)
    {
        HttpReqDetailInfo(callBack, LocalDataManager.ID);
    }
    public void HttpReqDetailInfo(System.Action<RetDetailInfo, RetErrorMsg> callBack, ulong Id)
    {
        NetManager.instance.httpRequest(13, callBack, new object[] { 'u', Id});
    }

    public void HttpReqFollowList( System.Action<RetFollowList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(21, callBack, new object[] { 'u', LocalDataManager.ID});
    }

	/// <summary>
	/// The page range is sent as "min,max", so the defaults send "0,6".
	/// </summary>
	public void HttpReqFansList(System.Action<RetFansList, RetErrorMsg> callBack,int min = 0,int max = 6)
    {
        NetManager.instance.httpRequest(22, callBack, new object[] { 'u', LocalDataManager.ID, 'p' , min + "," + max});
    }

	/// <summary>
	/// The loading flag is set on NetManager before the request is sent.
	/// </summary>
	public void HttpReRelationStat(System.Action<RetRelationStat, RetErrorMsg> callBack, bool loading = true)
    {
		NetManager.instance.NeedLoading = loading;
        NetManager.instance.httpRequest(28, callBack, new object[] { 'u', LocalDataManager.ID});
    }
    public void HttpReqBackList(System.Action<RetBlackList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(23, callBack, new object[] { 'u', LocalDataManager.ID });
    }
    public void HttpReqMatchlist(System.Action<RetMatchList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(14, callBack, new object[] { 'u', LocalDataManager.ID});
    }
    /// <summary>
    /// Same request id as the overload above, but for any player id instead of the local one.
    /// </summary>
    public void HttpReqMatchlist(System.Action<RetMatchList, RetErrorMsg> callBack, ulong id)
    {
        NetManager.instance.httpRequest(14, callBack, new object[] { 'u', id});
    }
    /// <summary>
    /// Drops the room socket, restarts the game state and clears the login retry state, so any
    /// pending RequestLogining retry ends. Explicit credentials are used when both are non-null.
    /// Otherwise saved credentials are used if the account and password are non-empty and the saved
    /// account list has entries. In any other case the account and password are sent as empty
    /// strings.
    /// </summary>
    public void HttpReqLogo(System.Action<RetLoginMsg, RetErrorMsg> callBack, string account = null, string password = null)
    {
        NetManager.instance.Disconnect(true);
        PlayerManager.instance.GameStart();

		StopAllCoroutines ();
		UICenter.instance.ClearWaiting();

        AutoRequestTime = -1;
        HttpLoginKey = string.Empty;
        if (account != null && password != null)
        {
            NetManager.instance.httpRequest(1, callBack, new object[] { 'a', account, 'p', password , "ver", Driver.VERSION, "dev", GetDeviceInfo(), "device", System.Uri.EscapeDataString(platform.platformString)});
        }
        else
        {
            if (LocalDataManager.PlayerAccount.Length > 0 && LocalDataManager.PlayerPassword.Length > 0 && LocalDataManager.GetAccountList().Length > 0)
            {
				NetManager.instance.httpRequest(1, callBack, new object[] { 'a', LocalDataManager.PlayerAccount, 'p', LocalDataManager.PlayerPassword, "ver", Driver.VERSION, "dev", GetDeviceInfo(), "device", System.Uri.EscapeDataString(platform.platformString) });
            }
            else
            {
				NetManager.instance.httpRequest(1, callBack, new object[] { 'a', string.Empty, 'p', string.Empty, "ver", Driver.VERSION, "dev", GetDeviceInfo(), "device", System.Uri.EscapeDataString(platform.platformString) });
            }
        }
        
    }

    public void HttpFillInfo(System.Action<RetErrorMsg> callBack, int sex, int isshow)
    {
        NetManager.instance.httpRequest(15, callBack, new object[] { 's', sex, "pos", isshow });
    }

    /// <summary>
    /// The caller supplies the whole key/value array, which is passed through unchanged.
    /// </summary>
    public void HttpSetAccount(System.Action<RetErrorMsg> callBack, params object[] args)
    {
        NetManager.instance.httpRequest(26, callBack, args);
    }

    public void HttpSetPassWord(System.Action<RetErrorMsg> callBack, string password)
    {
        NetManager.instance.httpRequest(27, callBack, new object[] { 'p', password });
    }
    public void HttpAddStar(System.Action<RetErrorMsg> callBack, ulong Id)
    {
        NetManager.instance.httpRequest(18, callBack, new object[] { 'u', Id});
    }
    public void HttpAddFollow(System.Action<RetErrorMsg> callBack, ulong Id)
    {
        NetManager.instance.httpRequest(19, callBack, new object[] { 'u', Id });
    }
    /// <summary>
    /// Following by name uses key 'a' with the same request id as following by numeric id.
    /// </summary>
    public void HttpAddFollow(System.Action<RetErrorMsg> callBack, string usrName)
    {
        NetManager.instance.httpRequest(19, callBack, new object[] { 'a', usrName });
    }

    public void HttpUnFollow(System.Action<RetErrorMsg> callBack, ulong Id)
    {
        NetManager.instance.httpRequest(20, callBack, new object[] { 'u', Id });
    }

    public void HttpRetFriendsList(System.Action<RetFriendsList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(34, callBack);
    }

    /// <summary>
    /// An empty or null follows string sends nothing, so the callback is never called in that case.
    /// </summary>
    public void HttpCheckFollows(System.Action<RetCheckFollows,RetErrorMsg> callBack, string follows)
    {
        if (!string.IsNullOrEmpty(follows))
        {
            NetManager.instance.httpRequest(30, callBack, new object[] {'f',follows });
        }
    }
    public void HttpEatNumRankList(System.Action<RetEatNumRankList,RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest(31, callBack, new object[] { 't',day });
    }
    public void HttpStarsNumRankList(System.Action<RetStarsNumRankList, RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest(33, callBack, new object[] { 't', day });
    }
    public void HttpRetFansNumRankList(System.Action<RetFansNumRankList, RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest(32, callBack, new object[] { 't', day });
    }
    public void HttpRetTeamAddr(System.Action<RetTeamAddr, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(39, callBack);
    }
    public void ReqCheckTeam(System.Action<ReqCheckTeam, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(42, callBack);
    }
    #region NewShop
    /// <summary>
    /// Shop requests 43 to 47 list items, and exchange or apply effects and skins by item id.
    /// </summary>
    public void RetShopList(System.Action<RetShopList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest(43, callBack);
    }

    public void ExcEffects(System.Action<RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(44, callBack, new object[] { "id", id });
    }
    public void UseEffects(System.Action<RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest(45, callBack, new object[] { "id", id });
    }

	public void ExcSkins(System.Action<RetErrorMsg> callBack, int id)
	{
		NetManager.instance.httpRequest(46, callBack, new object[] { "id", id });
	}
	public void UseSkins(System.Action<RetErrorMsg> callBack, int id)
	{
		NetManager.instance.httpRequest(47, callBack, new object[] { "id", id });
	}
    #endregion

	/// <summary>
	/// Handles the room login reply. On success it records start and sync times; the server time is
	/// in milliseconds, so 125000 becomes 125.0. It stores the local ID only for models 0 and 1, so
	/// watching a friend leaves it unchanged. A tname above 0 picks the team room and its
	/// background, and only when that asset is loaded. It then adds the own player, the other
	/// players and the balls, and marks LoginOk. On failure nothing happens, and CheckConnectedNet
	/// retries after its wait.
	/// </summary>
	public static void OnMsgLoginResult(MsgLoginResult result)
	{
		Debuger.Log("----------------------------MsgLoginResult---------------------------");
		if (result.ok)
		{
            PlayerManager.instance.StartTime = Time.time;
			PlayerManager.instance.netFrame = result.frame;
			PlayerManager.instance.netTime = (float)result.time / 1000;
			PlayerManager.instance.syncTime = System.DateTime.Now;
			PlayerManager.instance.SelfPlayerID = result.id;
			if (instance.curModel < 2)
			{
				LocalDataManager.ID = result.id;
			}
			PlayerManager.instance.TeamID = result.tname;
			if (result.tname > 0)
			{
				PlayerManager.instance.curRoomType = RoomType.Team;
                if (UICenter.instance.abRes.Contains("Back02"))
				    GameData.Back.material.mainTexture = AbResMgr.GetResouse<Texture2D>(UICenter.instance.abRes, "Back02");
			}
			else
			{
				PlayerManager.instance.curRoomType = RoomType.Free;
                if (UICenter.instance.abRes.Contains("Back01"))
				    GameData.Back.material.mainTexture = AbResMgr.GetResouse<Texture2D>(UICenter.instance.abRes, "Back01");
			}
			PlayerManager.instance.selfplayerid = (int)result.id;
			MsgPlayer self = new MsgPlayer();
			self.id = result.id;
			self.name = result.name;
			self.local = result.Local;
			self.tname = result.tname;
            self.Effects = result.Effects;
            self.Skins = result.Skins;
			PlayerManager.instance.AddPlayer(self);

			foreach (MsgPlayer i in result.others)
			{
                PlayerManager.instance.AddPlayer(i);
			}
			foreach (MsgBall i in result.balls)
			{
				PlayerManager.instance.AddPreBall(i);
			}

			PlayerManager.instance.ReadyGameOK();
			NetManager.instance.LoginOk = true;
            // Stopping coroutines here ends the CheckConnectedNet retry loop now that login
            // succeeded.
            instance.StopAllCoroutines();
		}
	}

	/// <summary>
	/// The remaining handlers pass decoded messages straight to PlayerManager; the free-room and
	/// team rankings both go to UpdateTopPlayers overloads.
	/// </summary>
	public static void OnMsgTop(MsgTop top)
	{
		PlayerManager.instance.UpdateTopPlayers(top);
	}
	public static void OnMsgTeamTop(RetTeamRankList top)
	{
		PlayerManager.instance.UpdateTopPlayers(top);
	}

	public static void OnMsgAddPlayer(MsgAddPlayer player)
	{
		PlayerManager.instance.AddPlayer(player.player);
	}

	public static void OnMsgScene(MsgScene scene)
	{
		PlayerManager.instance.UpdateScene(scene);
	}
	public static void OnRetTeamMemPos(RetTeamMemPos pos)
	{
		PlayerManager.instance.UpdateTeamMember(pos);
	}
	public static void OnMsgMove(BallMove move)
	{
        PlayerManager.instance.MoveBall(move);
	}
	public static void OnMsgSystemMsg(RetSystemMsg sysMsg)
	{
        PlayerManager.instance.UpdateSystemMsg(sysMsg);
	}
}
