// Stand-in for the Unity engine (UnityEngine): WWW (http(s) through one HttpClient, file:// from disk; a missing file is missing art).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient _http = new HttpClient();
        readonly string _url;
        volatile bool _done;
        byte[] _bytes = new byte[0];
        string _error;
        AssetBundle _bundle;
        Task _task;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            _url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                _task = Task.Run(() => Fetch(postData));
            else
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? FilePath(url) : url;
                // A missing file leaves error null and bytes empty, where Unity reports an error.
                try { if (File.Exists(path)) _bytes = File.ReadAllBytes(path); }
                catch (Exception e) { _error = e.Message; }
                _done = true;
            }
        }

        static string FilePath(string url)
        {
            string p = url.Substring("file://".Length);
            if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
            return Uri.UnescapeDataString(p);
        }

        async Task Fetch(byte[] postData)
        {
            try
            {
                HttpResponseMessage rsp;
                if (postData != null)
                {
                    ByteArrayContent body = new ByteArrayContent(postData);
                    body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                    rsp = await _http.PostAsync(_url, body);
                }
                else rsp = await _http.GetAsync(_url);
                _bytes = await rsp.Content.ReadAsByteArrayAsync();
                if (!rsp.IsSuccessStatusCode) _error = (int)rsp.StatusCode + " " + rsp.ReasonPhrase;
            }
            catch (Exception e) { _error = e.GetBaseException().Message; }
            _done = true;
        }

        // The frame loop waits here for the reply, so a request takes one frame of game time.
        internal void WaitDone() { if (_task != null) _task.Wait(TimeSpan.FromSeconds(30)); }

        public string url { get { return _url; } }
        public bool isDone { get { return _done; } }
        public string error { get { return _done ? _error : null; } }
        public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
        public string text { get { return _done ? System.Text.Encoding.UTF8.GetString(_bytes) : ""; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (!_done) return null;
                if (_bundle == null)
                {
                    string file = _url;
                    int q = file.IndexOfAny(new char[] { '?', '#' });
                    if (q >= 0) file = file.Substring(0, q);
                    // Unlike Unity, whose bytes must be a built bundle, any reply becomes a bundle
                    // here, even an empty one, named after the URL's file name.
                    _bundle = AssetBundle.FromBytes(Path.GetFileNameWithoutExtension(file), _bytes);
                }
                return _bundle;
            }
        }
        /// <summary>
        /// Does nothing, whereas Unity's Dispose aborts the request and frees its data.
        /// </summary>
        public void Dispose() { }
    }
}
