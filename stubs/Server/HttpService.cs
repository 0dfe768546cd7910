// Part of a plain stand-in for the game's servers: the HTTP login/message service (/msg, /login, /echo, /version) on 127.0.0.1.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using UnityNetwork;
using usercmd;

public partial class HttpService
{
    readonly GameServer server;
    readonly Store store;
    HttpListener listener;
    public int Port { get; private set; }

    public HttpService(GameServer server)
    {
        this.server = server;
        store = server.Store;
    }

    public void Start(int port)
    {
        for (int tries = 0; ; tries++)
        {
            Port = port == 0 ? GameServer.FreePort() : port;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            try
            {
                listener.Start();
                break;
            }
            catch (HttpListenerException) when (port == 0 && tries < 5)
            {
            }
        }
        Task.Run(Loop);
    }

    public void Stop()
    {
        try
        {
            listener.Stop();
            listener.Close();
        }
        catch (ObjectDisposedException)
        {
        }
    }

    async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Handle(ctx);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[http] " + ctx.Request.Url + ": " + e);
                ctx.Response.StatusCode = 500;
            }
            ctx.Response.Close();
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        HttpListenerRequest req = ctx.Request;
        NameValueCollection q = HttpUtility.ParseQueryString(req.Url.Query);
        if (req.HasEntityBody)
        {
            using StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8);
            q.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
        }
        string path = req.Url.AbsolutePath.TrimEnd('/');
        byte[] body;
        string type = "text/plain; charset=utf-8";
        lock (store)
        {
            switch (path)
            {
                case "/echo":
                    body = Encoding.UTF8.GetBytes("1");
                    break;
                case "/version":
                    body = Encoding.UTF8.GetBytes(server.Settings.Version);
                    break;
                case "/login":
                    body = Encoding.UTF8.GetBytes(Login(q));
                    type = "application/json";
                    break;
                case "/msg":
                    body = Msg(q, req.Cookies["sid"]?.Value, ctx.Response);
                    type = "application/octet-stream";
                    break;
                default:
                    body = Web(path, q, ctx.Response, ref type);
                    break;
            }
        }
        if (body == null)
        {
            ctx.Response.StatusCode = 404;
            return;
        }
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
    }

    static byte[] Frame(int msgNo, object obj) => MessageParse.Write(new NetPacketSend(msgNo, obj));
    static byte[] Err(uint code) => Frame(25, new RetErrorMsg { RetCode = code });

    static ulong Id(string s) => ulong.TryParse(s, out ulong v) ? v : 0;

    static uint UInt(string s) => uint.TryParse(s, out uint v) ? v : 0;

    // GET /login?a&p&u&ver&dev&device&model&oid: JSON {Err, Address, Key} for the room.
    string Login(NameValueCollection q)
    {
        Account a = string.IsNullOrEmpty(q["a"]) ? null : store.Accounts.Find(x => x.Name == q["a"]);
        if (a == null)
        {
            return "{\"Err\":11}";
        }
        if (a.Password != (q["p"] ?? ""))
        {
            return "{\"Err\":5}";
        }
        int model = (int)UInt(q["model"]);
        ulong oid = Id(q["oid"]);
        a.LastSeen = DateTime.UtcNow;
        if (!string.IsNullOrEmpty(q["u"]))
        {
            a.Nick = q["u"];
        }
        if (model != 0 && (oid == a.Id || store.Get(oid) == null))
        {
            return "{\"Err\":11}";
        }
        if (model != 0 && !server.Room.IsOnline(oid))
        {
            return "{\"Err\":14}";
        }
        uint teamRoom = server.Team?.PlayingRoomOf(a.Id) ?? 0;
        if (model == 0 && teamRoom != 0)
        {
            return "{\"Err\":26,\"RoomId\":" + teamRoom + "}";
        }
        string key = server.Room.Admit(a.Id, a.Nick, model, oid);
        if (string.IsNullOrEmpty(key))
        {
            return "{\"Err\":3}";
        }
        return "{\"Err\":0,\"Address\":\"127.0.0.1:" + server.RoomPort + "\",\"Key\":\"" + key + "\"}";
    }

    // POST /msg c=<msgNo> and its pairs: the framed reply.
    byte[] Msg(NameValueCollection q, string sid, HttpListenerResponse resp)
    {
        int c = (int)UInt(q["c"]);
        if (c == 1)
        {
            return LoginMsg(q, resp);
        }
        if (sid == null || !store.Sessions.TryGetValue(sid, out ulong id) || store.Get(id) == null)
        {
            return Err(7);
        }
        Account me = store.Get(id);
        me.LastSeen = DateTime.UtcNow;
        return Command(c, q, me) ?? Err(9);
    }

    // c=1: an empty account gets a new guest account; a known one logs in with its password.
    byte[] LoginMsg(NameValueCollection q, HttpListenerResponse resp)
    {
        string account = q["a"] ?? "";
        Account a;
        if (account.Length == 0)
        {
            a = store.NewGuest();
        }
        else
        {
            a = store.Accounts.Find(x => x.Name == account);
            if (a == null)
            {
                return Err(11);
            }
            if (a.Password != (q["p"] ?? ""))
            {
                return Err(5);
            }
        }
        a.LastSeen = DateTime.UtcNow;
        resp.AppendHeader("Set-Cookie", "sid=" + store.NewSession(a) + "; Path=/");
        return Frame(1, new RetLoginMsg { Id = a.Id, Account = a.Name, Password = a.Password });
    }
}
