/*
 * Game result screen: Awake builds ten ResultUIItem rows, the self row, the scroll view and three
 * buttons, and each Open refreshes them from PlayerManager.instance.ResultRankDatas. The first
 * entry is the winner and drives the headline text, and rows past the data count are cleared with
 * null. Attention and Praise send an HTTP request for one row and, on a Type_OK reply, play that
 * row's animation and record its index so the row is not requested again until the next refresh
 * clears the lists.
 */
using UnityEngine;
using System;
using Config;
using System.Collections.Generic;
using Config.ConfigObj;
using usercmd;
public class GameResultRankPanel : BaseUIPanel
{
    public ResultUIItem[] RankItem;
    public UILabel TopInfo;
    public UISprite FlagSprite;
    /// <summary>
    /// Row count; also caps how many results are shown.
    /// </summary>
    private const int MAX_ITEMNUM = 10;
    
    private SelfResultUIItem selfItem;
    private UIScrollView curScrollView;

    private GameResultRankButton RestartName;
	private GameResultRankButton OverRoom;
	private GameResultRankButton Share;


	/// <summary>
	/// Row indices already followed or praised in this view; cleared on each refresh.
	/// </summary>
	private List<int> Attenionlist = new List<int>();
	private List<int> Praiselist = new List<int>();

