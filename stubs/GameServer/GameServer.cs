// Stand-in for the game's server: HTTP on 127.0.0.1, `POST|GET /<method>` with form or query
// parameters, `token` names the player. Players live in memory; every reply is JSON with errcode
// (0 = ok) and errmsg, computed from the player's state, the parameters and the settings
// (server.json). Coins (hongbao) are 10000 to one yuan; money (prices, balance) is in yuan.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

/// <summary>
/// Holds every player in memory and answers requests on thread-pool threads; Answer takes
/// lock(Players) around Reply, so player state, Players and nextId change one request at a time
/// (FindPlayer locks again, which a C# lock allows on the same thread). Settings are read once in
/// Start.
/// </summary>
public class GameServer
{
    /// <summary>
    /// One withdrawal choice, listed by cashlist and checked by docash, which compares price as a
    /// decimal with the request's money, so 0.3 and 0.30 both match.
    /// </summary>
    public class CashOption
    {
        public int id;
        public double price;    // yuan
        public int limit;       // withdrawals allowed per player, -1 = no limit
    }

    /// <summary>
    /// Copied field by field into getMissionList's reply, plus an icon URL built from id.
    /// </summary>
    public class Mission
    {
        public int id;
        public string name;
        public string desc;
        public string amount;
        public int type;
        public string link;
        public string channel_id;
        public string createtime;
    }

    /// <summary>
    /// Filled by LitJson from server.json; a field missing from the file keeps its default (0,
    /// empty list, or the initializer shown).
    /// </summary>
    public class ServerSettings
    {
        public int port;                        // 0 = any free port
        public string latestVersion = "";       // "" = no update package for the channel
        public long startCoins;
        public int startStamina;
        public double startBalance;             // trial balance, yuan
        public int accountStatus = 1;           // a new player's account status: 2 = banned
        public long redPacketCoins;
        public long lowRedPacketCoins;          // a red packet of a video whose ecpm is below lowEcpm
        public double lowEcpm;
        public long popWithdrawalCoins;         // pop_withdrawal is true the first time coins reach this
        /// <summary>
        /// checkVideoCount fails once today's count reaches this, so with 0 every check fails.
        /// </summary>
        public int dailyVideoLimit;
        public int showQq;
        public int popQq;
        public string qqGroup = "";
        public int videoInsertRate;
        public double videoInsertTime;
        public int excuseVideoTixianNum;
        public List<CashOption> cashOptions = new List<CashOption>();
        public string missionMsg = "";
        public List<Mission> missions = new List<Mission>();
    }

    /// <summary>
    /// docash always writes status 0 and Reply never changes it.
    /// </summary>
    public class CashLog
    {
        public decimal money;
        public DateTime time;
        public int status;      // 0 in review, 1 paid, 2 failed
    }

    /// <summary>
    /// code links a WeChat login code to the player, so a repeated wxLogin with the same code
    /// returns the same player and token.
    /// </summary>
    public class Player
    {
        public int id;
        public string code;
        public string token;
        public string nickname;
        public long hongbao;
        public decimal balance;
        public int shandian;
        public int accountstatus;               // 2 = banned
        public string key;                      // the last video key given by getValue
        public Dictionary<int, long> redPackets = new Dictionary<int, long>();   // unused: id -> coins
        public bool popWithdrawalShown;
        /// <summary>
        /// videoDay and videosToday are reset lazily by VideosToday when the date changes; only
        /// insertGuangGaoEcpm adds to the count.
        /// </summary>
        public DateTime videoDay;
        public int videosToday;
        /// <summary>
        /// Dates taken from DateTime.Today, so each holds midnight and one day counts once.
        /// </summary>
        public HashSet<DateTime> signDays = new HashSet<DateTime>();
        /// <summary>
        /// Option id to the number of successful docash calls for it; a missing id means none.
        /// </summary>
        public Dictionary<int, int> cashOptionUses = new Dictionary<int, int>();
        public List<CashLog> cashLogs = new List<CashLog>();
        public List<string> logs = new List<string>();                           // uploadLog texts
    }

