/*
 * Holds static asset-bundle paths for the UI prefab bundle and the config folder.
 */
using UnityEngine;

public class AbResType  {

    //预置资源
    public static string UI_Prefab = "common/data/prefab.unity3d";

    //数据类型
    public static string CONFIG = "common/config/";

}
