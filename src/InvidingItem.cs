/*
 * A friend row in an invite list that shows a friend's icon, sex, account and game state, with a
 * checkbox for choosing that friend. Toggling the checkbox reports the row to the static
 * SelfPanel, which must be set before any checkbox changes.
 */
using UnityEngine;
public class InvidingItem : BaseUIItem
{
    public ulong PlayerID;

    public UIToggle Check;

    public UISprite Icon;

    public UISprite Sex;

    public UILabel Account;

    public UILabel State;

    public UISprite Back;

    public static InvidingPanel SelfPanel;

    public static Color color1 = new Color(0.5176471f, 0.60784316f, 0.44705883f);

    public override void Awake()
    {
        base.Awake();
        UIReference uirel = GetComponent<UIReference>();
        Back = uirel.ObjectList[0].GetComponent<UISprite>();
        Sex = uirel.ObjectList[1].GetComponent<UISprite>();
        Account = uirel.ObjectList[2].GetComponent<UILabel>();
        Icon = uirel.ObjectList[3].GetComponent<UISprite>();
        State = uirel.ObjectList[4].GetComponent<UILabel>();
        Check = uirel.ObjectList[5].GetComponent<UIToggle>();

        // Handlers are cleared before the value is reset, so this reset cannot reach a panel
        // callback.
        Check.onChange.Clear();
        Check.value = false;
    }

    public void SetInfo(int index, usercmd.RetOnlineFriendList.FriendData data)
    {
        PlayerID = data.Id;
        // Rows are reused for different friends. Clearing first stops the previous handler from
        // firing on the reset. A new handler is then bound that passes this row, whose PlayerID
        // now holds the new friend.
        Check.onChange.Clear();
        Check.value = false;
        Check.onChange.Add(new EventDelegate(() =>
        {
            InvidingItem.SelfPanel.OnCheck(this);
        }));


        Back.spriteName = index % 2 == 0 ? "liebiao3" : "liebiao2";
        Account.color = Color.white;
        State.color = Color.white;
        // Offline friends get no checkbox, and every other listed state shows one. A state not in
        // this switch keeps the text and checkbox visibility from the row's previous use.
        switch ((PlayerGameState)data.State)
        {
            case PlayerGameState.Offline:
                State.text = LanguageManager.GetLanguage("143");
                Check.gameObject.SetActive(false);
                break;
            case PlayerGameState.Online:
                State.text = LanguageManager.GetLanguage("263");
                Check.gameObject.SetActive(true);
                break;
            case PlayerGameState.Playing:
                State.text = LanguageManager.GetLanguage("142");
                Check.gameObject.SetActive(true);
                break;
            case PlayerGameState.TeamInv:
                State.text = LanguageManager.GetLanguage("750");
                Check.gameObject.SetActive(true);
                break;
            case PlayerGameState.Watching:
                State.text = LanguageManager.GetLanguage("111");
                Check.gameObject.SetActive(true);
                break;
            case PlayerGameState.Team:
                State.text = LanguageManager.GetLanguage("751");
                Check.gameObject.SetActive(true);
                break;
        }
        Icon.spriteName = data.Icon.ToString();
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Account.text = data.Account;

    }
}
