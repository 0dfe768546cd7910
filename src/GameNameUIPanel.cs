/*
 * Name entry and lobby screen. TextEffect shows an error message at full opacity and fades it out
 * frame by frame. BaseGameNameUIPanel trims and checks the typed name, then chooses between
 * relife, the first-game guide, or a free or team login. GameNameUIPanel wires its buttons, fills
 * the server drop-down and measures each server's delay. Widgets come from the UIReference's
 * ObjectList by fixed index or, when that list is missing or short, from fixed child paths, and
 * the selected drop-down key drives NetworkUpdater.LoginServer and LocalDataManager.Server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using usercmd;
using Config.ConfigObj;
/// <summary>
/// Wraps one label; nothing fades until SetLabel is called, and the owner must call Update every
/// frame to advance the fade.
/// </summary>
public class TextEffect
{
	UILabel text;
	/// <summary>
	/// Alpha removed per Update call: from full opacity the label becomes transparent after about
	/// 50 calls, so the fade length depends on frame rate.
	/// </summary>
	float labelCloseSpeed = 0.02f;
	bool isClose;
	public TextEffect(UILabel text)
	{
		this.text = text;
	}
	public void SetLabel(string  contxt)
	{
		// Null or empty text is ignored, so the current message and fade carry on unchanged.
		if(text != null && !string.IsNullOrEmpty(contxt))
		{
			// Only alpha is reset; the label keeps its own RGB color.
			text.color = new Color(text.color.r,text.color.g,text.color.b,1);
			text.text = contxt;
			isClose = true;
		}
	}
	
	public void Update()
	{
		if(isClose)
		{
			text.color = text.color - new Color(0,0,0,labelCloseSpeed);
			// Once alpha reaches zero the text is cleared and fading stops until the next
			// SetLabel.
			if(text.color.a <= 0)
			{
				text.text = string.Empty;
				isClose = false;
			}
		}
	}
}
public class BaseGameNameUIPanel : BaseUIPanel
{
	public UIInput inputlabel;
	public UILabel inputErrorLabel;
	protected RoomType LoginType;
	private TextEffect texEffect;
	
	private float labelCloseSpeed = 0.02f;
	/// <summary>
	/// StartGame cuts names longer than this to 14 characters.
	/// </summary>
	private int MaxNameLength = 14;
	
	public UIReference r;

	public override void Awake()
	{
		base.Awake();
		r = this.GetComponent<UIReference>();
		if (r != null)
		{
			// Entry 0 is the version label, shown as the driver version followed by the local
			// resource version in parentheses.
			r.ObjectList[0].GetComponent<UILabel>().text = Driver.VERSION + string.Format("({0})",ResmgrNative.Instance.verLocal.ver);
		}
		// With a UIReference listing more than one object, the input and error label come from
		// entries 2 and 3; otherwise they are found by child path.
		if(r!= null && r.ObjectList.Count > 1)
		{
			inputlabel = r.ObjectList[2].GetComponent<UIInput>();
			inputlabel.defaultText = LanguageManager.GetLanguage("236");
			inputErrorLabel = r.ObjectList[3].GetComponent<UILabel>();
		}
		else
		{
			inputlabel = transform.Find("Box/InputName").GetComponent<UIInput>();
			inputlabel.defaultText = LanguageManager.GetLanguage("236");
			inputErrorLabel = transform.Find("Box/InputName/ErrorLabel").GetComponent<UILabel>();
		}
		// Built after inputErrorLabel is resolved so the effect fades that label.
		texEffect = new TextEffect(inputErrorLabel);
	}
	public override void Start ()
	{
		base.Start ();
		inputErrorLabel.text = string.Empty;
	}


	
	/// <summary> 随机生成若需要的名字. </summary>
	private static String GetConfigName (NameConfig nameConfig)
	{
		// Without a config the name is "PaoPao" plus a number from 0 to 999, since integer
		// Random.Range excludes its upper bound.
		if (nameConfig == null)
		{
			return "PaoPao" + UnityEngine.Random.Range(0,1000);
		}
		// NameKey1 and NameKey2 hold '|'-separated language keys; one key is picked from each and
		// translated.
		string[] keys1 = nameConfig.NameKey1.Split (new char[]{'|'});
		string[] keys2 = nameConfig.NameKey2.Split (new char[]{'|'});
		string name1 = LanguageManager.GetLanguage (keys1 [UnityEngine.Random.Range (0, keys1.Length)]);
		string name2 = LanguageManager.GetLanguage (keys2 [UnityEngine.Random.Range (0, keys2.Length)]);
		// If both parts together exceed 14 characters only the first is kept: lengths 9 and 7 give
		// 16, so just name1; 6 and 5 give 11, so both joined.
		if (name1.Length + name2.Length > 14)
			return name1;
		else
			return name1 + name2;
	}
	
	public static String GetName ()
	{
		Dictionary<string, NameConfig> Nameconfig = NameConfig.Get();
		List<string> nameConfigKeyList = new List<string>(Nameconfig.Keys);
		int index = UnityEngine.Random.Range (0, nameConfigKeyList.Count);
		string nameKey = nameConfigKeyList[index];
		
		return GetConfigName(Nameconfig[nameKey]);
	}
	
	public virtual  void StartGame()
	{
		Debuger.Log("StartGame");
		// The trimmed value is written back first, so the field shows the cleaned name and all
		// checks use it.
		inputlabel.value = UICenter.Trim(inputlabel.value);
		if( !string.IsNullOrEmpty(inputlabel.value))
		{
			// When unsafeconfig.CheckTextSafe rejects the name, message "181" fades in and no
			// request is made.
			if (!unsafeconfig.CheckTextSafe (inputlabel.value))
			{
				texEffect.SetLabel(LanguageManager.GetLanguage("181"));
			}
			else
			{
				inputlabel.value = inputlabel.value.Substring(0, Mathf.Min(MaxNameLength, inputlabel.value.Length));
				// Order matters: an open connection for the same room type sends a relife message,
				// a first game goes to the guide panel, and only otherwise does a free or team
				// start begin.
				if(NetManager.instance.isConnected && LoginType == PlayerManager.instance.curRoomType)
				{
					NetworkUpdater.instance.MsgRelife(inputlabel.value);
				}
				else if(LocalDataManager.IsFirstGame)
				{
					NewGuidePanel.loginName = inputlabel.value;
					UICenter.instance.ChangePanel(UIPanelType.NewGuidePanel);
				}
				else
					switch(LoginType)
				{
					case RoomType.Free:
						NetworkUpdater.instance.Login(inputlabel.value);
						break;
					case RoomType.Team:
						// Without a logged-in team connection, message "733" pops up instead of
						// starting, yet the name is still saved below.
						if (!NetManager.instanceTeam.isConnectedLoginOK)
						{
							PopMessageUIItem.Show(LanguageManager.GetLanguage("733"), PopMessageUIItem.PopType.Success, false);
							
						}
						else
						{
							NetworkUpdater.instance.ReqStartTeamGame();
						}
						break;
				}
				// Saved on every path that passed the checks, including the team case that only
				// showed a message.
				LocalDataManager.PlayerName = inputlabel.value;
			}
		}
		else
		{
			// An empty or whitespace-only name shows message "182".
			texEffect.SetLabel(LanguageManager.GetLanguage("182"));
		}
	}
	public void ChangeName()
	{
		inputlabel.value = GetName();
	}

	public override void Update ()
	{
		// Drives the error fade each frame.
		texEffect.Update();
	}
}
public class GameNameUIPanel : BaseGameNameUIPanel
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened panel.
	/// </summary>
	public static GameNameUIPanel Instance = null;
	public UIPopupList popList;
	public  override void Awake()
	{
		base.Awake();
		Instance = this;
		curPanel = UIPanelType.GameName;
		GameNameButton.SelfPanel = this;
		// List indices: 4 box, 5 info group, 6 server popup, 7 to 12 and 1 the buttons, 13 and 14
		// the red badge and its count; the path branch finds the same objects but adds no Shop
		// button.
		if(r!= null && r.ObjectList.Count > 1)
		{
			Box = r.ObjectList[4].transform;
			PInfo = r.ObjectList[5];
			popList = r.ObjectList[6].GetComponent<UIPopupList>(); 
			
			GameNameButton txt6 = r.ObjectList[7].AddComponent<GameNameButton>();
			txt6.Button = GameNameButton.ButtonType.StartGame;
			
			GameNameButton txt = r.ObjectList[8].AddComponent<GameNameButton>();
			txt.Button = GameNameButton.ButtonType.ChangeName;
			
			GameNameButton txt5 = r.ObjectList[9].AddComponent<GameNameButton>();
			txt5.Button = GameNameButton.ButtonType.Invide;
			InvideButton = txt5.gameObject;
			InvideButton.SetActive(true);			
			
			GameNameButton txt2 = r.ObjectList[10].AddComponent<GameNameButton>();
			txt2.Button = GameNameButton.ButtonType.PersonalCenter;
			
			GameNameButton txt3 = r.ObjectList[11].AddComponent<GameNameButton>();
			txt3.Button = GameNameButton.ButtonType.Relation;
			
			GameNameButton txt4 = r.ObjectList[12].AddComponent<GameNameButton>();
			txt4.Button = GameNameButton.ButtonType.Rank;

			GameNameButton txt7 = r.ObjectList[1].AddComponent<GameNameButton>();
			txt7.Button = GameNameButton.ButtonType.Shop;

			redObj = r.ObjectList[13];
			redNum = r.ObjectList[14].GetComponent<UILabel>();


		}
		else
		{
			Box = transform.Find("Box");
			PInfo = transform.Find("Anchor").gameObject;
			popList = Get<UIPopupList>(Get("Box/Sever"));
			
			GameNameButton txt6 = transform.Find("Box/StartGame").gameObject.AddComponent<GameNameButton>();
			txt6.Button = GameNameButton.ButtonType.StartGame;
			
			GameNameButton txt = transform.Find("Box/ChangeName").gameObject.AddComponent<GameNameButton>();
			txt.Button = GameNameButton.ButtonType.ChangeName;
			
			GameNameButton txt5 = transform.Find("Box/Invide").gameObject.AddComponent<GameNameButton>();
			txt5.Button = GameNameButton.ButtonType.Invide;
			InvideButton = txt5.gameObject;
			InvideButton.SetActive(true);			
			
			GameNameButton txt2 = transform.Find("Anchor/PersonalCenter").gameObject.AddComponent<GameNameButton>();
			txt2.Button = GameNameButton.ButtonType.PersonalCenter;
			
			GameNameButton txt3 = transform.Find("Anchor/Relation").gameObject.AddComponent<GameNameButton>();
			txt3.Button = GameNameButton.ButtonType.Relation;
			
			GameNameButton txt4 = transform.Find("Anchor/Rank").gameObject.AddComponent<GameNameButton>();
			txt4.Button = GameNameButton.ButtonType.Rank;
			
			redObj = Get("Anchor/Relation/Red").gameObject;
			redNum = Get<UILabel>(Get(redObj.transform,"UILabel"));
		}
		// SetPopList needs popList resolved above; PlayerHandle's relation callback is then
		// pointed at CheckRedNum to refresh the badge.
		SetPopList();
		PlayerHandle.Instance.OnRelationInGameName = CheckRedNum;
	}


	/// <summary>
	/// Filled by SetPopList and read by ChangeServer, the pings, StartGame and Invide.
	/// </summary>
	private Dictionary<string, ServerConfig> config = null;

	private void SetPopList()
	{
		config = Config.ConfigObj.ServerConfig.Get();
		// A null or empty config leaves the popup as is and attaches no change handler.
		if (config!=null && config.Count != 0 )
		{
			popList.Clear();
			Dictionary<string, ServerConfig>.KeyCollection KeyList = config.Keys;
			foreach (string skey in KeyList)
			{
				// Each item shows the translated key while its data holds the raw key, which later
				// indexes config.
				popList.AddItem(LanguageManager.GetLanguage(skey),skey);
			}
			// Selects the saved server when listed, else the first key.
			if (config.ContainsKey(LocalDataManager.Server))
			{
				popList.value = LanguageManager.GetLanguage(LocalDataManager.Server);
			}
			else
			{
				List<string> KeyList2 = new List<string>(KeyList);
				popList.value = LanguageManager.GetLanguage(KeyList2[0]);
			}
			// The login server follows the chosen item's data; the change handler is attached only
			// after this initial selection.
			NetworkUpdater.LoginServer = config[(string)popList.data].login;
			popList.onChange.Add (new EventDelegate(this.ChangeServer));
		}
	}
	
	void ChangeServer()
	{
		if(config != null)
		{
			NetworkUpdater.LoginServer = config[(string)popList.data].login;
			Debuger.Log(NetworkUpdater.LoginServer);
		}
		// The logo request repeats only when the saved server really changes.
		if( !LocalDataManager.Server.Equals((string)popList.data))
		{
			LocalDataManager.Server = (string)popList.data;
			NetworkUpdater.instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);
		}
	}

	void ServerCheck()
	{
		// Skipped if the panel was hidden before the delayed call fired.
		if(!gameObject.activeInHierarchy)
			return;
		// The key selected before pinging; a result for that key reapplies the selection after its
		// label changes, unless the saved server is the one selected.
		string old = (string)popList.data;
		
		System.Action<NetSever> Action = (ns) =>
			{
				string txt = LanguageManager.GetLanguage(ns.Key);
				int speedid = 0;
				// Delay tiers: under 50 is 0, under 300 is 1, else 2; a server whose check did not
				// answer "1" drops one tier, capped at 2, so delay 40 with Best 0 gives tier 1.
				if(ns.delay < 50)
				{
					speedid = 0;
				}
				else if(ns.delay < 300)
				{
					speedid = 1;
				}
				else
				{
					speedid = 2;
				}
				if(ns.Best == 0)
				{
					speedid = Mathf.Clamp(speedid + 1,0,2);
				}
				switch(speedid)
				{
				case 0:
					txt+="[00FF00]" + "●"+ "[-]";
					break;
				case 1:
					txt+="[FFFF00]" + "●"+ "[-]";
					break;
				case 2:
					txt+="[FF0000]" + "●"+ "[-]";
					break;
				}

				// Tiers 0, 1 and 2 become language keys "279", "280" and "281".
				speedid += 279;

				// Rewrites the item label as name, colored dot, delay with "MS" and tier text;
				// value is set again because the shown string changed.
				popList.items[ns.ID] = txt + ns.delay + "MS("+ LanguageManager.GetLanguage(speedid.ToString()) + ")";
				if(LocalDataManager.Server.Equals(popList.itemData[ns.ID]))
				{
					popList.value =  popList.items[ns.ID];
				}
				else if(((string)popList.itemData[ns.ID]).Equals(old) && !LocalDataManager.Server.Equals((string)popList.data))
				{
					popList.value =  popList.items[ns.ID];
				}
			};
		// id is the item's position in itemData, used later to rewrite popList.items at that
		// index.
		int id = 0;
		
		foreach(string key in popList.itemData)
		{
			StartCoroutine(PingToSever(id,key,Action));
			id++;
		}
	}
	IEnumerator PingToSever(int id,string key, System.Action<NetSever> ac)
	{
		yield	return new WaitForEndOfFrame();
		// Staggers the requests: item n waits n times the frame time, so with 16 ms frames the
		// third item waits about 32 ms.
		yield return new WaitForSeconds(id * Time.deltaTime);
		DateTime curtime = DateTime.Now;
		int Best = 0;
		WWW wsever =  new WWW(NetworkUpdater.GetCheckDelayURL(config[key].login));
		yield return wsever;
		// Only a reply of exactly "1" marks the server as Best.
		if(wsever.error == null && wsever.text != null && wsever.text.Equals("1"))
		{
			Best = 1;
			// With no saved server yet, the first server to answer "1" becomes the saved and login
			// server and triggers the logo request.
			if(LocalDataManager.Server.Length == 0)
			{
				LocalDataManager.Server  = key;
				NetworkUpdater.LoginServer = config[key].login;
				NetworkUpdater.instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);
			}
		}
		wsever.Dispose();
		if(ac != null)
			ac(new NetSever(key,id,(int)((DateTime.Now - curtime).TotalMilliseconds / 7d),Best));
	}
	
	/// <summary>
	/// Result of one ping: server key, item index, scaled delay and the Best flag.
	/// </summary>
	private class NetSever
	{
		public string Key;
		public int ID;
		public int delay;
		public int Best;
		public NetSever(string key,int id,int time,int b)
		{
			Key = key;
			ID = id;
			delay = time;
			Best = b;
		}
	}


	public override void Open ()
	{
		// A first game hides the info group and invite button.
		if(LocalDataManager.IsFirstGame)
		{
			PInfo.SetActive(false);
			InvideButton.SetActive(false);
		}
		else
		{
			PInfo.SetActive(true);
			InvideButton.SetActive(true);
		}
		// base.Open activates the object before the name and error label are reset.
		base.Open ();
		inputlabel.value =  LocalDataManager.PlayerName;
		inputErrorLabel.text = string.Empty;
		CheckRedNum();
		// Loom runs the delay check 1.2 seconds later, after the popup has been filled.
		Loom.QueueOnMainThread(() =>
			{
				ServerCheck();
			},1.2f);
	}
	public void CheckRedNum()
	{
		// The badge shows the sum of the four relation counters, e.g. 2+1+0+3 = 6, and is hidden
		// when the sum is zero or less.
		int num = LocalDataManager.AttentionNum + LocalDataManager.FansNum +  LocalDataManager.EnemyNum + LocalDataManager.PraiseNum;
		if(num > 0)
		{
			redObj.SetActive(true);
			redNum.text = num.ToString();
		}
		else
		{
			redObj.SetActive(false);
		}
	}
	public void PersonalCenter()
	{
		NetworkUpdater.instance.HttpReqDetailInfoSelf(PlayerHandle.Instance.DetailInfo);
	}
	public void Relation()
	{
		NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelation,true);
		Debuger.Log("---------Relation-----------");
	}
	public void Rank()
	{
		NetworkUpdater.instance.HttpEatNumRankList(PlayerHandle.Instance.RequestEatNumRankListGameName,1);
	}
	
	public override void StartGame()
	{
		// Team start is refused when the selected server's res string lacks "openteam".
		if(LoginType == RoomType.Team && config != null && !config[(string)popList.data].res.Contains("openteam"))
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("733"), PopMessageUIItem.PopType.Success, false);
			return;
		}
		base.StartGame();
	}
	public void Invide()
	{
		if(config != null && !config[(string)popList.data].res.Contains("openteam"))
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("733"), PopMessageUIItem.PopType.Success, false);
			return;
		}
		// Without a team login it starts connecting and shows message "721"; the player must press
		// again.
		if(!NetManager.instanceTeam.isConnectedLoginOK)
		{
			NetworkUpdater.instance.ConnectTeamSever();
			PopMessageUIItem.Show(LanguageManager.GetLanguage("721"), PopMessageUIItem.PopType.Success, false);
			return;
		}
		// In the open-time callback a closed server shows "749" with its open time; otherwise the
		// name is stored only when UICenter.CheckName accepts it, then the invite pop panel opens
		// with isInvide false.
		NetworkUpdater.instance.CheckTeamSeverOpenTime(true, () =>
		                                               {
			if( NetworkUpdater.isTeamSeverOpen == false)
			{
				PopMessageUIItem.Show(LanguageManager.GetLanguage("749",QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())), PopMessageUIItem.PopType.Success, false);
				return ;
			}
			string maxname = inputlabel.value;
			if(UICenter.CheckName(ref maxname))
			{
				LocalDataManager.PlayerName = maxname;
			}

			InvidedPanel.isInvide = false;
			UICenter.instance.OpenPopPanel(UIPopPanelType.InvidedPanel);
		});
	}

	public void Shop()
	{
		UICenter.instance.ChangePanel(UIPanelType.ShopUIPanel);
	}

	private GameObject redObj;
	private UILabel redNum;
	private Transform Box;
	private GameObject PInfo;
	private GameObject InvideButton;
}
