/*
 * Translates text keys through LanguageConfig rows, reading the column that matches the current
 * language by reflection and falling back to English. It then applies format arguments and turns
 * literal backslash-n pairs into newlines; FilterUILable does this for every UILabel under a
 * transform.
 */
using System.Reflection;
using System.Text;
using Config.ConfigObj;
using UnityEngine;
using System;

public class LanguageManager
{
    public static SystemLanguage currLanguage = SystemLanguage.English;
    /// <summary>
    /// 根据传入的值取对应翻译
    /// </summary>
    public static string GetLanguage(string key, params object[] args)
    {
        LanguageConfig lang = LanguageConfig.Get(key);
        if (lang != null)
        {
            Type type = lang.GetType();
            // The property name is the enum name, such as ChineseSimplified; a key with no row is
            // used unchanged as the text.
            PropertyInfo pi = type.GetProperty(currLanguage.ToString());
            if (pi == null)
            {
                pi = type.GetProperty(SystemLanguage.English.ToString());
            }
            if (pi != null)
                key = (string)pi.GetValue(lang, null);
        }
        if (args != null && args.Length > 0) key = string.Format(key, args);
        return ProgressNewLine(key);
    }

    public static string ProgressNewLine(string text)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // A backslash followed by n becomes one newline character; a trailing lone backslash
            // is kept.
            if (text[i] == '\\' && i < text.Length - 1 && text[i + 1] == 'n')
            {
                c = '\n';
                i++;
            }
            builder.Append(c);
        }
        return builder.ToString();
    }

	/// <summary>
	/// 将Label里面的文本转化为翻译后的文本
	/// </summary>
	public static void FilterUILable(Transform parent)
	{
        // Passing true includes inactive children; each label's current text is treated as the
        // key.
        foreach (UILabel label in parent.GetComponentsInChildren<UILabel>(true))
		{
			if(label != null)
				label.text = GetLanguage(label.text);
		}
	}
}
