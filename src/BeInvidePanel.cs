/*
 * Shows the members of the team the player has joined, and asks the server for that list again
 * every three seconds. Awake wires the close and start buttons and keeps one hidden InvidedItem as
 * a row template. RefreshPanel fills rows from the member list and records the leader's id.
 * OnClose later sends that id back through ReqDoInvite when the player leaves.
 */
using UnityEngine;
using System.Collections.Generic;
public class BeInvidePanel : BaseUIPopPanel {

    public InvidedItem Item;
    public List<InvidedItem> ItemList = new List<InvidedItem>();
    public UILabel Title;

    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        Item = r.ObjectList[3].AddComponent<InvidedItem>();
        // Turning the object on and then off lets the new component's Awake run even if the object
        // started inactive, and leaves the template hidden.
        Item.gameObject.SetActive(true);
        Item.gameObject.SetActive(false);
        ItemList.Add(Item);
        BeInvideButton.SelfPanel = this;

        r.ObjectList[0].AddComponent<BeInvideButton>().Button = BeInvideButton.ButtonType.Close;
        r.ObjectList[1].AddComponent<BeInvideButton>().Button = BeInvideButton.ButtonType.Start;
        Title = r.ObjectList[2].GetComponent<UILabel>();


        Title.text = string.Empty;
    }
    
    public ulong laederID = 0;
    float time = 3;
    public override void Open()
    {
        base.Open();
        // Zero makes the first Update go below zero, so the list is requested at once instead of
        // after three seconds.
        time = 0;
        Title.text = string.Empty;
        // An empty list hides every row, which clears members left over from the last time the
        // panel was open.
        RefreshPanel(new List<usercmd.RetTeamInviteList.MemberData>());
    }
    public override void Update()
    {
        base.Update();
        time -= Time.deltaTime;
        if (time < 0)
        {
            time = 3;
            NetworkUpdater.instance.ReqTeamInviteList();
        }
    }

    public  void RefreshPanel(List<usercmd.RetTeamInviteList.MemberData> list)
    {
        foreach (InvidedItem i in ItemList)
        {
            i.SelfGO.SetActive(false);
        }
        int c = 0;
        foreach (usercmd.RetTeamInviteList.MemberData item in list)
        {
            if (c >= ItemList.Count)
            {
                // When there are more members than rows, the template is cloned under the same
                // parent with rows 60 units apart. For example, the fourth member (c = 3) is
                // placed at y = -180.
                GameObject go = Object.Instantiate(Item.SelfGO) as GameObject;
                InvidedItem r = go.GetComponent<InvidedItem>();
                r.SelfTF.parent = Item.SelfTF.parent;
                r.SelfTF.localPosition = Vector3.up * (-60 * c);
                r.SelfTF.localScale = Vector3.one;
                ItemList.Add(r);
            }
            ItemList[c].SelfGO.SetActive(true);
            ItemList[c].SetInfo(c, item);
            if (item.IsLeader)
            {
                //队长
                laederID = item.Id;
                // The title shows the leader's account and the member count out of 5, so three
                // members give "(3/5)". If no entry is a leader, laederID keeps its earlier value.
                Title.text = LanguageManager.GetLanguage("713", item.Account) + string.Format("({0}/{1})",list.Count,5);
            }
            ++c;
        }
    }

    public void ToClose()
    {
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("718"), OnClose, null, false);
    }

    public void OnClose()
    {
        NetworkUpdater.instance.ReqDoInvite(laederID, delegate() { UICenter.instance.OpenPopPanel(UIPopPanelType.None); }, (uint)2);
    }
}
