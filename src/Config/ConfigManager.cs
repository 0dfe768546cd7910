/*
 * Loads the XML configs under common/config and hands each to the static Parse of the class
 * registered for its file name. Parse rebuilds the registry of config classes, keyed by each
 * class's public static urlKey, then starts a string load for each resource. Each load's callback
 * passes the text to SetTypeStr, which matches the file's base name to a key ignoring case and
 * calls that class's Parse by reflection on the Config node. Once the resource manager reports the
 * tasks finished, onFinishLoad initializes the icon, sound and talk helpers and then runs
 * CompleteFunc.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LocalVersion;
using System.Xml;
using Config.ConfigObj;

namespace Config
{/// <summary>
    /// 配置管理
    /// </summary>
    public class ConfigManager
    {

        /// <summary>
        /// Created lazily by Instance; the private constructor means no other instance is made.
        /// </summary>
        private static ConfigManager _instance;
        /// <summary>
        /// 完毕回调
        /// </summary>
        public UnityEngine.Events.UnityAction CompleteFunc = null;

        //所有类型
        Dictionary<string, Type> types;

        private ConfigManager()
        {
        }

        public static ConfigManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConfigManager();
                }
                return _instance;
            }
        }
        /// <summary>
        /// 注册处理配置类
        /// </summary>
        private void InitConfig()
        {
            // A new registry is built on every Parse, so repeated parses register each class once
            // and never meet duplicate keys.
            types = new Dictionary<string, Type>();

            //需要添加配置类在这里注册
            RegType<IconConfig>();
            // shareconfig's urlKey is ShareConfig. Because SetTypeStr compares in lower case, the
            // file name may use either spelling.
            RegType<shareconfig>();
            RegType<unsafeconfig>();
            RegType<SoundConfig>();
            RegType<GameConfig>();
            RegType<NameConfig>();
            RegType<LanguageConfig>();
            RegType<ChampinConfig>();
            RegType<LevelConfig>();
            RegType<TrendsConfig>();
            RegType<AttentionTalkConfig>();
            RegType<ServerConfig>();
            RegType<CountryConfig>();
            RegType<CityConfig>();
            RegType<ShopConfig>();

        }

        /// <summary>
        /// 开始解析
        /// </summary>
        public void Parse()
        {
            // Registration must come before the loads, because SetTypeStr reads the registry for
            // every loaded file.
            InitConfig();
            var allRes = ResmgrNative.Instance.verLocal.GetResInfoList("common/config");
            // The resource manager's shared task state is cleared before the loads below are
            // started and waited on.
            ResmgrNative.Instance.taskState.Clear();
            foreach (var res in allRes)
            {
                
                // The load's tag is passed on as the url, so the last path segment of the tag
                // decides which config class parses the text.
                res.BeginLoadString(
                    (string xmlStr, string tag) =>
                    {
                        SetTypeStr(tag, xmlStr);
                    });
            }

            ResmgrNative.Instance.WaitForTaskFinish(onFinishLoad);

        }
        /// <summary>
        /// 设置对像内容
        /// </summary>
        private void SetTypeStr(string url, string xmlStr) 
        {
            // For a url ending in cfg/SoundConfig.xml, sheetname is SoundConfig.xml and str is
            // SoundConfig, which matches the key SoundConfig. A name that matches no key is
            // skipped without error.
            string[] res = url.Split('/');
            string sheetname = res[res.Length - 1];
            string str = sheetname.Split('.')[0];
            foreach (var k_v in types)
            {
                if (k_v.Key.ToLower() == str.ToLower())
                {

                    Debuger.Log("处理xml: " + str.ToLower());
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, the parser does not fetch external DTDs or entities that
                    // the text references.
                    doc.XmlResolver = null;
                    doc.LoadXml(xmlStr);

                    // If the root is not named Config, xmlNode is null, and each config class's
                    // Parse then leaves its table empty or unchanged.
                    XmlNode xmlNode = doc.SelectSingleNode("Config");
                    //调用Config类的Parse
                    k_v.Value.GetMethod("Parse").Invoke(null, new object[] { xmlNode });
                }
            }
        }

        /// <summary>
        /// 配置表
        /// </summary>
        private void onFinishLoad()
        {
            // Called through WaitForTaskFinish once the loads are done. The three helpers are
            // initialized before CompleteFunc, which runs only when it is set.
            CheckIcon.Instance.Init();
            SoundData.Instance.Init();
            TalkTool.Instance.Init();
            if (CompleteFunc != null)
                CompleteFunc();

        }

        /// <summary>
        /// 根据用到的添加进来
        /// </summary>
        private void RegType<T>()
        {
            // Reads the public static urlKey field by reflection. A type without that field makes
            // GetValue fail on the null FieldInfo, and two types with the same key make Add throw.
            Type t = typeof(T);
            types.Add((string)t.GetField("urlKey").GetValue(null), t);
        }

        #region 配置对象

    


        #region 路径
        /// <summary>
        /// Each getter forwards to the class's static Get and returns null when the id is absent or
        /// that config has not been parsed.
        /// </summary>
        public Config.ConfigObj.IconConfig GetIconConfig(int id)
        {
            return Config.ConfigObj.IconConfig.Get(id);
        }
        public Config.ConfigObj.shareconfig GetShareConfig(int id)
        {
            return Config.ConfigObj.shareconfig.Get(id);
        }
        public Config.ConfigObj.SoundConfig GetSoundConfig(int id)
        {
            return Config.ConfigObj.SoundConfig.Get(id);
        }
        /// <summary>
        /// GameConfig and NameConfig are keyed by strings: the Name and Type attributes
        /// respectively.
        /// </summary>
        public Config.ConfigObj.GameConfig GetGameConfig(string type)
        {
            return Config.ConfigObj.GameConfig.Get(type);
        }
        public Config.ConfigObj.NameConfig GetNameConfig(string type)
        {
            return Config.ConfigObj.NameConfig.Get(type);
        }

        public Config.ConfigObj.ChampinConfig GetChampinConfig(int id)
        {
            return Config.ConfigObj.ChampinConfig.Get(id);
        }
        public Config.ConfigObj.TrendsConfig GetTrendsConfig(int id)
        {
            return Config.ConfigObj.TrendsConfig.Get(id);
        }
        public Config.ConfigObj.AttentionTalkConfig GetAttentionTalkConfig(int id)
        {
            return Config.ConfigObj.AttentionTalkConfig.Get(id);
        }
        public Config.ConfigObj.ServerConfig GetServerConfig(string key)
        {
            return Config.ConfigObj.ServerConfig.Get(key);
        }
        public Config.ConfigObj.CityConfig GetCityConfig(int id)
        {
            return Config.ConfigObj.CityConfig.Get(id);
        }
        public Config.ConfigObj.CountryConfig GetCountryConfig(int id)
        {
            return Config.ConfigObj.CountryConfig.Get(id);
        }
        #endregion



        #endregion


    }
}
