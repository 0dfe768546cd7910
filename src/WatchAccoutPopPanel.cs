/*
 * Shows another player's profile, identified by the static curWatchPalyer id, with a personal-info
 * tab and a race-record tab. It also has follow/unfollow, join-game and spectate buttons, wired to
 * WatchAccoutButton in AddScript. curActivePage keeps the same tab from being requested twice and
 * is reset to Non by Open and by ClosePanel. Open draws the personal tab from detail data already
 * held in UINetData without making a request. The follow buttons depend on that same IsFollow
 * flag.
 */
using UnityEngine;
using System;

public class WatchAccoutPopPanel : BaseUIPopPanel
{
	public static ulong curWatchPalyer = 0;

	public enum PopType
	{
		Non,
		Relation,
		Rank,
	}

	public enum PageType
	{
		Non,
		Personal,
		Record,
	}

	private UILabel personalData;
	private UILabel account;
	private UILabel raceRecord;

	private string peronalDataStr = string.Empty;
	private string raceRecordStr = string.Empty;

	private WatchPersonInfoPage perInfoPage;
	private WatchRaceRecordPage raceReconrdPage;

	private UILabel AttentionLab;
	private UISprite AttentionSprite;
	private WatchAccoutButton AttentionBtn;

	/// <summary>
	/// Set outside this file; ClosePanel reads it to decide whether to refresh the relation list.
	/// </summary>
	public static PopType WatchAccout = PopType.Non;

	public static WatchAccoutPopPanel Instance = null;

	private PageType curActivePage = PageType.Non;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
		WatchAccoutButton.SelfPanel = this;
		AddScript();
	}

	public void  AddScript ()
	{
		this.Add<WatchAccoutButton>(Get("Collider").gameObject).Button = WatchAccoutButton.ButtonType.Close;
		this.Add<WatchAccoutButton>(Get("Group/JoinGame").gameObject).Button = WatchAccoutButton.ButtonType.Join;
		this.Add<WatchAccoutButton>(Get("Group/Watch").gameObject).Button = WatchAccoutButton.ButtonType.Watch;

		AttentionLab = this.Get<UILabel>(Get("Group/Attention/UILabel_25"));
		AttentionSprite = this.Get<UISprite>(Get("Group/Attention"));
		// This button has no type yet; RefreshAttent sets it to Attention or CancelAttention.
		AttentionBtn = this.Add<WatchAccoutButton>(Get("Group/Attention").gameObject);

		GameObject obj = Get("Group/PersionalData").gameObject;
		perInfoPage = this.Add<WatchPersonInfoPage>(Get(obj.transform,"Context"));
		this.Add<WatchAccoutButton>(obj).Button = WatchAccoutButton.ButtonType.PersonInfo;
		personalData = this.Get<UILabel>(obj);
		peronalDataStr = LanguageManager.GetLanguage("109");

		obj = Get("Group/RaceRecord").gameObject;
		raceReconrdPage =  this.Add<WatchRaceRecordPage>(Get(obj.transform,"Context"));
		this.Add<WatchAccoutButton>(Get("Group/RaceRecord").gameObject).Button = WatchAccoutButton.ButtonType.RaceRecord;
		raceRecord = this.Get<UILabel>(obj);
		raceRecordStr = LanguageManager.GetLanguage("220");
	}

	
	public void DoomTxt(WatchAccoutButton.ButtonType type)
	{
		// The chosen tab's label is underlined and its page opened, while the other tab's page is
		// closed.
		SetDoom(personalData, peronalDataStr, type.Equals(WatchAccoutButton.ButtonType.PersonInfo));
		SetDoom(raceRecord, raceRecordStr,type.Equals(WatchAccoutButton.ButtonType.RaceRecord));

		SetDoom(perInfoPage, type.Equals(WatchAccoutButton.ButtonType.PersonInfo));
		SetDoom(raceReconrdPage, type.Equals(WatchAccoutButton.ButtonType.RaceRecord));
	}

	public void SetDoom(UILabel label , string name, bool doom)
	{
		label.text = doom ? "[u]" + name + "[/u]" : name ;
	}

	public void SetDoom(BaseUIPanel panel ,bool doom)
	{
		if(doom){
			panel.Open();
		}
		else{
			panel.Close();
		}
	}

	public override void Open()
	{
		base.Open();
		curActivePage = PageType.Non;
		// Passing false renders from cached detail data and makes no network call.
		RequsetPersonInfo(false);
	}

	public void ClosePanel()
	{
		curActivePage = PageType.Non;
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		// Only when the popup was opened from the relation list is that list requested again on
		// close.
		if(WatchAccout == PopType.Relation){
			NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationRetrunAddAttention,true);
		}
	}

	public void RequsetPersonInfo(bool isUpdate)
	{
		if (curActivePage != PageType.Personal)
		{
			// The page is marked active before any request is sent, so a second call with either
			// flag does nothing until the tab changes.
			curActivePage = PageType.Personal;
			if (!isUpdate)
			{
				DoomTxt(WatchAccoutButton.ButtonType.PersonInfo);
				RefreshAttent();
			}
			else
			{
				NetworkUpdater.instance.HttpReqDetailInfo(PlayerHandle.Instance.OnRequsetOtherPersonInfo,curWatchPalyer);
			}
		}
	}

	public void RequsetRaceRecord()
	{
		if (curActivePage != PageType.Record)
		{
			curActivePage = PageType.Record;
			// This sends only the request; it does not call DoomTxt or switch the visible tab
			// itself.
			NetworkUpdater.instance.HttpReqMatchlist(PlayerHandle.Instance.OnRequsetRaceRecord, curWatchPalyer);
		}
	}

	public void RefreshAttent()
	{
		if (UINetData.Instance.OtherPlayerDetailInfo.IsFollow)
		{
			AttentionSprite.spriteName = "xiazai";
			AttentionLab.text = LanguageManager.GetLanguage("168");
			AttentionLab.color = new Color32(191,69, 69,255);
			// One button changes between follow and unfollow by swapping its sprite, text, colour
			// and ButtonType.
			AttentionBtn.Button = WatchAccoutButton.ButtonType.CancelAttention;
		}
		else{
			AttentionSprite.spriteName = "jiagz";
			AttentionLab.text = LanguageManager.GetLanguage("167");
			AttentionLab.color = new Color32(35, 105, 32, 255);
			AttentionBtn.Button = WatchAccoutButton.ButtonType.Attention;
		}
	}

	public void Attention()
	{
		// Following is skipped when the cached data already shows the player as followed, and
		// unfollowing is skipped in the opposite case.
		if(UINetData.Instance.OtherPlayerDetailInfo.IsFollow){
			return;
		}
		NetworkUpdater.instance.HttpAddFollow(PlayerHandle.Instance.OnAttention,curWatchPalyer);
	}

	public void CancelAttention()
	{
		if(!UINetData.Instance.OtherPlayerDetailInfo.IsFollow){
			return;
		}
		NetworkUpdater.instance.HttpUnFollow(PlayerHandle.Instance.OnCancelAttention,curWatchPalyer);
	}

	public void JoinGame()
	{
		// The popup is closed before the player logs into the watched player's game.
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		NetworkUpdater.instance.LoginWithFriend(curWatchPalyer);
	}

	public void Watch()
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		NetworkUpdater.instance.LoginWatchFriend(curWatchPalyer);
	}
}
