/*
 * Maps a sex ID, clamped to 0–1, to Sex_0 or Sex_1.
 */
using UnityEngine;

/// <summary>
/// 资源名获取
/// </summary>
public class ResNameTool {

	public static string GetSex(int sexID)
	{
		int sex = Mathf.Clamp (sexID, 0, 1);
		return "Sex_" + sex;
	}
}
