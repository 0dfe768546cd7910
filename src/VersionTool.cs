/*
 * Compares the client version with one fetched from a configured URL. On a match or newer client
 * it calls onCheckVersionOK; otherwise it opens a message box given DownNewVersion as its
 * callback. H_RequestVersion is an iterator, so it has to be driven by a MonoBehaviour's
 * StartCoroutine.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Config;
using Config.ConfigObj;

public class VersionTool {

    private static VersionTool instance;
    public UnityEngine.Events.UnityAction onCheckVersionOK;
    public UnityEngine.Events.UnityAction onCheckVersionFail;
    private bool isForced = false;

    public VersionTool() {
    }

    public static VersionTool Instance {
        get {
            if (instance == null)
                instance = new VersionTool();
            return instance;
        }
    }


    /// <summary>
    /// Each version needs exactly three dot-separated numbers, packed as major*1000000 + minor*1000
    /// + patch. "1.2.3" becomes 1002003 and "1.2.10" becomes 1002010, so 1.2.3 is older. Any other
    /// part count returns false, which the caller treats as outdated.
    /// </summary>
    public bool CheckVersion(string version) {
        string[] myVersion = Driver.VERSION.Split('.');
        string[] serverVersion = version.Split('.');
        if (myVersion.Length != 3 || serverVersion.Length != 3)
            return false;
        int me = 0;
        int server = 0;
        me = int.Parse(myVersion[0]) * 1000000 + int.Parse(myVersion[1]) * 1000 + int.Parse(myVersion[2]);
        server = int.Parse(serverVersion[0]) * 1000000 + int.Parse(serverVersion[1]) * 1000 + int.Parse(serverVersion[2]);
        // A server patch of 99 marks the update as forced. H_RequestVersion reads this flag right
        // after this call.
        isForced = int.Parse(serverVersion[2]) == 99 ? true : false;
        return me >= server;
    }

    private void DownNewVersion() {
        Application.OpenURL(ConfigManager.Instance.GetGameConfig("APPLICATION_DOWNLOAD_URL").Config);
    }

    public IEnumerator H_RequestVersion() {
        Debuger.Log("H_RequestVersion");
        string severurl = ConfigManager.Instance.GetGameConfig("APPLICATION_DOWNLOAD_VERSION").Config;
        WWW www = new WWW(severurl);
        yield return www;
        // A request error or null text calls onCheckVersionFail and shows no box.
        if (null == www.error && null != www.text) {
            Debuger.Log(www.text);
            string version = www.text;
            if (!CheckVersion(version)) {
                string content = LanguageManager.GetLanguage("158");
                VersionBoxOpen(isForced, content);
            }
            else {
                Debuger.Log("版本验证正确！" + Driver.VERSION);
                if (onCheckVersionOK != null)
                    onCheckVersionOK();
            }
        }
        else {
            if (onCheckVersionFail != null) {
                onCheckVersionFail();
            }
            Debuger.LogWarning(www.error);
        }
    }

    public void VersionBoxOpen(bool _isForced, string content) {
        MessageBoxUIPanel.instance.Open(content, DownNewVersion, null, _isForced);
    }
}
