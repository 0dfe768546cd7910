/*
 * Shows an incoming team invite with the inviting leader's name and closes itself after 60
 * seconds. Yes answers through ReqDoInvite with 1 and No with 2, both to the leader of the invite
 * last passed to Open(invite). When the accept request calls back, the player leaves the current
 * room and BeInvidePanel opens.
 */
using UnityEngine;

public class InvideBoxPanel : BasePanel {

    private static InvideBoxPanel _instance = null;
    public static InvideBoxPanel instance
    {
        get
        {
            // On first access, the panel prefab is loaded from the UI asset bundle and placed
            // under the UI root with zero offset and unit scale.
            if (_instance == null)
            {
                GameObject go = AbResMgr.GetGameObj(UICenter.instance.abRes, "InvideBoxPanel");
                _instance = go.AddComponent<InvideBoxPanel>();
                go.transform.parent = UICenter.instance.Root;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
            }
            return _instance;
        }
    }

    public UILabel Title;
    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        Title = r.ObjectList[2].GetComponent<UILabel>();
        r.ObjectList[0].GetComponent<UIEventListener>().onClick = Yes;
        r.ObjectList[1].GetComponent<UIEventListener>().onClick = No;
    }

    private usercmd.RetTeamInvite curinvide;
    float time = 60;
    public void Open(usercmd.RetTeamInvite invide)
    {
        base.Open();
        // Each new invite restarts the full 60-second window.
        time = 60;
        curinvide = invide;
        Title.text = LanguageManager.GetLanguage("712", invide.LeaderName + "\n");
    }

    /// <summary>
    /// This overload restarts the countdown but does not change curinvide, so Yes and No still
    /// answer the invite stored earlier.
    /// </summary>
    public override void Open()
    {
        base.Open(); 
        time = 60;
    }

    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
        // The check runs before the decrement, so the panel closes on the frame after time first
        // drops below zero.
        if (time < 0)
        {
            Close();
        }
        time -= Time.deltaTime;
    }

    public void Yes(GameObject go)
    {
        Debuger.Log("Yes");
        Close();
        NetworkUpdater.instance.ReqDoInvite(curinvide.LeaderId, delegate()
        {
            PlayerManager.instance.ExitRoom();
            UICenter.instance.OpenPopPanel(UIPopPanelType.BeInvidePanel);
        }, (uint)1);

    }

    public void No(GameObject go)
    {
        Debuger.Log("No");
        Close();
        NetworkUpdater.instance.ReqDoInvite(curinvide.LeaderId, delegate() { }, (uint)2);
    }
}
