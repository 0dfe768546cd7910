// Message numbers and result codes of the room and team TCP protocols (protocol enums the client names).
namespace usercmd
{
    // Room ids equal MsgType, team ids equal TeamCmd; a request and its reply share one id.
    public enum cmd
    {
        REQTEAMLOGIN = 1,
        RETTEAMLOGIN = 1,
        REQONLINEFRIENDLIST = 2,
        RETONLINEFRIENDLIST = 2,
        REQTEAMINVITE = 3,
        RETTEAMINVITE = 3,
        REQDOINVITE = 4,
        RETDOINVITE = 4,
        REQTEAMINVITELIST = 5,
        RETTEAMINVITELIST = 5,
        REQSTARTGAME = 6,
        RETSTARTGAME = 6,
        REQCHANGENAME = 7,
        RETCHANGENAME = 7,
        REQDISSOLVETEAM = 8,
        RETDISSOLVETEAM = 8,
        RETERRORCMD = 9,
        REQHEARTBEAT = 10,
        REQJOINTEAMGAME = 11,
        CLIENTHEARTBEAT = 16,
        RETVOICEINFO = 36,
        REQTO_SPEAK = 37,
        RETTO_SPEAK = 37,
        RETSPEAKUSER = 38,
        RETTEAMTOP = 40,
        RETTEAMMEMPOS = 41,
    }

    public enum CmdErrCode
    {
        ERR_SUCCESS = 0,
    }
}
