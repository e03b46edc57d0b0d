// Stand-in for Unity's WWW and WWWForm (UnityEngine, UnityEngine.Networking): a real HTTP POST of the
// form's fields, URL-encoded, that a coroutine waits for with `yield return`. The cookies the server sets
// are kept for the whole run, as Unity's are.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool done;

        public WWW(string url, WWWForm form)
        {
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage reply = await UnityWebRequest.client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    text = await reply.Content.ReadAsStringAsync();
                    if (!reply.IsSuccessStatusCode)
                        error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                done = true;
            });
        }

        public string text { get; private set; } = string.Empty;

        /// <summary>Null on success; the reason for a failed connection or an HTTP error status.</summary>
        public string error { get; private set; }

        public bool isDone { get { return done; } }

        public override bool keepWaiting { get { return !done; } }

        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>What WWW runs on: one client for the run, and so one jar of cookies.</summary>
    public class UnityWebRequest
    {
        internal static readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
    }
}
