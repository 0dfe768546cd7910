/*
 * Shop entry widget: Awake reads its labels, sprite, texture and objects from the UIReference's
 * ObjectList by fixed index and makes a click on the item call Use. SetInfo loads the effect (type
 * 1) or skin (type 2) config for an id and shows it by state: 0 shows price and currency, 1 and 2
 * show a state label, and 2 also shows the in-use object. Buy and Use both pass this item and its
 * config to ShopUIPanel's tip dialog, Buy only in state 0 and Use with the current state.
 */
using UnityEngine;
using Config;
using Config.ConfigObj;
using usercmd;
public class ShopItem : BaseUIItem
{
	private UIReference r;
	public UnityEngine.GameObject BuyGO;
	public UILabel Money;
	public UISprite MoneyType;
	public UILabel Name;
	public UILabel State;
	public GameObject UseGO;
	public UITexture Icon;
	public static InvidingPanel SelfPanel;
	private Config.ConfigObj.ShopConfig curconfig;
	private int curState;
	private int curType;
	public override void Awake()
	{
		base.Awake();
		this.gameObject.AddComponent<UIEventListener>().onClick = this.Use;
		r = this.GetComponent<UIReference>();
		BuyGO = r.ObjectList[0];
		Money = r.ObjectList[2].GetComponent<UILabel>();
		MoneyType = r.ObjectList[1].GetComponent<UISprite>();
		Name = r.ObjectList[4].GetComponent<UILabel>();
		State = r.ObjectList[5].GetComponent<UILabel>();
		UseGO = r.ObjectList[6];
		Icon = r.ObjectList[3].GetComponent<UITexture>();
	}
	public void SetInfo(int id, int state, int type)
	{
		curState = state;
		curType = type;
		curconfig = type == 1 ? ShopConfig.getEffect(id) : ShopConfig.getSkin(id);
		// An unknown id leaves the widgets showing whatever they held before.
		if (curconfig != null)
		{
			BuyGO.SetActive(state == 0);
			UseGO.SetActive(state == 2);
			State.enabled = state > 0;
			switch (state)
			{
				case 0:
					Money.text = curconfig.Money.ToString();
					MoneyType.spriteName = curconfig.MoneyType == 1 ? "caidou" : "bbtang";
					// Places the currency icon right of the price: half the price width plus 0.7
					// of the icon width, so widths 60 and 20 give 44 units.
					MoneyType.transform.localPosition = Money.transform.localPosition + Vector3.right * (Money.width * 0.5f + MoneyType.width * 0.7f);
					break;
				case 1:
					State.text = LanguageManager.GetLanguage("764");
					break;
				case 2:
					State.text = LanguageManager.GetLanguage("763");
					break;
			}
			Name.text = LanguageManager.GetLanguage(curconfig.Name);
			switch (type)
			{
				case 1:
					{
						// Effect icons are 128 square and load the icon name with an "i" suffix;
						// skin icons are 90 square.
						int b = 128;
						Icon.height = Icon.width = b;
						Icon.mainTexture = AbResMgr.GetResouse<Texture2D>(UICenter.instance.abRes, curconfig.Icon + "i");
					}
					break;
				case 2:
					{
						int b = 90;
						Icon.height = Icon.width = b;
						Icon.mainTexture = AbResMgr.GetResouse<Texture2D>(UICenter.instance.abRes, curconfig.Icon);
					}
					break;
			}
		}
	}
	public void Buy(GameObject go)
	{
		if (curState == 0 && curconfig != null && ShopUIPanel.instance.curShopList != null)
		{
			ShopUIPanel.instance.SHowBuyTips(this, curconfig, 0);
		}
	}
	public void Use(GameObject go)
	{
		if (curconfig != null && ShopUIPanel.instance.curShopList != null)
		{
			ShopUIPanel.instance.SHowBuyTips(this, curconfig, curState);
		}
	}
}
