// Stand-in for Easy Save 2's web client (ES2Web): real HTTP to the save script's URL (re-pointed by GAME_SERVER), run as coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using ES2Types;
using UnityEngine;

/// <summary>
/// Talks to an ES2 web script. The URL is the script's, with webfilename, webusername,
/// webpassword and tag in its query as the caller writes it; es2mode is added.
/// Upload: POST, body = the value as JSON (by T). Download: GET, answer = a JSON object of the
/// file's tags (only the URL's tag when it has one). DownloadFilenames: GET, answer = a JSON array.
/// A non-2xx answer is an error whose body is the error code ("02" credentials, "03" no such file
/// or tag, "04" bad request); "01" is a failed connection or an unreadable answer.
/// Each operation is an IEnumerator that ends when the answer is in (yield it from a coroutine).
/// </summary>
public class ES2Web
{
    static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    readonly string url;
    readonly ES2Settings settings;
    JsonObject data;
    string[] filenames;

    public bool isDone { get; private set; }
    public bool isError { get; private set; }
    public string errorCode { get; private set; }
    public string error { get; private set; }

    public ES2Web(string url) : this(url, null) { }

    public ES2Web(string url, ES2Settings settings)
    {
        this.url = url;
        this.settings = settings;
    }

    public IEnumerator Upload<T>(T data) { return Send("upload", ES2Value.ToJson(data)); }

    public IEnumerator Upload<T>(T[] data) { return Send("upload", ES2Value.ToJson(data)); }

    public IEnumerator Upload<T>(List<T> data) { return Send("upload", ES2Value.ToJson(data)); }

    public IEnumerator Download() { return Send("download", null); }

    public IEnumerator DownloadFilenames() { return Send("filenames", null); }

    /// <summary>A downloaded value, by tag.</summary>
    public T Load<T>(string tag) { return ES2Value.FromNode<T>(Downloaded(tag)); }

    public T[] LoadArray<T>(string tag) { return ES2Value.FromNode<T[]>(Downloaded(tag)) ?? new T[0]; }

    public List<T> LoadList<T>(string tag) { return ES2Value.FromNode<List<T>>(Downloaded(tag)) ?? new List<T>(); }

    /// <summary>Writes the downloaded tags into the local save file (at the constructor's settings' location).</summary>
    public void SaveToFile(string path)
    {
        if (data == null) throw new InvalidOperationException("ES2Web: nothing has been downloaded.");
        JsonObject tags = ES2Storage.Read(path, settings) ?? new JsonObject();
        foreach (KeyValuePair<string, JsonNode> kv in data)
            tags[kv.Key] = kv.Value == null ? null : kv.Value.DeepClone();
        ES2Storage.Write(path, tags, settings);
    }

    /// <summary>The file names from DownloadFilenames.</summary>
    public string[] GetFilenames()
    {
        if (filenames == null) throw new InvalidOperationException("ES2Web: the file names have not been downloaded.");
        return (string[])filenames.Clone();
    }

    JsonNode Downloaded(string tag)
    {
        if (data == null) throw new InvalidOperationException("ES2Web: nothing has been downloaded.");
        JsonNode value;
        if (!data.TryGetPropertyValue(tag, out value))
            throw new KeyNotFoundException("ES2Web: the tag '" + tag + "' was not downloaded.");
        return value;
    }

    IEnumerator Send(string mode, string body)
    {
        isDone = false;
        isError = false;
        errorCode = null;
        error = null;
        string target = Engine.ServerUrl(url);
        target += (target.IndexOf('?') < 0 ? "?" : "&") + "es2mode=" + mode;
        Task<Answer> task = Request(target, body);
        while (!task.IsCompleted) yield return null;
        Answer a = task.Result;
        if (a.Failure != null) Fail("01", a.Failure);
        else if (a.Status < 200 || a.Status > 299)
        {
            string code = (a.Body ?? "").Trim();
            if (code.Length == 0 || code.Length > 3) code = a.Status.ToString();
            Fail(code, Message(code, a.Status));
        }
        else
        {
            try
            {
                if (mode == "download") data = (JsonObject)JsonNode.Parse(a.Body);
                else if (mode == "filenames") filenames = JsonSerializer.Deserialize<string[]>(a.Body) ?? new string[0];
            }
            catch (Exception e) when (e is JsonException || e is InvalidCastException)
            {
                Fail("01", "The server's answer could not be read: " + e.Message);
            }
        }
        isDone = true;
    }

    void Fail(string code, string message)
    {
        isError = true;
        errorCode = code;
        error = message;
    }

    static string Message(string code, int status)
    {
        switch (code)
        {
            case "02": return "Incorrect or missing web username and password.";
            case "03": return "The file or tag does not exist on the server.";
            case "04": return "The request was not understood by the server.";
            default: return "The server answered HTTP " + status + ".";
        }
    }

    struct Answer
    {
        public int Status;
        public string Body;
        public string Failure;
    }

    static async Task<Answer> Request(string target, string body)
    {
        try
        {
            HttpResponseMessage response;
            if (body != null)
                response = await Http.PostAsync(target, new StringContent(body, Encoding.UTF8, "application/json")).ConfigureAwait(false);
            else
                response = await Http.GetAsync(target).ConfigureAwait(false);
            using (response)
            {
                string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return new Answer { Status = (int)response.StatusCode, Body = text };
            }
        }
        catch (Exception e)
        {
            return new Answer { Failure = e.Message };
        }
    }
}
