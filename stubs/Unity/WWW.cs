// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP POST. WWW_HOSTS ("host=127.0.0.1:port,...") sends a
// host's requests to an address on this machine; without it the request goes where the URL says.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        volatile bool done;
        public string error { get; private set; }
        public string text { get; private set; } = "";
        public bool isDone { get { return done; } }

        public WWW(string url, WWWForm form)
        {
            Uri uri = new Uri(url);
            string hosts = Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "";
            foreach (string pair in hosts.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2 && kv[0].Trim() == uri.Host) uri = new Uri("http://" + kv[1].Trim() + uri.PathAndQuery);
            }
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = await client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
                    text = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) error = ((int)r.StatusCode).ToString();
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            });
        }

        /// <summary>
        /// Dispose does nothing in this stub, so a request still running goes on to finish and set
        /// its fields, unlike Unity's WWW, which aborts an unfinished download when disposed.
        /// </summary>
        public void Dispose() { }
    }
}
