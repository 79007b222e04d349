// Stand-in for the game's server: fast registration, the weekly sign-in and gift codes, on loopback.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

int port = args.Length > 0 && int.TryParse(args[0], out int p) ? p : 8090;
var codes = new Dictionary<string, int>();
foreach (string arg in args.Skip(args.Length > 0 && int.TryParse(args[0], out _) ? 1 : 0))
{
    string[] kv = arg.Split('=', 2);
    if (kv.Length != 2 || (kv[1] != "15" && kv[1] != "16"))
    {
        Console.Error.WriteLine("usage: GameServer [port] [CODE=15|CODE=16 ...]");
        return 1;
    }
    codes[kv[0]] = int.Parse(kv[1]);
}

// The week's gifts, day 1 to 7: type 1 equipment (a car), 2 gold, 3 diamonds.
var week = new (string name, int equipmentId, int gold, int masonry, string type)[]
{
    ("1000金币", 0, 1000, 0, "2"), ("10钻石", 0, 0, 10, "3"), ("2000金币", 0, 2000, 0, "2"),
    ("20钻石", 0, 0, 20, "3"), ("5000金币", 0, 5000, 0, "2"), ("50钻石", 0, 0, 50, "3"),
    ("混沌", 15, 0, 0, "1"),
};
var users = new Dictionary<string, string>();            // device -> user id
var claims = new Dictionary<string, List<DateTime>>();    // user id -> this week's claim dates
var used = new HashSet<(string, string)>();               // (user id, code) already exchanged
var json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

object Fail(string code, string message) => new { code, message };

// The user's claims this week; a full week is over once a new day comes.
List<DateTime> Week(string user)
{
    var list = claims[user];
    if (list.Count == week.Length && list[^1] < DateTime.Today)
    {
        list.Clear();
    }
    return list;
}

object Answer(string name, System.Collections.Specialized.NameValueCollection q)
{
    string user = q["userId"] ?? "";
    if (name == "fastRegister.do")
    {
        string mac = q["macAddress"];
        if (string.IsNullOrEmpty(mac))
        {
            return Fail("400", "缺少设备号！");
        }
        if (!users.TryGetValue(mac, out string id))
        {
            users[mac] = id = (users.Count + 1).ToString();
            claims[id] = new List<DateTime>();
        }
        return new { code = "200", message = "注册成功", type = "user", dataList = new[] { new { id } } };
    }
    if (!claims.ContainsKey(user))
    {
        return Fail("404", "用户不存在！");
    }
    if (name == "signInList.do")
    {
        var list = Week(user);
        bool today = list.Count > 0 && list[^1] == DateTime.Today;
        var dataList = week.Select((g, i) => new
        {
            id = i + 1,
            giftId = i + 1,
            signInDay = i + 1,
            createDate = i < list.Count ? list[i].ToString("yyyy-MM-dd") : "",
            status = i < list.Count ? "1" : "0",
            mark = "",
            gift = new { id = i + 1, g.name, g.equipmentId, num = 1, g.gold, g.masonry, g.type },
        });
        return new { code = "200", message = "", type = "user", pk_id = list.Count + "|" + (today ? "1" : "0"), dataList };
    }
    if (name == "signIn.do")
    {
        var list = Week(user);
        if (list.Count > 0 && list[^1] == DateTime.Today)
        {
            return Fail("201", "今天已经签到过了！");
        }
        list.Add(DateTime.Today);
        return new { code = "200", message = "签到成功", type = "user", pk_id = list.Count + "|1" };
    }
    // exchange.do: each code once per user.
    string code = q["exchangeCode"] ?? "";
    if (!codes.TryGetValue(code, out int equipmentId))
    {
        return Fail("202", "兑换码无效！");
    }
    if (!used.Add((user, code)))
    {
        return Fail("203", "该兑换码已经使用过了！");
    }
    return new { code = "200", message = "兑换成功", type = "coupon", dataList = new[] { new { exchangeCode = code, equipmentId } } };
}

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"Game server stand-in listening on http://127.0.0.1:{port}/ with {codes.Count} gift code(s)");
string[] paths = { "fastRegister.do", "signInList.do", "signIn.do", "exchange.do" };
while (true)
{
    var ctx = listener.GetContext();
    string name = ctx.Request.Url.AbsolutePath.Split('/').Last();
    string body = paths.Contains(name) ? JsonSerializer.Serialize(Answer(name, ctx.Request.QueryString), json) : null;
    ctx.Response.StatusCode = body == null ? 404 : 200;
    ctx.Response.ContentType = "application/json; charset=utf-8";
    byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
    ctx.Response.OutputStream.Write(bytes);
    ctx.Response.Close();
    Console.WriteLine($"{ctx.Request.HttpMethod} {ctx.Request.Url.PathAndQuery} -> {ctx.Response.StatusCode} {body}");
}
