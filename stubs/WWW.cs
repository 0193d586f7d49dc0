// Stand-in for Unity's WWW: a real HTTP GET, or a file:/// read, finished in the background and awaited as a
// coroutine yield; the loop, which runs in game time, waits for it to arrive. The game's server names reach only the game-server stand-in: GAME_HOSTS maps each name
// to an address on this machine ("name=127.0.0.1:port;..."); any other host fails as unreachable.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private volatile bool done;
        private readonly Task fetch;
        private byte[] data = new byte[0];

        public string error { get; private set; }
        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { fetch.Wait(TimeSpan.FromSeconds(15)); return !done; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

        /// <summary>The image; a failed or undecodable download gives a small blank, as Unity gives its placeholder.</summary>
        public Texture2D texture { get { return Texture2D.FromPng(data) ?? new Texture2D(8, 8); } }

        public WWW(string url)
        {
            fetch = Task.Run(() => Fetch(url));
        }

        private async Task Fetch(string address)
        {
            try
            {
                if (address.StartsWith("file://"))
                {
                    string path = "/" + address.Substring("file://".Length).TrimStart('/');
                    if (OperatingSystem.IsWindows()) path = path.TrimStart('/');
                    if (File.Exists(path)) data = File.ReadAllBytes(path);
                    else error = "Couldn't open file " + path;
                    return;
                }
                Uri uri = new Uri(address);
                string mapped = Mapped(uri.Host);
                if (mapped == null) { error = "Cannot resolve destination host"; return; }
                UriBuilder local = new UriBuilder(uri) { Host = mapped.Split(':')[0], Port = int.Parse(mapped.Split(':')[1]) };
                HttpResponseMessage reply = await client.GetAsync(local.Uri);
                data = await reply.Content.ReadAsByteArrayAsync();
                if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception ex) { error = ex.Message; }
            finally { done = true; }
        }

        /// <summary>The local address GAME_HOSTS gives the host name; only addresses on this machine count.</summary>
        internal static string Mapped(string host)
        {
            string map = Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "";
            string entry = map.Split(';').Select(e => e.Trim().Split('=')).Where(p => p.Length == 2 && p[0] == host).Select(p => p[1]).FirstOrDefault();
            return entry != null && (entry.StartsWith("127.0.0.1:") || entry.StartsWith("localhost:")) ? entry : null;
        }
    }
}
