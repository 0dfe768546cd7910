// Stands in for Unity 4's UnityEngine.WWW: a real HTTP (or file://) request run on a worker thread; isDone turns true when the results are in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false });

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        // Keys upper-case as Unity 4; "STATUS" holds the status line; repeated headers (e.g. SET-COOKIE) are joined with '\n'.
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Dictionary<string, string> h = headers == null ? null : new Dictionary<string, string>(headers);
            Task.Run(() => Run(url, postData, h));
        }

        public string text
        {
            get
            {
                if (!done)
                {
                    return null;
                }
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        // A fresh texture decoded from the body each time, as Unity does; an 8x8 blank one if the body is not an image.
        public Texture2D texture
        {
            get
            {
                if (!done)
                {
                    return null;
                }
                Texture2D t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }

        async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
        {
            byte[] body = new byte[0];
            string err = null;
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring(7).TrimStart('/');
                    body = File.ReadAllBytes(Path.IsPathRooted(path) ? path : "/" + path);
                }
                else
                {
                    using HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded");
                    }
                    foreach (var kv in headers ?? new Dictionary<string, string>())
                    {
                        if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
                        {
                            req.Content.Headers.Remove(kv.Key);
                            req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                    }
                    using HttpResponseMessage resp = await client.SendAsync(req, cancel.Token);
                    body = await resp.Content.ReadAsByteArrayAsync(cancel.Token);
                    Dictionary<string, string> rh = new Dictionary<string, string>();
                    rh["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (var kv in resp.Headers.Concat(resp.Content.Headers))
                    {
                        rh[kv.Key.ToUpperInvariant()] = string.Join(kv.Key.Equals("Set-Cookie", StringComparison.OrdinalIgnoreCase) ? "\n" : ", ", kv.Value);
                    }
                    responseHeaders = rh;
                    if (!resp.IsSuccessStatusCode)
                    {
                        err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                err = e.Message;
            }
            bytes = body;
            error = err;
            done = true;
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}
