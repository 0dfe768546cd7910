/*
 * Static formatting helpers that turn game numbers into display text. They convert a size value
 * into a weight with a localized unit, seconds into durations, clock strings and elapsed-time
 * phrases, Unix timestamps into local dates, and IDs into config-backed city and country strings.
 * Most results go through LanguageManager.GetLanguage keys, so the wording comes from language
 * data.
 */
using UnityEngine;
using Config.ConfigObj;
using Config;

public class QQMath {

	/// <summary>
	/// 根据体重数值换算出带单位的重量文本.
	/// </summary>
	/// <returns>The wight.</returns>
	/// <param name="data">Data.</param>
	public static string GetWight(float data)
	{
		string wightStr = string.Empty;

		// The cube of the input is squared below and divided by 100000, then by a larger factor
		// for each higher band, and the band's unit key is appended. Example: 10 gives w = 1000,
		// and 1000 / 100000 * 1000 = 10, so the result is "10" plus key 136.
		double w = data*data*data;
		
		if(data >= 14677)
		{
			wightStr = ((w/100000.0)/(1000.0 * 1000.0*1000.0 * 1000.0 * 1000.0 * 1000.0)*w).ToString("#0") + LanguageManager.GetLanguage("141");
		}
		else if(data >= 2154)
		{
			wightStr = ((w/100000.0)/(1000.0 * 1000.0*1000.0 * 1000.0 * 10.0)*w).ToString("#0") +  LanguageManager.GetLanguage("140");
		}
		else if(data >= 464)
		{
			wightStr = ((w/100000.0)/(1000.0 * 1000.0 * 1000.0)*w).ToString("#0") +  LanguageManager.GetLanguage("139");
		}
		else if(data >= 100)
		{
			wightStr = ((w/100000.0)/(1000.0 * 1000.0)*w).ToString("#0")+  LanguageManager.GetLanguage("138");
		}
		else if(data >= 31)
		{
			wightStr = ((w/100000.0)/1000.0*w).ToString("#0") +  LanguageManager.GetLanguage("137");
		}
		else
		{
			wightStr = ((w/100000.0)*w).ToString("#0") +  LanguageManager.GetLanguage("136");
		}
		
		return wightStr;
	}

	public static string GetTime (uint time)
	{
		uint minutes = 0;
		uint seconds = 0;
		// Example: 125 gives 2 minutes and 5 seconds and uses key 187. 120 uses key 146 with "2",
		// and 45 uses key 147 with "45". An input of 0 falls through to key 187 with both values
		// "0".
		if (time >= 60)
			minutes = time / 60;

		time %= 60;
		seconds = time;

		if (minutes > 0 && seconds == 0)
			return LanguageManager.GetLanguage("146",minutes.ToString());
		else if (minutes == 0 && seconds > 0)
			return LanguageManager.GetLanguage("147",seconds.ToString());
		else
			return LanguageManager.GetLanguage("187",minutes.ToString(),seconds.ToString());
	}

	/// <summary>
	/// 倒计时
	/// </summary>
	/// <param name="time">Time.</param>
	public static string GetDefualtTime (int time)
	{
		string str = string.Empty;
		// Example: 3725 gives "01:02:05". Hours are not capped, so 360000 gives "100:00:00".
		str = str + (time / 3600).ToString ("#00") + ":";
		str = str + ((time % 3600)/60).ToString ("#00") + ":";
		str += (time % 60).ToString ("#00");
		return str;
	}

	public static string GetCountTime (uint time)
	{
		string str = string.Empty;
		// Minutes are not capped at 59, so 6000 seconds gives "100:00".
		str = str + (time / 60).ToString ("#00") + ":";
		str += (time % 60).ToString ("#00");
		return str;
	}

	public static string GetOldTime(uint time)
	{
		// Months count as 30 days. Example: 90000 seconds is over one day but under 30, so key 899
		// gets "1". Anything under 60 seconds reports one minute.
		if (time >= 60 * 60 * 24 * 30) {
			return LanguageManager.GetLanguage ("900",(time / (60 * 60 * 24 * 30)).ToString ());
		} else if (time >= 60 * 60 * 24) {
			return LanguageManager.GetLanguage ("899", (time / (60 * 60 * 24)).ToString ());
		} else if(time >= 60*60){
			return LanguageManager.GetLanguage("898",(time/(3600)).ToString());
		} else if (time >= 60) {
			return LanguageManager.GetLanguage("897",(time/60).ToString());
		}
		else {
			return LanguageManager.GetLanguage ("897", "1");
		}
	}

	public static string FormatUnixTime(string timeStamp)
	{
		System.DateTime dt = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
		// Appending seven zeros turns whole seconds into ticks of 100 nanoseconds. A non-numeric
		// stamp makes long.Parse throw.
		long lTime = long.Parse(timeStamp + "0000000");
		System.TimeSpan toNow = new System.TimeSpan(lTime);
		return (dt.Add(toNow).Year + "/" + dt.Add(toNow).Month + "/" + dt.Add(toNow).Day);
	}

	public static string FormatUnixTimeHourAndMin(string timeStamp)
	{
		System.DateTime dt = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
		long lTime = long.Parse(timeStamp + "0000000");
		System.TimeSpan toNow = new System.TimeSpan(lTime);
		return dt.Add(toNow).Hour.ToString("#00") + ":" + dt.Add(toNow).Minute.ToString("#00");
	}

	/// <summary>
	/// Gets the city string.
	/// </summary>
	/// <returns>The city string.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetCityStr(int id)
	{
		CityConfig ccfg = ConfigManager.Instance.GetCityConfig(id);
		return ccfg == null ? "1000" : ccfg.Name;
	}
	
	/// <summary>
	/// Gets the country string.
	/// </summary>
	/// <returns>The country string.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetCountryStr(int id)
	{
		CountryConfig ccfg = ConfigManager.Instance.GetCountryConfig(id);
		return ccfg == null ? "flag_58" : ccfg.Icon;
	}

	/// <summary>
	/// Gets the name of the country.
	/// </summary>
	/// <returns>The country name.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetCountryName(int id)
	{
		CountryConfig ccfg = ConfigManager.Instance.GetCountryConfig(id);
		return ccfg == null ? string.Empty : ccfg.name;
	}
}
