/*
 * Keeps a static set of blocked words read from an XML config and tests text against it by exact
 * match and by substring match.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class UnSafeTextCheck {
    public static Dictionary<string, string> UnSafeTextDIC = new Dictionary<string, string>();

    public static void Init() {
        XmlDocument doc = new XmlDocument();
        // With no resolver, external references in the XML are not fetched.
        doc.XmlResolver = null;
        try {
            doc.Load(GameDefine.UNSAFECONFIG);
            // The words come from the "name" attribute of the "contxt" root element, as one list
            // separated by '|'.
            XmlNode root = doc.SelectSingleNode("contxt");
            if (root == null)
                return;
            foreach (XmlAttribute at in root.Attributes) {
                if (at.Name.Equals("name")) {
                    Parse(at.Value);
                }
            }
        }

        catch (Exception ex) {
            throw ex;
        }
    }

    /// <summary>
    /// Splits the list on '|' and skips empty pieces and words already stored. The set grows with
    /// each call.
    /// </summary>
    public static void Parse(string text) {
        string[] content = text.Split('|');
        int index = 0;
        foreach (string item in content) {
            if (string.IsNullOrEmpty(item))
                continue;
            if (!UnSafeTextDIC.ContainsKey(item))
                UnSafeTextDIC.Add(item, item);
            else
                index++;
        }
    }

    public static bool CheckTextSafe(string text) {
        // All '|' characters are removed, so "ba|d" is tested as "bad". Stored words never contain
        // '|' because Parse splits on it.
        while (!string.IsNullOrEmpty(text) && text.Contains("|")) {
            char[] chars = text.ToCharArray();
            List<char> list = new List<char>();
            foreach (char c in chars) {
                if (c != '|')
                    list.Add(c);
            }
            text = new string(list.ToArray());
        }
        // Null or empty text counts as safe. Otherwise, any stored word found anywhere in the text
        // makes the check fail.
        if (!string.IsNullOrEmpty(text)) {
            if (UnSafeTextDIC.ContainsKey(text))
                return false;
            foreach (string item in UnSafeTextDIC.Values) {
                if (text.Contains(item))
                    return false;
            }
        }
        return true;
    }
}
