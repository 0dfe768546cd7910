/*
 * Lets the player view and edit the account settings cached in
 * UINetData.Instance.SelfPlayerDetailInfo, and switch between locally stored accounts through a
 * popup list. Open calls RefreshInfo, which fills the inputs, check marks and popup from that
 * cached info. The isMan and isDrawArea flags are then changed by SelectMan, SelectWoman and
 * DrawArea, and read by Finish. Finish trims and validates the inputs, flags the first bad field
 * with a fading marker, and posts the changes with HttpSetAccount. A success reply in OnFinish
 * starts a fresh detail request; its answer, in OnReqDetailSelf, replaces the cache and calls
 * RefreshInfo again.
 */
using System;

using UnityEngine;

public class AccountInfoPage : BaseUIPanel
{
    /// <summary>
    /// Bound to the Country sprite and Local label in AddScript; RefreshInfo renders the province
    /// and city through it.
    /// </summary>
    CountryAndCityItem countryCityItem = new CountryAndCityItem();

    UISprite man, woman, drawArea, Icon;
    UISprite Country; UILabel Local;
    UIPopupList AccountPop;
    /// <summary>
    /// Stores this page in AccountInfoButton's static SelfPanel before AddScript attaches the
    /// AccountInfoButton components.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        AccountInfoButton.SelfPanel = this;
        AddScript();
    }

    public void AddScript()
    {
        man = this.Get<UISprite>(this.Get("Man/Doom"));
        woman = this.Get<UISprite>(this.Get("Woman/Doom"));
        drawArea = this.Get<UISprite>(this.Get("DrawArea/Doom"));
        Local = this.Get<UILabel>(this.Get("Area/Local"));
        Country = this.Get<UISprite>(this.Get("Area/Country"));
        Icon = this.Get<UISprite>(this.Get("Icon"));
        
        AccountPop = this.Get<UIPopupList>(this.Get("Account"));
        // The handler compares the selection against the logged-in account first, so setting the
        // value back to that account leads to no further action.
        AccountPop.onChange.Add(new EventDelegate(OnAccountPopListChange));
        accountinput = this.Get<UIInput>(this.Get("UserName"));
        accountErr = this.Get<UISprite>(this.Get("UserName/Err"));
        accountBack = this.Get("UserName/Sprite").gameObject;

        mailinput = this.Get<UIInput>(this.Get("Mail"));
        mailErr = this.Get<UISprite>(this.Get("Mail/Err"));
        mailBack = this.Get("Mail/Sprite").gameObject;
        password = this.Get<UIInput>(this.Get("Secret"));
        passwordErr = this.Get<UISprite>(this.Get("Secret/Err"));
        old = this.Get<UIInput>(this.Get("Old"));
        oldErr = this.Get<UISprite>(this.Get("Old/Err"));

        this.Add<AccountInfoButton>(this.Get("Sure")).Button = AccountInfoButton.ButtonType.Finish;
        this.Add<AccountInfoButton>(this.Get("Man")).Button = AccountInfoButton.ButtonType.Sex_Man;
        this.Add<AccountInfoButton>(this.Get("Woman")).Button = AccountInfoButton.ButtonType.Sex_Woman;
        this.Add<AccountInfoButton>(this.Get("DrawArea")).Button = AccountInfoButton.ButtonType.Draw_Area;

        countryCityItem.Set(Country, Local);
        // The error markers start fully transparent. Only showErrTip raises their alpha, and
        // RefreshInfo hides them again.
        accountErr.alpha = 0;
        mailErr.alpha = 0;
        passwordErr.alpha = 0;
        oldErr.alpha = 0;
    }


    #region 上传信息到服务器
	/// <summary>
	/// Selection state shared by SelectMan, SelectWoman, DrawArea and Finish. RefreshInfo
	/// overwrites both flags from the server data, so these defaults only matter before the first
	/// refresh.
	/// </summary>
	private bool isMan = true;
	private bool isDrawArea;
    public override void Open()
    {
        base.Open();
        RefreshInfo();
    }

    /// <summary>
    /// Does nothing until SelfPlayerDetailInfo has been received.
    /// </summary>
    public void RefreshInfo()
    {
        if (UINetData.Instance.SelfPlayerDetailInfo != null)
        {
            accountErr.alpha = 0; mailErr.alpha = 0; passwordErr.alpha = 0; oldErr.alpha = 0;
            usercmd.RetDetailInfo msg = UINetData.Instance.SelfPlayerDetailInfo;
            Icon.spriteName = msg.Icon.ToString();
            // Location packs two 16-bit values: for Location 0x00030005, the upper half gives
            // province 3 and the lower half gives city 5.
            uint province = msg.Location >> 16;
            uint city = msg.Location & 0xffff;
            countryCityItem.Rend(province, city);
            // The account name is editable only while CanModify is set. Its background shows, and
            // the input's collider follows that background's visibility, so a hidden field cannot
            // be clicked. When the name is editable the field starts empty; otherwise it shows the
            // fixed account.
            accountBack.SetActive(msg.CanModify);
            accountinput.collider.enabled = accountBack.activeInHierarchy;

            // Likewise, an email can be entered only while no email is on record.
            mailBack.SetActive(string.IsNullOrEmpty(msg.Email));
            mailinput.collider.enabled = mailBack.activeInHierarchy;

            if (!msg.CanModify)
                accountinput.value = msg.Account;
            else accountinput.value = string.Empty;
            mailinput.value = msg.Email;

            // Password and age are shown only once an email exists; otherwise both fields are
            // cleared.
            if (msg.Email.Length > 0)
            {
                password.value = msg.Password;
                old.value = msg.Age.ToString();
            }
            else
            {
                password.value = string.Empty;
                old.value = string.Empty;
            }

            // Sex 0 means man and any other value means woman, matching the 0/1 encoding that
            // Finish sends back.
            isMan = msg.Sex == 0 ? true : false;
            isDrawArea = msg.ShowPos;
            SetSex(isMan);
            DrawSprite(drawArea, isDrawArea);
            SetAccountPopList();
        }
    }

    /// <summary>
    /// Rebuilds the popup from the locally stored accounts. Each stored entry is comma-separated
    /// and needs at least three fields: field 1 is the shown text and field 2 is the item data.
    /// While fewer than six accounts are stored, an extra item with data "293" is appended, which
    /// OnAccountPopListChange treats as a request for the ChangeName popup. Finally, the current
    /// account is selected.
    /// </summary>
    void SetAccountPopList()
    {
        AccountPop.Clear();
        string[] list = LocalDataManager.GetAccountList();
        foreach (string str in list)
        {
            string[] data = str.Split(',');
            AccountPop.AddItem(data[1], data[2]);
        }
        if (list.Length < 6)
        {
            AccountPop.AddItem(LanguageManager.GetLanguage("293"), "293");
        }
        AccountPop.value = LocalDataManager.PlayerAccount;
    }

    /// <summary>
    /// Reacts only when the selected text differs from the logged-in account. A normal entry starts
    /// HttpReqLogo with its text and data, and OnLoginFinish handles the reply. The "293" entry
    /// opens the ChangeName popup in ChangeAccount mode, with OnFinish as its callback. Either way
    /// the selection is put back to the current account on the main thread, and that reset passes
    /// the first check without doing anything.
    /// </summary>
    void OnAccountPopListChange()
    {
        if (!AccountPop.value.Equals(LocalDataManager.PlayerAccount))
        {
            if (!(AccountPop.data as string).Equals("293"))
            {
                NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, AccountPop.value, AccountPop.data as string);
            }
            else
            {
                ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
                ChangeNamePopPanel.OnFinishOk = OnFinish;
                UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
            }
            Loom.QueueOnMainThread(() =>
            {
                AccountPop.value = LocalDataManager.PlayerAccount; //还原当前登录的账号
            });
        }
    }


    /// <summary>
    /// On a successful login, records the new id and account through PlayerHandle. It then builds a
    /// RetErrorMsg with RetCode 0 and runs it through OnFinish, the same path a ChangeName reply
    /// takes. A failed login is ignored here.
    /// </summary>
    void OnLoginFinish(usercmd.RetLoginMsg login, usercmd.RetErrorMsg msg)
    {
        if (msg == null && login != null)
        {
            PlayerHandle.Instance.OnRecordIDAndAccountLogo(login, msg);

            msg = new usercmd.RetErrorMsg();
            msg.RetCode = 0;
            OnFinish(msg);
        }
    }

    void SetSex(bool isMan)
    {
        DrawSprite(man, isMan);
        DrawSprite(woman, !isMan);
    }

    /// <summary>
    /// Shows the "duigou" sprite for the on state and clears the sprite name for off; a null sprite
    /// is skipped.
    /// </summary>
    void DrawSprite(UISprite sprite, bool isDraw)
    {
        if (sprite == null) return;
        sprite.spriteName = isDraw ? "duigou" : string.Empty;
    }

    /// <summary>
    /// Validates the form in a fixed order and stops at the first failure, showing a fading error
    /// marker and a language-keyed message; only then does it post the changes. Fields are trimmed
    /// first and written back, so the player sees the exact values that were checked.
    /// </summary>
    public void Finish()
    {
        int sex = isMan ? 0 : 1;//0为男性，1为女性。
        int showPos = isDrawArea ? 1 : 0;//0为不展示地区，1为展示地区。

        accountinput.value = UICenter.Trim(accountinput.value);
        mailinput.value = UICenter.Trim(mailinput.value);
        old.value = UICenter.Trim(old.value);
        password.value = UICenter.Trim(password.value);

        // The account rule applies only while the name can still be changed: its char length must
        // be 2 to 14, and UICenter.CheckAccount must accept it.
        int charLength = UICenter.GetStringCharLength(accountinput.value);
        if (UINetData.Instance.SelfPlayerDetailInfo.CanModify)
        {
            if (charLength > 14|| charLength < 2 || !UICenter.CheckAccount(accountinput.value))
            {//账号信息错误
                showErrTip(accountErr);
                PopMessageUIItem.Show(LanguageManager.GetLanguage("294"), PopMessageUIItem.PopType.Success);
                return;
            }
        }

        if (mailinput.value.Length==0 || !UICenter.CheckEmail(mailinput.value))
        {//邮箱错误
            showErrTip(mailErr);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("289"), PopMessageUIItem.PopType.Success);
            return;
        }

        // The password must be 6 to 14 characters long and pass UICenter.CheckPassword.
        if (password.value.Length < 6 || password.value.Length > 14 || !UICenter.CheckPassword(password.value))
        {
            showErrTip(passwordErr);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("295"), PopMessageUIItem.PopType.Success);
            return;
        }

        // Age must be 1 to 3 characters that parse as an int, so "120" passes while "1200" or
        // "abc" fail. TryParse reuses charLength, whose account length is no longer needed at this
        // point.
        if (old.value.Length > 3 || old.value.Length < 1 || !Int32.TryParse(old.value, out charLength))
        {
            showErrTip(oldErr);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("296"), PopMessageUIItem.PopType.Success);
            return;
        }

        // An account equal to the logged-in one, or an email equal to the stored one, is sent as
        // an empty string. Only a changed account name that may still be modified goes through the
        // text-safety check.
        string account = accountinput.value, email = mailinput.value, passWord = password.value;
        if (accountinput.value.Equals(LocalDataManager.PlayerAccount)) account = string.Empty;
        else if (UINetData.Instance.SelfPlayerDetailInfo.CanModify && !unsafeconfig.CheckTextSafe(accountinput.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("246"), PopMessageUIItem.PopType.Success);
            return;
        }
        if (mailinput.value.Equals(UINetData.Instance.SelfPlayerDetailInfo.Email)) email = string.Empty;
        
        // Fields go out as key/value pairs: sex is 0 for man and 1 for woman, and showPos is 1
        // when the region is displayed. OnFinish receives the result.
        NetworkUpdater.instance.HttpSetAccount(OnFinish, "a", account, "s", sex, "e", email, "n", old.value, "p", passWord, "pos", showPos);
    }

    /// <summary>
    /// Only ACCOUNT_INFO_SUCCESS has an effect: it refetches the player's detail info and shows a
    /// success message. The two error codes are matched but do nothing.
    /// </summary>
    void OnFinish(usercmd.RetErrorMsg msg)
    {
        ResultCode result = (ResultCode)msg.RetCode;
        switch (result)
        {
            case ResultCode.ACCOUNT_EMAIL_ERROR:
                break;
            case ResultCode.ACCOUNT_NAME_ERROR:
                break;
            case ResultCode.ACCOUNT_INFO_SUCCESS:
                NetworkUpdater.instance.HttpReqDetailInfoSelf(OnReqDetailSelf);
                PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success);
                break;
        }
    }

    /// <summary>
    /// Replaces the cached detail info and builds a login message from its id, account and password
    /// so PlayerHandle records them. It then redraws the page with RefreshInfo.
    /// </summary>
    void OnReqDetailSelf(usercmd.RetDetailInfo info, usercmd.RetErrorMsg msg)
    {
        if (msg == null && info != null)
        {
            UINetData.Instance.SelfPlayerDetailInfo = info;

            usercmd.RetLoginMsg loginMsg = new usercmd.RetLoginMsg();
            loginMsg.Id = info.Id;
            loginMsg.Account = info.Account;
            loginMsg.Password = info.Password;
            PlayerHandle.Instance.OnRecordIDAndAccount(loginMsg, null);
            RefreshInfo();
        }
    }
    #endregion

	/// <summary>
	/// Flips the region flag and redraws its check mark; Finish later sends the flag as showPos.
	/// </summary>
	public void DrawArea()
	{
		isDrawArea = !isDrawArea;
		DrawSprite(drawArea,isDrawArea);
	}
	public void SelectWoman()
	{
		isMan = false;
		SetSex (isMan);
	}
	public void SelectMan()
	{
		isMan = true;
        SetSex(isMan);
	}

    #region SetErrTip
    UIInput accountinput;     UISprite accountErr; GameObject accountBack;
    UIInput mailinput;       UISprite mailErr;    GameObject mailBack;
    UIInput old;    UISprite oldErr;
    UIInput password;     UISprite passwordErr;

    void showErrTip(UISprite err)
    {
        StartCoroutine(delayShowErrTip(err));
    }

    /// <summary>
    /// Fades the marker in and back out over about two seconds. First, time runs from 1 down past 0
    /// while alpha = 1 - time rises from 0 to about 1. Then time climbs back to 1, so alpha falls
    /// to about 0. At 60 frames per second, each half takes about 60 frames.
    /// </summary>
    System.Collections.IEnumerator delayShowErrTip(UISprite err)
    {
        float time = 1.0f;
        while (time > 0)
        {
            err.alpha = 1 - time;
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
        }
        while (time < 1.0f)
        {
            err.alpha = 1 - time;
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
    }
    #endregion
}
