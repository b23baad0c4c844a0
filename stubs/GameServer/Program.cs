// Stand-in for the game's servers: account, mail, wheel (pk), rank (endless), activity center,
// control switches (control.php, custom_control_ios.php), redeem codes and server time.
// One HttpListener on 127.0.0.1:<port> (first argument, default 8900). Requests are routed on the
// file name of the path and on the query's opc; state lives in memory, content comes from
// content.json. Success replies start "Info|", refusals "Error|{"errcode":N}". The hash
// parameter is not checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class Program
{
    private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

    private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    private static readonly Random m_Random = new Random();

    private static JsonNode m_Content;

    private static string m_FilesDir;

    // u_id -> user
    private static readonly Dictionary<string, User> m_Users = new Dictionary<string, User>();

    // u_id -> mails
    private static readonly Dictionary<string, List<Mail>> m_Mails = new Dictionary<string, List<Mail>>();

    // "u_id|yyyy-MM-dd" -> draws that day
    private static readonly Dictionary<string, int> m_Draws = new Dictionary<string, int>();

    // wheel prize index -> left count (num)
    private static readonly Dictionary<int, int> m_PrizeLeft = new Dictionary<int, int>();

    // season id -> (u_id -> best score)
    private static readonly Dictionary<int, Dictionary<string, int>> m_Scores = new Dictionary<int, Dictionary<string, int>>();

    // "idp|cdkey" already redeemed
    private static readonly HashSet<string> m_UsedCodes = new HashSet<string>();

    private static int m_NextUid = 10001;

    private static int m_NextMailId = 1;

    private class User
    {
        public string Id;
        public string Name;
        public string Icon;
        public string Key;
    }

    private class Mail
    {
        public int Id;
        public string SendId;
        public string ReceiveId;
        public string Title;
        public string Content;
        public DateTime SendTime;
        public string Attachment;
    }

    private class Reply
    {
        public byte[] Body;
        public string ContentType = "text/plain; charset=utf-8";
        public int Status = 200;

        public static implicit operator Reply(string _text)
        {
            return new Reply { Body = Encoding.UTF8.GetBytes(_text) };
        }
    }

    public static void Main(string[] _args)
    {
        int port = _args.Length > 0 ? int.Parse(_args[0]) : 8900;
        string baseDir = AppContext.BaseDirectory;
        m_Content = JsonNode.Parse(File.ReadAllText(Path.Combine(baseDir, "content.json")));
        m_FilesDir = Path.Combine(baseDir, "files");
        JsonArray prizes = m_Content["wheel"]["prizes"].AsArray();
        for (int i = 0; i < prizes.Count; i++)
        {
            m_PrizeLeft[i] = (int)prizes[i]["num"];
        }

        string prefix = "http://127.0.0.1:" + port + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("GameServer listening on " + prefix);

        // One request at a time, so the state needs no locks.
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            Reply reply;
            try
            {
                reply = Handle(context.Request.Url);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                reply = "Error|{\"errcode\":-500}";
                reply.Status = 500;
            }
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = reply.ContentType;
            context.Response.ContentLength64 = reply.Body.Length;
            context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            context.Response.Close();
        }
    }

    private static Reply Handle(Uri _url)
    {
        string file = _url.AbsolutePath.Substring(_url.AbsolutePath.LastIndexOf('/') + 1);
        Dictionary<string, string> query = ParseQuery(_url.Query);
        string opc = Get(query, "opc");
        Console.WriteLine(file + (opc.Length > 0 ? " opc=" + opc : string.Empty));
        switch (file)
        {
            case "servertime.php":
                return "DATE:" + DateTime.Now.ToString(TimeFormat);
            case "control.php":
                return "Info|" + m_Content["control_flags"].ToJsonString();
            case "custom_control_ios.php":
                return "Info|ok|" + m_Content["ios_segments"].ToJsonString(JsonOptions);
            case "account_system.php":
                return Account(opc, query);
            case "mail_system.php":
                return MailSystem(opc, query);
            case "pk_system.php":
                return PK(opc, query);
            case "unlimited_model.php":
                return RankSystem(opc, query);
            case "activity_center.php":
                if (opc == "500")
                {
                    return Info(new JsonObject { ["activity_list"] = m_Content["activities"].DeepClone() });
                }
                return Error(-1);
            case "receive_gift_v2.php":
                return Redeem(query);
            default:
                return StaticFile(file);
        }
    }

    #region account 100 / 101
    private static Reply Account(string _opc, Dictionary<string, string> _query)
    {
        if (_opc == "100")
        {
            // a name no registered user has
            List<string> free = m_Content["random_names"].AsArray().Select(n => (string)n)
                .Where(n => !m_Users.Values.Any(u => u.Name == n)).ToList();
            string name = free.Count > 0
                ? free[m_Random.Next(free.Count)]
                : (string)m_Content["random_names"][0] + m_Random.Next(1000, 10000);
            return Info(new JsonObject { ["u_name"] = name });
        }
        if (_opc == "101")
        {
            User user = new User
            {
                Id = (m_NextUid++).ToString(),
                Name = Get(_query, "u_name"),
                Icon = Get(_query, "u_icon"),
                Key = Guid.NewGuid().ToString("N")
            };
            m_Users[user.Id] = user;
            // each new user gets the mails from content
            foreach (JsonNode mail in m_Content["new_user_mails"].AsArray())
            {
                SendMail(user.Id, mail, (string)mail["attachment"] ?? string.Empty);
            }
            return Info(new JsonObject
            {
                ["u_id"] = user.Id,
                ["u_name"] = user.Name,
                ["u_icon"] = user.Icon,
                ["key"] = user.Key
            });
        }
        return Error(-1);
    }
    #endregion

    #region mail 200 / 201 / 202
    private static void SendMail(string _uid, JsonNode _mail, string _attachment)
    {
        Mails(_uid).Add(new Mail
        {
            Id = m_NextMailId++,
            SendId = (string)_mail["send_id"],
            ReceiveId = _uid,
            Title = (string)_mail["title"],
            Content = (string)_mail["content"],
            SendTime = DateTime.Now,
            Attachment = _attachment
        });
    }

    private static List<Mail> Mails(string _uid)
    {
        List<Mail> mails;
        if (!m_Mails.TryGetValue(_uid, out mails))
        {
            mails = new List<Mail>();
            m_Mails[_uid] = mails;
        }
        return mails;
    }

    private static Reply MailSystem(string _opc, Dictionary<string, string> _query)
    {
        List<Mail> mails = Mails(Get(_query, "u_id"));
        if (_opc == "200")
        {
            JsonArray list = new JsonArray();
            foreach (Mail mail in mails)
            {
                list.Add(new JsonObject
                {
                    ["ID"] = mail.Id,
                    ["SEND_ID"] = mail.SendId,
                    ["RECEIVE_ID"] = mail.ReceiveId,
                    ["TITLE"] = mail.Title,
                    ["CONTENT"] = mail.Content,
                    ["SEND_TIME"] = mail.SendTime.ToString(TimeFormat),
                    ["ATTACHMENT"] = mail.Attachment
                });
            }
            return Info(new JsonObject { ["mail"] = list });
        }
        if (_opc == "201" || _opc == "202")
        {
            // accepting and deleting both take the mail away
            int removed = mails.RemoveAll(m => m.Id.ToString() == Get(_query, "mail_id"));
            return removed > 0 ? Info(new JsonObject { ["mail_id"] = int.Parse(Get(_query, "mail_id")) }) : Error(-1);
        }
        return Error(-1);
    }
    #endregion

    #region wheel 300 / 301
    private static Reply PK(string _opc, Dictionary<string, string> _query)
    {
        JsonArray prizes = m_Content["wheel"]["prizes"].AsArray();
        if (_opc == "301")
        {
            JsonArray awards = new JsonArray();
            for (int i = 0; i < prizes.Count; i++)
            {
                awards.Add(new JsonObject
                {
                    ["id"] = prizes[i]["id"].DeepClone(),
                    ["content"] = prizes[i]["content"].DeepClone(),
                    ["name"] = prizes[i]["name"].DeepClone(),
                    ["num"] = m_PrizeLeft[i]
                });
            }
            return Info(new JsonObject
            {
                ["pk_award"] = new JsonArray { new JsonObject { ["tt"] = "Cu", ["as"] = awards } }
            });
        }
        if (_opc == "300")
        {
            string uid = Get(_query, "u_id");
            string drawKey = uid + "|" + DateTime.Now.ToString("yyyy-MM-dd");
            int draws;
            m_Draws.TryGetValue(drawKey, out draws);
            if (draws >= (int)m_Content["wheel"]["daily_limit"])
            {
                return Error(-100);
            }

            // weighted pick; a prize with nothing left cannot be drawn
            int[] weights = new int[prizes.Count];
            for (int i = 0; i < prizes.Count; i++)
            {
                weights[i] = m_PrizeLeft[i] > 0 ? (int)prizes[i]["weight"] : 0;
            }
            int roll = m_Random.Next(weights.Sum());
            int result = 0;
            while (roll >= weights[result])
            {
                roll -= weights[result];
                result++;
            }
            m_Draws[drawKey] = draws + 1;

            string content = (string)prizes[result]["content"];
            if (int.Parse(content.Split(':')[0]) == (int)m_Content["entity_type"])
            {
                // a real-world prize: counted down and sent to the player as a mail
                m_PrizeLeft[result]--;
                SendMail(uid, m_Content["wheel"]["entity_mail"], content);
            }
            return Info(new JsonObject { ["result"] = result });
        }
        return Error(-1);
    }
    #endregion

    #region rank 450 - 454
    private static int CurrentSeason()
    {
        JsonNode rank = m_Content["rank"];
        DateTime start = DateTime.Parse((string)rank["season_start"]);
        int season = (int)Math.Floor((DateTime.Now - start).TotalDays / (int)rank["season_days"]) + 1;
        return Math.Max(season, 1);
    }

    private static Dictionary<string, int> Scores(int _season)
    {
        Dictionary<string, int> scores;
        if (!m_Scores.TryGetValue(_season, out scores))
        {
            scores = new Dictionary<string, int>();
            m_Scores[_season] = scores;
        }
        return scores;
    }

    private static string NameOf(string _uid)
    {
        User user;
        return m_Users.TryGetValue(_uid, out user) ? user.Name : _uid;
    }

    private static JsonObject RankEntry(int _rank, string _uid, string _name, int _score)
    {
        return new JsonObject { ["rank"] = _rank, ["u_id"] = _uid, ["name"] = _name, ["score"] = _score };
    }

    // rank_list and u_rank of a season: the content's players plus every stored score, best first
    private static JsonObject RankList(int _season, string _uid)
    {
        List<Tuple<string, string, int>> entries = new List<Tuple<string, string, int>>();
        foreach (JsonNode player in m_Content["rank"]["players"].AsArray())
        {
            entries.Add(Tuple.Create((string)player["u_id"], (string)player["name"], (int)player["score"]));
        }
        foreach (KeyValuePair<string, int> score in Scores(_season))
        {
            entries.Add(Tuple.Create(score.Key, NameOf(score.Key), score.Value));
        }
        entries = entries.OrderByDescending(e => e.Item3).ToList();

        JsonArray list = new JsonArray();
        JsonObject mine = RankEntry(0, _uid, NameOf(_uid), 0);
        for (int i = 0; i < entries.Count; i++)
        {
            if (i < (int)m_Content["rank"]["list_size"])
            {
                list.Add(RankEntry(i + 1, entries[i].Item1, entries[i].Item2, entries[i].Item3));
            }
            if (entries[i].Item1 == _uid)
            {
                mine = RankEntry(i + 1, entries[i].Item1, entries[i].Item2, entries[i].Item3);
            }
        }
        return new JsonObject { ["rank_list"] = list, ["u_rank"] = mine };
    }

    // one season as JsonUtil.getSeasonInfo reads it
    private static JsonObject Season(int _season, string _uid)
    {
        JsonNode rank = m_Content["rank"];
        DateTime start = DateTime.Parse((string)rank["season_start"]).AddDays((_season - 1) * (int)rank["season_days"]);
        JsonObject season = RankList(_season, _uid);
        season["rank_info"] = new JsonObject
        {
            ["season_id"] = _season,
            ["start_time"] = start.ToString(TimeFormat),
            ["end_time"] = start.AddDays((int)rank["season_days"]).AddSeconds(-1).ToString(TimeFormat)
        };
        season["award_info"] = rank["awards"].DeepClone();
        return season;
    }

    private static Reply RankSystem(string _opc, Dictionary<string, string> _query)
    {
        string uid = Get(_query, "u_id");
        int current = CurrentSeason();
        switch (_opc)
        {
            case "450":
                return Info(RankList(current, uid));
            case "451":
                {
                    // keeps the player's best score of the current season
                    Dictionary<string, int> scores = Scores(current);
                    int score = int.Parse(Get(_query, "score"));
                    int old;
                    if (!scores.TryGetValue(uid, out old) || score > old)
                    {
                        scores[uid] = score;
                    }
                    return Info(RankList(current, uid));
                }
            case "452":
                return Info(new JsonObject { ["cur_rank"] = Season(current, uid), ["pre_rank"] = Season(current - 1, uid) });
            case "453":
                // the season the player last saw becomes pre_rank
                return Info(new JsonObject
                {
                    ["cur_rank"] = Season(current, uid),
                    ["pre_rank"] = Season(int.Parse(Get(_query, "season_id")), uid)
                });
            case "454":
                return Info(Season(int.Parse(Get(_query, "season_id")), uid));
        }
        return Error(-1);
    }
    #endregion

    #region redeem
    private static Reply Redeem(Dictionary<string, string> _query)
    {
        string code = Get(_query, "cdkey");
        JsonNode award = m_Content["gift_codes"][code];
        if (award == null)
        {
            return Error(-1);
        }
        // once per code per device
        if (!m_UsedCodes.Add(Get(_query, "idp") + "|" + code))
        {
            return Error(-2);
        }
        return "Info|" + (string)award;
    }
    #endregion

    private static Reply StaticFile(string _file)
    {
        string path = Path.Combine(m_FilesDir, _file);
        if (_file.Length > 0 && File.Exists(path))
        {
            return new Reply { Body = File.ReadAllBytes(path), ContentType = "application/octet-stream" };
        }
        Reply notFound = Error(-404);
        notFound.Status = 404;
        return notFound;
    }

    private static Reply Info(JsonNode _body)
    {
        return "Info|" + _body.ToJsonString(JsonOptions);
    }

    private static Reply Error(int _code)
    {
        return "Error|{\"errcode\":" + _code + "}";
    }

    private static string Get(Dictionary<string, string> _query, string _key)
    {
        string value;
        return _query.TryGetValue(_key, out value) ? value : string.Empty;
    }

    private static Dictionary<string, string> ParseQuery(string _query)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        foreach (string pair in _query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            result[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value.Replace('+', ' '));
        }
        return result;
    }
}
