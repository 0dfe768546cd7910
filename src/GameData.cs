/*
 * Starts the game on Awake and holds shared tuning constants plus static helpers for directions,
 * coordinates and ball physics. Awake sets the language, frame rate and singleton, then runs
 * InitScript when config parsing completes, or straight away if Parse throws. InitScript attaches
 * the manager components, looks up scene objects and finally loads local data. The physics helpers
 * form a chain: radius gives speed, speed gives force, and getDrag and getInForce build on that
 * chain.
 */
using System;
using UnityEngine;


public class GameData : MonoBehaviour
{
    public static GameData instance { get; private set; }

    public const string UIPath = "UIPrefab/";                  //UIPrefab文件夹
    public const string IconMaterialPath = "IconMaterial/";    //IconMaterial文件夹

    public const int MapSize = 300;

    public const float Power = 10000f;   //移动动力 10000
    public const float SizeAcc = 100f;    //尺寸缩放

    public const float StartScore = 10f;  //初始体积
    public const float SpitScore = 14f;   //吐孢时  技能CD 体积消耗
    public const float ProtectDevideScore = 200f;      //突破保护期临界  不产生晶体孢子

    public static Font LocalFont;
    public static MeshRenderer Back;

    /// <summary>
    /// 系统初始化
    /// </summary>
    private void Awake()
    {
        LanguageManager.currLanguage = Application.systemLanguage;

        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        Application.targetFrameRate = 60;
        Debuger.EnableLog = false;

        instance = this;

        try
        {
            // The callback is set before Parse so that completion can trigger InitScript; if Parse
            // throws, the catch runs InitScript directly.
            Config.ConfigManager.Instance.CompleteFunc = delegate { InitScript(); };
            Config.ConfigManager.Instance.Parse();
        }
        catch
        {
            InitScript();
        }

        DrawData.New();
    }

    private void InitScript()
    {
        gameObject.AddComponent<CameraFollow>();
        gameObject.AddComponent<NetworkUpdater>();
        gameObject.AddComponent<P2PWorkUpdate>();
        gameObject.AddComponent<GameLogTool>();
        gameObject.AddComponent<SoundManager>();
        gameObject.AddComponent<MicPhoneCenter>();
        // GameObject.Find returns null when no object has the name, so the scene needs objects
        // named UI Root, BallRoot and Back or these lines throw.
        GameObject.Find("UI Root").AddComponent<UICenter>();
        GameObject.Find("BallRoot").AddComponent<PlayerManager>();
        Back = GameObject.Find("Back").GetComponent<MeshRenderer>();
        LocalFont = Resources.Load<Font>("yuehei");
        gameObject.AddComponent<ShareTool>();
        Debuger.Log("LanguageManager.currLanguage: " + LanguageManager.currLanguage);
        // Runs last; LocalDataManager.Init must come before any read of its cached values.
        LocalDataManager.Init();
    }

    #region common functions

    public static Vector3 WayToVec3(int way)
    {
        Vector3 dir = Vector3.zero;
        // Way is in degrees with y negated: way 0 gives (1,0,0) and way 90 gives about (0,-1,0).
        dir.x = Mathf.Cos(way * Mathf.Deg2Rad);
        dir.y = -Mathf.Sin(way * Mathf.Deg2Rad);
        return dir;
    }

    public static int Vec3ToWay(Vector3 dir)
    {
        dir.z = 0f;
        // Vector3.Angle is unsigned (0 to 180), so positive y maps into 180 to 360: (0,-1) gives
        // 90, matching WayToVec3(90), and (0,1) gives 270. The cast truncates.
        if (dir.y > 0)
            return 360 - (int)Vector3.Angle(Vector3.right, dir);
        else
            return (int)Vector3.Angle(Vector3.right, dir);
    }

    public static Vector3 ToVec3(int x, int y)
    {
        Vector3 target = Vector3.zero;
        // Integer coordinates are in hundredths: (250,-50) becomes (2.5,-0.5,0).
        target.x = x / SizeAcc;
        target.y = y / SizeAcc;
        return target;
    }


    public static bool InRange(float value,float min,float max)
    {
        // Both bounds are exclusive, so a value equal to min or max returns false.
        if (value > min && value < max)
            return true;
        else return false;
    }
	#endregion

    /// <summary>
    /// 计算吞噬间隔时间
    /// </summary>
    public static float GetBlendTime(float randius)
    {
        // Returns an absolute time, not a duration: radius 2 gives Time.time + 28.
        return Time.time + randius* SpitScore;
    }
    public static float getSpeed(float radius)
    {
        // Speed falls as radius grows: radius 2 gives 3.7, and the cap of 5 applies for radii up
        // to about 1.09.
        return Mathf.Min(5, 9f / (radius + 1) + 0.7f);
    }
    public static float getForce(float speed)
    {
        float force = Power;
        // Speed of zero or less gives the full Power; speed 5 gives 2000, while speed 0.5 gives
        // 20000, which is clamped to 10000.
        if (speed > 0)
        {
            force = Mathf.Clamp(Power / speed, 0f, force);
        }
        return force;
    }

    public static float getDrag(float radius)
    {
        return getForce(getSpeed(radius));
    }

    public static float getInForce(float radius1, float radius2)
    {
        float minDrag = 0;
        float maxDrag = 0;
        // Drags are assigned by radius size, so argument order does not change the result.
        // Example: radii 1 and 2 give drags 2000 and about 2702.7, so minDrag is 2702.7, maxDrag
        // is 2000, and the second term, about 206.2, wins over 0.2 * 2000 = 400.
        if (radius1 < radius2)
        {
            minDrag = getDrag(radius2);
            maxDrag = getDrag(radius1);
        }
        else
        {
            minDrag = getDrag(radius1);
            maxDrag = getDrag(radius2);
        }

        float mass = 1.2f;
        return Mathf.Min(0.2f * maxDrag, (mass - 1) * minDrag * maxDrag / (maxDrag + mass * minDrag));
    }

    public static float getOutForce(float length)
    {
        return length * Power * 0.5f;
    }

    public static float getDeviceSpeed(float radius)
    {
        // At most 20, since getSpeed is capped at 5.
        return 4 * getSpeed(radius); 
    }
}
