// Stands in for the community UnityCookies helper: reads a WWW response's Set-Cookie headers and builds the Cookie request header.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnityCookies
{
    public static Dictionary<string, string> ParseCookies(WWW www)
    {
        var cookies = new Dictionary<string, string>();
        if (www.responseHeaders != null)
        {
            foreach (var header in www.responseHeaders)
            {
                if (!string.Equals(header.Key, "SET-COOKIE", StringComparison.OrdinalIgnoreCase) || header.Value == null)
                {
                    continue;
                }
                foreach (string line in header.Value.Split('\n'))
                {
                    string pair = line.Split(';')[0].Trim();
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                    {
                        cookies[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
                    }
                }
            }
        }
        return cookies.Count > 0 ? cookies : null;
    }

    public static Dictionary<string, string> GetCookieRequestHeader(Dictionary<string, string> cookies)
    {
        return new Dictionary<string, string>
        {
            ["Cookie"] = string.Join("; ", cookies.Select(c => c.Key + "=" + c.Value))
        };
    }
}
