/*
 * Rows of a game result list. BaseRankUIItem finds the Info widgets under a row and fills them
 * from a PlayerResultData, including the flag and city through a CountryAndCityItem; passing null
 * hides Info. ResultUIItem adds attention and praise buttons whose tweens are rewound on each
 * fill. Their finish callbacks hide praise or relabel and disable attention.
 */
using UnityEngine;

public class BaseRankUIItem
{
    public Transform Info;
    public UISprite Sex;
    public UILabel Rank;
    public UISprite Icon;
    public UILabel Role;
    public UILabel CurName;
    public UILabel Wight;
    public UILabel EatNum;
    public UILabel DouNum;


    private PlayerResultData _data;
    public CountryAndCityItem coutntryItem;

    /// <summary>
    /// This constructor does no lookups, so a subclass using it must call Init itself, as
    /// ResultUIItem does after building its row path.
    /// </summary>
    public BaseRankUIItem(Transform parentTrans, int index)
    {
        _data = null;
    }

    public BaseRankUIItem(Transform parentTrans)
    {
        Init(parentTrans);
    }

    public PlayerResultData Data
    {
        get { return _data; }
        set { _data = value; }
    }

    /// <summary>
    /// A null parent or missing Info returns early and leaves every widget null, so SetRankData
    /// then throws on first access. The named children below must exist, or Find(...).GetComponent
    /// throws.
    /// </summary>
    protected virtual void Init(Transform parentTrans)
    {
        if (parentTrans == null)
        {
            return;
        }
        Info = parentTrans.Find("Info");
        if (Info == null)
        {
            return;
        }
        Sex = Info.Find("Sex").GetComponent<UISprite>();
        Rank = Info.Find("Rank").GetComponent<UILabel>();
        Icon = Info.Find("Icon").GetComponent<UISprite>();
        Role = Info.Find("UserName").GetComponent<UILabel>();
        if (Role != null)
        {
            Role.overflowMethod = UILabel.Overflow.ClampContent;
            Role.width = 200;
        }
        CurName = Info.Find("Name").GetComponent<UILabel>();
        Wight = Info.Find("Wight").GetComponent<UILabel>();
        EatNum = Info.Find("EatNum").GetComponent<UILabel>();
        DouNum = Info.Find("DouNum").GetComponent<UILabel>();
        // ChinaFlag and City are found at any depth, including inactive objects, unlike the
        // direct-child lookups above.
        UISprite country = Find(Info, "ChinaFlag").GetComponent<UISprite>();
        UILabel city = Find(Info, "City").GetComponent<UILabel>();
        coutntryItem = new CountryAndCityItem();
        coutntryItem.Set(country, city);
    }

    public virtual void SetRankData(PlayerResultData data)
    {
        _data = data;
        if (data != null)
        {
            Icon.spriteName = data.Icon.ToString();
            Icon.height = 60;
            Icon.width = 60;
            if (data.Rank == 0)
            {
                Rank.text = "--";
            }
            else
            {
                Rank.text = data.Rank.ToString();
            }
            // The trimmed name is written back into data, so the caller's object changes too.
            data.UserName = UICenter.Trim(data.UserName);
            CurName.text = data.UserName;
            Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
            // With a team, the text reads "[<team text>]<name>", where the team text comes from a
            // language key equal to the TeamID. Without a team it is just CurName.
            Role.text = data.TeamID > 0 ? string.Format("[{0}]{1}", LanguageManager.GetLanguage(data.TeamID.ToString()), data.CurName) : data.CurName;
            coutntryItem.Rend(data.CountryId, data.CityId);
            Wight.text = QQMath.GetWight(data.Wight);
            EatNum.text = data.eatNum.ToString();
            DouNum.text = data.douNum.ToString();
            Info.gameObject.SetActive(true);
        }
        else
        {
            Info.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Searches trans and all its descendants, active or not, and returns the first one with
    /// exactly that name, or null if none matches. A null trans throws.
    /// </summary>
    public Transform Find(Transform trans, string fname)
    {
        Transform[] all = trans.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in all)
        {
            if (t.name == fname)
            {
                return t;
            }
        }
        return null;
    }
}


public class ResultUIItem : BaseRankUIItem
{
    public const string AttentionTex = "Attention_Small_";
    public const string PraiseTex = "Praise_Small_";
    GameObject Attention;
    GameObject Praise;
    public UISprite AddAttention;
    public UISprite AddPriase;
    public UIPlayTween startTween;
    public UIPlayTween attentionTween;

    private UITweener[] startTweens;

