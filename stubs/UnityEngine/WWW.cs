// Stand-in for Unity's legacy WWW and WWWForm: the form is posted for real with HttpClient; the
// coroutine that yields the WWW waits until the answer or the error is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        public string error { get; private set; }
        public string text { get; private set; }

        /// <summary>A setting: when set, every request keeps its path and goes to this server instead.</summary>
        public static Uri server;

        public WWW(string url, WWWForm form)
        {
            if (server != null) url = new Uri(server, new Uri(url).PathAndQuery).ToString();
            task = Task.Run(async () =>
            {
                try
                {
                    var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
            });
        }

        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !isDone;
    }
}
