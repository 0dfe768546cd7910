/*
 * Holds fixed game settings: the test language, game name, resource folder paths and a
 * parameterless callback delegate type; UNSAFECONFIG is built from Application.dataPath when the
 * class initialises.
 */
using UnityEngine;

public class GameDefine
{

    public static readonly SystemLanguage TEST_LANGUAGE = SystemLanguage.ChineseSimplified;              //测试语言

    public static readonly string GAME_NAME = "球球大作战";          //游戏名字

    public static readonly string UNSAFECONFIG = Application.dataPath + "/StreamingAssets/Config/UnSafeConfig.xml";
    
    public static readonly string SOUNDPATH = "Sound/";                        //音效文件夹

    public static readonly string PANELPATH = "UIPrefab/";

    public delegate void EventCallBack();
   

}
