// Stand-in for the game's rank server: answers the game's form POSTs (groupRank.htm, detailRank.htm,
// uploadScore.htm, planeUpgrade.htm) from a JSON players file, on HttpListener at 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

/// <summary>
/// One player as kept in the players file.
/// </summary>
public class GamePlayer
{
    public int id;
    public string name;
    public int score;
    public int planeId;
    public int groupId;
}

/// <summary>
/// Rank entry in the game's field names (TPRankInfo).
/// </summary>
public class GameRankEntry
{
    public int rank;
    public int groupId;
    public int planeId;
    public string name;
    public int score;
}

public class GameServer
{
    private static readonly JsonSerializerOptions s_json = new JsonSerializerOptions
    {
        IncludeFields = true,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };
    private static readonly JsonSerializerOptions s_fileJson = new JsonSerializerOptions(s_json)
    {
        WriteIndented = true,
    };

    private readonly object m_lock = new object();
    private readonly string m_playersFile;
    private List<GamePlayer> m_players = new List<GamePlayer>();
    private HttpListener m_listener;
    private Thread m_thread;

    public string BaseUrl { get; private set; }

    private GameServer(int port, string playersFile)
    {
        m_playersFile = Path.GetFullPath(playersFile);
        BaseUrl = "http://127.0.0.1:" + port + "/";
    }

    /// <summary>
    /// Loads the players file (missing = no players) and starts listening.
    /// </summary>
    public static GameServer Start(int port, string playersFile)
    {
        GameServer server = new GameServer(port, playersFile);
        server.Load();
        server.m_listener = new HttpListener();
        server.m_listener.Prefixes.Add(server.BaseUrl);
        server.m_listener.Start();
        server.m_thread = new Thread(server.Loop);
        server.m_thread.IsBackground = true;
        server.m_thread.Name = "GameServer";
        server.m_thread.Start();
        return server;
    }

    public void Stop()
    {
        if (m_listener == null)
        {
            return;
        }
        m_listener.Close();
        m_thread.Join(2000);
        m_listener = null;
    }

    public static int Main(string[] args)
    {
        int port;
        if (args.Length < 1 || !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine("usage: GameServer PORT [PLAYERS_FILE]");
            return 2;
        }
        string file = args.Length > 1 ? args[1] : "players.json";
        GameServer server = Start(port, file);
        Console.WriteLine("GameServer listening on " + server.BaseUrl + " (players file " + server.m_playersFile + ")");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    private void Loop()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = m_listener.GetContext();
            }
            catch (Exception)
            {
                // Listener closed by Stop.
                return;
            }
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e.Message);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }

    private void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath.TrimStart('/');
        bool known = path == "groupRank.htm" || path == "detailRank.htm"
            || path == "uploadScore.htm" || path == "planeUpgrade.htm";
        if (!known)
        {
            Reply(context, 404, "text/plain; charset=utf-8", "not found");
            return;
        }

        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        Dictionary<string, string> form = ParseForm(body);

        object answer;
        lock (m_lock)
        {
            switch (path)
            {
                case "groupRank.htm":
                    answer = GroupRank(ToInt(form, "groupId"));
                    break;
                case "detailRank.htm":
                    answer = DetailRank(Get(form, "name"));
                    break;
                case "uploadScore.htm":
                    answer = UploadScore(Get(form, "name"), ToInt(form, "score"), ToInt(form, "plane"));
                    break;
                default:
                    answer = PlaneUpgrade(ToInt(form, "userId"));
                    break;
            }
        }
        Console.WriteLine("GameServer " + path + " " + body);
        Reply(context, 200, "application/json; charset=utf-8", JsonSerializer.Serialize(answer, s_json));
    }

    private object GroupRank(int groupId)
    {
        List<GameRankEntry> ranks = new List<GameRankEntry>();
        List<GamePlayer> group = SortedGroup(groupId);
        for (int i = 0; i < group.Count; i++)
        {
            ranks.Add(Entry(group[i], i + 1));
        }
        return new Dictionary<string, object>
        {
            { "result", ranks.Count > 0 ? 1 : 0 },
            { "playerRanks", ranks },
        };
    }

    private object DetailRank(string name)
    {
        GamePlayer player = Find(name);
        if (player == null)
        {
            return new Dictionary<string, object> { { "result", 0 }, { "playerRank", null } };
        }
        int rank = SortedGroup(player.groupId).IndexOf(player) + 1;
        return new Dictionary<string, object> { { "result", 1 }, { "playerRank", Entry(player, rank) } };
    }

    private object UploadScore(string name, int score, int planeId)
    {
        GamePlayer player = Find(name);
        if (player == null)
        {
            // New players get the next id and start in group 1.
            int id = m_players.Count == 0 ? 1 : m_players.Max(p => p.id) + 1;
            player = new GamePlayer { id = id, name = name, score = score, groupId = 1 };
            m_players.Add(player);
        }
        player.score = Math.Max(player.score, score);
        player.planeId = planeId;
        Save();
        return DetailRank(name);
    }

    // Any known user id may upgrade; nothing is kept.
    private object PlaneUpgrade(int userId)
    {
        return new Dictionary<string, object> { { "result", m_players.Any(p => p.id == userId) ? 1 : 0 } };
    }

    private GamePlayer Find(string name)
    {
        return name == null ? null : m_players.FirstOrDefault(p => p.name == name);
    }

    // The group's players by score, best first (ties by id).
    private List<GamePlayer> SortedGroup(int groupId)
    {
        return m_players.Where(p => p.groupId == groupId)
            .OrderByDescending(p => p.score).ThenBy(p => p.id).ToList();
    }

    private static GameRankEntry Entry(GamePlayer player, int rank)
    {
        return new GameRankEntry
        {
            rank = rank,
            groupId = player.groupId,
            planeId = player.planeId,
            name = player.name,
            score = player.score,
        };
    }

    private void Load()
    {
        if (!File.Exists(m_playersFile))
        {
            return;
        }
        m_players = JsonSerializer.Deserialize<List<GamePlayer>>(File.ReadAllText(m_playersFile, Encoding.UTF8), s_json) ?? new List<GamePlayer>();
    }

    private void Save()
    {
        File.WriteAllText(m_playersFile, JsonSerializer.Serialize(m_players, s_fileJson), new UTF8Encoding(false));
    }

    // application/x-www-form-urlencoded, UTF-8.
    private static Dictionary<string, string> ParseForm(string body)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
            form[key] = value;
        }
        return form;
    }

    private static string Get(Dictionary<string, string> form, string key)
    {
        string value;
        return form.TryGetValue(key, out value) ? value : null;
    }

    private static int ToInt(Dictionary<string, string> form, string key)
    {
        int value;
        return int.TryParse(Get(form, key), out value) ? value : 0;
    }

    private static void Reply(HttpListenerContext context, int status, string contentType, string text)
    {
        byte[] bytes = new UTF8Encoding(false).GetBytes(text);
        context.Response.StatusCode = status;
        context.Response.ContentType = contentType;
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