	/// <summary>
	/// Set by each HTTP callback just before the animation handler reads it.
	/// </summary>
	private ResultUIItem resultItem;


    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.GameResultRank;
        GameResultRankButton.SelfPanel = this;
        addScript();
    }

    private void addScript()
    {
        RankItem = new ResultUIItem[MAX_ITEMNUM];
        for(int i =0;i<MAX_ITEMNUM;++i )
        {
		    // Each row gets the panel root and its own index.
		    RankItem[i] = new ResultUIItem(this.transform,i);
        }
        this.curScrollView = this.transform.Find("Root/ScrollGroup/Scroll").GetComponent<UIScrollView>();
        this.selfItem = new SelfResultUIItem(this.transform.Find("Root/Self"));

        
		this.RestartName = transform.Find("Root/Group/Restart").gameObject.AddComponent<GameResultRankButton>();
		this.RestartName.Button = GameResultRankButton.ButtonType.RestartGame;

		this.OverRoom = transform.Find("Root/Group/Over").gameObject.AddComponent<GameResultRankButton>();
		// Over gets the same RestartGame type as Restart.
		this.OverRoom.Button = GameResultRankButton.ButtonType.RestartGame;
		
		this.Share = transform.Find("Root/Group/Share").gameObject.AddComponent<GameResultRankButton>();
		this.Share.Button = GameResultRankButton.ButtonType.ShareGame;
		
		TopInfo = transform.Find("Root/WinInfo").GetComponent<UILabel>();
		FlagSprite = Get <UISprite>(Get(this.TopInfo.transform,"Flag"));
    }



	public override void Open ()
	{
		base.Open ();
		RefreshPanel();
	}

    /// Open.
    private void RefreshPanel()
    {
        PlayerResultData yingDuZi = null;
        PlayerResultData q = null;
        PlayerResultData selfData = PlayerManager.instance.SelfPlayerResultData;
        Attenionlist.Clear();
        Praiselist.Clear ();
        string CountryName = string.Empty;
        int nPlayerCount = PlayerManager.instance.ResultRankDatas.Count;
        // 14 results show 10 rows; 3 results show 3 rows and clear the other 7.
        int nShowCound = Mathf.Min(nPlayerCount, MAX_ITEMNUM);
        
        // 显示赢家.
        if(nPlayerCount > 0)
        {
            yingDuZi = PlayerManager.instance.ResultRankDatas[0];
            // The second entry, or null, goes with the winner to TalkTool to pick the headline
            // template.
            q = nPlayerCount >= 2 ?  PlayerManager.instance.ResultRankDatas[1] : null;
            // Raw ids as fallback text, always replaced by one of the branches below.
            CountryName = yingDuZi.CountryId + " " + yingDuZi.CityId;
			
			string conext = TalkTool.Instance.GetRandomChampin(yingDuZi,q);
			
            // Country and city both set: both names; city 0: country only; otherwise the city name
            // alone.
            if(yingDuZi.CountryId > 0 && yingDuZi.CityId > 0)
            {
                CountryName = LanguageManager.GetLanguage(QQMath.GetCountryName((int)yingDuZi.CountryId))
					+ LanguageManager.GetLanguage(QQMath.GetCityStr((int)yingDuZi.CityId));
            }
            else if(yingDuZi.CountryId > 0 && yingDuZi.CityId == 0)
            {
                CountryName = LanguageManager.GetLanguage(QQMath.GetCountryName((int)yingDuZi.CountryId));
            }
            else 
            {
                CountryName = LanguageManager.GetLanguage(QQMath.GetCityStr((int)yingDuZi.CityId));
            }
            // Team winners use key "719" with the translated team id; others use the template
            // chosen by TalkTool.
            if(yingDuZi.TeamID > 0)
            {
                TopInfo.text = LanguageManager.GetLanguage("719",CountryName,NGUIText.StripSymbols(yingDuZi.CurName),LanguageManager.GetLanguage(yingDuZi.TeamID.ToString()));
            }
            else
            {
            	TopInfo.text = LanguageManager.GetLanguage(conext, CountryName,NGUIText.StripSymbols(yingDuZi.CurName));
            }
        }
        else
        {
            TopInfo.text = "...";
        }
        
        // 显示玩家信息.
        for(int i = 0; i < MAX_ITEMNUM; i++)
        {
            if( nShowCound > i)
            {
                RankItem[i].SetRankData(PlayerManager.instance.ResultRankDatas[i]);
                // Without self data from the manager, the first shown row flagged isPlayer is
                // used.
                if(PlayerManager.instance.ResultRankDatas[i].isPlayer && selfData == null)
                {
                    selfData = PlayerManager.instance.ResultRankDatas[i];
                }

            }
            else
            {
                RankItem[i].SetRankData(null);
            }
        }

		// When EndRoomisRealSelf is false only Over is shown; otherwise Restart and Share.
		if(PlayerManager.instance.EndRoomisRealSelf == false)
		{
			RestartName.gameObject.SetActive(false);
			Share.gameObject.SetActive(false);
			OverRoom.gameObject.SetActive(true);
		}
		else
		{
			OverRoom.gameObject.SetActive(false);
			RestartName.gameObject.SetActive(true);
			Share.gameObject.SetActive(true);
		}
		// selfData may still be null here when no shown row is the player.
		selfItem.SetRankData(selfData);
		
		if(curScrollView != null)
		{
			// Reset after rows are filled so the list starts at the top.
			curScrollView.ResetPosition();
		}
	}
    
    public void RestartGame()
    {
        PlayerManager.instance.EntryInGameName(true);
		NetworkUpdater.instance.OnIosComment();
    }
    
    
    public void ShareGame()
    {
        ShareTool.Instance.shareContent = ShareTextTool.GetShareTextTimeOut(true);
        ShareUIPopPanel.EndType = 1;
        UICenter.instance.OpenPopPanel(UIPopPanelType.ShareUIPanel);
    }
	
	public void Attention(int _index)
	{
		// Sends only for an index within the rows, with data, and not yet followed in this view.
		if(RankItem.Length > _index && RankItem[_index].Data != null && !Attenionlist.Contains(_index))
		{
			ResultUIItem item = RankItem[_index];
			// The callback acts on the row of its own request, even when another row was clicked since.
			NetworkUpdater.instance.HttpAddFollow(msg => { resultItem = item; AttentionAimation(msg); },RankItem[_index].Data.ID);
		}
	}

	public void Praise(int _index)
	{
		Debuger.Log("Praise" + _index);
		if(RankItem.Length > _index && RankItem[_index].Data != null &&!Praiselist.Contains(_index))
		{
			ResultUIItem item = RankItem[_index];
			NetworkUpdater.instance.HttpAddStar(msg => { resultItem = item; PraiseAimation(msg); },RankItem[_index].Data.ID);
		}
	}

	private void AttentionAimation(RetErrorMsg msg)
	{
		ResultCode ret = (ResultCode)msg.RetCode;
		
		// A non-OK result leaves the row unmarked, so it can be requested again.
		if(ret != ResultCode.Type_OK)
		{
			return;
		}
		resultItem.PlayAttention();
		// Index comes from the row's rank label: rank "3" gives index 2, the index Attention
		// checks.
		Attenionlist.Add(int.Parse(resultItem.Rank.text)-1);
	}

	private void PraiseAimation(RetErrorMsg msg)
	{
		Debuger.Log("PraiseAimation" + msg.RetCode);
		ResultCode ret = (ResultCode)msg.RetCode;
		
		if(ret != ResultCode.Type_OK)
		{
			return;
		}
		resultItem.PlayStar();
		Praiselist.Add(int.Parse(resultItem.Rank.text) - 1);
	}
}