    private UITweener[] attentionTweens;

    UILabel AttentionLabel;

    public ResultUIItem(Transform parentTrans, int index)
        : base(parentTrans, index)
    {
        // The index picks a row under a fixed scroll path. Init is called here because the base
        // constructor used above skips it.
        Transform t = parentTrans.Find("Root/ScrollGroup/Scroll/Item_" + index);
        Init(t);
        Attention = Find(Info, "Attention").gameObject;
        attentionTween = Attention.GetComponentInChildren<UIPlayTween>();
        attentionTweens = Attention.GetComponentsInChildren<UITweener>();
        AttentionLabel = Attention.transform.Find("Root/EatNum").GetComponent<UILabel>();
        if (attentionTween != null)
        {
            attentionTween.onFinished.Add(new EventDelegate(OnFinishAttention));
        }
        AddAttention = Attention.GetComponent<UISprite>();
        GameResultRankButton aatt = Attention.AddComponent<GameResultRankButton>();
        aatt.Button = GameResultRankButton.ButtonType.Attention;
        aatt.SetIndex(index);


        Praise = Info.Find("Praise").gameObject;
        startTween = Praise.GetComponentInChildren<UIPlayTween>();
        startTweens = Praise.GetComponentsInChildren<UITweener>();
        if (startTween != null)
        {
            startTween.onFinished.Add(new EventDelegate(OnFinishStar));
        }
        AddPriase = Praise.GetComponent<UISprite>();
        GameResultRankButton pat = Praise.AddComponent<GameResultRankButton>();
        pat.Button = GameResultRankButton.ButtonType.Praise;
        pat.SetIndex(index);
    }

    public void PlayStar()
    {
        Debuger.Log("PlayStar" + (startTween != null));
        if (startTween != null)
        {
            startTween.Play(true);
        }
    }

    /// <summary>
    /// Praise is hidden once its star animation ends. SetRankData shows it again for rows of other
    /// players.
    /// </summary>
    public void OnFinishStar()
    {
        if (Praise != null)
        {
            Praise.SetActive(false);
        }
    }

    public void PlayAttention()
    {
        Debuger.Log("PlayAttention" + (attentionTween != null));
        if (attentionTween != null)
        {
            attentionTween.Play(true);
        }
    }

    /// <summary>
    /// Sets the label to the same text used for an already-followed player, rewinds the tweens, and
    /// disables the collider so the button cannot be pressed again. SetRankData re-enables the
    /// collider only for data that is not yet followed.
    /// </summary>
    void OnFinishAttention()
    {
        if (Attention != null)
        {
            AttentionLabel.text = LanguageManager.GetLanguage("238");
            ResetTween(attentionTweens);
            Attention.collider.enabled = false;
        }
    }

    public void SetState(UISprite sprite, string texName)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.spriteName = texName;
    }

    public override void SetRankData(PlayerResultData data)
    {
        base.SetRankData(data);
        // Tweens are rewound on every fill, so a reused row does not keep the end state of an
        // earlier animation.
        ResetTween(attentionTweens);
        ResetTween(startTweens);
        if (data != null)
        {
            // The local player's own row never shows attention or praise.
            if (data.isPlayer)
            {
                Attention.SetActive(false);
                Praise.SetActive(false);
            }
            else
            {
                AttentionLabel.text = data.IsAttention ? LanguageManager.GetLanguage("238") : LanguageManager.GetLanguage("167");
                Attention.collider.enabled = !data.IsAttention;
                Attention.SetActive(true);
                Praise.SetActive(true);
            }

            // Sprite names end in 1 or 0, e.g. "Attention_Small_1" when IsAttention is true.
            // Praise always starts as "Praise_Small_1", and ClosePriase switches it to 0.
            SetState(AddAttention, GetTexString(AttentionTex, data.IsAttention));
            SetState(AddPriase, GetTexString(PraiseTex, true));
        }
    }

    void ResetTween(UITweener[] mTweens)
    {
        if (mTweens.Length == 0)
        {
            return;
        }
        for (int i = 0, imax = mTweens.Length; i < imax; ++i)
        {
            UITweener mTween = mTweens[i];
            mTween.ResetToBeginning();
        }
    }

    string GetTexString(string srcStr ,bool isTrue)
    {
        return srcStr + (isTrue ? "1" : "0");
    }

    public void CloseAttention()
    {
        SetState(AddAttention, GetTexString(AttentionTex, false));
    }

    public void ClosePriase()
    {
        SetState(AddPriase, GetTexString(PraiseTex, false));
    }
}
