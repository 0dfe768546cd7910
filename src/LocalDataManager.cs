/*
 * Keeps player settings and account data in PlayerPrefs, mirrored in static fields that Init fills
 * at startup. Most properties return the cached field, and their setters update the field and
 * write to PlayerPrefs at once, so values persist without a separate save call. The talk setting,
 * week rank, QR share count and account list read PlayerPrefs on every access instead. Init must
 * run before the cached getters are read; GameData.InitScript calls it.
 */
using System;
using UnityEngine;

public class LocalDataManager
{
    private const string IDKey = "ID";
    private const string PlayerNameKey = "PlayerName";
    private const string PlayerAccountKey = "PlayerAccount";
    private const string PlayerAccountListKey = "PlayerAccountList";
    private const string PasswordKey = "Password";
    private const string IsSoundONKey = "IsSoundON";
    private const string IsMusicONKey = "IsMusicON";
    private const string BallQualityKey = "BallQuality";
    private const string ServerName = "Server";
    private const string Attention = "Attention";
    private const string Fans = "Fans";
    private const string Enemy = "Enemy";
    private const string Praise = "Praise";
    private const string QRSharePic = "QRSharePic";
    //是否忽略(聊天记录)
    public const string TalkKey = "TalkON";
    private static int attentionNum;
    private static int fansNum;
    private static int enemyNum;
    private static int praiseNum;
    private static string server;
    private static ulong id;
    private static string playerName;
    private static string playerAccount;
    private static string playerpassword;
    private static bool isSoundON;
    private static bool isMusicON;
    private static int ballQuality;

    public static void Init()
    {
        // The ID is stored as a string because PlayerPrefs has no ulong type; ulong.Parse throws
        // FormatException if the stored text is not a number.
        id = ulong.Parse(PlayerPrefs.GetString(IDKey, "0"));
        playerAccount = PlayerPrefs.GetString(PlayerAccountKey, string.Empty);
        playerpassword = PlayerPrefs.GetString(PasswordKey, string.Empty);

        playerName = PlayerPrefs.GetString(PlayerNameKey, string.Empty);

        isSoundON = PlayerPrefs.GetInt(IsSoundONKey, 1) > 0;
        isMusicON = PlayerPrefs.GetInt(IsMusicONKey, 1) > 0;
        ballQuality = PlayerPrefs.GetInt(BallQualityKey, 1);
        server = PlayerPrefs.GetString(ServerName, string.Empty);

        attentionNum = PlayerPrefs.GetInt(Attention, 0);
        fansNum = PlayerPrefs.GetInt(Fans, 0);
        enemyNum = PlayerPrefs.GetInt(Enemy, 0);
        praiseNum = PlayerPrefs.GetInt(Praise, 0);

        // Quality shifted left by 2 gives the MSAA sample count: 1 gives 4, 2 gives 8 and 0 turns
        // it off. This step is skipped on Android.
        if (Application.platform != RuntimePlatform.Android)
        {
            QualitySettings.antiAliasing = BallQuality << 2;
        }
        // A generated name is kept only in memory and not written to PlayerPrefs, so IsFirstGame
        // stays true until the PlayerName setter stores a name.
        if (playerName.Length == 0)
        {
            playerName = BaseGameNameUIPanel.GetName();
        }
    }

    public static int AttentionNum { get { return attentionNum; } set { attentionNum = value; PlayerPrefs.SetInt(Attention, value); } }
    public static int FansNum { get { return fansNum; } set { fansNum = value; PlayerPrefs.SetInt(Fans, value); } }
    public static int EnemyNum { get { return enemyNum; } set { enemyNum = value; PlayerPrefs.SetInt(Enemy, value); } }
    public static int PraiseNum { get { return praiseNum; } set { praiseNum = value; PlayerPrefs.SetInt(Praise, value); } }

    public static bool IsFirstGame { get { return !PlayerPrefs.HasKey(PlayerNameKey); } }

    public static string Server
    {
        get { return server; }
        set { server = value; PlayerPrefs.SetString(ServerName, server); }
    }
    public static ulong ID
    {
        get { return id; }
        set { id = value; PlayerPrefs.SetString(IDKey, id.ToString()); }
    }
    public static string PlayerName
    {
        get { return playerName; }
        // Null or empty names are ignored and the previous name is kept.
        set { if (!string.IsNullOrEmpty(value)) { playerName = value; PlayerPrefs.SetString(PlayerNameKey, playerName); ; } }
    }
    public static string PlayerAccount
    {
        get { return playerAccount; }
        set { playerAccount = value; PlayerPrefs.SetString(PlayerAccountKey, playerAccount); }
    }
    public static string[] GetAccountList()
    {
        string list = PlayerPrefs.GetString(PlayerAccountListKey, string.Empty);
        // Splitting an empty string would return one empty entry, so an empty list returns an
        // empty array. Each entry has the form id,account,pass.
        if (list.Length == 0)
            return new string[0];
        return list.Split(':');
    }

