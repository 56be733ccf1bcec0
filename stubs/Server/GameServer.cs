// Stand-in for the game's web server (PvPBattle.php, ES2_Fix.php, ES2PVP.php, the country look-up): an HttpListener on 127.0.0.1 keeping its data as JSON files in a folder;
// beside it, an HTTP proxy on 127.0.0.1 that answers the connection check's page (http://google.com/) with a page of its own and refuses every other request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Server
{
    /// <summary>
    /// The game's web server, run in-process. Every request is answered on one background loop,
    /// one at a time; the data files are read and written on each request, so a test may edit
    /// them between requests.
    /// Data folder: pvp/users.json (the ladder), pvp/history.json, country.json, and one folder
    /// per save script (ES2_Fix/, ES2PVP/) holding a JSON object of tags per save file.
    /// </summary>
    public class GameServer : IDisposable
    {
        HttpListener listener;
        Task loop;
        TcpListener proxy;
        Task proxyLoop;
        readonly object gate = new object();

        /// <summary>The folder that holds the server's data files.</summary>
        public string DataFolder { get; }
        /// <summary>The newest version of the game; getVersionCodeAndroid answers 1 for it and newer.</summary>
        public string Version { get; set; }
        /// <summary>The port listened on, once started.</summary>
        public int Port { get; private set; }
        /// <summary>The base address, e.g. http://127.0.0.1:5080 (what GAME_SERVER is set to).</summary>
        public string Url { get { return "http://127.0.0.1:" + Port; } }
        /// <summary>The proxy's address (what the host sets as WebRequest's proxy), once started.</summary>
        public string ProxyUrl { get; private set; }
        /// <summary>The server's clock (local time); the server day, daily turns and the rank reward follow it.</summary>
        public Func<DateTime> Clock { get; set; } = () => DateTime.Now;
        /// <summary>The hour of the server day from which the daily rank reward can be claimed ("after 21:00").</summary>
        public int RewardHour { get; set; } = 21;
        /// <summary>How many players the top list holds.</summary>
        public int TopCount { get; set; } = 10;
        /// <summary>How many opponents the ladder offers.</summary>
        public int CompetitorCount { get; set; } = 5;
        /// <summary>Battle turns a player has at the start of each server day and after buying a refill.</summary>
        public int TurnsPerDay { get; set; } = 5;

        internal static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        internal static readonly JsonSerializerOptions JsonWire = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly PvpBattle pvp;
        readonly Es2Store es2;
        readonly Random random = new Random();

        public GameServer(string dataFolder, string version)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Version = version ?? "";
            pvp = new PvpBattle(this);
            es2 = new Es2Store(this);
        }

        /// <summary>Starts listening on 127.0.0.1 at the port (0 picks a free one).</summary>
        public void Start(int port = 0)
        {
            if (listener != null) throw new InvalidOperationException("The server is already started.");
            Directory.CreateDirectory(DataFolder);
            SeedCountries();
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                l.Prefixes.Add("http://localhost:" + p + "/");
                try { l.Start(); }
                catch (HttpListenerException) when (port == 0 && attempt < 10) { l.Close(); continue; }
                listener = l;
                Port = p;
                break;
            }
            loop = Task.Run(Serve);
            proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            ProxyUrl = "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port;
            proxyLoop = Task.Run(ServeProxy);
        }

        public void Stop()
        {
            HttpListener l = listener;
            if (l == null) return;
            listener = null;
            try { l.Stop(); } catch (ObjectDisposedException) { }
            l.Close();
            try { loop?.Wait(5000); } catch (AggregateException) { }
            loop = null;
            proxy.Stop();
            try { proxyLoop.Wait(5000); } catch (AggregateException) { }
        }

        public void Dispose() { Stop(); }

        /// <summary>The ladder as stored (pvp/users.json), best rank first.</summary>
        public List<PvpUser> Players() { lock (gate) { return pvp.Load(); } }

        /// <summary>Replaces the ladder (pvp/users.json), e.g. to seed opponents or set a ban flag.</summary>
        public void SavePlayers(IEnumerable<PvpUser> players) { lock (gate) { pvp.Save(new List<PvpUser>(players)); } }

        static int FreePort()
        {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        async Task Serve()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { break; }
                try { Handle(ctx); }
                catch (Exception e)
                {
                    try { Send(ctx, 500, "text/plain", "server error: " + e.Message); } catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// The proxy: a GET of http://google.com/ (the connection check's page) is answered with a
        /// plain page that names schema.org/WebPage; any other request gets 502, as no site is reached.
        /// </summary>
        async Task ServeProxy()
        {
            while (true)
            {
                TcpClient client;
                try { client = await proxy.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch (Exception) { break; }
                using (client)
                {
                    try
                    {
                        NetworkStream stream = client.GetStream();
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        string[] request = (reader.ReadLine() ?? "").Split(' ');
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        Uri uri;
                        bool page = request.Length == 3 && request[0] == "GET" && Uri.TryCreate(request[1], UriKind.Absolute, out uri)
                            && uri.Scheme == "http" && uri.Host == "google.com" && uri.AbsolutePath == "/" && uri.Query == "";
                        string body = page ? "<!doctype html><html itemscope itemtype=\"http://schema.org/WebPage\"><title>Stand-in page</title></html>" : "no site is reached from here";
                        byte[] data = Encoding.UTF8.GetBytes((page ? "HTTP/1.1 200 OK" : "HTTP/1.1 502 Bad Gateway") + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: "
                            + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body);
                        stream.Write(data, 0, data.Length);
                    }
                    catch (IOException) { }
                }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string path = req.Url.AbsolutePath.Trim('/');
            string last = path.Contains('/') ? path.Substring(path.LastIndexOf('/') + 1) : path;
            Dictionary<string, string> query = ParsePairs(req.Url.Query.TrimStart('?'));
            byte[] body = ReadBody(req);
            Reply reply;
            lock (gate)
            {
                if (last.Equals("PvPBattle.php", StringComparison.OrdinalIgnoreCase))
                {
                    Dictionary<string, string> fields = new Dictionary<string, string>(query, StringComparer.Ordinal);
                    foreach (var kv in ParseForm(req.ContentType, body)) fields[kv.Key] = kv.Value;
                    reply = pvp.Answer(fields);
                }
                else if (last.StartsWith("ES2", StringComparison.OrdinalIgnoreCase) && last.EndsWith(".php", StringComparison.OrdinalIgnoreCase))
                {
                    reply = es2.Answer(last.Substring(0, last.Length - 4), req.HttpMethod, query, body);
                }
                else if (req.HttpMethod == "GET" && path.Length > 0 && !path.Contains('/') && IPAddress.TryParse(path, out _))
                {
                    reply = Country(path);
                }
                else
                {
                    reply = Reply.Text(404, "not found");
                }
            }
            Send(ctx, reply.Status, reply.ContentType, reply.Body);
        }

        static void Send(HttpListenerContext ctx, int status, string contentType, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text ?? "");
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType + "; charset=utf-8";
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.OutputStream.Close();
        }

        static byte[] ReadBody(HttpListenerRequest req)
        {
            if (!req.HasEntityBody) return new byte[0];
            using (var ms = new MemoryStream())
            {
                req.InputStream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        // ---- the country look-up (the ipstack-style GET /<ip>) ----

        void SeedCountries()
        {
            string file = Path.Combine(DataFolder, "country.json");
            if (File.Exists(file)) return;
            var seed = new JsonObject
            {
                ["default"] = new JsonObject
                {
                    ["type"] = "ipv4",
                    ["country_code"] = "US",
                    ["country_name"] = "United States",
                    ["time_zone"] = new JsonObject
                    {
                        ["id"] = "America/New_York",
                        ["gmt_offset"] = "-18000",
                        ["is_daylight_saving"] = "false",
                        ["code"] = "EST",
                    },
                },
            };
            File.WriteAllText(file, seed.ToJsonString(JsonOut));
        }

        /// <summary>The record for the address from country.json (by address, else "default"), in ipstack's shape.</summary>
        Reply Country(string ip)
        {
            JsonObject all = ReadJson(Path.Combine(DataFolder, "country.json")) as JsonObject;
            JsonNode entry = null;
            if (all != null && !all.TryGetPropertyValue(ip, out entry)) all.TryGetPropertyValue("default", out entry);
            if (!(entry is JsonObject))
                return Reply.Json(404, "{\"success\":false,\"error\":{\"code\":404,\"type\":\"not_found\"}}");
            var rec = (JsonObject)entry.DeepClone();
            rec["ip"] = ip;
            if (rec["time_zone"] is JsonObject tz && tz["current_time"] == null)
                tz["current_time"] = Now().ToString("yyyy-MM-ddTHH:mm:sszzz");
            return Reply.Json(200, rec.ToJsonString(JsonWire));
        }

        // ---- helpers shared by the handlers ----

        internal DateTime Now() { return Clock(); }

        /// <summary>The server day: days since 1970-01-01 on the server's clock.</summary>
        internal int Day() { return (int)(Now().Date - new DateTime(1970, 1, 1)).TotalDays; }

        internal Random Random { get { return random; } }

        internal static JsonNode ReadJson(string file)
        {
            if (!File.Exists(file)) return null;
            string text = File.ReadAllText(file);
            if (text.Trim().Length == 0) return null;
            return JsonNode.Parse(text);
        }

        internal static void WriteJson(string file, JsonNode node)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string tmp = file + ".tmp";
            File.WriteAllText(tmp, node.ToJsonString(JsonOut));
            File.Move(tmp, file, true);
        }

        /// <summary>Parses "a=1&amp;b&amp;c=x+y" (URL-decoded; a key with no '=' has the value "").</summary>
        internal static Dictionary<string, string> ParsePairs(string s)
        {
            var d = new Dictionary<string, string>(StringComparer.Ordinal);
            if (string.IsNullOrEmpty(s)) return d;
            foreach (string part in s.Split('&'))
            {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string k = eq < 0 ? part : part.Substring(0, eq);
                string v = eq < 0 ? "" : part.Substring(eq + 1);
                d[Decode(k)] = Decode(v);
            }
            return d;
        }

        static string Decode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        /// <summary>Form fields of a POST: url-encoded or multipart/form-data.</summary>
        static Dictionary<string, string> ParseForm(string contentType, byte[] body)
        {
            var d = new Dictionary<string, string>(StringComparer.Ordinal);
            if (body.Length == 0) return d;
            string ct = contentType ?? "";
            if (ct.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                int b = ct.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
                if (b < 0) return d;
                string boundary = ct.Substring(b + 9).Trim().Trim('"');
                int semi = boundary.IndexOf(';');
                if (semi >= 0) boundary = boundary.Substring(0, semi);
                string text = Encoding.UTF8.GetString(body);
                foreach (string part in text.Split("--" + boundary))
                {
                    int headEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (headEnd < 0) continue;
                    string head = part.Substring(0, headEnd);
                    int n = head.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                    if (n < 0) continue;
                    int nEnd = head.IndexOf('"', n + 6);
                    string name = head.Substring(n + 6, nEnd - n - 6);
                    string value = part.Substring(headEnd + 4);
                    if (value.EndsWith("\r\n", StringComparison.Ordinal)) value = value.Substring(0, value.Length - 2);
                    d[name] = value;
                }
                return d;
            }
            return ParsePairs(Encoding.UTF8.GetString(body));
        }
    }

    /// <summary>A reply: status, content type and body.</summary>
    internal struct Reply
    {
        public int Status;
        public string ContentType;
        public string Body;
        public static Reply Text(int status, string body) { return new Reply { Status = status, ContentType = "text/plain", Body = body }; }
        public static Reply Text(string body) { return Text(200, body); }
        public static Reply Json(int status, string body) { return new Reply { Status = status, ContentType = "application/json", Body = body }; }
    }
}