    /// <summary>
    /// Stamina added by each videoshan call.
    /// </summary>
    const int StaminaPerVideo = 5;
    /// <summary>
    /// The body sent for any request path ending in .png (avatar, mission icons), whatever the
    /// name.
    /// </summary>
    static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    public ServerSettings Settings;
    public string Url;
    public Dictionary<string, Player> Players = new Dictionary<string, Player>();   // by token
    HttpListener listener;
    /// <summary>
    /// One counter shared by player ids, red packet ids and addPreEcpm ids; it is pre-incremented,
    /// so the first id handed out is 100001.
    /// </summary>
    int nextId = 100000;

    /// <summary>
    /// Returns once HttpListener is listening, so Url is usable at once; without a path it reads
    /// GameServer/server.json beside the running program.
    /// </summary>
    public static GameServer Start(string settingsPath = null)
    {
        settingsPath = settingsPath ?? Path.Combine(AppContext.BaseDirectory, "GameServer", "server.json");
        var server = new GameServer { Settings = JsonMapper.ToObject<ServerSettings>(File.ReadAllText(settingsPath)) };
        int port = server.Settings.port;
        // Port 0: a TcpListener on port 0 lets the system pick a free port, whose number is read
        // and the socket released before HttpListener binds that number.
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        // HttpListener prefixes must end with a slash; Url is also the base of the avatar, icon
        // and download links in replies.
        server.Url = "http://127.0.0.1:" + port + "/";
        server.listener = new HttpListener();
        server.listener.Prefixes.Add(server.Url);
        server.listener.Start();
        // A background thread, so the accept loop does not keep the process alive.
        new Thread(server.Listen) { IsBackground = true }.Start();
        return server;
    }

    /// <summary>
    /// Closing the listener makes GetContext throw, which ends Listen's loop.
    /// </summary>
    public void Stop()
    {
        listener.Close();
    }

    /// <summary>
    /// A null token is looked up as "", because Dictionary rejects null keys; an unknown token
    /// gives null.
    /// </summary>
    public Player FindPlayer(string token)
    {
        lock (Players)
        {
            Player p;
            Players.TryGetValue(token ?? "", out p);
            return p;
        }
    }

