/*
 * Runs the shop screen, which has an effects tab, a skins tab and a third tab that opens a
 * share-coin popup. Open selects the effects tab and requests the shop list. OnRetShopList caches
 * the list in curShopList and rebuilds a pooled row of ShopItem cards from the config dictionary
 * for CurType. CheckState turns cached ownership into a buy, equip or unequip state, and
 * SHowBuyTips stores that state and the config in curState and curconfig. Buy reads both to send
 * an exchange or use request, and every request's callback asks for the shop list again.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShopUIPanel : BaseUIPanel {

    public static ShopUIPanel instance { get; private set; }

    /// <summary>
    /// The UIReference ObjectList indices below are fixed slots; a different prefab layout would
    /// wire the wrong objects.
    /// </summary>
    UIReference r;

    private UILabel EffectTap;
    private UILabel SkinTap;
    private UILabel BBtTap;
    private UILabel CaidouCount;
    private UILabel ShareCoinCount;
    private UIScrollView CurScroll;
    private Transform PageArrow;
    GameObject BuyTips;

    List<ShopItem> ItemList = new List<ShopItem>();
    List<UISprite> PageList = new List<UISprite>();
    TweenScale centerScale;

    /// <summary>
    /// 当前类型   1为特效  2为大萌萌
    /// </summary>
    int CurType = 1;

    public override void Awake()
    {
        base.Awake();
        // The static instance lets other code reach this panel, and Buy reads curShopList through
        // it.
        instance = this;
        r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[4].GetComponent<UIEventListener>().onClick = AddShareCoinButton;
            r.ObjectList[5].GetComponent<UIEventListener>().onClick = ReturnButton;
            EffectTap = r.ObjectList[0].GetComponent<UILabel>();
            SkinTap = r.ObjectList[1].GetComponent<UILabel>();
            r.ObjectList[0].AddComponent<UIEventListener>().onClick = EffectClick;
            r.ObjectList[1].AddComponent<UIEventListener>().onClick = SkinClick;
            CaidouCount = r.ObjectList[2].GetComponent<UILabel>();
            ShareCoinCount = r.ObjectList[3].GetComponent<UILabel>();
            CurScroll = r.ObjectList[7].GetComponent<UIScrollView>();
            PageList.Add(r.ObjectList[9].GetComponent<UISprite>());
            PageArrow = r.ObjectList[10].transform;
            BBtTap = r.ObjectList[11].GetComponent<UILabel>();
            r.ObjectList[11].AddComponent<UIEventListener>().onClick = BBtClick;
            BuyTips = r.ObjectList[12];
            centerScale = r.ObjectList[7].GetComponent<TweenScale>();
            // BuyTipsInit needs BuyTips, which is assigned above, so it must stay after that line.
            BuyTipsInit();
        }
    }


    public override void Open()
    {
        base.Open();
        EffectClick(null);
        CurScroll.ResetPosition();
        NetworkUpdater.instance.RetShopList(OnRetShopList);
    }
    public override void Close()
    {

        base.Close();
        CloseBuyTips(null);
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
    public override void Update()
    {
        base.Update();
        if (r.ObjectList[8].activeInHierarchy)
        {
            // The page index comes from the scroll offset: for x = -2500, (2500 + 200) / 1100 =
            // 2.45, which rounds to page 2. Clamping keeps the index inside the page-dot list even
            // when the list has overscrolled.
            int page = Mathf.RoundToInt((Mathf.Abs(CurScroll.transform.localPosition.x) + 200) / 1100.0f);
            page = Mathf.Clamp(page, 0, PageList.Count - 1);
            PageArrow.localPosition = PageList[page].transform.localPosition;
        }
    }

    public usercmd.RetShopList curShopList = null;
    public void OnRetShopList(usercmd.RetShopList list, usercmd.RetErrorMsg msg)
    {
        // An error or a missing list leaves the earlier cached list and labels as they were.
        if (msg == null && list != null)
        {
            curShopList = list;
            CaidouCount.text = list.Money.ToString();
            ShareCoinCount.text = list.EMoney.ToString();
            Refresh(CurType);
        }
    }

    public void Refresh(int type)
    {
        // Type 3, the share-coin tab, has no card list, so it skips the rebuild.
        if (curShopList != null && type < 3)
        {
            Dictionary<int, Config.ConfigObj.ShopConfig> VacData = type == 1 ? Config.ConfigObj.ShopConfig.EffectDictionary : Config.ConfigObj.ShopConfig.SkinDictionary;
            int c = VacData.Count;
            // Every pooled card is shown first; any surplus is hidden again below once the needed
            // count is known.
            foreach (ShopItem i in ItemList)
            {
                i.SelfGO.SetActive(true);
            }
            if (c > ItemList.Count)
            {
                for (int i = ItemList.Count; i < c; i++)
                {
                    GameObject n = Object.Instantiate(r.ObjectList[6]) as GameObject;
                    ItemList.Add(n.AddComponent<ShopItem>());
                    n.SetActive(true);
                    n.transform.parent = CurScroll.transform;
                    // Cards are laid out 272 units apart starting at x = -408, so the fourth card
                    // (i = 3) sits at x = 408.
                    n.transform.localPosition = new Vector3(-408, 0, 0) + Vector3.right * 272 * i;
                    n.transform.localScale = Vector3.one;
                }
            }
            else if (c < ItemList.Count)
            {
                for (int i = c; i < ItemList.Count; i++)
                {
                    ItemList[i].SelfGO.SetActive(false);
                }
            }
            int x = 0;
            // Cards are filled in the dictionary's enumeration order. Callers pass CurType, and
            // CurType also drives each card's state and type.
            foreach (Config.ConfigObj.ShopConfig item in VacData.Values)
            {
                ItemList[x].SetInfo(item.Id, CheckState((uint)item.Id, CurType), CurType);
                ++x;
            }
           
            // The page indicator is shown only when the cards span more than one page of four.
            r.ObjectList[8].SetActive(CheckPage(c) > 1);
          
        }
    }

    /// <summary>
    /// 检查状态  0 为购买 1为装备  2为 卸载
    /// </summary>
    /// <returns></returns>
    public int CheckState(uint id, int type)
    {
        if (curShopList != null)
        {
            switch (type)
            {
                case 1:
                    // The equipped id is checked before the owned list, so an item that is both
                    // owned and equipped reports 2. An unknown type, or no cached list, gives 0.
                    if (id == curShopList.UseEffects) { return 2; }
                    if (curShopList.ExcEffects.Contains(id)) { return 1; }
                    break;
                case 2:
                    if (id == curShopList.UseSkins) { return 2; }
                    if (curShopList.ExcSkins.Contains(id)) { return 1; }
                    break;
                default:
                    break;
            }
        }

        return 0;
    }

    public int CheckPage(int count)
    {
        // This is ceiling division by four cards per page: 9 cards give 2 + 1 = 3 pages.
        int page = (count / 4) + (count % 4 > 0 ? 1 : 0);
        // With a single page, the dots are left as they are, because Refresh hides the indicator
        // in that case anyway.
        if (page < 2) { return 1; }
        foreach (UISprite i in PageList)
        {
            i.enabled = true;
        }
        if (PageList.Count < page)
        {
            for (int i = PageList.Count; i < page; i++)
            {
                // Extra dots are cloned from the first dot and placed under its parent.
                PageList.Add((Object.Instantiate(PageList[0].gameObject) as GameObject).GetComponent<UISprite>());
                PageList[i].transform.parent = PageList[0].transform.parent;
                PageList[i].transform.localScale = Vector3.one;
            }
        }
        else if (page < PageList.Count)
        {
            for (int i = page; i < PageList.Count; i++)
            {
                PageList[i].enabled = false;
            }
        }
        // The dots are centred on zero, 30 units apart. For 3 pages, start = -30, so the dots sit
        // at -30, 0 and 30.
        int start = -(page - 1) * 15;
        for (int i = 0; i < page; i++)
        {
            PageList[i].transform.localPosition = Vector3.right * (start + i * 30);
        }
        return page;
    }

    #region 切换类型
    public void EffectClick(GameObject go)
    {
        // Restarting the scale tween replays the card animation on every tab switch.
        centerScale.ResetToBeginning();
        centerScale.PlayForward();
        CurType = 1;
        // NGUI's [u] markup underlines the label of the active tab.
        EffectTap.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage("759"));
        SkinTap.text = LanguageManager.GetLanguage("757");
        BBtTap.text = LanguageManager.GetLanguage("758");
        Refresh(CurType);
        CurScroll.gameObject.SetActive(true);
        CurScroll.ResetPosition();
        // Opening the None popup closes any share-coin popup left open by BBtClick.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    public void SkinClick(GameObject go)
    {
        centerScale.ResetToBeginning();
        centerScale.PlayForward();
        CurType = 2;
        EffectTap.text = LanguageManager.GetLanguage("759");
        SkinTap.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage("757"));
        BBtTap.text = LanguageManager.GetLanguage("758");
        Refresh(CurType);
        CurScroll.gameObject.SetActive(true);
        CurScroll.ResetPosition();
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    public void BBtClick(GameObject go)
    {
        // Type 3 makes later Refresh calls do nothing until the player picks another tab.
        CurType = 3;
        EffectTap.text = LanguageManager.GetLanguage("759");
        SkinTap.text = LanguageManager.GetLanguage("757");
        BBtTap.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage("758"));
        CurScroll.gameObject.SetActive(false);
        UICenter.instance.OpenPopPanel(UIPopPanelType.ShareCoinPopTip);
        // The page indicator is hidden along with the card list.
        r.ObjectList[8].SetActive(false);

    }
    #endregion

    public void AddShareCoinButton(GameObject go)
    {

    }

    public void ReturnButton(GameObject go)
    {
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }

    #region 购买特效   安装特效   安装消息回调
    public void EffctChanged(usercmd.RetErrorMsg msg)
    {
        // The error message is not inspected; the list is fetched again, so currency and card
        // states follow the server.
        NetworkUpdater.instance.RetShopList(OnRetShopList);
    }

    public void SkinChanged(usercmd.RetErrorMsg msg)
    {
        NetworkUpdater.instance.RetShopList(OnRetShopList);
    }

    #endregion

    #region 购买提示框

    UISprite buyType;
    UILabel buyMoney;
    UILabel buyLableTips;
    UILabel buyName;
    UILabel buybuttonLable;
    UILabel buyWeightLable;
    Config.ConfigObj.ShopConfig curconfig = null;
    UILabel ballNameLable;
    UITexture ballTexture;
    MeshRenderer ballEffect1;
    MeshRenderer ballEffect2;
    GameObject oldBlack;
    GameObject newBlack;
    GameObject lBlack;


    /// <summary>
    /// curState uses the same codes as CheckState: 0 buy, 1 equip, 2 unequip.
    /// </summary>
    int curState = 0;
    UIPlayTween buyTween;
    private void BuyTipsInit()
    {
        UIReference r = BuyTips.GetComponent<UIReference>();
        buyTween = BuyTips.GetComponent<UIPlayTween>();
        buyMoney = r.ObjectList[3].GetComponent<UILabel>();
        buyLableTips = r.ObjectList[2].GetComponent<UILabel>();
        r.ObjectList[1].AddComponent<UIEventListener>().onClick = CloseBuyTips;
        r.ObjectList[4].AddComponent<UIEventListener>().onClick = CloseBuyTips;
        buyType = r.ObjectList[5].GetComponent<UISprite>();
        r.ObjectList[0].AddComponent<UIEventListener>().onClick = Buy;
        buybuttonLable = r.ObjectList[6].GetComponent<UILabel>();
        buyWeightLable = r.ObjectList[2].GetComponent<UILabel>();
        ballNameLable = r.ObjectList[7].GetComponent<UILabel>();
        ballTexture = r.ObjectList[8].GetComponent<UITexture>();
        ballEffect1 = r.ObjectList[9].GetComponent<MeshRenderer>();
        ballEffect2 = r.ObjectList[10].GetComponent<MeshRenderer>();
        oldBlack = r.ObjectList[11];
        newBlack = r.ObjectList[12];
        buyName = r.ObjectList[13].GetComponent<UILabel>();
        lBlack = r.ObjectList[14];

        BuyTips.SetActive(false);
    }

    public void SHowBuyTips(ShopItem item, Config.ConfigObj.ShopConfig config, int state = 0)
    {
        // Buy reads curState and curconfig, so they must be set before the popup can be confirmed.
        curState = state;
        curconfig = config;
        BuyTips.SetActive(true); 
        buyTween.resetOnPlay = true;
        buyTween.Play(true);
        buyMoney.text = config.Money.ToString();
        // MoneyType 1 picks the "caidou" currency icon, and any other value picks "bbtang".
        buyType.spriteName = config.MoneyType == 1 ? "caidou" : "bbtang";
        // The price is shown only when the item still has to be bought.
        buyMoney.gameObject.SetActive(state == 0);
        buyName.text = LanguageManager.GetLanguage(curconfig.Name);
        
        //设置按钮上的字
        switch (state)
        {
            case 0:
                buybuttonLable.text = LanguageManager.GetLanguage("765");
                break;
            case 1:

                buybuttonLable.text = LanguageManager.GetLanguage("771");
                break;
            case 2:

                buybuttonLable.text = LanguageManager.GetLanguage("772");
                break;
        }

        switch (curconfig.Type)
        {
            case 1:
                buyWeightLable.text = LanguageManager.GetLanguage("770",5000 + LanguageManager.GetLanguage("138"));
                ballNameLable.enabled = true;
                ballNameLable.text = LocalDataManager.PlayerName;
                // An icon index of zero or less falls back to the texture named "0".
                int iconinx = CheckIcon.Instance.CheckIconWithName(LocalDataManager.PlayerName);
                ballTexture.mainTexture = AbResMgr.GetResouse<Texture2D>(UICenter.instance.abRes, iconinx > 0 ? iconinx.ToString() : "0");
                ballTexture.width = ballTexture.height = 220;
                ballEffect1.gameObject.SetActive(true);
                ballEffect2.gameObject.SetActive(true);
                // Both renderers share the effect material named by the config's Icon, so the
                // preview shows the effect on the player's own ball.
                ballEffect1.sharedMaterial = ballEffect2.sharedMaterial = AbResMgr.GetResouse<Material>(UICenter.instance.abRes, curconfig.Icon);
                newBlack.SetActive(true);
                oldBlack.SetActive(true);
                lBlack.SetActive(false);
                buyName.fontSize = 32;
                break;
            case 2:
                buyWeightLable.text = string.Empty;
                ballNameLable.enabled = false;
                ballTexture.width = ballTexture.height = 120;
                ballEffect1.gameObject.SetActive(false);
                ballEffect2.gameObject.SetActive(false);
                // The skin preview reuses the clicked card's texture; this is the only use of the
                // item parameter.
                ballTexture.mainTexture = item.Icon.mainTexture;
                newBlack.SetActive(false);
                oldBlack.SetActive(false);
                lBlack.SetActive(true);
                buyName.fontSize = 40;
                break;
        }
    }

    public void Buy(GameObject go)
    {
        if (curconfig != null)
        {
            switch (curState)
            {
                case 0:

                    switch (curconfig.MoneyType)
                    {
                        case 1:

                            // If the currency is short, the method returns before the last line,
                            // so the popup stays open.
                            if (curconfig.Money > instance.curShopList.Money)
                            {
                                NetworkUpdater.ErrCodeTips(22u);
                                return;
                            }
                            break;
                        case 2:

                            if (curconfig.Money > instance.curShopList.EMoney)
                            {
                                PopMessageUIItem.Show(LanguageManager.GetLanguage("769"), PopMessageUIItem.PopType.Success, false);
                                return;
                            }
                            break;
                    }
                    // Config Type 1 is an effect and Type 2 a skin; the same split picks the
                    // request in every state.
                    switch (curconfig.Type)
                    {
                        case 1:
                            NetworkUpdater.instance.ExcEffects(EffctChanged, curconfig.Id);
                            break;
                        case 2:
                            NetworkUpdater.instance.ExcSkins(SkinChanged, curconfig.Id);
                            break;
                    }
                    break;
                case 1:
                    switch (curconfig.Type)
                    {
                        case 1:
                            NetworkUpdater.instance.UseEffects(EffctChanged, curconfig.Id);
                            break;
                        case 2:
                            NetworkUpdater.instance.UseSkins(SkinChanged, curconfig.Id);
                            break;
                    }
                    break;
                case 2:
                    switch (curconfig.Type)
                    {
                        case 1:
                            // Unequipping sends 0 as the id, in place of the current item's id.
                            NetworkUpdater.instance.UseEffects(EffctChanged, 0);
                            break;
                        case 2:
                            NetworkUpdater.instance.UseSkins(SkinChanged, 0);
                            break;
                    }
                    break;
            }
        }
        // The popup is hidden after any request is sent, and also when no config was set.
        BuyTips.SetActive(false);
    }

    public void CloseBuyTips(GameObject go)
    {
        BuyTips.SetActive(false);
    }

    #endregion

}
