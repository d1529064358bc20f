// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, answered by in-process servers (EngineHost.Serve).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        internal readonly Dictionary<string, string> fileNames = new Dictionary<string, string>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>
        /// The mimeType argument is ignored and the request carries no content type, whereas Unity
        /// sends it as the file part's content type (image/png for PNG data, otherwise
        /// application/octet-stream).
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            files[fieldName] = contents;
            fileNames[fieldName] = fileName ?? "file.dat";
        }
    }

    // What a served host receives. Path has no leading '/', e.g. "leveldb/SaveLevel.php"; Path and Query are URL-decoded.
    public class WebRequest
    {
        public string Url;
        public string Method;
        public string Host;
        public string Path;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public List<KeyValuePair<string, string>> Form = new List<KeyValuePair<string, string>>();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public Dictionary<string, string> FileNames = new Dictionary<string, string>();

        public string Field(string name)
        {
            string result = null;
            foreach (var kv in Form) if (kv.Key == name) result = kv.Value;
            return result;
        }

        public List<string> Fields(string name)
        {
            var result = new List<string>();
            foreach (var kv in Form) if (kv.Key == name) result.Add(kv.Value);
            return result;
        }

        internal static WebRequest Parse(string url)
        {
            var r = new WebRequest { Url = url };
            string rest = url;
            int scheme = rest.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0) rest = rest.Substring(scheme + 3);
            int hash = rest.IndexOf('#');
            if (hash >= 0) rest = rest.Substring(0, hash);
            int end = rest.IndexOfAny(new[] { '/', '?' });
            r.Host = (end < 0 ? rest : rest.Substring(0, end)).ToLowerInvariant();
            rest = end < 0 ? "" : rest.Substring(end);
            string query = "";
            int q = rest.IndexOf('?');
            if (q >= 0) { query = rest.Substring(q + 1); rest = rest.Substring(0, q); }
            r.Path = Uri.UnescapeDataString(rest.TrimStart('/'));
            foreach (var pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
                r.Query[System.Net.WebUtility.UrlDecode(k)] = System.Net.WebUtility.UrlDecode(v);
            }
            return r;
        }
    }

    // The request runs when constructed; it is done at once.
    public class WWW : IDisposable
    {
        byte[] reply;
        string err;
        Texture2D tex;

        public WWW(string url) { Send(WebRequest.Parse(url), "GET"); }

        public WWW(string url, WWWForm form)
        {
            var r = WebRequest.Parse(url);
            if (form != null)
            {
                r.Form.AddRange(form.fields);
                foreach (var kv in form.files) r.Files[kv.Key] = kv.Value;
                foreach (var kv in form.fileNames) r.FileNames[kv.Key] = kv.Value;
            }
            Send(r, "POST");
        }

        void Send(WebRequest r, string method)
        {
            r.Method = method;
            if (!EngineHost.servers.TryGetValue(r.Host, out var handler)) { err = "Cannot resolve destination host"; return; }
            reply = handler(r);
            if (reply == null) err = "404 Not Found";
        }

        public bool isDone => true;
        public string error => err;
        public string text => reply == null ? "" : Encoding.UTF8.GetString(reply);

        // A reply that is not a PNG gives the engine's 8x8 stand-in picture, as the engine does.
        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(8, 8);
                    LoadImageIntoTexture(tex);
                }
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (!texture.LoadImage(reply)) texture.Fill(8, 8, Color.red);
        }

        /// <summary>
        /// Empty here because nothing is ever in flight; Unity's Dispose aborts a download that is
        /// still running and frees the request.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
