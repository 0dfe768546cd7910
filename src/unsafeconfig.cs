/*
 * Builds a set of disallowed words from the config node's name attribute and tests text against
 * it. Parse splits the attribute on the '|' character into UnSafeTextDIC. CheckTextSafe strips '|'
 * from the input and rejects it when it equals or contains any stored word.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 非法字符配置 
/// </summary>
public class unsafeconfig
{
    public static readonly string urlKey = "unsafeconfig";
    /// <summary>
    /// Parse never clears this table, so repeated parses add to it. Each word is stored as both key
    /// and value.
    /// </summary>
    public static Dictionary<string, string> UnSafeTextDIC = new Dictionary<string, string>();

    /// <summary>
    /// Reads the attributes of the node itself, not its children, and uses only an attribute named
    /// exactly name.
    /// </summary>
    public static void Parse(XmlNode node)
    {

        if (node != null)
        {
            XmlAttributeCollection attributes = node.Attributes;
            foreach (XmlAttribute attribute in attributes)
            {
                if (attribute.Name.Equals("name"))
                {
                    ParseOne(attribute.Value);
                }
            }
        }
    }

    static void ParseOne(string text)
    {
        // For a|bb||a this yields a and bb: the empty piece is skipped, and the second a is
        // already present.
        string[] textArray = text.Split('|');
        int repet = 0;
        foreach (var item in textArray)
        {

            if (!string.IsNullOrEmpty(item))
            {
                if (!UnSafeTextDIC.ContainsKey(item))
                {
                    UnSafeTextDIC.Add(item, item);
                }
                else
                {
                    repet++;
                }
            }
        }
    }


    /// <summary>
    /// 检测字符安全
    /// true 安全 false 不安全
    /// </summary>
    public static bool CheckTextSafe(string text)
    {
        // Removes every '|' in one pass, so a|b is checked as ab.
        while (!string.IsNullOrEmpty(text) && text.Contains("|"))
        {
            char[] chars = text.ToCharArray();
            List<char> charList = new List<char>();
            foreach (var c in chars)
            {
                if (c != '|')
                {
                    charList.Add(c);
                }
            }
            text = new string(charList.ToArray());
        }

        if (!string.IsNullOrEmpty(text))
        {
            if (UnSafeTextDIC.ContainsKey(text))
            {

                return false;
            }

            // Scans every stored word as a substring; with ab stored, xaby returns false. Empty or
            // null text returns true.
            foreach (var val in UnSafeTextDIC.Values)
            {
                if (text.Contains(val))
                {
                    return false;
                }
            }
        }

        return true;
    }
}
