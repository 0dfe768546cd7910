/*
 * Defines the record classes that ConfigManager fills from XML. Each has a public static urlKey
 * naming its file and a static Parse that rebuilds its table from the child elements of the given
 * node, reading attributes by name. Most keep one private dictionary keyed by an Id or string
 * attribute; Get(key) returns null for unknown keys or before Parse, and Get() returns the whole
 * table. Parse replaces the table rather than merging, so a second call drops earlier entries.
 * ShopConfig splits its entries into two public tables and returns a default record instead of
 * null.
 */
using UnityEngine;

namespace Config.ConfigObj
{
    /// <summary>
    /// Holds one Id and Content pair for each child element of the AttentionTalkConfig file.
    /// </summary>
    public class AttentionTalkConfig
    {
        /// <summary>
        /// ConfigManager compares this key, ignoring case, with the loaded file's base name, so a
        /// file named AttentionTalkConfig is parsed here.
        /// </summary>
        public static readonly string urlKey = "AttentionTalkConfig";
        public int Id;
        public string Content;

        /// <summary>
        /// Stays null until Parse runs. Get(int) checks for that, while Get() returns the null as
        /// it is.
        /// </summary>
        static System.Collections.Generic.Dictionary<int, AttentionTalkConfig> Dictionary;

        /// <summary>
        /// A new table is assigned before the null check, so a null node leaves an empty table and
        /// not the previous one. Every child must be an element with a numeric Id: int.Parse throws
        /// on a missing or non-numeric value, and a repeated Id makes Add throw, which stops the
        /// parse with only part of the table filled.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            AttentionTalkConfig.Dictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.AttentionTalkConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.AttentionTalkConfig config = new Config.ConfigObj.AttentionTalkConfig();
                        config.Id = int.Parse(element.GetAttribute("Id"));
                        config.Content = element.GetAttribute("Content");
                        AttentionTalkConfig.Dictionary.Add(config.Id, config);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the stored record for id, or null when the table is unset or lacks the key. For
        /// example, after parsing Id 3, Get(3) returns that record and Get(4) returns null.
        /// </summary>
        public static Config.ConfigObj.AttentionTalkConfig Get(int id)
        {
            if (AttentionTalkConfig.Dictionary != null && AttentionTalkConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.AttentionTalkConfig config = null;
                config = AttentionTalkConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        /// <summary>
        /// Hands out the live table, so a caller that modifies it changes what Get(int) sees.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, Config.ConfigObj.AttentionTalkConfig> Get()
        {
            return AttentionTalkConfig.Dictionary;
        }
    }

    /// <summary>
    /// Uses the same Id and Content layout as AttentionTalkConfig, filled from the ChampinConfig
    /// file.
    /// </summary>
    public class ChampinConfig
    {
        public static readonly string urlKey = "ChampinConfig";
        public int Id;
        public string Content;

        /// <summary>
        /// Replaced on each Parse; a reader holding the old table keeps the previous entries.
        /// </summary>
        static System.Collections.Generic.Dictionary<int, ChampinConfig> Dictionary;

        /// <summary>
        /// Id text such as 12 becomes key 12. Content is copied as text without checks.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            ChampinConfig.Dictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.ChampinConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.ChampinConfig config = new Config.ConfigObj.ChampinConfig();
                        config.Id = int.Parse(element.GetAttribute("Id"));
                        config.Content = element.GetAttribute("Content");
                        ChampinConfig.Dictionary.Add(config.Id, config);
                    }
                }
            }
        }
        /// <summary>
        /// ConfigManager.GetChampinConfig forwards here; returns null for unknown ids.
        /// </summary>
        public static Config.ConfigObj.ChampinConfig Get(int id)
        {
            if (ChampinConfig.Dictionary != null && ChampinConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.ChampinConfig config = null;
                config = ChampinConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        /// <summary>
        /// Returns null before the first Parse.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, Config.ConfigObj.ChampinConfig> Get()
        {
            return ChampinConfig.Dictionary;
        }
    }
    /// <summary>
    /// Maps a numeric Id to the Name attribute of each CityConfig entry.
    /// </summary>
    public class CityConfig
    {
        public static readonly string urlKey = "CityConfig";
        public int Id;
        public string Name;

        static System.Collections.Generic.Dictionary<int, Config.ConfigObj.CityConfig> Dictionary;

        /// <summary>
        /// Reads Id and Name from each child in document order. If an Id repeats, the Add for the
        /// second element throws.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            CityConfig.Dictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.CityConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.CityConfig config = new Config.ConfigObj.CityConfig();
                        config.Id = int.Parse(element.GetAttribute("Id"));
                        config.Name = element.GetAttribute("Name");
                        CityConfig.Dictionary.Add(config.Id, config);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the record for id or null; ConfigManager.GetCityConfig forwards here.
        /// </summary>
        public static Config.ConfigObj.CityConfig Get(int id)
        {
            if (CityConfig.Dictionary != null && CityConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.CityConfig config = null;
                config = CityConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        /// <summary>
        /// Returns the whole table, or null before parsing.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, Config.ConfigObj.CityConfig> Get()
        {
            return CityConfig.Dictionary;
        }
    }
    /// <summary>
    /// Maps a numeric Id to the name and Icon attributes of each CountryConfig entry.
    /// </summary>
    public class CountryConfig
    {
        public static readonly string urlKey = "CountryConfig";
        public int Id;
        /// <summary>
        /// Lowercase to match its attribute, which is read as name and not Name.
        /// </summary>
        public string name;
        public string Icon;

        static System.Collections.Generic.Dictionary<int, Config.ConfigObj.CountryConfig> Dictionary;

        /// <summary>
        /// Attribute lookup is case-sensitive, so an element written with Name instead of name gets
        /// no name text in this record.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            CountryConfig.Dictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.CountryConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.CountryConfig config = new Config.ConfigObj.CountryConfig();
                        config.Id = int.Parse(element.GetAttribute("Id"));
                        config.name = element.GetAttribute("name");
                        config.Icon = element.GetAttribute("Icon");
                        CountryConfig.Dictionary.Add(config.Id, config);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for unknown ids or before Parse; ConfigManager.GetCountryConfig forwards
        /// here.
        /// </summary>
        public static Config.ConfigObj.CountryConfig Get(int id)
        {
            if (CountryConfig.Dictionary != null && CountryConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.CountryConfig config = null;
                config = CountryConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        /// <summary>
        /// Shares the live table with callers.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, Config.ConfigObj.CountryConfig> Get()
        {
            return CountryConfig.Dictionary;
        }
    }
    /// <summary>
    /// Holds string-keyed settings: each child's Name attribute is the key and its Key attribute is
    /// the value.
    /// </summary>
    public class GameConfig
    {
        public static readonly string urlKey = "GameConfig";
        public string Name;
        /// <summary>
        /// Holds the element's Key attribute, not an attribute named Config.
        /// </summary>
        public string Config;

        static System.Collections.Generic.Dictionary<string, GameConfig> Dictionary;

        /// <summary>
        /// Two children with the same Name make Add throw. Keys use the dictionary's default
        /// ordinal comparison, so later lookups are case-sensitive.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            GameConfig.Dictionary = new System.Collections.Generic.Dictionary<string, Config.ConfigObj.GameConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.GameConfig config = new Config.ConfigObj.GameConfig();
                        config.Name = element.GetAttribute("Name");
                        config.Config = element.GetAttribute("Key");
                        GameConfig.Dictionary.Add(config.Name, config);
                    }
                }
            }
        }
        /// <summary>
        /// For an element with Name music and Key 1, Get with music returns a record whose Config
        /// is 1, while Get with Music returns null.
        /// </summary>
        public static Config.ConfigObj.GameConfig Get(string id)
        {
            if (GameConfig.Dictionary != null && GameConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.GameConfig config = null;
                config = GameConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        public static System.Collections.Generic.Dictionary<string, Config.ConfigObj.GameConfig> Get()
        {
            return GameConfig.Dictionary;
        }
    }
    /// <summary>
    /// Maps numeric Ids to the Key attribute of each IconConfig entry.
    /// </summary>
    public class IconConfig
    {
        public static readonly string urlKey = "IconConfig";
        public int Id;
        public string Key;

        static System.Collections.Generic.Dictionary<int, IconConfig> Dictionary;

        /// <summary>
        /// Follows the same replace-then-fill rule as the other tables and stores the Key text
        /// unchanged.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            IconConfig.Dictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.IconConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.IconConfig config = new Config.ConfigObj.IconConfig();
                        config.Id = int.Parse(element.GetAttribute("Id"));
                        config.Key = element.GetAttribute("Key");
                        IconConfig.Dictionary.Add(config.Id, config);
                    }
                }
            }
        }
        /// <summary>
        /// ConfigManager.GetIconConfig forwards here. A null result means the id is unknown or the
        /// table has not been parsed.
        /// </summary>
        public static Config.ConfigObj.IconConfig Get(int id)
        {
            if (IconConfig.Dictionary != null && IconConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.IconConfig config = null;
                config = IconConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        /// <summary>
        /// Returns the live table, or null before Parse.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, Config.ConfigObj.IconConfig> Get()
        {
            return IconConfig.Dictionary;
        }
    }
    /// <summary>
    /// Holds one localized text row per Key, with a property for each language read from the
    /// attribute of the same name.
    /// </summary>
    public class LanguageConfig
    {
        public static readonly string urlKey = "LanguageConfig";
        public string Key { get; set; }

        public string Chinese { get; set; }

        public string TChinese { get; set; }

        public string English { get; set; }

        public string French { get; set; }

        public string German { get; set; }

        public string Japanese { get; set; }

        public string Korean { get; set; }

        public string Italian { get; set; }

        public string Russian { get; set; }

        public string Arabic { get; set; }

        public string Portuguese { get; set; }

        public string Thai { get; set; }

        public string Turkish { get; set; }

        public string Spanish { get; set; }

        public string Indonesian { get; set; }

        public string Vietnamese { get; set; }

        /// <summary>
        /// Keyed by Key, so text lookups are case-sensitive.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, LanguageConfig> Dictionary;

        /// <summary>
        /// Reads all seventeen attributes from each child element. None is parsed as a number, so a
        /// missing attribute does not stop the parse.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            LanguageConfig.Dictionary = new System.Collections.Generic.Dictionary<string, Config.ConfigObj.LanguageConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.LanguageConfig config = new Config.ConfigObj.LanguageConfig();
                        config.Key = element.GetAttribute("Key");
                        config.Chinese = element.GetAttribute("Chinese");
                        config.TChinese = element.GetAttribute("TChinese");
                        config.English = element.GetAttribute("English");
                        config.French = element.GetAttribute("French");
                        config.German = element.GetAttribute("German");
                        config.Japanese = element.GetAttribute("Japanese");
                        config.Korean = element.GetAttribute("Korean");
                        config.Italian = element.GetAttribute("Italian");
                        config.Russian = element.GetAttribute("Russian");
                        config.Arabic = element.GetAttribute("Arabic");
                        config.Portuguese = element.GetAttribute("Portuguese");
                        config.Thai = element.GetAttribute("Thai");
                        config.Turkish = element.GetAttribute("Turkish");
                        config.Spanish = element.GetAttribute("Spanish");
                        config.Indonesian = element.GetAttribute("Indonesian");
                        config.Vietnamese = element.GetAttribute("Vietnamese");
                        // Unlike the other tables, a repeated Key is skipped instead of throwing,
                        // so the first row wins: two rows with Key title keep the first row's
                        // strings.
                        if (!LanguageConfig.Dictionary.ContainsKey(config.Key))
                        {
                            LanguageConfig.Dictionary.Add(config.Key, config);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for an unknown Key or before Parse. The returned record's properties are
        /// settable, so a change to it is seen by every later Get.
        /// </summary>
        public static Config.ConfigObj.LanguageConfig Get(string id)
        {
            if (LanguageConfig.Dictionary != null && LanguageConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.LanguageConfig config = null;
                config = LanguageConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        /// <summary>
        /// Returns the live table, or null before Parse.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, Config.ConfigObj.LanguageConfig> Get()
        {
            return LanguageConfig.Dictionary;
        }
    }
    /// <summary>
    /// Maps a numeric Id to a Content value that GetCountByID reads as a number.
    /// </summary>
    public class LevelConfig
    {
        public static readonly string urlKey = "LevelConfig";
        public int Id;
        public string Content;

        static System.Collections.Generic.Dictionary<int, LevelConfig> Dictionary;

        /// <summary>
        /// Content is stored as text here and parsed only when GetCountByID reads it, so
        /// non-numeric Content fails at that point and not during loading.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            LevelConfig.Dictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.LevelConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.LevelConfig config = new Config.ConfigObj.LevelConfig();
                        config.Id = int.Parse(element.GetAttribute("Id"));
                        config.Content = element.GetAttribute("Content");
                        LevelConfig.Dictionary.Add(config.Id, config);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the entry's Content as an int, or 1 when the id is absent or the table is unset.
        /// For example, Id 5 with Content 30 gives 30, and a missing Id 6 gives 1.
        /// </summary>
        public static int GetCountByID(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return int.Parse(Dictionary[id].Content);
            }
            return 1;
        }

        /// <summary>
        /// Reads Dictionary.Count directly without a null check, so Parse must have run first.
        /// </summary>
        public static int Count
        {
            get
            {
                return Dictionary.Count;
            }
        }

        /// <summary>
        /// Returns the live table, or null before Parse.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, Config.ConfigObj.LevelConfig> Get()
        {
            return LevelConfig.Dictionary;
        }
    }
    /// <summary>
    /// Maps a Type attribute to the two name keys NameKey1 and NameKey2.
    /// </summary>
    public class NameConfig
    {
        public static readonly string urlKey = "NameConfig";
        public string Type;
        public string NameKey1;
        public string NameKey2;

        static System.Collections.Generic.Dictionary<string, NameConfig> Dictionary;

        /// <summary>
        /// Keyed by Type; a repeated Type makes Add throw.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            NameConfig.Dictionary = new System.Collections.Generic.Dictionary<string, Config.ConfigObj.NameConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.NameConfig config = new Config.ConfigObj.NameConfig();
                        config.Type = element.GetAttribute("Type");
                        config.NameKey1 = element.GetAttribute("NameKey1");
                        config.NameKey2 = element.GetAttribute("NameKey2");
                        NameConfig.Dictionary.Add(config.Type, config);
                    }
                }
            }
        }
        /// <summary>
        /// ConfigManager.GetNameConfig forwards its type string here; returns null when no entry
        /// has that Type.
        /// </summary>
        public static Config.ConfigObj.NameConfig Get(string id)
        {
            if (NameConfig.Dictionary != null && NameConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.NameConfig config = null;
                config = NameConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        /// <summary>
        /// Returns the live table, or null before Parse.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, Config.ConfigObj.NameConfig> Get()
        {
            return NameConfig.Dictionary;
        }
    }
    /// <summary>
    /// Holds the res, download and login attribute strings of each ServerConfig entry, keyed by its
    /// Key.
    /// </summary>
    public class ServerConfig
    {
        public static readonly string urlKey = "ServerConfig";
        public string Key;
        public string res;
        public string download;
        public string login;

        static System.Collections.Generic.Dictionary<string, Config.ConfigObj.ServerConfig> Dictionary;

        /// <summary>
        /// Reads the attributes by the exact lowercase names res, download and login; a repeated
        /// Key makes Add throw.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            Config.ConfigObj.ServerConfig.Dictionary = new System.Collections.Generic.Dictionary<string, Config.ConfigObj.ServerConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.ServerConfig config = new Config.ConfigObj.ServerConfig();
                        config.Key = element.GetAttribute("Key");
                        config.res = element.GetAttribute("res");
                        config.download = element.GetAttribute("download");
                        config.login = element.GetAttribute("login");
                        Config.ConfigObj.ServerConfig.Dictionary.Add(config.Key, config);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for unknown keys or before Parse; ConfigManager.GetServerConfig forwards
        /// here.
        /// </summary>
        public static Config.ConfigObj.ServerConfig Get(string id)
        {
            if (Config.ConfigObj.ServerConfig.Dictionary != null && Config.ConfigObj.ServerConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.ServerConfig config = null;
                config = Config.ConfigObj.ServerConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        public static System.Collections.Generic.Dictionary<string, Config.ConfigObj.ServerConfig> Get()
        {
            return Config.ConfigObj.ServerConfig.Dictionary;
        }
    }
    /// <summary>
    /// Maps an Id to the Way, Condition, Title and Content attributes of each entry.
    /// </summary>
    public class shareconfig
    {
        /// <summary>
        /// Differs in case from the class name, but because ConfigManager compares in lower case, a
        /// file named shareconfig or ShareConfig both match.
        /// </summary>
        public static readonly string urlKey = "ShareConfig";
        public int Id;
        public string Way;
        public string Condition;
        public string Title;
        public string Content;

        static System.Collections.Generic.Dictionary<int, shareconfig> Dictionary;

        /// <summary>
        /// Follows the same rules as the other Id tables: the Id must be numeric, duplicates throw,
        /// and the table is replaced on each call.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            Config.ConfigObj.shareconfig.Dictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.shareconfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.shareconfig config = new Config.ConfigObj.shareconfig();
                        config.Id = int.Parse(element.GetAttribute("Id"));
                        config.Way = element.GetAttribute("Way");
                        config.Condition = element.GetAttribute("Condition");
                        config.Title = element.GetAttribute("Title");
                        config.Content = element.GetAttribute("Content");
                        Config.ConfigObj.shareconfig.Dictionary.Add(config.Id, config);
                    }
                }
            }
        }
        /// <summary>
        /// ConfigManager.GetShareConfig forwards here; returns null for unknown ids.
        /// </summary>
        public static Config.ConfigObj.shareconfig Get(int id)
        {
            if (Config.ConfigObj.shareconfig.Dictionary != null && Config.ConfigObj.shareconfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.shareconfig config = null;
                config = Config.ConfigObj.shareconfig.Dictionary[id];
                return config;
            }
            return null;
        }
        public static System.Collections.Generic.Dictionary<int, Config.ConfigObj.shareconfig> Get()
        {
            return Config.ConfigObj.shareconfig.Dictionary;
        }
    }
    /// <summary>
    /// Holds entries from the ShopConfig file in two public tables, one for BallEffect items and
    /// one for BallSkin items, each keyed by Id.
    /// </summary>
    public class ShopConfig
    {
        public static readonly string urlKey = "ShopConfig";
        /// <summary>
        /// Set at declaration, so getEffect and getSkin work before Parse and just return default
        /// records.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, ShopConfig> EffectDictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.ShopConfig>();
        public static System.Collections.Generic.Dictionary<int, ShopConfig> SkinDictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.ShopConfig>();

        public int Id;
        public int Type;
        /// <summary>
        /// These defaults appear in the records returned for unknown ids: Icon B00, empty Name,
        /// Money 99999, MoneyType 2, and Id and Type 0.
        /// </summary>
        public string Icon = "B00";
        public string Name = string.Empty;
        public int Money = 99999;
        public int MoneyType = 2;

        /// <summary>
        /// Reads two levels. Top-level children named BallEffect or BallSkin are groups, and each
        /// of their children is one item; other top-level names are ignored. Every item needs
        /// numeric Id, Money and MoneyType attributes. Ids must be unique within a group but may
        /// repeat across the two groups.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            EffectDictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.ShopConfig>();
            SkinDictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.ShopConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        if (element.Name == "BallEffect")
                        {
                            if (element.ChildNodes != null)
                            {
                                foreach (System.Xml.XmlElement effectNode in element.ChildNodes)
                                {
                                    ShopConfig config = new ShopConfig();
                                    config.Id = int.Parse(effectNode.GetAttribute("Id"));
                                    config.Icon = effectNode.GetAttribute("Icon");
                                    config.Name = effectNode.GetAttribute("Name");
                                    config.Money = int.Parse(effectNode.GetAttribute("Money"));
                                    config.MoneyType = int.Parse(effectNode.GetAttribute("MoneyType"));
                                    // Type marks the source group: 1 for BallEffect items and 2
                                    // for BallSkin items.
                                    config.Type = 1;
                                    EffectDictionary.Add(config.Id, config);
                                }
                            }
                        }
                        else if (element.Name == "BallSkin")
                        {
                            if (element.ChildNodes != null)
                            {
                                foreach (System.Xml.XmlElement skinNode in element.ChildNodes)
                                {
                                    ShopConfig config = new ShopConfig();
                                    config.Id = int.Parse(skinNode.GetAttribute("Id"));
                                    config.Icon = skinNode.GetAttribute("Icon");
                                    config.Name = skinNode.GetAttribute("Name");
                                    config.Money = int.Parse(skinNode.GetAttribute("Money"));
                                    config.MoneyType = int.Parse(skinNode.GetAttribute("MoneyType"));
                                    config.Type = 2;
                                    SkinDictionary.Add(config.Id, config);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Never returns null. An unknown id gets a new default record that is not stored in the
        /// table, so each miss returns a different object.
        /// </summary>
        public static ShopConfig getEffect(int id)
        {
            var o = default(ShopConfig);
            EffectDictionary.TryGetValue(id, out o);
            if (o != null) return o;
            return new ShopConfig();
        }

        /// <summary>
        /// Works like getEffect for skins, with the same default-on-miss rule.
        /// </summary>
        public static ShopConfig getSkin(int id)
        {
            var o = default(ShopConfig);
            SkinDictionary.TryGetValue(id, out o);
            if (o != null) return o;
            return new ShopConfig();
        }

    }
    /// <summary>
    /// Maps numeric Ids to the Res attribute of each SoundConfig entry.
    /// </summary>
    public class SoundConfig
    {
        public static readonly string urlKey = "SoundConfig";
        public int Id;
        public string Res;

        static System.Collections.Generic.Dictionary<int, SoundConfig> Dictionary;

        /// <summary>
        /// The Id must parse as an int and be unique within the file.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            SoundConfig.Dictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.SoundConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.SoundConfig config = new Config.ConfigObj.SoundConfig();
                        config.Id = int.Parse(element.GetAttribute("Id"));
                        config.Res = element.GetAttribute("Res");
                        SoundConfig.Dictionary.Add(config.Id, config);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for unknown ids; ConfigManager.GetSoundConfig forwards here.
        /// </summary>
        public static Config.ConfigObj.SoundConfig Get(int id)
        {
            if (SoundConfig.Dictionary != null && SoundConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.SoundConfig config = null;
                config = SoundConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        /// <summary>
        /// Returns the live table, or null before Parse.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, Config.ConfigObj.SoundConfig> Get()
        {
            return SoundConfig.Dictionary;
        }
    }
    /// <summary>
    /// Maps numeric Ids to the Content text of each TrendsConfig entry.
    /// </summary>
    public class TrendsConfig
    {
        public static readonly string urlKey = "TrendsConfig";
        public int Id;
        public string Content;

        static System.Collections.Generic.Dictionary<int, TrendsConfig> Dictionary;

        /// <summary>
        /// Builds a new table, so entries from an earlier call are dropped; a non-numeric or
        /// repeated Id throws.
        /// </summary>
        public static void Parse(System.Xml.XmlNode node)
        {
            TrendsConfig.Dictionary = new System.Collections.Generic.Dictionary<int, Config.ConfigObj.TrendsConfig>();
            if (node != null)
            {
                System.Xml.XmlNodeList childNodes = node.ChildNodes;
                if (childNodes != null && childNodes.Count > 0)
                {
                    foreach (System.Xml.XmlElement element in childNodes)
                    {
                        Config.ConfigObj.TrendsConfig config = new Config.ConfigObj.TrendsConfig();
                        config.Id = int.Parse(element.GetAttribute("Id"));
                        config.Content = element.GetAttribute("Content");
                        TrendsConfig.Dictionary.Add(config.Id, config);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for unknown ids; ConfigManager.GetTrendsConfig forwards here.
        /// </summary>
        public static Config.ConfigObj.TrendsConfig Get(int id)
        {
            if (TrendsConfig.Dictionary != null && TrendsConfig.Dictionary.ContainsKey(id))
            {
                Config.ConfigObj.TrendsConfig config = null;
                config = TrendsConfig.Dictionary[id];
                return config;
            }
            return null;
        }
        public static System.Collections.Generic.Dictionary<int, Config.ConfigObj.TrendsConfig> Get()
        {
            return TrendsConfig.Dictionary;
        }
    }
}
