/*
 * Picks random lines for the end-of-game champion and for system trend messages. Init splits
 * config entries into one list per key, and both Get methods choose a key and draw a line through
 * GetTalk. Before Init runs, every request returns an empty string.
 */
using UnityEngine;
using System;
using Config;
using System.Collections.Generic;
using Config.ConfigObj;
using usercmd;

public class TalkTool {

    private Dictionary<int, List<string>> ChampinkeyDic;
    private Dictionary<int, List<string>> TrendsDic;

    private TalkTool() {
        ChampinkeyDic = new Dictionary<int, List<string>>();
        TrendsDic = new Dictionary<int, List<string>>();
    }

    private static TalkTool _instance = null;

    public static TalkTool Instance {
        get {
            if(_instance == null) {
                _instance = new TalkTool();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A Content of "a|b|c" becomes the list {a, b, c}. If ChampinConfig.Get returns null, trends
    /// are not loaded either. A second call on the same instance makes Dictionary.Add throw on the
    /// first repeated key.
    /// </summary>
    public void Init () {
        Dictionary<int, ChampinConfig> temp = ChampinConfig.Get();
        if(temp == null) {
            return;
        }
        foreach (KeyValuePair<int, ChampinConfig> item in temp) {
            string[] keys = item.Value.Content.Split('|');
            this.ChampinkeyDic.Add(item.Key, new List<string>(keys));
        }

        Dictionary<int, TrendsConfig> temp2 = TrendsConfig.Get();
        if(temp2 == null) {
            return;
        }
        foreach (KeyValuePair<int, TrendsConfig> item in temp2) {
            string[] keys = item.Value.Content.Split('|');
            this.TrendsDic.Add(item.Key, new List<string>(keys));
        }
    }

    /// <summary>
    /// Checks in priority order: weight over 20000 gives key 1, more than 200 eaten gives key 2, a
    /// close second gives key 3, and anything else gives key 4. A null first returns an empty
    /// string.
    /// </summary>
    public string GetRandomChampin(PlayerResultData first, PlayerResultData second) {
        if(first == null) {
            return string.Empty;
        }

        //质量超过2W
        if (first.Wight > 20000) {
            return GetTalk(ChampinkeyDic, 1);
        }

        //已经吃掉200个球的无敌状态
        if (first.eatNum > 200) {
            return GetTalk(ChampinkeyDic, 2);
        }

        //如果第一名与第二名的质量差小于10%
        if (second != null) {
            // 10500 against 10000 gives 1.05, which is under 1.1, so key 3; 12000 against 10000
            // gives 1.2, so key 4.
            float w = first.Wight * 1.0f / second.Wight;
            if (w < 1.1f) {
                return GetTalk(ChampinkeyDic, 3);
            }
            else {
                return GetTalk(ChampinkeyDic, 4);
            }
        }
        else
            return GetTalk(ChampinkeyDic, 4);
    }

    /// <summary>
    /// The key is the message type as an int. The chosen text goes to LanguageManager.GetLanguage
    /// with the first one or two parameters stripped of NGUI symbols, and any further parameters
    /// are ignored.
    /// </summary>
    public string GetRandomTrend(RetSystemMsg msg) {
        string result = string.Empty;
        if(msg != null) {
            int key = (int)msg.Type;
            result = GetTalk(TrendsDic, key);
            if(msg.Params != null) {
                if(msg.Params.Count >= 2) {
                    result = LanguageManager.GetLanguage(result, new object[] { NGUIText.StripSymbols(msg.Params[0]), NGUIText.StripSymbols(msg.Params[1]) });
                }
                else if(msg.Params.Count > 0) {
                    result = LanguageManager.GetLanguage(result, new object[] { NGUIText.StripSymbols(msg.Params[0]) });
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to Count
    /// - 1. An absent key or an empty dictionary gives an empty string.
    /// </summary>
    public string GetTalk(Dictionary<int, List<string>> dic, int key) {
        if(dic != null && dic.Count > 0 && dic.ContainsKey(key)) {
            int result =  UnityEngine.Random.Range(0, dic[key].Count);
            return dic[key][result];
        }
        return string.Empty;
    }
}
