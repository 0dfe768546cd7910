using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// The team leader's friend picker. It lists the friends from the online-friend reply, keeps the
/// ids of the checked rows and invites them. UIReference slots: 0 close, 1 send, 2 the row template
/// (an InvidingItem).
/// </summary>
public class InvidingPanel : BaseUIPopPanel {

    public InvidingItem Item;
    public List<InvidingItem> ItemList = new List<InvidingItem>();
    public List<ulong> CheckedIds = new List<ulong>();

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.InvidingPanel;
        // The rows call OnCheck through their static, so it is set before any row exists.
        InvidingButton.SelfPanel = this;
        InvidingItem.SelfPanel = this;
        ShopItem.SelfPanel = this;
        UIReference r = GetComponent<UIReference>();
        r.ObjectList[0].AddComponent<InvidingButton>().Button = InvidingButton.ButtonType.Close;
        r.ObjectList[1].AddComponent<InvidingButton>().Button = InvidingButton.ButtonType.Send;
        Item = r.ObjectList[2].AddComponent<InvidingItem>();
        // On then off lets the added InvidingItem run Awake while the template stays hidden.
        Item.gameObject.SetActive(true);
        Item.gameObject.SetActive(false);
        // The toggle's own click plays the button sound; clones carry it too.
        Item.Check.gameObject.AddComponent<InvidingButton>().Button = InvidingButton.ButtonType.Check;
        ItemList.Add(Item);
    }

    public override void Open()
    {
        base.Open();
        // No rows until the friend list arrives.
        RefreshPanel(new List<usercmd.RetOnlineFriendList.FriendData>());
    }

    public void RefreshPanel(List<usercmd.RetOnlineFriendList.FriendData> players)
    {
        // SetInfo unchecks every row without calling OnCheck, so the checked ids start over.
        CheckedIds.Clear();
        foreach (InvidingItem i in ItemList)
        {
            i.SelfGO.SetActive(false);
        }
        int c = 0;
        foreach (usercmd.RetOnlineFriendList.FriendData item in players)
        {
            if (c >= ItemList.Count)
            {
                // Extra rows are cloned from the first and stacked 60 units apart.
                GameObject go = Object.Instantiate(Item.SelfGO) as GameObject;
                InvidingItem r = go.GetComponent<InvidingItem>();
                r.SelfTF.parent = Item.SelfTF.parent;
                r.SelfTF.localPosition = Vector3.up * (-60 * c);
                r.SelfTF.localScale = Vector3.one;
                ItemList.Add(r);
            }
            ItemList[c].SelfGO.SetActive(true);
            ItemList[c].SetInfo(c, item);
            ++c;
        }
    }

    public void OnCheck(InvidingItem item)
    {
        CheckedIds.Remove(item.PlayerID);
        if (item.Check.value)
        {
            CheckedIds.Add(item.PlayerID);
        }
    }

    /// <summary>
    /// Invites the checked friends and goes back to the team room; nothing is sent when none is
    /// checked.
    /// </summary>
    public void ToInvide()
    {
        if (CheckedIds.Count > 0)
        {
            NetworkUpdater.instance.ReqTeamInvite(new List<ulong>(CheckedIds));
            ToClose();
        }
    }

    public void ToClose()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.InvidedPanel);
    }
}
