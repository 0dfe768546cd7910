/*
 * A team-invite list row that binds its widgets from a UIReference by fixed index and highlights
 * the local player's own row. On that row the player can rename themselves by typing or by asking
 * for a random name, and the name is then sent to the server.
 */
using UnityEngine;
public class InvidedItem : BaseUIItem
{
    public UISprite Icon;

    public UISprite Sex;

    public UILabel Account;

    public UILabel Name;

    public UILabel NameTitle;

    public UISprite Back;

    public UIInput NameInput;

    #region
    public static Color color1 = new Color(0.5176471f, 0.60784316f, 0.44705883f);

    public static Color color2 = new Color(0.7490196f, 0.8901961f, 0.6313726f);

    public static Color color3 = new Color(0.7490196f, 0.8901961f, 0.6313726f);
    #endregion
    public override void Awake()
    {
        base.Awake();
        UIReference uirel = GetComponent<UIReference>();
        // The ObjectList order is fixed: 0 back, 1 sex, 2 account, 3 icon, 4 name, 5 title, 6
        // input, 7 random button.
        Icon = uirel.ObjectList[3].GetComponent<UISprite>();
        Sex = uirel.ObjectList[1].GetComponent<UISprite>();
        Account = uirel.ObjectList[2].GetComponent<UILabel>();
        Name = uirel.ObjectList[4].GetComponent<UILabel>();
        NameTitle = uirel.ObjectList[5].GetComponent<UILabel>();
        Back = uirel.ObjectList[0].GetComponent<UISprite>();
        NameInput = uirel.ObjectList[6].GetComponent<UIInput>();
        // Existing submit handlers are removed, so only OnSubmit runs on submit.
        NameInput.onSubmit.Clear();
        NameInput.onSubmit.Add(new EventDelegate(OnSubmit));
        uirel.ObjectList[7].GetComponent<UIEventListener>().onClick = Random;
    }

    public void SetInfo(int index, usercmd.RetTeamInviteList.MemberData data)
    {
        // Even and odd rows alternate background sprites. The check below then overrides
        // background and colours for the local player, whose row is the only one that shows the
        // name input.
        Back.spriteName = index % 2 == 0 ? "liebiao3" : "liebiao2";
        Account.color = Color.white;
        NameTitle.color = color2;
        Name.color = color2;

        NameInput.gameObject.SetActive(false);
        if (data.Id == LocalDataManager.ID)
        {
            Back.spriteName = "duiwudi";
            Account.color = color1;
            Name.color = Color.white;
            NameTitle.color = color1;
            NameInput.gameObject.SetActive(true);
        }
        Icon.spriteName = data.Icon.ToString();
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Account.text = data.Account;
        Name.text = data.Name;
    }

    public void OnSubmit()
    {
        Debuger.Log("OnSubmit");
        string Name = NameInput.value;
        // CheckName takes the text by ref and may rewrite it. The stored player name is updated
        // only in the server callback, using the value that was sent.
        if (UICenter.CheckName(ref Name))
        {
            NetworkUpdater.instance.ReqChangeName(Name, () =>
            {
                LocalDataManager.PlayerName = Name;
            });
        }
    }

    public void Random(GameObject go)
    {
        NameInput.value = BaseGameNameUIPanel.GetName();
        OnSubmit();
    }
}
