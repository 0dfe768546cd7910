/*
 * Owns the UI camera and the game's screens. Full-screen panels and pop-up panels are each created
 * on first request from one asset bundle, cached by their enum value, and switched so that opening
 * one closes the previous one of the same kind. Start loads the bundle and only then opens the
 * logo panel, so every later ChangePanel or OpenPopPanel depends on abRes already being set. A
 * counted waiting overlay is shown and hidden around network work, and a double Escape press
 * quits. Static helpers check the names, e-mails, accounts and passwords typed into these panels.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class UICenter : MonoBehaviour {
    public Camera SelfCamera;
    public Transform Root;
    /// <summary>
    /// Set in Awake, so it is usable only after this component has awoken; a second UICenter would
    /// overwrite it.
    /// </summary>
    public static UICenter instance { get; private set; }

    /// <summary>
    /// Cache of created panels keyed by type. An entry is added once per type and never removed in
    /// this class, so each prefab is instantiated at most once.
    /// </summary>
    private Dictionary<UIPanelType, BaseUIPanel> PanelDic = new Dictionary<UIPanelType, BaseUIPanel>();
    private Dictionary<UIPopPanelType, BaseUIPopPanel> PopPanelDic = new Dictionary<UIPopPanelType, BaseUIPopPanel>();
    public AssetBundle abRes;

    /// <summary>
    /// The camera must be the first child. Root is the camera's transform, so every panel created
    /// later is parented under the camera.
    /// </summary>
    void Awake() {
        instance = this;
        SelfCamera = transform.GetChild(0).GetComponent<Camera>();
        Root = SelfCamera.transform;
        CurUIPanel = UIPanelType.None;
        CurUIPopPanel = UIPopPanelType.None;
    }

    void Start() {
        // The bundle arrives through this callback. abRes has to be stored before ChangePanel
        // runs, because creating a panel reads it.
        ResmgrNative.Instance.LoadAssetBundleFromCache(AbResType.UI_Prefab, "test", delegate(AssetBundle ab, string txt) {
            abRes = ab;
            ChangePanel(UIPanelType.GameLogo);
            Driver.Instance.StartCoroutine(VersionTool.Instance.H_RequestVersion());
            LoadingUIManager.instance.Dispose();
        });
    }

    float lastEsccape;
    void Update() {
        // A first press shows message 282 and records the time. A second press less than 2.5
        // seconds later quits the application.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (Time.time - lastEsccape < 2.5f) {
                Debuger.Log("退出游戏...");
                Application.Quit();
            } else {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("282"), PopMessageUIItem.PopType.Success, false);
                lastEsccape = Time.time;
            }
        }
    }

    public UIPanelType CurUIPanel { get; private set; }
    /// <summary>
    /// On first use, the prefab named exactly like the enum member is taken from abRes, put under
    /// Root with local position zero and unit scale, given its script and cached, then shown. Later
    /// calls only show it.
    /// </summary>
    public void ChangePanel(UIPanelType next) {
        if (!PanelDic.ContainsKey(next)) {
            GameObject go = AbResMgr.GetGameObj(abRes, next.ToString());
            go.transform.parent = Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            AddPanelScript(go, next);
            DelayShowPanel(next);
        }
        else {
            DelayShowPanel(next);
        }
    }
    /// <summary>
    /// Returns null when the panel was never created. A cached panel whose type is not T throws
    /// InvalidCastException.
    /// </summary>
    public T GetPanel<T>(UIPanelType type) where T : BaseUIPanel {
        if (PanelDic.ContainsKey(type)) {
            return (T)PanelDic[type];
        }
        return null;
    }
    public UIPopPanelType CurUIPopPanel { get; private set; }
    public void OpenPopPanel(UIPopPanelType next) {
        // None is never loaded; it falls through to DelayShowPanel, which closes the current pop
        // panel. OpenPopPanel(None) is therefore how a pop panel is dismissed.
        if (!PopPanelDic.ContainsKey(next) && next != UIPopPanelType.None) {
            GameObject go = AbResMgr.GetGameObj(abRes, next.ToString());
            go.transform.parent = Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            AddPopPanelScript(go, next);
            DelayShowPanel(next);
        }
        else {
            DelayShowPanel(next);
        }
    }
    public T GetPopPanel<T>(UIPopPanelType type) where T : BaseUIPopPanel {
        if (PopPanelDic.ContainsKey(type)) {
            return (T)PopPanelDic[type];
        }
        return null;
    }

    /// <summary>
    /// Attaches the script matching the type, then caches whatever BaseUIPanel component the object
    /// carries. The object's transform is passed to LanguageManager.FilterUILable once, at
    /// creation.
    /// </summary>
    private void AddPanelScript(GameObject go, UIPanelType next) {
        switch (next) {
            case UIPanelType.GameLogo:
                go.AddComponent<GameLogoUIPanel>();
                break;
            case UIPanelType.GameName:
                go.AddComponent<GameNameUIPanel>();
                break;
            case UIPanelType.PlayerInGame:
                go.AddComponent<PlayerInGameUIPanel>();
                break;
            case UIPanelType.PersonalCenter:
                go.AddComponent<PersonalCenterPanel>();
                break;
            case UIPanelType.Relation:
                go.AddComponent<RelationPanel>();
                break;
            case UIPanelType.Rank:
                go.AddComponent<RankPanel>();
                break;
            case UIPanelType.ReadyGame:
                go.AddComponent<ReadyUIPanel>();
                break;
            case UIPanelType.GameResult:
                go.AddComponent<GameResultUIPanel>();
                break;
            case UIPanelType.GameResultRank:
                go.AddComponent<GameResultRankPanel>();
                break;
            case UIPanelType.NewGuidePanel:
                go.AddComponent<NewGuidePanel>();
                break;
            case UIPanelType.ViewerInGame:
                go.AddComponent<ViewerInGameUIPanel>();
                break;
            case UIPanelType.ShopUIPanel:
                go.AddComponent<ShopUIPanel>();
                break;
        }
        PanelDic.Add(next, go.GetComponent<BaseUIPanel>());
        LanguageManager.FilterUILable(go.transform);
    }
    private void AddPopPanelScript(GameObject go, UIPopPanelType next) {
        switch (next) {
            case UIPopPanelType.WatchAccout:
                go.AddComponent<WatchAccoutPopPanel>();
                break;
            case UIPopPanelType.ChangeName:
                go.AddComponent<ChangeNamePopPanel>();
                break;
            case UIPopPanelType.ChangeIcon:
                go.AddComponent<ChangeIconPopPanel>();
                break;
            case UIPopPanelType.SettingPanel:
                go.AddComponent<SettingPopPanel>();
                break;
            case UIPopPanelType.ShareUIPanel:
                go.AddComponent<ShareUIPopPanel>();
                break;
            case UIPopPanelType.InvidingPanel:
                go.AddComponent<InvidingPanel>();
                break;
            case UIPopPanelType.InvidedPanel:
                go.AddComponent<InvidedPanel>();
                break;
            case UIPopPanelType.BeInvidePanel:
                go.AddComponent<BeInvidePanel>();
                break;
            case UIPopPanelType.LevelUpPanel:
                go.AddComponent<LevelUpPanel>();
                break;
            case UIPopPanelType.ShareCoinPopTip:
                go.AddComponent<ShareCoinPopTip>();
                break;
        }
        PopPanelDic.Add(next, go.GetComponent<BaseUIPopPanel>());
        LanguageManager.FilterUILable(go.transform);
    }
   
    /// <summary>
    /// Switches at once despite the name. It returns if next is already current, otherwise closes
    /// the current panel, opens next and records it. Example: current Rank and next Relation gives
    /// Rank.Close, Relation.Open, CurUIPanel = Relation. Passing None only closes.
    /// </summary>
    private void DelayShowPanel(UIPanelType next) {
        if (CurUIPanel == next)
            return;
        if (CurUIPanel != UIPanelType.None) {
            PanelDic[CurUIPanel].Close();
        }
        if (next != UIPanelType.None) {
            PanelDic[next].Open();
        }
        CurUIPanel = next;
    }
    /// <summary>
    /// The same switching rule applies to pop panels, tracked separately, so a pop panel can stay
    /// open across a main panel change.
    /// </summary>
    private void DelayShowPanel(UIPopPanelType next) {
        if (CurUIPopPanel == next)
            return;
        if (CurUIPopPanel != UIPopPanelType.None) {
            PopPanelDic[CurUIPopPanel].Close();
        }
        if (next != UIPopPanelType.None) {
            PopPanelDic[next].Open();
        }
        CurUIPopPanel = next;
    }
    private GameObject WaitPanel = null;
    /// <summary>
    /// Counts pending show requests. The overlay hides only when hide calls bring the count to zero
    /// or below. Example: two shows then one hide keep it visible, and a second hide turns it off.
    /// </summary>
    private int showWaitingCount = 0;
    public void ShowHideWaiting(bool isshow) {
        Debuger.Log("ShowHideWaiting:" + isshow);
        if (isshow) {
            showWaitingCount++;
            if (WaitPanel == null) {
                WaitPanel = AbResMgr.GetGameObj(abRes, UIPopPanelType.WaitNet.ToString());
                WaitPanel.AddComponent<WaitNetPanel>();
                WaitPanel.transform.parent = Root;
                WaitPanel.transform.localPosition = Vector3.zero;
                WaitPanel.transform.localScale = Vector3.one;
                // Creating the overlay sets the count to 1, whatever it was before.
                showWaitingCount = 1;
            }
            WaitPanel.SetActive(true);
        }
        else {
            showWaitingCount--;
            if (showWaitingCount <= 0 && WaitPanel != null) {
                WaitPanel.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Forces the overlay off regardless of pending shows: it sets the count to 1 and runs one
    /// hide, leaving the count at 0.
    /// </summary>
    public void ClearWaiting() {
        showWaitingCount = 1;
        ShowHideWaiting(false);
    }

    /// <summary>
    /// 检查角色名
    /// </summary>
    /// <param name="Name">角色名</param>
    /// <returns>true为角色名有效，false为角色名无效</returns>
	public static bool CheckName(ref string Name) {
        // Name is rewritten in place: trimmed, stripped of line feeds and cut to at most 14
        // characters. Null, empty or whitespace-only input returns false. Text failing
        // unsafeconfig.CheckTextSafe shows message 181 and returns false. Example: "  Bob\n"
        // becomes "Bob" and returns true.
        Debuger.Log("CheckName");
		if(string.IsNullOrEmpty(Name))
			return false;
		
		Name = Trim(Name);
		
		if(!string.IsNullOrEmpty(Name))	{
			if (!unsafeconfig.CheckTextSafe(Name))//检查特殊符
			{
                PopMessageUIItem.Show(LanguageManager.GetLanguage("181"), PopMessageUIItem.PopType.Success, false);
				return false;
			}
			Name = Name.Substring(0, Mathf.Min(14, Name.Length));
			return true;
		}
		return false;
	}

	public static string Trim(string s) {
		// Only spaces, line feeds, and the hair, zero-width and thin space characters are trimmed
		// from the ends. Interior line feeds are then removed, while other whitespace such as tabs
		// stays.
		s = s.Trim(' ', '\n', '\u200A', '\u200B', '\u2009');
		s = s.Replace("\n", string.Empty);
		return s;
	}

	/// <summary>
	/// 中文按2个字符算
	/// </summary>
	public static int GetStringCharLength(string s) {
		if (string.IsNullOrEmpty(s)) {
			return 0;
		}
		
		int len = 0;
		foreach (char c in s) {
			// Any char above 255 counts as 2. Example: "ab" plus one Chinese character gives 1 + 1
			// + 2 = 4.
			if(c > 255) { //中文
				len+=2;
			}
			else { //英文
				len += 1;
			}
		}
		return len;
	}

    /// <summary>
    /// 检查Email
    /// </summary>
    /// <param name="email">Email</param>
    /// <returns>true为Email有效，false为Email无效</returns>
    public static bool CheckEmail(string email) {
        if (email.Contains("@")) {
            int index = email.IndexOf('@');

            if (index > 0) {
                if (email.Contains(".")) {
                    int index2 = email.LastIndexOf('.');
                    if (((index2 - index) > 1)) {
                        if (email.Split('@').Length == 2) {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 检查用户名
    /// </summary>
    /// <param name="acc">用户名</param>
    /// <returns>true为用户名有效，false为用户名无效</returns>
    public static bool CheckAccount(string acc) {
        int n = 0;
        foreach (char c in acc) {
            n = c;
            // Allows ASCII digits, upper and lower case letters, the underscore, and any char with
            // code 255 or more. An empty string returns true.
            if ((n >= 48 && n <= 57) || (n >= 65 && n <= 90) || (n >= 97 && n <= 122) || n == 95 || n >= 255)
            { }
            else
                return false;
        }
        return true;
    }

    /// <summary>
    /// 检查密码
    /// </summary>
    /// <param name="pass">密码</param>
    /// <returns>true为密码有效，false为密码无效</returns>    
    public static bool CheckPassword(string pass) {
        int n = 0;
        foreach (char c in pass) {
            n = c;
            // Allows only ASCII digits and letters, with no length rule, so an empty string
            // returns true.
            if ((n >= 48 && n <= 57) || (n >= 65 && n <= 90) || (n >= 97 && n <= 122))
            { }
            else
                return false;
        }
        return true;
    }
}
