// Stand-in for UnityEngine.WWW, written from the game's calls: a real HTTP GET. The setting
// WWW_HOSTS ("name=host:port,...") points the game's fixed host names at an address on this
// machine, so a run or a test can serve the pages itself.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private readonly Task<string> request;

        public WWW(string url)
        {
            request = Get(Map(url));
        }

        internal static string Map(string url)
        {
            Uri uri = new Uri(url);
            foreach (string pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? string.Empty).Split(','))
            {
                string[] parts = pair.Split('=');
                if (parts.Length == 2 && parts[0].Trim() == uri.Host)
                {
                    return uri.Scheme + "://" + parts[1].Trim() + uri.PathAndQuery;
                }
            }
            return url;
        }

        private static async Task<string> Get(string url)
        {
            try
            {
                return await client.GetStringAsync(url);
            }
            catch (Exception e)
            {
                Debug.Log("WWW " + url + ": " + e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// The coroutine waiting on this request goes on in the next frame: frames here take no time,
        /// so the frame waits for the answer (five seconds at most), and each run goes the same way.
        /// </summary>
        internal bool isDone { get { request.Wait(); return true; } }

        /// <summary>The body, or empty when the request failed; it waits for the request.</summary>
        public string text { get { return request.Result; } }
    }
}