    /// <summary>
    /// Blocks on GetContext and hands each request to the thread pool, so several requests can be
    /// in Answer at once.
    /// </summary>
    void Listen()
    {
        try
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }
        catch (Exception)
        {
            // the listener was stopped
        }
    }

    /// <summary>
    /// Every request gets a body and a closed response: JSON from Reply, the Png bytes for .png
    /// paths, or status 500 with the exception text.
    /// </summary>
    void Answer(HttpListenerContext context)
    {
        // The method name is the path without leading slashes, e.g. /getValue gives getValue; the
        // query string is not part of AbsolutePath.
        string path = context.Request.Url.AbsolutePath.TrimStart('/');
        byte[] body;
        context.Response.ContentType = "application/json; charset=utf-8";
        try
        {
            if (path.EndsWith(".png"))
            {
                body = Png;
                context.Response.ContentType = "image/png";
            }
            else
            {
                Dictionary<string, string> args = ReadArgs(context.Request);
                // The lock also covers the JSON conversion, so no other request changes a player
                // while the reply is written out.
                lock (Players)
                    body = Encoding.UTF8.GetBytes(JsonMapper.ToJson(Reply(path, args)));
            }
        }
        catch (Exception e)
        {
            context.Response.StatusCode = 500;
            body = Encoding.UTF8.GetBytes(e.ToString());
        }
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    // Query string and form body, both UTF-8 (percent-encoded or not).
    static Dictionary<string, string> ReadArgs(HttpListenerRequest request)
    {
        string raw = request.RawUrl;
        string text = raw.Contains('?') ? raw.Substring(raw.IndexOf('?') + 1) : "";
        // The body is joined after an '&'; an empty query or body leaves empty pieces, which the
        // eq > 0 test drops.
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            text += "&" + reader.ReadToEnd();
        var args = new Dictionary<string, string>();
        foreach (string pair in text.Split('&'))
        {
            int eq = pair.IndexOf('=');
            // UrlDecode also turns '+' into a space. For a name given twice the later pair wins,
            // so a body value replaces a query value of the same name.
            if (eq > 0)
                args[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return args;
    }

    /// <summary>
    /// wxLogin and getUpdataBaoDownAddress need no token; any other method with a missing or
    /// unknown token gets errcode 60001.
    /// </summary>
    Dictionary<string, object> Reply(string method, Dictionary<string, string> args)
    {
        if (method == "wxLogin")
            return WxLogin(Arg(args, "code"));
        // With latestVersion "1.2" the address is Url + "download/game_1.2.apk".
        if (method == "getUpdataBaoDownAddress")
            return Ok("value", Settings.latestVersion == "" ? "" : Url + "download/game_" + Settings.latestVersion + ".apk");
        Player p = FindPlayer(Arg(args, "token"));
        if (p == null)
            return D("errcode", 60001, "errmsg", "登录已失效");
        long coins;
        CashOption option;
        switch (method)
        {
            case "uploadLog":
                p.logs.Add(Arg(args, "log"));
                return Ok();
            case "makeUserStatistic":
            case "setTudiLookVideo":
            case "sendTime":
                return Ok();
            case "getValue":
                p.key = Guid.NewGuid().ToString("N");
                return Ok("key", p.key);
            case "checkVideoCount":
                // Only checks; nothing is counted here. time is the seconds left until midnight,
                // e.g. 3600 at 23:00.
                if (VideosToday(p) >= Settings.dailyVideoLimit)
                    return Fail("今日观看视频次数已达上限，请明天再来",
                        "time", (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds, "popup", "ban_video");
                return Ok("show_qq", Settings.showQq, "qq_group", Settings.qqGroup);
            case "addPreEcpm":
                // A fresh id from the shared counter; no player state changes.
                return Ok("id", ++nextId);
            case "insertGuangGaoEcpm":
                // The key must be the one the last getValue gave this player.
                if (string.IsNullOrEmpty(p.key) || Arg(args, "key") != p.key)
                    return Fail("视频校验失败，请重新观看");
                // Rolls the count over to today before adding, so the video counts whether or not
                // a reward follows.
                VideosToday(p);
                p.videosToday++;
                int rewardStatus = Int(args, "reward_status");
                if (rewardStatus != 1)
                    return Ok("reward_status", rewardStatus);
                // A missing or unparsable ecpm reads as 0. With lowEcpm 50 and ecpm "30.5" the
                // packet gets lowRedPacketCoins and is_low 1.
                bool low = Money(args, "ecpm") < (decimal)Settings.lowEcpm;
                int packet = ++nextId;
                p.redPackets[packet] = low ? Settings.lowRedPacketCoins : Settings.redPacketCoins;
                return Ok("reward_status", rewardStatus, "id", packet, "is_low", low ? 1 : 0);
            case "giveWeathRedPacket":
                if (!p.redPackets.TryGetValue(Int(args, "id"), out coins))
                    return Fail("红包不存在或已领取");
                // Removing the id means a second claim of the same packet fails.
                p.redPackets.Remove(Int(args, "id"));
                return GiveCoins(p, coins);
            case "videoshan":
                p.shandian += StaminaPerVideo;
                return Ok("user", User(p));
            case "clearance":
                // An unparsable rem reads as 0; stamina never goes below 0.
                p.shandian = Math.Max(0, p.shandian - Int(args, "rem"));
                return Ok("user", User(p));
            case "getSignList":
                return SignList(p);
            case "postSign":
                // One sign per calendar day; the day is recorded only after the red packet named
                // by eid is found and removed.
                if (p.signDays.Contains(DateTime.Today))
                    return Fail("今天已经签到过了");
                if (!p.redPackets.TryGetValue(Int(args, "eid"), out coins))
                    return Fail("红包不存在或已领取");
                p.redPackets.Remove(Int(args, "eid"));
                p.signDays.Add(DateTime.Today);
                return GiveCoins(p, coins);
            case "sendUserOff":
                // The token stops working; a later wxLogin with the same code creates a new player
                // with fresh starting values and a new id.
                Players.Remove(p.token);
                return Ok();
            case "cashlist":
                // limit is Left's value: -1 for no limit, else the withdrawals still allowed.
                return Ok("tixian_num", p.cashLogs.Count,
                    "data", Settings.cashOptions.Select(o => D("id", o.id, "price", Text((decimal)o.price), "limit", Left(p, o))).ToList(),
                    "tx_type", new[] { D("id", 1) });
            case "isDoCash":
                // Only checks; nothing changes. Coins converts yuan, e.g. money 0.3 needs 3000
                // coins.
                if (p.hongbao < Coins(Money(args, "money")))
                    return Fail("红包余额不足", "user", User(p));
                return Ok("data", D("pop_qq", Settings.popQq, "qq_group", Settings.qqGroup));
            case "docash":
                // Checks run in order: option and amount, uses left, coins. With price 0.3, limit
                // 1 and 5000 coins, hongbao becomes 2000 and the next docash for that option fails
                // as used up.
                option = Settings.cashOptions.Find(o => o.id == Int(args, "tx_id"));
                if (option == null || (decimal)option.price != Money(args, "money"))
                    return Fail("提现金额错误", "user", User(p));
                if (Left(p, option) == 0)
                    return Fail("该金额的提现次数已用完", "user", User(p));
                if (p.hongbao < Coins((decimal)option.price))
                    return Fail("红包余额不足", "user", User(p));
                p.hongbao -= Coins((decimal)option.price);
                p.cashOptionUses[option.id] = Uses(p, option) + 1;
                p.cashLogs.Add(new CashLog { money = (decimal)option.price, time = DateTime.Now, status = 0 });
                return Ok("tixian_num", Text((decimal)option.price), "user", User(p));
            case "missionCash":
                // The trial balance is in yuan and separate from hongbao coins; zero or negative
                // amounts are refused.
                decimal money = Money(args, "money");
                if (money <= 0 || p.balance < money)
                    return Fail("试玩余额不足");
                p.balance -= money;
                return Ok("balance", Text(p.balance));
            case "cashlog":
                // Entries come in the order docash added them, oldest first.
                return Ok("data", p.cashLogs.Select(c => D("types", "wx", "uid", p.id, "money", Text(c.money),
                    "time", c.time.ToString("yyyy-MM-dd HH:mm:ss"), "status", c.status)).ToList());
            case "getMissionList":
                return Ok("balance", Text(p.balance), "msg", Settings.missionMsg,
                    "mission", Settings.missions.Select(m => D("id", m.id, "icon", Url + "icon/" + m.id + ".png",
                        "name", m.name, "desc", m.desc, "amount", m.amount, "type", m.type, "link", m.link,
                        "channel_id", m.channel_id, "createtime", m.createtime)).ToList());
            default:
                return Fail("未知接口：" + method);
        }
    }

    /// <summary>
    /// An empty code fails; otherwise the player with that code is returned, or a new one is made
    /// from the start values in Settings.
    /// </summary>
    Dictionary<string, object> WxLogin(string code)
    {
        if (string.IsNullOrEmpty(code))
            return Fail("微信登录失败");
        Player p = Players.Values.FirstOrDefault(x => x.code == code);
        if (p == null)
        {
            int id = ++nextId;
            p = new Player
            {
                id = id, code = code, token = Guid.NewGuid().ToString("N"), nickname = "玩家" + id,
                hongbao = Settings.startCoins, balance = (decimal)Settings.startBalance, shandian = Settings.startStamina,
                accountstatus = Settings.accountStatus
            };
            Players[p.token] = p;
        }
        return Ok("user", User(p));
    }

    Dictionary<string, object> GiveCoins(Player p, long coins)
    {
        p.hongbao += coins;
        // pop_withdrawal is true only on the first award that leaves hongbao at or above
        // popWithdrawalCoins: threshold 3000, 2500 plus 1000 gives true, and every later award
        // gives false.
        bool pop = !p.popWithdrawalShown && p.hongbao >= Settings.popWithdrawalCoins;
        p.popWithdrawalShown |= pop;
        return Ok("hongbao", coins, "pop_withdrawal", pop, "user", User(p));
    }

    // sign_status 1 = can sign today, 0 = signed today; data: the 7 days of the current round.
    Dictionary<string, object> SignList(Player p)
    {
        // The streak counts back from today if signed, else from yesterday. Signed yesterday and
        // the day before but not today: streak 2, done 2, sign_id 3, and days 1 and 2 carry those
        // dates.
        bool signedToday = p.signDays.Contains(DateTime.Today);
        DateTime last = signedToday ? DateTime.Today : DateTime.Today.AddDays(-1);
        int streak = 0;
        while (p.signDays.Contains(last.AddDays(-streak)))
            streak++;
        // Signed today with a streak of 8 gives done (8-1)%7+1 = 1, a new round; unsigned after a
        // streak of 7 gives done 0 and sign_id 1.
        int done = signedToday ? (streak - 1) % 7 + 1 : streak % 7;
        var days = new List<object>();
        for (int i = 1; i <= 7; i++)
            days.Add(D("id", i, "status", i <= done ? 1 : 0, "time", i <= done ? last.AddDays(i - done).ToString("yyyy-MM-dd") : ""));
        return Ok("sign", D("sign_status", signedToday ? 0 : 1, "sign_id", signedToday ? done : done + 1), "data", days);
    }

    /// <summary>
    /// The player object most replies embed; cashfirst becomes 1 after any withdrawal, and the
    /// settings values are sent with it.
    /// </summary>
    Dictionary<string, object> User(Player p)
    {
        return D("id", p.id, "nickname", p.nickname, "avatar", Url + "avatar.png", "token", p.token,
            "hongbao", p.hongbao, "balance", Text(p.balance), "shandian", p.shandian, "accountstatus", p.accountstatus,
            "cashfirst", p.cashLogs.Count > 0 ? 1 : 0, "excuse_video_tixian_num", Settings.excuseVideoTixianNum,
            "videoInsertRate", Settings.videoInsertRate, "videoInsertTime", Settings.videoInsertTime,
            "show_qq", Settings.showQq, "qq_group", Settings.qqGroup);
    }

    /// <summary>
    /// Besides returning the count, it resets videosToday to 0 when the stored day is not today.
    /// </summary>
    static int VideosToday(Player p)
    {
        if (p.videoDay != DateTime.Today)
        {
            p.videoDay = DateTime.Today;
            p.videosToday = 0;
        }
        return p.videosToday;
    }

    static int Uses(Player p, CashOption o)
    {
        int n;
        p.cashOptionUses.TryGetValue(o.id, out n);
        return n;
    }

    /// <summary>
    /// -1 means no limit; limit 3 with 1 use gives 2, and the result never drops below 0.
    /// </summary>
    static int Left(Player p, CashOption o)
    {
        return o.limit < 0 ? -1 : Math.Max(0, o.limit - Uses(p, o));
    }

    /// <summary>
    /// Truncates toward zero: 1.23456 yuan gives 12345 coins.
    /// </summary>
    static long Coins(decimal yuan) { return (long)(yuan * 10000); }

    /// <summary>
    /// Always two decimals with a dot, e.g. 1.5 gives "1.50".
    /// </summary>
    static string Text(decimal yuan) { return yuan.ToString("0.00", CultureInfo.InvariantCulture); }

    static string Arg(Dictionary<string, string> args, string name)
    {
        string v;
        return args.TryGetValue(name, out v) ? v : "";
    }

    /// <summary>
    /// TryParse leaves 0 on failure, so a missing or bad value reads as 0.
    /// </summary>
    static int Int(Dictionary<string, string> args, string name)
    {
        int v;
        int.TryParse(Arg(args, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
        return v;
    }

    /// <summary>
    /// Same as Int: a missing or unparsable value reads as 0.
    /// </summary>
    static decimal Money(Dictionary<string, string> args, string name)
    {
        decimal v;
        decimal.TryParse(Arg(args, name), NumberStyles.Number, CultureInfo.InvariantCulture, out v);
        return v;
    }

    /// <summary>
    /// Takes alternating string keys and values and needs an even count; a repeated key keeps its
    /// last value.
    /// </summary>
    static Dictionary<string, object> D(params object[] keysAndValues)
    {
        var d = new Dictionary<string, object>();
        for (int i = 0; i < keysAndValues.Length; i += 2)
            d[(string)keysAndValues[i]] = keysAndValues[i + 1];
        return d;
    }

    static Dictionary<string, object> Ok(params object[] keysAndValues)
    {
        // errcode 0 and an empty errmsg come first, then the caller's pairs.
        return D(new object[] { "errcode", 0, "errmsg", "" }.Concat(keysAndValues).ToArray());
    }

    static Dictionary<string, object> Fail(string errmsg, params object[] keysAndValues)
    {
        // errcode 1 with the given message, then the caller's pairs.
        return D(new object[] { "errcode", 1, "errmsg", errmsg }.Concat(keysAndValues).ToArray());
    }
}
