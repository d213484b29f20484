// Stand-in for the game's red-packet (hongbao) server: plain HttpListener on 127.0.0.1, state kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace UnityEngine.StandIn
{
    // Answers the paths the game's HongbaoRequest classes name. A request body is Base64 of the request's JSON;
    // its sign is MD5(lsn + appid + pid + imei + <fields> + request key), answers are signed with the response key.
    public static class RedPacketServer
    {
        // The keys the game's code signs with (HongbaoRequest.md5Key / HongbaoResponse.resMd5Key).
        public static string RequestKey = "YOUR_REQUEST_SIGN_KEY";
        public static string ResponseKey = "YOUR_RESPONSE_SIGN_KEY";

        // Error codes (any non-zero error is a failure for the game).
        public const int ErrBadRequest = 1001, ErrBadSign = 1002, ErrUser = 1003, ErrActivity = 1004,
            ErrDone = 1005, ErrBalance = 1006;

        // Highest balance (in cents) the server accepts for a device.
        public static int MaxBalance = 10000;

        // Withdraw activities offered to every device (type, amount in yuan, new users only, once a day, text).
        public static readonly List<Activity> Activities = new List<Activity>
        {
            new Activity { Type = 1, Amount = 0.3, NewUserOnly = true, Desc = "新用户专享，仅限1次" },
            new Activity { Type = 2, Amount = 0.5, Daily = true, Desc = "每天1次" },
            new Activity { Type = 3, Amount = 100, Desc = "仅限1次" },
        };

        public sealed class Activity
        {
            public int Type;
            public double Amount;
            public bool NewUserOnly, Daily;
            public string Desc;
            public int Cents => (int)Math.Round(Amount * 100);
        }

        public sealed class Withdrawal
        {
            public int Type;
            public string Amount;
            public DateTime Time;
        }

        // What the server knows of one device (keyed by imei).
        public sealed class Device
        {
            public string Imei;
            public int Balance, Videos, Unsynced;   // cents; Unsynced = withdrawn since the last balance report
            public bool Registered, NewUser;
            public readonly HashSet<string> LoginDays = new HashSet<string>();
            public readonly List<Withdrawal> Withdrawals = new List<Withdrawal>();
            public readonly List<(string id, string value)> Events = new List<(string id, string value)>();
        }

        public static string BaseUrl { get; private set; }
        public static int RequestCount { get; private set; }

        static readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();
        static readonly object gate = new object();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static HttpListener listener;

        // Starts the server on a free port of 127.0.0.1 (once); returns its base URL, e.g. "http://127.0.0.1:PORT/".
        public static string Start()
        {
            lock (gate)
            {
                if (listener != null)
                {
                    return BaseUrl;
                }
                for (int attempt = 0; ; attempt++)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    var l = new HttpListener();
                    string url = "http://127.0.0.1:" + port + "/";
                    l.Prefixes.Add(url);
                    try
                    {
                        l.Start();
                    }
                    catch (HttpListenerException) when (attempt < 10)
                    {
                        l.Close();
                        continue;
                    }
                    listener = l;
                    BaseUrl = url;
                    new Thread(() => Serve(l)) { IsBackground = true, Name = "RedPacketServer" }.Start();
                    return url;
                }
            }
        }

        // Forgets every device (the server otherwise keeps its state across Engine.Reset, like a real server).
        public static void Clear()
        {
            lock (gate)
            {
                devices.Clear();
                RequestCount = 0;
            }
        }

        // The stored state of a device, or null if the server never heard of it.
        public static Device GetDevice(string imei)
        {
            lock (gate)
            {
                return devices.TryGetValue(imei ?? "", out var d) ? d : null;
            }
        }

        static void Serve(HttpListener l)
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = l.GetContext();
                }
                catch (Exception)
                {
                    return;   // stopped
                }
                try
                {
                    Handle(ctx);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("RedPacketServer: " + e.Message);
                    try
                    {
                        ctx.Response.StatusCode = 500;
                        ctx.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            if (path != "diamondtotalpoint/v4" && path != "redpackwithdraw/v1" && path != "redpackDraw/v1"
                && path != "gameconfig" && path != "eventpostpoint/v1")
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            if (ctx.Request.HttpMethod != "POST")
            {
                ctx.Response.StatusCode = 405;
                ctx.Response.Close();
                return;
            }
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            JsonObject answer;
            lock (gate)
            {
                RequestCount++;
                answer = Answer(path, body);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString(json));
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static JsonObject Answer(string path, string body)
        {
            JsonElement req;
            try
            {
                string text = Encoding.UTF8.GetString(Convert.FromBase64String(body.Trim()));
                req = JsonDocument.Parse(text).RootElement;
                if (req.ValueKind != JsonValueKind.Object)
                {
                    return Error(ErrBadRequest, "请求格式错误");
                }
            }
            catch (Exception)
            {
                return Error(ErrBadRequest, "请求格式错误");
            }
            string imei = Str(req, "imei");
            string head = Str(req, "lsn") + Str(req, "appid") + Str(req, "pid") + imei;
            string fields = path switch
            {
                "diamondtotalpoint/v4" => Int(req, "redBalance") + "" + Int(req, "videoNums"),
                "redpackwithdraw/v1" => Str(req, "openid") + Str(req, "accessToken") + Str(req, "amount"),
                "redpackDraw/v1" => Bool(req, "isNewUser") ? "true" : "false",
                "eventpostpoint/v1" => Str(req, "eventId") + Str(req, "eventValue"),
                _ => "",
            };
            if (imei.Length == 0 || Str(req, "sign") != Md5(head + fields + RequestKey))
            {
                return Error(ErrBadSign, "签名错误");
            }
            if (!devices.TryGetValue(imei, out var dev))
            {
                devices[imei] = dev = new Device { Imei = imei };
            }
            var now = DateTime.Now;
            switch (path)
            {
                case "diamondtotalpoint/v4":
                {
                    // The game's local balance, less what was withdrawn since its last report, capped.
                    dev.Videos = Math.Max(dev.Videos, Int(req, "videoNums"));
                    dev.Balance = Math.Clamp(Int(req, "redBalance") - dev.Unsynced, 0, MaxBalance);
                    dev.Unsynced = 0;
                    var res = Ok();
                    res["redBalance"] = dev.Balance;
                    res["maxBalance"] = MaxBalance;
                    res["sign"] = Md5(head + dev.Balance + MaxBalance + ResponseKey);
                    return res;
                }
                case "redpackDraw/v1":
                {
                    if (!dev.Registered)
                    {
                        dev.Registered = true;
                        dev.NewUser = Bool(req, "isNewUser");
                    }
                    dev.LoginDays.Add(now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    string stamp = new DateTimeOffset(now).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
                    var list = new JsonArray();
                    foreach (var a in Activities)
                    {
                        list.Add(new JsonObject
                        {
                            ["type"] = a.Type, ["amount"] = a.Amount, ["isComplete"] = IsComplete(dev, a, now), ["desc"] = a.Desc,
                        });
                    }
                    var res = Ok();
                    res["data"] = new JsonObject
                    {
                        ["timestamp"] = stamp,
                        ["loginDays"] = dev.LoginDays.Count,
                        ["descriptionUrl"] = (BaseUrl ?? "http://127.0.0.1/") + "withdraw-description",
                        ["withdrawActivity"] = list,
                        ["withdrawHistory"] = History(dev),
                        ["sign"] = Md5(head + stamp + ResponseKey),
                    };
                    return res;
                }
                case "redpackwithdraw/v1":
                {
                    if (Str(req, "openid").Length == 0)
                    {
                        return Error(ErrUser, "用户信息错误");
                    }
                    int type = Int(req, "type");
                    var act = Activities.Find(a => a.Type == type);
                    if (act == null || !double.TryParse(Str(req, "amount").Replace(',', '.'), NumberStyles.Float,
                        CultureInfo.InvariantCulture, out double amount) || (int)Math.Round(amount * 100) != act.Cents)
                    {
                        return Error(ErrActivity, "提现活动不存在");
                    }
                    if (IsComplete(dev, act, now))
                    {
                        return Error(ErrDone, act.NewUserOnly && !dev.NewUser ? "仅限新用户" : "已经提现过了");
                    }
                    if (dev.Balance < act.Cents)
                    {
                        return Error(ErrBalance, "提现金额不足！");
                    }
                    dev.Balance -= act.Cents;
                    dev.Unsynced += act.Cents;
                    dev.Withdrawals.Add(new Withdrawal { Type = type, Amount = Str(req, "amount"), Time = now });
                    var res = Ok();
                    res["errmsg"] = "提现成功";
                    res["withdrawHistory"] = History(dev);
                    return res;
                }
                case "gameconfig":
                {
                    // Remaining withdraw chances of the device.
                    int left = 0;
                    foreach (var a in Activities)
                    {
                        left += IsComplete(dev, a, now) ? 0 : 1;
                    }
                    var res = Ok();
                    res["getNum"] = left;
                    res["sign"] = Md5(head + left + ResponseKey);
                    return res;
                }
                default:
                {
                    if (Str(req, "eventId").Length == 0)
                    {
                        return Error(ErrBadRequest, "事件为空");
                    }
                    dev.Events.Add((Str(req, "eventId"), Str(req, "eventValue")));
                    return Ok();
                }
            }
        }

        static bool IsComplete(Device dev, Activity a, DateTime now)
        {
            if (a.NewUserOnly && !dev.NewUser)
            {
                return true;
            }
            return dev.Withdrawals.Exists(w => w.Type == a.Type && (!a.Daily || w.Time.Date == now.Date));
        }

        // Newest first (the game shows entry 0 as the latest).
        static JsonArray History(Device dev)
        {
            var list = new JsonArray();
            for (int i = dev.Withdrawals.Count - 1; i >= 0; i--)
            {
                var w = dev.Withdrawals[i];
                list.Add(new JsonObject
                {
                    ["date"] = w.Time.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                    ["amount"] = w.Amount + "元",
                    ["desc"] = "微信提现成功",
                });
            }
            return list;
        }

        static JsonObject Ok() => new JsonObject { ["error"] = 0, ["errmsg"] = "", ["msg"] = "ok" };

        static JsonObject Error(int code, string text) => new JsonObject { ["error"] = code, ["errmsg"] = text, ["msg"] = text };

        static string Str(JsonElement e, string name)
        {
            if (!e.TryGetProperty(name, out var v))
            {
                return "";
            }
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText();
        }

        static int Int(JsonElement e, string name) =>
            e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : 0;

        static bool Bool(JsonElement e, string name) =>
            e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.True;

        static string Md5(string text)
        {
            var sb = new StringBuilder();
            foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(text)))
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
