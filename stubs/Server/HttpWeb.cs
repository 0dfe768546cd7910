// Part of a plain stand-in for the game's servers: the web addresses GameConfig names (short URLs, share report, QR share page).
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;

public partial class HttpService
{
    // null = not found.
    byte[] Web(string path, NameValueCollection q, HttpListenerResponse resp, ref string type)
    {
        string text = null;
        if (path == "/short")
        {
            // POST url=<long>: one short address per long URL, kept while the server runs.
            string url = q["url"] ?? "";
            string key = store.ShortUrls.FirstOrDefault(kv => kv.Value == url).Key;
            if (key == null)
            {
                key = (store.ShortUrls.Count + 1).ToString();
                store.ShortUrls[key] = url;
            }
            type = "application/json";
            text = "{\"status\":\"0\",\"tinyurl\":\"http://127.0.0.1:" + Port + "/s/" + key + "\"}";
        }
        else if (path.StartsWith("/s/") && store.ShortUrls.TryGetValue(path.Substring(3), out string target))
        {
            resp.Redirect(target);
            text = "";
        }
        else if (path == "/share")
        {
            // The client reports a share (type, id): the sharer earns one share coin.
            Account a = store.Get(Id(q["id"]));
            if (a == null)
            {
                return null;
            }
            store.ShareRewards.Add(new Mark { From = a.Id, To = a.Id, Time = DateTime.UtcNow });
            text = "1";
        }
        else if (path == "/qr")
        {
            // The page a QR invite card opens: the inviter earns one share coin per visit.
            Account a = store.Get(Id(q["id"]));
            if (a == null)
            {
                return null;
            }
            store.ShareRewards.Add(new Mark { From = 0, To = a.Id, Time = DateTime.UtcNow });
            type = "text/html; charset=utf-8";
            text = "<html><body><p>" + WebUtility.HtmlEncode(a.Name) + " invites you to play.</p></body></html>";
        }
        return text == null ? null : Encoding.UTF8.GetBytes(text);
    }
}
