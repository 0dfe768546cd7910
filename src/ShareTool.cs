/*
 * Sends game shares through ShareSDK and builds a QR code for the player's invite link.
 * ShowShareView first calls InitUrlArgs to register platform settings and fill iconUrl and
 * downLoadUrl, then fills a content table and hands it to ShareSDK. For QZone and Sina Weibo it
 * first has SharePicTool render a result picture, and shares from that tool's callback. QRInit
 * shortens a per-player link through GetShortUrl, then GetQRPic either loads the cached PNG or
 * draws a new one with ZXing.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using cn.sharesdk.unity3d;

public class ShareTool : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it stays null until this component has started.
	/// </summary>
	public static ShareTool Instance = null;
	private string iconUrl;
	private string downLoadUrl;
	public string[] shareContent;
    public string cachePicUrl;
    /// <summary>
    /// Holds the long link after QRInit and is replaced by the short link once shortening succeeds.
    /// </summary>
    public string QRShareUrl;

    /// <summary>
    /// Last QR texture, filled by CreateQRCode or by a successful load in loadWWWPic.
    /// </summary>
    public Texture2D CurrTexture2D;

	void Start () {
		Debuger.Log("-------------start--------------");
		Instance = this;
		ShareSDK.setCallbackObjectName("Main Camera"); 
		ShareSDK.open("YOUR_SHARESDK_APP_KEY");
	}

	void OnApplicationQuit()
	{
	}

	public void ShowShareView(ShareUIButton.ButtonType shareType,int endtype=0)
	{
		string titleStr = "球球大作战";
		string contentStr = "球球大作战（BOB）-全球玩家,实时对战";
		// When shareContent is non-empty it must hold at least two entries, since index 1 is read.
		if(shareContent != null && shareContent.Length >0)
		{
			titleStr = shareContent[0];
			contentStr = shareContent[1];
		}
		// Must run before the content is filled, because it sets iconUrl and downLoadUrl.
		InitUrlArgs(endtype);
		Hashtable content = new Hashtable();  
		var evt = new ShareResultEvent(ShareResultHandler);

		if(shareType == ShareUIButton.ButtonType.WeiXinPengYouQuan)
		{
			content["content"] = titleStr;
			content["image"] = iconUrl;
			// For Moments, the title carries the content text plus the download link.
			content["title"] = contentStr + downLoadUrl;
			content["description"] = contentStr;
			content["url"] = downLoadUrl;
			content["type"] = System.Convert.ToString((int)ContentType.Image);
			content["siteUrl"] = downLoadUrl;
			content["site"] = titleStr;
			ShareSDK.shareContent(cn.sharesdk.unity3d.PlatformType.WeChatMoments,content,evt);
		}else if(shareType == ShareUIButton.ButtonType.Qzone && VersionTool.Instance.CheckVersion("2.5.1")){
			// Rank is MaxTop when endtype is 0, otherwise EndTop. The share call waits in the
			// callback until SharePicTool has written its JPEG, whose path becomes the image.
			SharePicTool.instance.SetInfoAndSave((endtype==0 ? UINetData.Instance.MaxTop : UINetData.Instance.EndTop), UINetData.Instance.MaxEat, UINetData.Instance.MaxWight, () =>{
				content["content"] = contentStr;
				content["image"] = SharePicTool.PhotoSavePath;
				content["title"] = titleStr;
				content["description"] = contentStr;
				content["url"] = downLoadUrl;
				content["type"] = System.Convert.ToString((int)ContentType.Image);
				content["siteUrl"] = downLoadUrl;
				content["site"] = titleStr;
				ShareSDK.shareContent(cn.sharesdk.unity3d.PlatformType.QZone,content,evt);
			});
		}else if(shareType == ShareUIButton.ButtonType.SinaWeibo && VersionTool.Instance.CheckVersion("2.5.1")){
			SharePicTool.instance.SetInfoAndSave((endtype==0 ? UINetData.Instance.MaxTop : UINetData.Instance.EndTop), UINetData.Instance.MaxEat, UINetData.Instance.MaxWight,() =>{
				// Sina's post text appends a fixed mention and the download link to the content.
				content["content"] = contentStr + " @球球大作战_Ixretor " + downLoadUrl;
				content["image"] = SharePicTool.PhotoSavePath;
				content["title"] = titleStr;
				content["description"] = contentStr;
				content["url"] = downLoadUrl;
				content["type"] = System.Convert.ToString((int)ContentType.Image);
				content["siteUrl"] = downLoadUrl;
				content["site"] = titleStr;
				ShareSDK.shareContent(cn.sharesdk.unity3d.PlatformType.SinaWeibo,content,evt);
			});
		}else{
			content["content"] = contentStr + downLoadUrl;
			content["image"] = iconUrl;
			content["title"] = titleStr;
			content["description"] = contentStr;
			content["url"] = downLoadUrl;
			content["type"] = System.Convert.ToString((int)ContentType.Image);
			content["siteUrl"] = downLoadUrl;
			content["site"] = titleStr;
			if(shareType == ShareUIButton.ButtonType.WeiXinHaoYou)
			{
				ShareSDK.shareContent(cn.sharesdk.unity3d.PlatformType.WeChat,content,evt);
			}
			else if(shareType == ShareUIButton.ButtonType.Facebook)
			{
				ShareSDK.shareContent(cn.sharesdk.unity3d.PlatformType.Facebook,content,evt);
			}
			else if(shareType == ShareUIButton.ButtonType.Twitter)
			{
				ShareSDK.shareContent(cn.sharesdk.unity3d.PlatformType.Twitter,content,evt);
			}
		}

		// Runs as soon as the share is requested, before the QZone and Sina callbacks fire and
		// without waiting for the share result.
		SendShareHttp();
	}

	/// <summary>
	/// 发送分享的http
	/// </summary>
	void SendShareHttp()
	{
		// Skipped when SHARE_HTTP is not configured. Otherwise the built form's string is
		// requested as a URL, and the reply is only logged.
		if (Config.ConfigManager.Instance.GetGameConfig ("SHARE_HTTP") != null) {
			MForm postForm = new MForm(Config.ConfigManager.Instance.GetGameConfig("SHARE_HTTP").Config);
			postForm.AddField("type",0);
			postForm.AddField("id",LocalDataManager.ID.ToString());
			StartCoroutine(LoadShareHttp(postForm.ToString()));
		}
	}

	IEnumerator LoadShareHttp(string url)
	{
		WWW www = new WWW (url);
		yield return www;
		if (www.error == null && www.text != null) {
			Debuger.Log("返回信息:" + www.text);
		}
	}

	void InitUrlArgs(int endtype=0)
	{
		Hashtable weChat = new Hashtable();
		weChat.Add("app_id", "YOUR_WECHAT_APP_ID");
		ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.WeChat, weChat);

		Hashtable weConFriend = new Hashtable();
		weConFriend.Add("app_id", "YOUR_WECHAT_APP_ID");
		ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.WeChatMoments, weConFriend);


		Hashtable facebook = new Hashtable();
		facebook.Add("api_key", "YOUR_FACEBOOK_API_KEY");
		facebook.Add("app_secret", "YOUR_FACEBOOK_APP_SECRET");
		ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.Facebook, facebook);

		Hashtable twitter = new Hashtable();
		twitter.Add("consumer_key", "YOUR_TWITTER_CONSUMER_KEY");
		twitter.Add("consumer_secret", "YOUR_TWITTER_CONSUMER_SECRET");
		// DOWNLOAD_URL must be configured, since its Config is read without a null check here and
		// below.
		twitter.Add("redirect_uri", Config.ConfigManager.Instance.GetGameConfig("DOWNLOAD_URL").Config);
		ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.Twitter, twitter);
		
		Hashtable sina = new Hashtable();
		sina.Add("app_key", "YOUR_SINA_APP_KEY");
		sina.Add("app_secret", "YOUR_SINA_APP_SECRET");
		sina.Add("redirect_uri", "http://www.studio.example");
		ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.SinaWeibo, sina);

		Hashtable qzone = new Hashtable();
		qzone.Add("app_id", "YOUR_QZONE_APP_ID");
		qzone.Add("app_key", "YOUR_QZONE_APP_KEY");
		ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.QZone, qzone);

		iconUrl = GetShareUrl();
		// Without SHARE_ICON, the icon stays at the local ShareIcon.png path. With it,
		// SHARE_ICON_NUM must parse as an integer, and every "2" in the configured string becomes
		// a random number from 1 to that count. For a count of 3, Random.Range(1, 4) yields 1, 2
		// or 3.
		if (Config.ConfigManager.Instance.GetGameConfig ("SHARE_ICON") != null) {
			iconUrl = Config.ConfigManager.Instance.GetGameConfig("SHARE_ICON").Config;
			int iconNum = System.Int32.Parse (Config.ConfigManager.Instance.GetGameConfig ("SHARE_ICON_NUM").Config);
			int randomValue = Random.Range (1, iconNum + 1);
			iconUrl = iconUrl.Replace ("2", randomValue.ToString ());
		}

		string argStr = string.Empty;
		// Only the account is escaped; the other values are numbers. The result is appended after
		// "?" to DOWNLOAD_URL and ends with isshow=1.
		argStr = argStr + "Account=" + System.Uri.EscapeDataString(LocalDataManager.PlayerAccount) + "&";
		argStr = argStr + "paihangbang=" + LocalDataManager.MyWeekRank.ToString() + "&";
		argStr = argStr + "benlunmingci=" + (endtype==0 ? UINetData.Instance.MaxTop : UINetData.Instance.EndTop).ToString() + "&";
		argStr = argStr + "tunshirenshu=" + UINetData.Instance.MaxEat.ToString() + "&";
		argStr = argStr + "benlunzuidatizhong=" + UINetData.Instance.MaxWight.ToString() + "&";
		argStr = argStr + "id=" + LocalDataManager.ID.ToString() + "&";
		argStr = argStr + "isshow=1";
		downLoadUrl = Config.ConfigManager.Instance.GetGameConfig ("DOWNLOAD_URL").Config + "?" + argStr;
	}

	void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
	{
		// Every result, including a cancel, is shown as a popup before being logged.
		PopMessageUIItem.Show ("share result :" + state.ToString () +  "json: " + MiniJSON.jsonEncode(shareInfo),PopMessageUIItem.PopType.Success, false);
		if (state == ResponseState.Success) {
			Debuger.Log ("share result :" + MiniJSON.jsonEncode (shareInfo));
		} else if (state == ResponseState.Fail) {
			Debuger.Log ("fail! error code = " + error["error_code"] +"; error msg = " + error["error_msg"]);
		} else {
			Debuger.Log("Cancel");
		}
	}

	private string GetShareUrl()
	{
		string path = Path.Combine(Application.persistentDataPath, "vercache/" + platform.platformString + "/common/image/ShareIcon.png");
		return path;
	}
	
	public void GetShortUrl(string longUrl, System.Action<string> completeFunc)
	{
		// Without SHORT_URL configured, nothing is requested and completeFunc is never called.
		if (Config.ConfigManager.Instance.GetGameConfig ("SHORT_URL") != null) {
			StartCoroutine(LoadShortUrl(Config.ConfigManager.Instance.GetGameConfig("SHORT_URL").Config, longUrl, completeFunc));
		}
	}

	/// <summary>
	/// Decremented by both LoadShortUrl and loadWWWPic, so the two draw on one shared budget of
	/// five retries.
	/// </summary>
	int tryToLinkNum = 5;
	System.Collections.IEnumerator LoadShortUrl(string url,string longUrl,System.Action<string> completeFunc)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("url", longUrl);
		WWW www = new WWW(url,form);
		yield return www;
		
		if (www.error == null && www.text != null)
		{
			Debuger.Log ("返回:" + www.text);
			LitJson.JsonData json = LitJson.JsonMapper.ToObject (www.text);
			// completeFunc gets the tinyurl field only when status is "0"; any other status ends
			// silently.
			if (json["status"].ToString () == "0" && completeFunc != null) {
				completeFunc (json["tinyurl"].ToString ());
			}
		} else {
			// A network error restarts the request with the same arguments until the shared
			// counter runs out.
			if (tryToLinkNum > 0) {
				tryToLinkNum--;
				StartCoroutine(LoadShortUrl(url,longUrl,completeFunc));
			}
		}
	}

	/// <summary>
	/// Deletes the cache pic.
	/// </summary>
	public void DeleteCachePic()
	{
		// Uses the same per-player path as GetQRPic, so the next GetQRPic call draws a new code.
		cachePicUrl = Application.persistentDataPath + "/QRShare_" + LocalDataManager.ID.ToString() + ".png";
		if (File.Exists (cachePicUrl)) {
			File.Delete (cachePicUrl);
		}
	}

    #region 二维码

    /// <summary>
    /// Inits the QR share url.
    /// </summary>
    public void QRInit()
    {
        if (Config.ConfigManager.Instance.GetGameConfig("QR_SHARE_URL") == null) {
            return;
        }
        QRShareUrl = Config.ConfigManager.Instance.GetGameConfig("QR_SHARE_URL").Config + "?id=" + LocalDataManager.ID.ToString() + "&Account=" + System.Uri.EscapeDataString(LocalDataManager.PlayerAccount);
        GetShortUrl(QRShareUrl, (link) =>{
            QRShareUrl = link;
			Debuger.Log("QRShareUrl: " + QRShareUrl);
            // Runs only after shortening succeeds. With no callback and no loading indicator, it
            // fills CurrTexture2D and writes the PNG when no file exists yet.
            GetQRPic(null, false);
        });    
    }

    /// <summary>
    /// Gets the QR pic.
    /// </summary>
    /// <param name="completeFunc">Complete func.</param>
    /// <param name="isShowLoading">If set to <c>true</c> is show loading.</param>
    public void GetQRPic(System.Action<Texture2D> completeFunc, bool isShowLoading=true)
    {
        if (cachePicUrl == null) {
            cachePicUrl = Application.persistentDataPath + "/QRShare_" + LocalDataManager.ID.ToString() + ".png";
        }
        // A cached file is loaded, or a new code made into CurrTexture2D, and either is passed to
        // completeFunc.
        if (File.Exists(cachePicUrl)) {
            // A cached file is read back through WWW with a file URL; isWWW is false, so it is not
            // written again.
            string picUrl = "file:///" + cachePicUrl;
            StartCoroutine(loadWWWPic(picUrl,false, isShowLoading, completeFunc));
        }
        else 
        {
            // CreateQRCode finishes before returning, so CurrTexture2D is ready before the
            // callback runs.
            CreateQRCode(QRShareUrl,cachePicUrl, isShowLoading);
            if (completeFunc != null) {
                completeFunc(CurrTexture2D);
            }
        }
    }

    IEnumerator loadWWWPic(string url,bool isWWW=false,bool isShowLoading=true,System.Action<Texture2D>  completeFunc=null)
    {
        if (isShowLoading == true) {
            UICenter.instance.ShowHideWaiting(true);
        }
        
        WWW www = new WWW (url); 
        yield return www;
        if (www.error != null) 
        {
            // On error, the waiting indicator is hidden and GetQRPic runs again. That call
            // rechecks the file and draws a new code if it is gone; once the shared counter hits
            // zero, the load just stops.
            if (tryToLinkNum > 0) {
                tryToLinkNum--;
                if (isShowLoading == true) {
                    UICenter.instance.ShowHideWaiting(false);
                }
                
                GetQRPic(completeFunc, isShowLoading);
                Debuger.Log("www.error:" + www.error);
            } else if (isShowLoading == true) {
                UICenter.instance.ShowHideWaiting(false);
            }
        } 
        else 
        {
            CurrTexture2D = www.texture;
            if (completeFunc != null) {
                completeFunc(CurrTexture2D);
            }
            // Only when isWWW is set is the loaded texture written to cachePicUrl as PNG.
            if (isWWW) {
                byte[] data = www.texture.EncodeToPNG();
                FileStream f = new FileStream(cachePicUrl, FileMode.Create);
                f.Write(data, 0, data.Length);
                f.Flush();
                f.Close();
                Debuger.Log("QR完成");
            }
            if (isShowLoading == true) {
                UICenter.instance.ShowHideWaiting(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Creates the QR code.
    /// </summary>
    /// <param name="context">Context.</param>
    private void CreateQRCode(string context,string saveurl, bool isShowLoading=true)
    {
        com.google.zxing.qrcode.QRCodeWriter barcodeWriter = new com.google.zxing.qrcode.QRCodeWriter();
        System.Collections.Hashtable hints = new System.Collections.Hashtable();
        hints[com.google.zxing.EncodeHintType.ERROR_CORRECTION] = com.google.zxing.qrcode.decoder.ErrorCorrectionLevel.H;
        // ZXing encodes the text into a 300 by 300 matrix with error correction level H, the
        // highest of the four QR levels.
        com.google.zxing.common.ByteMatrix matrix = barcodeWriter.encode(context, com.google.zxing.BarcodeFormat.QR_CODE, 300, 300, hints);
        Texture2D colorTex = new Texture2D(300, 300, TextureFormat.RGBA32, false);
        for (int x = 0; x < 300; x++) {
            for (int y = 0; y < 300; y++) {
                // The matrix is read with y as the first index. Cells equal to 0 are painted black
                // and all others white.
                colorTex.SetPixel(x, y, matrix.get_Renamed(y, x) == 0 ? Color.black : Color.white);
            }
        }
        colorTex.Apply(false);
        CurrTexture2D = colorTex;
        // The PNG is written to saveurl, so later GetQRPic calls load it instead of encoding
        // again.
        FileStream f = new FileStream(saveurl, FileMode.Create);
        byte[] data = colorTex.EncodeToPNG();
        f.Write(data, 0, data.Length);
        f.Flush();
        f.Close();
        if (isShowLoading == true) {
            UICenter.instance.ShowHideWaiting(false);
        }
    }
}