    public static void AddAccount(string id, string account, string pass)
    {
        if (!string.IsNullOrEmpty(account))
        {
            string accountdata = accountBuild(id, account, pass);
            // The trailing comma makes the prefix match the whole id, so the key for id 7 does not
            // match an entry for id 70.
            string key = id + ',';

            string list = PlayerPrefs.GetString(PlayerAccountListKey, string.Empty);
            string[] arr = list.Length > 0 ? list.Split(':') : new string[0];
            int index = Array.FindIndex(arr, item => item.StartsWith(key));
            // Example: with 7,a,x stored, AddAccount("7","b","y") replaces it with 7,b,y, while
            // AddAccount("8","c","z") appends to give 7,a,x:8,c,z. Empty account names are not
            // stored.
            if (index < 0)
            {
                if (list.Length > 0)
                {
                    PlayerPrefs.SetString(PlayerAccountListKey, list + ':' + accountdata);
                }
                else
                    PlayerPrefs.SetString(PlayerAccountListKey, accountdata);
            }
            else
            {
                arr[index] = accountdata;
                PlayerPrefs.SetString(PlayerAccountListKey, string.Join(":", arr));
            }
        }
    }

    private static string accountBuild(string id, string account, string pass)
    {
        return id + ',' + account + ',' + pass;
    }

    public static string PlayerPassword { get { return playerpassword; } set { playerpassword = value; PlayerPrefs.SetString(PasswordKey, playerpassword); } }
    public static bool IsSoundON { get { return isSoundON; } set { isSoundON = value; PlayerPrefs.SetInt(IsSoundONKey, isSoundON ? 1 : 0); } }
    public static bool IsMusicON { get { return isMusicON; } set { isMusicON = value; PlayerPrefs.SetInt(IsMusicONKey, isMusicON ? 1 : 0); } }

    /// <summary>
    /// A stored 1 means on and 0 means off. A stored 2, which is also the default when the key is
    /// unset, means on only when the network is reachable via local area network. The setter writes
    /// only 0 or 1, so SetTalk is the way to store 2.
    /// </summary>
    public static bool IsTalkON { get { return PlayerPrefs.GetInt(TalkKey, 2) == 1 || (PlayerPrefs.GetInt(TalkKey, 2) == 2 && Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork); } set { Debuger.Log("Set IsTalkON: " + value); PlayerPrefs.SetInt(TalkKey, value ? 1 : 0); } }

    /// <summary>
    /// 直接传入键值（0--不接受   1--接受    2--WIFI下接受)
    /// </summary>
    public static void SetTalk(int key)
    {
        // Out-of-range values are clamped: 5 stores 2 and -1 stores 0.
        key = Mathf.Clamp(key, 0, 2);
        Debuger.Log("SetTalk:" + key);
        PlayerPrefs.SetInt(TalkKey, key);
    }

    public static int BallQuality
    {
        get { return ballQuality; }
        set
        {
            ballQuality = value;
            if (Application.platform != RuntimePlatform.Android)
            {
                // Applies anti-aliasing at once, using the same mapping as Init.
                QualitySettings.antiAliasing = value << 2;
            }
            PlayerPrefs.SetInt(BallQualityKey, ballQuality);
        }
    }

    public static int MyWeekRank { get { return PlayerPrefs.GetInt("MyWeekRank", 0); } set { PlayerPrefs.SetInt("MyWeekRank", value); } }

    public static bool IsOnIosComment
    {
        get
        {
            // Reading has a side effect: the first read for a given Driver.VERSION stores a marker
            // and returns true, and later reads return false until the version string changes.
            if (PlayerPrefs.HasKey("IosComment" + Driver.VERSION))
                return false;
            PlayerPrefs.SetString("IosComment" + Driver.VERSION, "true");
            return true;
        }
    }
    /// <summary>
    /// Defaults to 1 when never set.
    /// </summary>
    public static int QRSharePicNum { get { return PlayerPrefs.GetInt(QRSharePic, 1); } set { PlayerPrefs.SetInt(QRSharePic, value); } }
}
