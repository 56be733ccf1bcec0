// Stand-in for Unity's WWW, WWWForm and JsonUtility: real HTTP through HttpClient (re-pointed by GAME_SERVER), JSON through System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<(string field, byte[] data, string fileName, string mime)> files = new List<(string, byte[], string, string)>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { files.Add((fieldName, contents ?? new byte[0], fileName, mimeType)); }

        internal HttpContent ToContent()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            MultipartFormDataContent m = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> f in fields) m.Add(new StringContent(f.Value), f.Key);
            foreach (var f in files)
            {
                ByteArrayContent b = new ByteArrayContent(f.data);
                b.Headers.ContentType = MediaTypeHeaderValue.Parse(f.mime);
                m.Add(b, f.field, f.fileName);
            }
            return m;
        }
        public byte[] data { get { return ToContent().ReadAsByteArrayAsync().Result; } }
        public Dictionary<string, string> headers
        {
            get
            {
                HttpContent c = ToContent();
                return new Dictionary<string, string> { { "Content-Type", c.Headers.ContentType.ToString() } };
            }
        }
    }

    /// <summary>
    /// An HTTP request started at construction and finished in the background. A coroutine that yields it
    /// resumes once it is done (the frame loop waits for the reply, up to WWW.TimeoutSeconds).
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public static float TimeoutSeconds = 20f;
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly string requested;
        readonly Task task;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] body = new byte[0];
        string err;
        Dictionary<string, string> headersIn = new Dictionary<string, string>();
        volatile bool done;

        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form, null, null) { }
        public WWW(string url, byte[] postData) : this(url, null, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, null, postData, headers) { }

        WWW(string url, WWWForm form, byte[] postData, Dictionary<string, string> headers)
        {
            requested = url;
            string target = Engine.ServerUrl(url);
            HttpRequestMessage msg;
            try
            {
                msg = new HttpRequestMessage(form != null || postData != null ? HttpMethod.Post : HttpMethod.Get, target);
                if (form != null) msg.Content = form.ToContent();
                else if (postData != null) { msg.Content = new ByteArrayContent(postData); msg.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded"); }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                        {
                            msg.Content.Headers.Remove(h.Key);
                            msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
            }
            catch (Exception ex)
            {
                err = ex is UriFormatException || ex is InvalidOperationException ? "<url> malformed" : ex.Message;
                done = true;
                task = Task.CompletedTask;
                return;
            }
            cancel.CancelAfter(TimeSpan.FromSeconds(TimeoutSeconds));
            task = Send(msg);
        }

        async Task Send(HttpRequestMessage msg)
        {
            try
            {
                using (HttpResponseMessage r = await client.SendAsync(msg, cancel.Token).ConfigureAwait(false))
                {
                    body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Dictionary<string, string> hs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in r.Headers) hs[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in r.Content.Headers) hs[h.Key] = string.Join(", ", h.Value);
                    hs["STATUS"] = "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase;
                    headersIn = hs;
                    if ((int)r.StatusCode >= 400) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) { err = cancel.IsCancellationRequested ? "Request timeout" : "Aborted"; }
            catch (HttpRequestException ex)
            {
                err = ex.InnerException is System.Net.Sockets.SocketException && ((System.Net.Sockets.SocketException)ex.InnerException).SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound
                    ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            catch (Exception ex) { err = ex.Message; }
            finally { done = true; }
        }

        void WaitDone()
        {
            if (done) return;
            // The error, bytes, text, responseHeaders and keepWaiting getters block the calling
            // thread here until the reply or the timeout; Unity's WWW does not block for a remote
            // download.
            try { task.Wait(TimeSpan.FromSeconds(TimeoutSeconds + 1)); } catch (AggregateException) { }
        }

        /// <summary>Waits (in real time) for the reply, so the coroutine resumes on the next frame with it.</summary>
        public override bool keepWaiting { get { WaitDone(); return !done; } }
        public bool isDone { get { return done; } }
        /// <summary>
        /// This stays at half until the request is done, unlike Unity, which reports the real
        /// download fraction.
        /// </summary>
        public float progress { get { return done ? 1f : 0.5f; } }
        public string url { get { return requested; } }
        public string error { get { WaitDone(); return err; } }
        public byte[] bytes { get { WaitDone(); return body; } }
        public string text
        {
            get
            {
                WaitDone();
                int start = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(body, start, body.Length - start);
            }
        }
        public Dictionary<string, string> responseHeaders { get { WaitDone(); return headersIn; } }
        public void Dispose() { if (!done) cancel.Cancel(); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also serializes public properties and skips private [SerializeField]
        /// fields, whereas Unity's JsonUtility handles serializable fields only and never
        /// properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
        };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, options); }
        public static object FromJson(string json, Type type) { return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, options); }
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Every public field is copied from a freshly deserialized object, so a field absent
            // from the JSON is reset to its default; Unity leaves such fields unchanged.
            object src = FromJson(json, objectToOverwrite.GetType());
            if (src == null) return;
            for (Type t = objectToOverwrite.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
                    f.SetValue(objectToOverwrite, f.GetValue(src));
        }
    }

}
