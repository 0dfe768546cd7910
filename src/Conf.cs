using UnityEngine;
using System;

public enum ServerState {
    None,
    LoginConnecting,
    LoginConnected,
    LoginDisconnect,
    SubConnecting,
    SubConnected,
    SubDisConnect,
}

public enum SoundType {
    None,
    Bk,
    BeEat,
    End,
    SelfSpilt,    //自己分裂
    OtherSpilt,      //其他分裂
    Pop,
    Btn,
    Logo,
    Combine,
    Eat,
}

/// <summary>
/// Values run from 0 in declaration order. Inserting a member shifts every later value.
/// </summary>
public enum PlayerGameState : uint {
    Offline,
    Online,
    Playing,
    Watching,
    Team,
    TeamInv
}

public enum ControlType:int{
    controlBase,
    controlFood,
    controlPlayer,
    controlPlayerNpc,
    controlProtect,
    controlStaticMove
}

public enum FlowState {
    None,
    LoginingState,
    LoginRequestState,
    LoginRequestFinished,
    AddRoleState,
    ChoseRoleState,
    RequestAuth,
    RequestAuthed,
    AuthKeyState,
    LoginOK,
}

/// <summary>
/// 服务器返回错误码
/// </summary>
enum ResultCode {
    //发送给用户的结果
    ErrorCodeOkay = 0,
    /// <summary>
    /// Values are explicit, 0 is success, and no ErrorCode* value lies between 7 and 11.
    /// </summary>
    ErrorCodeName = 1,  //不合法的名字
    ErrorCodeVersion = 2, //客户端版本不正确，需要升级
    ErrorCodeRoom = 3,  //进入Ｒｏｏｍ的结果
    ErrorCodeDb = 4,    //数据库操作失败
    ErrorCodePass = 5,  //密码错误
    ErrorCodeParam = 6, //用户输入参数错误
    ErrorCodeSession = 7, //Session无效
    ErrorCodeNotExist = 11,    //玩家不存在
    ErrorCodeOffline = 12, //玩家不在线
    ErrorCodeIsFull = 13,  //人数已满
    ErrorCodeUnPlay = 14, //未开始游戏
    ErrorCodeFollow = 15, //已关注此人
    ErrorCodeSelf = 16, //不能关注自己
    ErrorCodeVerify = 17,    //认证失败
    ErrorCodeTooQuick = 18, //操作太快,点击太快
    RC_OK = 0,              //success, as ErrorCodeOkay
    Type_OK = 0,            //success, as ErrorCodeOkay
    ACCOUNT_INFO_SUCCESS = 0,   //account info saved (c=26)
    ACCOUNT_NAME_ERROR = 10,    //account name already taken (c=26)
    ACCOUNT_EMAIL_ERROR = 19,   //email already bound (c=26)
    ACCOUNT_SIGN_SUCCESS = 0,   //sign saved (c=29)
    ACCOUNT_SIGN_ERROR = 6,     //sign rejected as a bad parameter (c=29)
}


/// <summary>
/// Room类型
/// </summary>
public enum RoomType {
    Free,
    Team,
}
public enum UIPanelType {
    None,
    GameLogo,               //游戏LOGO界面
    /// <summary>
    /// GameName is pinned to 3, so 2 is unused and later members count on from 4. ChangePanel loads
    /// prefabs by these member names.
    /// </summary>
    GameName = 3,           //游戏角色名界面
    PersonalCenter,         //个人中心
    Relation,               //关系界面
    Rank,                   //排行榜界面
    PersonInfo,             //个人信息界面\
    ComPleteInfo,           //完善个人信息界面
    DeblockingIcon,         //解锁图标界面
    ChangeIcon,             //修改图标
    UserRegister,           //注册界面
    MyFriend,               //我的好友界面
    ReadyGame,              //准备游戏界面
    PlayerInGame,           //游戏中界面
    ViewerInGame,           //混战观战中界面
    GameResult,             //游戏结果界面
    GameResultRank,         //游戏结果排名界面
    NewGuidePanel,          //新手引导
    ShopUIPanel,            //商店界面
}

public enum UIPopPanelType {
    None,
    ChangeName,     //修改角色名
    ChangeIcon,     //修改头像
    WatchAccout,    //观众账号登录界面
    /// <summary>
    /// NoWatch is pinned to 5, so 4 is unused. WaitNet's name is also the waiting indicator's
    /// prefab name.
    /// </summary>
    NoWatch = 5,    //未开始观看游戏界面
    WaitNet,        //等待网络加载
    SettingPanel,   //设置界面
    ShareUIPanel,   //分享界面
    BeInvidePanel,  //被邀请界面
    InvidedPanel,   //收到邀请界面
    InvidingPanel,  //正在邀请界面
    LevelUpPanel,   //升级界面
    ShareCoinPopTip,//分享奖励界面
}

public interface IEventDispatcher {
    //Check whether it has registered EventListener
    bool HasEventListener(string type);
    //Add an event listener for a specfic type
    void AddEventListener(string type, System.Action<BaseEvent> listener);
    //Remove a specfic event listener
    void RemoveEventListener(string type, System.Action<BaseEvent> listener);
    //Dispatch a event, trigger all listeners
    void DispatchEvent(BaseEvent evt);
}

/// <summary>
/// Read must consume the fields in the same order Write emits them.
/// </summary>
public interface P2PStreamData
{
    /// <summary>
    /// 序列化数据
    /// </summary>
    /// <param name="stream"></param>
    void Write(P2PWriteStream stream);

    /// <summary>
    /// 反序列化数据
    /// </summary>
    /// <param name="stream"></param>
    void Read(P2PReadStream stream);

}
