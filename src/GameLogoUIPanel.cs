/*
 * Logo screen: Awake plays the logo sound, picks a language-dependent sprite and resets the timer.
 * Start chooses the login server from the server config, preferring the locally saved server and
 * otherwise the first key, and leaves it unchanged when the config is null, then starts the logo
 * HTTP request. Update adds frame time and every 4.2 seconds asks PlayerManager to switch to the
 * name screen. Close notifies the network updater and destroys the panel object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogoUIPanel : BaseUIPanel
{
	public const float  Min_Draw_Time = 4.2f;
	
	public float curTime;

	private UISprite Logo;

	public UILabel  ContentLable;

	public override void Awake()
	{
		base.Awake();
		curPanel = UIPanelType.GameLogo;

		SoundManager.instance.PlayEvent(SoundType.Logo,false,1);
		Logo = Get<UISprite>(Get("Logo/Logo"));
		ContentLable = Get<UILabel>(Get("Logo/Content"));
		Logo.spriteName = LanguageManager.currLanguage == SystemLanguage.Chinese ? "txt" : "e_LOGO";
		Logo.MakePixelPerfect();
		curTime = 0;
	}

	public override void Close()
	{
		NetworkUpdater.instance.OnLoginGameOk();
		Destroy(this.gameObject);
	}
	public override  void Start()
	{
		Dictionary<string, Config.ConfigObj.ServerConfig> Severconfig = Config.ConfigObj.ServerConfig.Get();
		if (Severconfig != null)
		{
			Dictionary<string, Config.ConfigObj.ServerConfig>.KeyCollection KeyList = Severconfig.Keys;
			if (Severconfig.ContainsKey(LocalDataManager.Server))
			{
				NetworkUpdater.LoginServer = Severconfig[LocalDataManager.Server].login;
			}
			else
			{
				foreach (string str in KeyList)
				{
					if (Severconfig.ContainsKey(str))
					{
						NetworkUpdater.LoginServer = Severconfig[str].login;
						break;
					}
				}
			}
		}
		
		NetworkUpdater.instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccountLogo);
	}


	public override void Update ()
	{
		curTime += Time.deltaTime;
		if(curTime >= Min_Draw_Time)
		{
			PlayerManager.instance.ChangeGameNameType();
			curTime = 0;
		}
	}
}
