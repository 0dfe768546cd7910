using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// The team room of the leader: shows the members, polling the list every 3 seconds while open,
/// and lets the leader invite friends, start the team game or dissolve the team. UIReference
/// slots: 0 close, 1 start, 2 title, 3 the member row template (an InvidedItem), 4 invite.
/// </summary>
public class InvidedPanel : BaseUIPopPanel {

    /// <summary>
    /// True when the player is in the room by invitation rather than as its leader: only a leader
    /// may invite or start. The name screen clears it before opening the room as leader.
    /// </summary>
    public static bool isInvide = false;

    public InvidedItem Item;
    public List<InvidedItem> ItemList = new List<InvidedItem>();
    public UILabel Title;
    private GameObject StartGO;
    private GameObject InvideGO;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.InvidedPanel;
        InvidedButton.SelfPanel = this;
        UIReference r = GetComponent<UIReference>();
        Item = r.ObjectList[3].AddComponent<InvidedItem>();
        Item.gameObject.SetActive(true);
        Item.gameObject.SetActive(false);
        ItemList.Add(Item);

        r.ObjectList[0].AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Close;
        StartGO = r.ObjectList[1];
        StartGO.AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Start;
        Title = r.ObjectList[2].GetComponent<UILabel>();
        InvideGO = r.ObjectList[4];
        InvideGO.AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Invide;

        Title.text = string.Empty;
    }

    float time = 3;
    public override void Open()
    {
        base.Open();
        // Zero makes the first Update request the list at once.
        time = 0;
        Title.text = string.Empty;
        StartGO.SetActive(!isInvide);
        InvideGO.SetActive(!isInvide);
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

    public void RefreshPanel(List<usercmd.RetTeamInviteList.MemberData> players)
    {
        foreach (InvidedItem i in ItemList)
        {
            i.SelfGO.SetActive(false);
        }
        int c = 0;
        foreach (usercmd.RetTeamInviteList.MemberData item in players)
        {
            if (c >= ItemList.Count)
            {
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
                // The count is shown out of a fixed 5, as on the invitee's panel.
                Title.text = LanguageManager.GetLanguage("713", item.Account) + string.Format("({0}/{1})", players.Count, 5);
            }
            ++c;
        }
    }

    /// <summary>
    /// Asks for the online friends and opens the picker, which the reply fills.
    /// </summary>
    public void ToInvide()
    {
        NetworkUpdater.instance.ReqOnlineFriendList();
        UICenter.instance.OpenPopPanel(UIPopPanelType.InvidingPanel);
    }

    public void ToStart()
    {
        NetworkUpdater.instance.ReqStartTeamGame();
    }

    public void ToClose()
    {
        NetworkUpdater.instance.ReqDissolveTeam();
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
}
