/*
 * Builds the title and body text for a share. A share type is picked from the player's best
 * results, and its config gives a title key and a list of content keys. One content key is chosen
 * at random, and in both texts %w, %n and %r are replaced with weight, eat count and rank.
 */
using Config.ConfigObj;
using Config;
using UnityEngine;

public class ShareTextTool 
{
	/// <summary>
	/// Gets the share text time out.
	/// </summary>
	/// <returns>The share text time out.</returns>
	/// <param name="isExit">If set to <c>true</c> is exit.</param>
	public static string[] GetShareTextTimeOut(bool isExit)
	{
		int type=0;
		// Order matters here. Rank 1, or rank 2–9, wins only on exit; otherwise the eat count is
		// checked, then weight, then the default type 5 is used.
		if(UINetData.Instance.MaxTop == 1 && isExit)
		{
			type = 1;
		}
		else if(UINetData.Instance.MaxTop>=2 && UINetData.Instance.MaxTop<10 && isExit)
		{
			type = 2;
		}
		else if(UINetData.Instance.MaxEat>=1)
		{
			type = 3;
		}
		else if(UINetData.Instance.MaxWight>=20)
		{
			type = 4;
		}
		else
		{
			type = 5;
		}
		shareconfig shareConfig = ConfigManager.Instance.GetShareConfig(type);
		string strTitle="101";
		string shareTitle=LanguageManager.GetLanguage("101");
		if(shareConfig != null)
		{
			shareTitle = LanguageManager.GetLanguage(shareConfig.Title);
			shareTitle = RepalceSpecialSign(shareTitle);
			strTitle = shareConfig.Content;
		}
		strTitle = GetRandomContent(strTitle);
		strTitle = LanguageManager.GetLanguage(strTitle);
		strTitle = RepalceSpecialSign(strTitle);
		
		string[] shareString = new string[]{shareTitle, strTitle};
		return shareString;
	}
	
	private static string GetRandomContent(string content)
	{
		if(string.IsNullOrEmpty(content))return string.Empty;
		
		string[] sArray = content.Split('|'); 
		int num = sArray.Length;
		// Random.Range with int bounds excludes the upper one, so "a|b|c" picks index 0, 1 or 2.
		num = Random.Range(0, num);
		return sArray[num];
	}
	
	private static string RepalceSpecialSign(string content)
	{
		if(string.IsNullOrEmpty(content))return string.Empty;
		
		string sContent = content;
		if(sContent.Contains("%w"))
		{
			sContent = sContent.Replace("%w",QQMath.GetWight(UINetData.Instance.MaxWight));
		}	
		if(sContent.Contains("%n"))
		{
			sContent = sContent.Replace("%n",UINetData.Instance.MaxEat.ToString());
		}	
		if(sContent.Contains("%r"))
		{
			sContent = sContent.Replace("%r",UINetData.Instance.MaxTop.ToString());
		}
		return sContent;
	}
}
