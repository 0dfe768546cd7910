/*
 * Renders a share picture off screen and saves it as a JPEG. The instance getter builds the panel
 * from an asset bundle on first use, and Awake binds the labels and points the camera at a square
 * RenderTexture. SetInfoAndSave fills the labels and starts Save, which renders one frame, writes
 * the file, runs the callback and destroys the panel. Because the panel is destroyed, the next
 * access to instance builds a fresh one.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Config;
using Config.ConfigObj;

public class SharePicTool : MonoBehaviour
{
	private static SharePicTool minstance;

	public static string PhotoSavePath = Application.persistentDataPath + "/sharepic.jpg";

	public int PhotoSize = 1024;

	public static SharePicTool instance
	{
		get{
			if (minstance == null) {

				GameObject panel = AbResMgr.GetGameObj(UICenter.instance.abRes,"SharePicPanel");

				// Moves the panel to a far-off position; its own camera still renders it into the
				// texture.
				panel.transform.position = Vector3.one * -10000;

				minstance = panel.AddComponent<SharePicTool> ();

				LanguageManager.FilterUILable(panel.transform);
			}

			return minstance;
		}
	}

	//用来截取截图的相机
	public Camera takeCamera;
	
	//截图用到的纹理
	public RenderTexture takeTexture;
	
	//保存下来的图片
	public Texture2D takePhoto;

	public UILabel RankLabel;
	public UILabel WightLabel;
	public UILabel EatLabel;

	void Awake ()
	{
		RankLabel = transform.Find("Info/RankLabel/Rank").GetComponent<UILabel>();
		WightLabel = transform.Find("Info/WightLabel/Wight").GetComponent<UILabel>();
		EatLabel = transform.Find("Info/EatLabel/Eat").GetComponent<UILabel>();

		takeCamera = GetComponent<Camera>();
		takeCamera.aspect = 1;
		// The texture side follows the orthographic size: a size of 512 gives 1024 pixels.
		PhotoSize = (int)(takeCamera.orthographicSize * 2);
		takeTexture = new RenderTexture(PhotoSize, PhotoSize, 24);
		takeCamera.targetTexture = takeTexture;

		takeCamera.enabled = false;
	}

	public void SetInfoAndSave(int Rank,int EatNum,ulong Wight,System.Action onSaveOk)
	{
		// Ranks outside 1–100 show the text of key 200 instead of the number.
		RankLabel.text = Mathf.Clamp (Rank, 1, 100) != Rank ? LanguageManager.GetLanguage("200") : Rank.ToString();
		EatLabel.text = EatNum.ToString ();
		WightLabel.text = QQMath.GetWight ((float)Wight);
		saveok = onSaveOk;
		StartCoroutine (Save ());
	}

	private System.Action saveok; 

	System.Collections.IEnumerator Save ()
	{
		takeCamera.enabled = true;
		yield return new WaitForEndOfFrame();
		RenderTexture.active = takeTexture;
		takePhoto = new Texture2D(PhotoSize, PhotoSize);
		takePhoto.ReadPixels(new Rect(0, 0, PhotoSize, PhotoSize), 0, 0);
		takePhoto.Apply();
		byte[] data = takePhoto.EncodeToJPG(90);
		FileStream f = new FileStream(PhotoSavePath, FileMode.Create);
		f.Write(data, 0, data.Length);
		f.Flush();
		f.Close();
		RenderTexture.active = null;
		
		if (saveok != null) {
			saveok();
		}
		saveok = null;
		takeCamera.enabled = false;
		takeCamera.targetTexture = null;
		Destroy (takeTexture);
		Destroy (takePhoto);
		Destroy (gameObject);
	}
}
