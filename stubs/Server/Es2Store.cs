// Stand-in for the game server's Easy Save 2 web scripts (ES2_Fix.php, ES2PVP.php): save files of tagged values, kept per script as JSON files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>
    /// Answers an ES2 web script. Query: webfilename, tag, webusername, webpassword, and es2mode
    /// (upload, download, filenames; by default POST uploads and GET downloads).
    /// upload: POST body = the value as JSON, kept under the tag in the file; replies "OK".
    /// download: replies a JSON object of the file's tags (only the tag asked for, when one is).
    /// filenames: replies a JSON array of the file names.
    /// Errors reply a non-2xx status whose body is an ES2Web error code: "02" credentials missing,
    /// "03" no such file or tag, "04" bad request.
    /// Each script keeps its files in its own folder, DataFolder/&lt;script&gt;/&lt;file&gt;.json.
    /// </summary>
    internal class Es2Store
    {
        readonly GameServer server;

        public Es2Store(GameServer server) { this.server = server; }

        string Folder(string script) { return Path.Combine(server.DataFolder, script); }

        string FilePath(string script, string name) { return Path.Combine(Folder(script), Uri.EscapeDataString(name) + ".json"); }

        public Reply Answer(string script, string method, Dictionary<string, string> q, byte[] body)
        {
            string user, pass, file, tag, mode;
            q.TryGetValue("webusername", out user);
            q.TryGetValue("webpassword", out pass);
            q.TryGetValue("webfilename", out file);
            q.TryGetValue("tag", out tag);
            q.TryGetValue("es2mode", out mode);
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pass)) return Reply.Text(401, "02");
            if (string.IsNullOrEmpty(mode)) mode = method == "POST" ? "upload" : "download";

            switch (mode)
            {
                case "upload":
                {
                    if (method != "POST" || string.IsNullOrEmpty(file) || string.IsNullOrEmpty(tag)) return Reply.Text(400, "04");
                    JsonNode value;
                    try { value = JsonNode.Parse(Encoding.UTF8.GetString(body)); }
                    catch (JsonException) { return Reply.Text(400, "04"); }
                    string path = FilePath(script, file);
                    JsonObject tags = GameServer.ReadJson(path) as JsonObject ?? new JsonObject();
                    tags[tag] = value;
                    GameServer.WriteJson(path, tags);
                    return Reply.Text("OK");
                }
                case "download":
                {
                    if (string.IsNullOrEmpty(file)) return Reply.Text(400, "04");
                    JsonObject tags = GameServer.ReadJson(FilePath(script, file)) as JsonObject;
                    if (tags == null) return Reply.Text(404, "03");
                    if (string.IsNullOrEmpty(tag)) return Reply.Json(200, tags.ToJsonString(GameServer.JsonWire));
                    JsonNode value;
                    if (!tags.TryGetPropertyValue(tag, out value)) return Reply.Text(404, "03");
                    var one = new JsonObject { [tag] = value == null ? null : value.DeepClone() };
                    return Reply.Json(200, one.ToJsonString(GameServer.JsonWire));
                }
                case "filenames":
                {
                    string dir = Folder(script);
                    string[] names = Directory.Exists(dir)
                        ? Directory.GetFiles(dir, "*.json").Select(p => Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(p))).OrderBy(n => n, StringComparer.Ordinal).ToArray()
                        : new string[0];
                    return Reply.Json(200, JsonSerializer.Serialize(names, GameServer.JsonWire));
                }
                default:
                    return Reply.Text(400, "04");
            }
        }
    }
}
