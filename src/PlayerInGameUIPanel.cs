/*
 * Player-side in-game HUD that extends the shared panel with the touch stick, split and spit skill
 * buttons, and the microphone controls. AddScript attaches the buttons and the joystick after the
 * base bindings. Update switches the mic button between the recording countdown with its volume
 * slider and the idle icon. Mic asks the server for the right to speak, and OnMic shows the
 * returned cost.
 */
using UnityEngine;

public class PlayerInGameUIPanel : BaseInGameUIPanel {
    #region button lable
    public UISprite MicSprite;
    public UILabel MicTimeLable;
    public UILabel MicCostLable;
    public GameObject MicButtonGO;
    public UIPlayTween CostTween;
    public UILabel ReCordingLabel;
    public UISlider ReCordingSlider;
    #endregion
    #region public fun (button event)
    public PlayerInGameUIPanel()
    {

    }

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.PlayerInGame;
        PlayerInGameButton.SelfPanel = this;
        
    }
    public override void AddScript()
    {
        base.AddScript();
        // Clicking the rank area toggles the top-player list through Hide.
        this.Add<PlayerInGameButton>(Get("Info/Rank")).Button = PlayerInGameButton.ButtonType.Hide;
        UITouchControl touch = transform.Find("Mask").gameObject.AddComponent<UITouchControl>();
        //该触摸区域属于的UIpanel，以下为动态获取
        touch.StickTF = transform.Find("TouchControl/Stick");
        touch.mUIPanel = transform.Find("TouchControl").GetComponent<UIPanel>();
        // Caps the stick's travel at 90 units.
        touch.MaxLength = 90;
        MicSprite = transform.Find("Info/Sprite/MicButton/MicSprite").GetComponent<UISprite>();
        MicTimeLable = transform.Find("Info/Sprite/MicButton/MicTime").GetComponent<UILabel>();
        MicCostLable = transform.Find("Info/Sprite/MicButton/MicCost").GetComponent<UILabel>();
        CostTween = MicCostLable.GetComponent<UIPlayTween>();
        ReCordingSlider = transform.Find("Info/ReMicing").GetComponent<UISlider>();
        ReCordingLabel = transform.Find("Info/ReMicing/MicLabel").GetComponent<UILabel>();
        PlayerInGameButton SpitButton = transform.Find("Skills/DevideButton").gameObject.AddComponent<PlayerInGameButton>();
        SpitButton.Button = PlayerInGameButton.ButtonType.Spit;
        // Skill buttons turn off the generic click sound.
        SpitButton.isPlaySound = false;
        PlayerInGameButton devide = transform.Find("Skills/SpitButtion").gameObject.AddComponent<PlayerInGameButton>();
        devide.Button = PlayerInGameButton.ButtonType.Devide;
        devide.isPlaySound = false;

		PlayerInGameButton mic = transform.Find("Info/Sprite/MicButton").gameObject.AddComponent<PlayerInGameButton>();
        mic.Button = PlayerInGameButton.ButtonType.Mic;
        devide.isPlaySound = false;
        MicButtonGO = mic.gameObject;

        // Clicking the talking indicator sends the NotMic button type.
        PlayerInGameButton notmic = Micing.AddComponent<PlayerInGameButton>();
        notmic.Button = PlayerInGameButton.ButtonType.NotMic;

		// The mic button is shown only when the mic feature is enabled; this is checked once, at
		// setup.
		MicButtonGO.SetActive (MicPhoneCenter.isOpenMic);
    }

    public override void Open()
    {
        base.Open();
        // Hides the last cost readout so it doesn't carry over between openings.
        MicCostLable.gameObject.SetActive(false);
    }

    public override void Update()
    {
        base.Update();
        if (MicPhoneCenter.instance.isRecord)
        {
            MicTimeLable.enabled = true;
            MicTimeLable.text = ((int)MicPhoneCenter.instance.leftTime).ToString();
            MicSprite.enabled = false;
            if (!ReCordingSlider.gameObject.activeInHierarchy)
            {
                ReCordingSlider.gameObject.SetActive(true);
            }
            // The slider eases toward the current recording volume with factor deltaTime·30. The
            // label shows language text 731 with the seconds left in parentheses.
            ReCordingSlider.value = Mathf.Lerp(ReCordingSlider.value, MicPhoneCenter.instance.RecordVolume, Time.deltaTime * 30);
            ReCordingLabel.text = LanguageManager.GetLanguage("731") + string.Format("({0})", MicTimeLable.text);
        }
        else
        {
            MicSprite.spriteName = MicPhoneCenter.instance.isTalking ? "yuyingrey" : "yuyin";
            MicTimeLable.enabled = false;
            MicSprite.enabled = true;
            // While someone else is talking, the icon switches to its grey sprite at 30% opacity.
            MicSprite.alpha = MicPhoneCenter.instance.isTalking ? 0.3f : 1.0f;
            if (ReCordingSlider.gameObject.activeInHierarchy)
            {
                ReCordingSlider.gameObject.SetActive(false);
            }
        }
    }

    public void Mic()
    {
        // Pressing the mic turns the saved talk setting back on first, then asks to speak only if
        // nothing is being recorded or played.
        if (!LocalDataManager.IsTalkON)
        {
            LocalDataManager.IsTalkON = true;
            MicPhoneCenter.instance.RegisterMic();
            NotMic.SetActive(false);
        }
        if (!MicPhoneCenter.instance.isRecord && !MicPhoneCenter.instance.isTalking)
        {
            NetworkUpdater.instance.ToSpeak(OnMic);
        }
    }

    /// <summary>
    /// Server callback with the speaking cost. It shows the cost as "-cost" and plays the label's
    /// tween.
    /// </summary>
    public void OnMic(int cost)
    {
        MicCostLable.gameObject.SetActive(true);
        MicCostLable.text = "-" + cost;
        CostTween.Play(true);
    }
    #endregion
}
