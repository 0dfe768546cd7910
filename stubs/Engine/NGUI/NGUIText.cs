// Stands in for NGUI's NGUIText: the parts of its BBCode markup ([RRGGBB]text[-]) the code uses.
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
    static readonly Regex Symbol = new Regex(@"\[(?:-|/?[bisuc]|[0-9a-fA-F]{2}|/?su[bp]|/url|url=[^\]]*|[0-9a-fA-F]{6}|[0-9a-fA-F]{8})\]");

    public static string EncodeColor(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
        return ((r << 16) | (g << 8) | b).ToString("X6");
    }

    public static string EncodeColor(string text, Color c)
    {
        return "[" + EncodeColor(c) + "]" + text + "[-]";
    }

    // Removes the markup symbols (colours, [-], [b], [url=...], ...) and keeps the plain text.
    public static string StripSymbols(string text)
    {
        return text == null ? null : Symbol.Replace(text, "");
    }
}
