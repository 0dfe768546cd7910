/*
 * A row for the follow, fans and black lists. The constructor finds Item_<index> under the parent,
 * attaches a RelationButton carrying the index, and caches the Info widgets. Each Set method fills
 * them from one list's server record, or hides Info when given null.
 */
using UnityEngine;

public class RelationUIItem : BaseItemUI
{
    public UISprite Icon;

    public UILabel UserName;

    public UISprite Sex;

    public UILabel Sign;

    public UILabel State;

    public Transform Info;

    public RelationUIItem(Transform parentTrans, int index)
    {
        // The row must exist: if this returns null, t.gameObject below throws.
        Transform t = Get(parentTrans, "Item_" + index);
        RelationButton relab = Add<RelationButton>(t.gameObject);
        relab.Button = RelationButton.ButtonType.Doom;
        relab.Index = index;
        Info = Get(t, "Info");
        Icon = Get<UISprite>(Get(Info, "Icon"));
        UserName = Get<UILabel>(Get(Info, "UserName"));
        Sex = Get<UISprite>(Get(Info, "Sex"));
        Sign = Get<UILabel>(Get(Info, "StateInfo"));
        State = Get<UILabel>(Get(Info, "State"));
    }

    public string GetState(uint index)
    {
        // States 0 to 3 map to language keys; any other value falls back to the same text as 0.
        switch (index)
        {
            case 0:
                return LanguageManager.GetLanguage("143");
            case 1:
                return LanguageManager.GetLanguage("263");
            case 2:
                return LanguageManager.GetLanguage("142");
            case 3:
                return LanguageManager.GetLanguage("111");
            default:
                return LanguageManager.GetLanguage("143");
        }
    }

    public void SetAttention(usercmd.RetFollowList.FollowUser followUser)
    {
        if (followUser == null)
        {
            Info.gameObject.SetActive(false);
            return;
        }
        Info.gameObject.SetActive(true);
        Icon.spriteName = followUser.Icon.ToString();
        UserName.text = UICenter.Trim(followUser.Account);
        Sex.spriteName = ResNameTool.GetSex((int)followUser.Sex);
        // Only the follow list shows a parsed message. Fans get an empty line, and the black list
        // shows a formatted BeEatNum.
        Sign.text = GetSign(followUser.Msg);
        State.text = GetState(followUser.State);
    }

    string GetSign(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return string.Empty;
        }
        // The message format is time:configId with an optional ,extra part. For example,
        // "120:3,Bob" splits into ["120","3","Bob"]. Field 1 picks the attention talk config,
        // whose content is then used as a language key.
        string[] strary = str.Split(':', ',');
        string showStr = string.Empty;
        string languagestr = string.Empty;
        if (strary != null && strary.Length >= 2)
        {
            int showMapType = 0;
            // A non-numeric config id leaves showStr empty. Once that check passes, field 0 must
            // parse as uint or uint.Parse throws.
            if (int.TryParse(strary[1], out showMapType))
            {
                languagestr = Config.ConfigManager.Instance.GetAttentionTalkConfig(int.Parse(strary[1])).Content;
                showStr = QQMath.GetOldTime(uint.Parse(strary[0]));
                // With exactly two fields, the elapsed-time text fills one argument. With three or
                // more, field 2 is passed as a second argument and any further fields are ignored.
                if (strary.Length == 2)
                {
                    showStr = LanguageManager.GetLanguage(languagestr, showStr);
                }
                else
                {
                    showStr = LanguageManager.GetLanguage(languagestr, showStr, strary[2]);
                }
            }
        }
        return showStr;
    }

    public void SetFans(usercmd.RetFansList.FanUser followUser)
    {
        if (followUser == null)
        {
            Info.gameObject.SetActive(false);
            return;
        }
        Info.gameObject.SetActive(true);
        Icon.spriteName = followUser.Icon.ToString();
        UserName.text = UICenter.Trim(followUser.Account);
        Sex.spriteName = ResNameTool.GetSex((int)followUser.Sex);
        Sign.text = string.Empty;
        State.text = GetState(followUser.State);
    }

    public void SetBlackList(usercmd.RetBlackList.BlackUser followUser)
    {
        if (followUser == null)
        {
            Info.gameObject.SetActive(false);
            return;
        }
        Info.gameObject.SetActive(true);
        Icon.spriteName = followUser.Icon.ToString();
        UserName.text = UICenter.Trim(followUser.Account);
        Sex.spriteName = ResNameTool.GetSex((int)followUser.Sex);
        Sign.text = LanguageManager.GetLanguage("185", followUser.BeEatNum.ToString());
        State.text = GetState(followUser.State);
    }
}
