/*
 * Protocol enums shared with the server through protobuf-net: follow reasons, message types of the
 * main connection, system message kinds and team-server commands. Each member's wire number is
 * written twice, as the C# value and as the ProtoEnum Value, and the ProtoEnum Name repeats the
 * member name. All three have to agree, and changing a number makes this side disagree with any
 * peer still using the old one. No enum here has a zero member.
 */
namespace usercmd
{
    /// <summary>
    /// Reasons a follow relation can be reported, numbered 1 to 6.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = "MFollowType")]
    public enum MFollowType
    {
        [ProtoBuf.ProtoEnum(Name = "Killed", Value = 1)]
        Killed = 1,
        [ProtoBuf.ProtoEnum(Name = "InTopList", Value = 2)]
        InTopList = 2,
        [ProtoBuf.ProtoEnum(Name = "EatMuch", Value = 3)]
        EatMuch = 3,
        [ProtoBuf.ProtoEnum(Name = "BeEat", Value = 4)]
        BeEat = 4,
        [ProtoBuf.ProtoEnum(Name = "MaxWeight", Value = 5)]
        MaxWeight = 5,
        [ProtoBuf.ProtoEnum(Name = "Play", Value = 6)]
        Play = 6,
    }

    /// <summary>
    /// Message types of the main connection, numbered 1 to 47 without gaps.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = "MsgType")]
    public enum MsgType
    {
        /// <summary>
        /// Login and HeartBeat also appear in TeamCmd with their own numbers (HeartBeat is 10
        /// there, 16 here), so each enum's numbers only have meaning within its own protocol.
        /// </summary>
        [ProtoBuf.ProtoEnum(Name = "Login", Value = 1)]
        Login = 1,
        [ProtoBuf.ProtoEnum(Name = "Top", Value = 2)]
        Top = 2,
        [ProtoBuf.ProtoEnum(Name = "AddPlayer", Value = 3)]
        AddPlayer = 3,
        [ProtoBuf.ProtoEnum(Name = "RemovePlayer", Value = 4)]
        RemovePlayer = 4,
        [ProtoBuf.ProtoEnum(Name = "Scene", Value = 5)]
        Scene = 5,
        [ProtoBuf.ProtoEnum(Name = "Move", Value = 6)]
        Move = 6,
        [ProtoBuf.ProtoEnum(Name = "Break", Value = 7)]
        Break = 7,
        [ProtoBuf.ProtoEnum(Name = "Feed", Value = 8)]
        Feed = 8,
        [ProtoBuf.ProtoEnum(Name = "ReLife", Value = 9)]
        ReLife = 9,
        [ProtoBuf.ProtoEnum(Name = "Death", Value = 10)]
        Death = 10,
        [ProtoBuf.ProtoEnum(Name = "EndRoom", Value = 11)]
        EndRoom = 11,
        [ProtoBuf.ProtoEnum(Name = "Rename", Value = 12)]
        Rename = 12,
        [ProtoBuf.ProtoEnum(Name = "DetailInfo", Value = 13)]
        DetailInfo = 13,
        [ProtoBuf.ProtoEnum(Name = "MatchList", Value = 14)]
        MatchList = 14,
        [ProtoBuf.ProtoEnum(Name = "FillInfo", Value = 15)]
        FillInfo = 15,
        [ProtoBuf.ProtoEnum(Name = "HeartBeat", Value = 16)]
        HeartBeat = 16,
        [ProtoBuf.ProtoEnum(Name = "SetIcon", Value = 17)]
        SetIcon = 17,
        [ProtoBuf.ProtoEnum(Name = "AddStar", Value = 18)]
        AddStar = 18,
        [ProtoBuf.ProtoEnum(Name = "AddFollow", Value = 19)]
        AddFollow = 19,
        [ProtoBuf.ProtoEnum(Name = "UnFollow", Value = 20)]
        UnFollow = 20,
        [ProtoBuf.ProtoEnum(Name = "FollowList", Value = 21)]
        FollowList = 21,
        [ProtoBuf.ProtoEnum(Name = "FansList", Value = 22)]
        FansList = 22,
        [ProtoBuf.ProtoEnum(Name = "BlackList", Value = 23)]
        BlackList = 23,
        [ProtoBuf.ProtoEnum(Name = "SystemMsg", Value = 24)]
        SystemMsg = 24,
        [ProtoBuf.ProtoEnum(Name = "ErrorMsg", Value = 25)]
        ErrorMsg = 25,
        /// <summary>
        /// Its number 26 is the one that ResultCode's ACCOUNT_INFO_SUCCESS, ACCOUNT_NAME_ERROR and
        /// ACCOUNT_EMAIL_ERROR comments tag as c=26, with values 0, 10 and 19.
        /// </summary>
        [ProtoBuf.ProtoEnum(Name = "SetAccount", Value = 26)]
        SetAccount = 26,
        [ProtoBuf.ProtoEnum(Name = "SetPasswd", Value = 27)]
        SetPasswd = 27,
        [ProtoBuf.ProtoEnum(Name = "RelationStat", Value = 28)]
        RelationStat = 28,
        /// <summary>
        /// Its number 29 matches the c=29 tag on ResultCode's ACCOUNT_SIGN_SUCCESS (0) and
        /// ACCOUNT_SIGN_ERROR (6).
        /// </summary>
        [ProtoBuf.ProtoEnum(Name = "SetUserSign", Value = 29)]
        SetUserSign = 29,
        [ProtoBuf.ProtoEnum(Name = "CheckFollows", Value = 30)]
        CheckFollows = 30,
        [ProtoBuf.ProtoEnum(Name = "EatNumRank", Value = 31)]
        EatNumRank = 31,
        [ProtoBuf.ProtoEnum(Name = "FansNumRank", Value = 32)]
        FansNumRank = 32,
        [ProtoBuf.ProtoEnum(Name = "StarsNumRank", Value = 33)]
        StarsNumRank = 33,
        [ProtoBuf.ProtoEnum(Name = "FriendsList", Value = 34)]
        FriendsList = 34,
        [ProtoBuf.ProtoEnum(Name = "BeWatched", Value = 35)]
        BeWatched = 35,
        [ProtoBuf.ProtoEnum(Name = "VoiceInfo", Value = 36)]
        VoiceInfo = 36,
        [ProtoBuf.ProtoEnum(Name = "ToSpeak", Value = 37)]
        ToSpeak = 37,
        [ProtoBuf.ProtoEnum(Name = "SpeakUser", Value = 38)]
        SpeakUser = 38,
        /// <summary>
        /// TeamAddr to CheckTeam take 39 to 42, and ShopList to UseSkins take 43 to 47, the highest
        /// numbers in use.
        /// </summary>
        [ProtoBuf.ProtoEnum(Name = "TeamAddr", Value = 39)]
        TeamAddr = 39,
        [ProtoBuf.ProtoEnum(Name = "TeamRankList", Value = 40)]
        TeamRankList = 40,
        [ProtoBuf.ProtoEnum(Name = "TeamMemPos", Value = 41)]
        TeamMemPos = 41,
        [ProtoBuf.ProtoEnum(Name = "CheckTeam", Value = 42)]
        CheckTeam = 42,
        [ProtoBuf.ProtoEnum(Name = "ShopList", Value = 43)]
        ShopList = 43,
        [ProtoBuf.ProtoEnum(Name = "ExcEffects", Value = 44)]
        ExcEffects = 44,
        [ProtoBuf.ProtoEnum(Name = "UseEffects", Value = 45)]
        UseEffects = 45,
        [ProtoBuf.ProtoEnum(Name = "ExcSkins", Value = 46)]
        ExcSkins = 46,
        [ProtoBuf.ProtoEnum(Name = "UseSkins", Value = 47)]
        UseSkins = 47,
    }

