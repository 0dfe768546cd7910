/*
 * In-game log viewer. When EnabelTool is set, Start hooks Unity's log callback, and HandleLog
 * folds each message into a dictionary keyed by its formatted text, counting repeats. ProcessLog
 * draws those entries with IMGUI in the left half of the screen, colored by log type, with a
 * button that empties the dictionary. The latest line is also saved to PlayerPrefs and read back
 * as a warning entry on the next start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogTool : MonoBehaviour {

	public bool EnabelTool;

	public class LogInfo
	{
		public LogType type = LogType.Log;
		public string Text = string.Empty;
		public int Count = 1;

		public LogInfo()
		{
		}

		public LogInfo(string text,LogType typ)
		{
			Text = text;
			type = typ;
		}
	}

	private Dictionary<string,LogInfo> LogDic;

	private Vector2 scrollPosition;

	private bool inited;

	void Awake()
	{
		// Logging is off by default; Start turns it back on only when the tool is enabled.
		Debuger.EnableLog = false;
	}

	// Use this for initialization
	void Start () {
		if (EnabelTool && !inited) {
			Debuger.EnableLog = true;
			LogDic = new Dictionary<string, LogInfo>();
			Application.RegisterLogCallback(HandleLog);
			inited = true;

			string lastInfo = PlayerPrefs.GetString ("LastDebug",string.Empty);
			LogDic.Add(lastInfo,new LogInfo(lastInfo,LogType.Warning));
		}
	}
	
	void HandleLog(string logString, string stackTrace, LogType type) {
		string log = "{0}:{1}";

		// Only Error entries carry the stack trace, so one error reached from two call paths gives
		// two entries. Exception entries do not include a trace.
		if (type == LogType.Error) {
			log = string.Format(log,type,logString + '\n' + stackTrace);
		} else {
			log = string.Format (log,type,logString);
		}

		PlayerPrefs.SetString("LastDebug","Last" + log);

		if (LogDic.ContainsKey(log)) {
			LogDic[log].Count+=1;
		} else {
			LogDic.Add(log,new LogInfo (log,type));
		}



		CheckLog ();
	}

	void ProcessLog()
	{
		GUILayout.BeginArea(new Rect(0,0, Screen.width*0.5f, Screen.height));
		scrollPosition = GUILayout.BeginScrollView (scrollPosition, GUILayout.Width(Screen.width*0.5f), GUILayout.Height (Screen.height));
		using (var iter = LogDic.GetEnumerator ()) {
			while (iter.MoveNext ()) {
				switch (iter.Current.Value.type)
				{
				case LogType.Log:
					GUI.contentColor = Color.white;
					break;
				case LogType.Warning:
					GUI.contentColor = Color.yellow;
					break;
				case LogType.Error:
				case LogType.Exception:
					GUI.contentColor = Color.red;
					break;
				default:
					GUI.contentColor = Color.white;
					break;
				}
				GUILayout.Label (iter.Current.Key + "--- Count="+iter.Current.Value.Count);
			}
		}

		if (GUILayout.Button("清除")) {
			CleanLog();
		}

		GUILayout.EndScrollView ();
		GUILayout.EndArea();
	}

	void CheckLog()
	{
	}

	void CleanLog()
	{
		LogDic.Clear ();
	}
}
