// Stand-in for Unity's WWW: a real HTTP GET. The request runs while the frame loop waits for it at
// the start of the next frame, where isDone turns true, so a coroutine yielding it resumes then.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        static readonly List<WWW> pending = new List<WWW>();
        readonly Task<string> request;

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; } = "";

        public WWW(string url)
        {
            request = Get(url);
            pending.Add(this);
        }

        static async Task<string> Get(string url)
        {
            using var response = await client.GetAsync(url);
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>Drops a request not yet finished; a finished one holds nothing more.</summary>
        public void Dispose() => pending.Remove(this);

        internal static void CompletePending()
        {
            foreach (var www in pending.ToArray())
            {
                try { www.text = www.request.GetAwaiter().GetResult(); }
                catch (Exception e) { www.error = e.InnerException?.Message ?? e.Message; }
                www.isDone = true;
            }
            pending.Clear();
        }
    }
}