    /// <summary>
    /// System message kinds numbered 1 to 7. SMEat and SMEat1 are distinct values, 2 and 3.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = "SystemMsgType")]
    public enum SystemMsgType
    {
        [ProtoBuf.ProtoEnum(Name = "SMKilled", Value = 1)]
        SMKilled = 1,
        [ProtoBuf.ProtoEnum(Name = "SMEat", Value = 2)]
        SMEat = 2,
        [ProtoBuf.ProtoEnum(Name = "SMEat1", Value = 3)]
        SMEat1 = 3,
        [ProtoBuf.ProtoEnum(Name = "SMBreak", Value = 4)]
        SMBreak = 4,
        [ProtoBuf.ProtoEnum(Name = "SMFirst", Value = 5)]
        SMFirst = 5,
        [ProtoBuf.ProtoEnum(Name = "SMInTop", Value = 6)]
        SMInTop = 6,
        [ProtoBuf.ProtoEnum(Name = "SMBeBreak", Value = 7)]
        SMBeBreak = 7,
    }

    /// <summary>
    /// Commands for the team connection, numbered 1 to 11 in a number space separate from MsgType.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = "TeamCmd")]
    public enum TeamCmd
    {
        [ProtoBuf.ProtoEnum(Name = "Login", Value = 1)]
        Login = 1,
        [ProtoBuf.ProtoEnum(Name = "FriendList", Value = 2)]
        FriendList = 2,
        [ProtoBuf.ProtoEnum(Name = "TeamInvite", Value = 3)]
        TeamInvite = 3,
        [ProtoBuf.ProtoEnum(Name = "DoInvite", Value = 4)]
        DoInvite = 4,
        [ProtoBuf.ProtoEnum(Name = "InviteList", Value = 5)]
        InviteList = 5,
        [ProtoBuf.ProtoEnum(Name = "StartGame", Value = 6)]
        StartGame = 6,
        [ProtoBuf.ProtoEnum(Name = "ChangeName", Value = 7)]
        ChangeName = 7,
        [ProtoBuf.ProtoEnum(Name = "DissTeam", Value = 8)]
        DissTeam = 8,
        [ProtoBuf.ProtoEnum(Name = "ErrorCmd", Value = 9)]
        ErrorCmd = 9,
        [ProtoBuf.ProtoEnum(Name = "HeartBeat", Value = 10)]
        HeartBeat = 10,
        [ProtoBuf.ProtoEnum(Name = "JoinTeam", Value = 11)]
        JoinTeam = 11,
    }
}
