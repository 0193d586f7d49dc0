// Stand-in for the game's server (a game's server is not rebuilt): a small HTTP server on 127.0.0.1 answering
// the paths the game requests, in the formats its parsers read: the network time from this machine's clock
// ("yyyy-MM-dd HH:mm:ss*"), the left-banner and more-games lists and the cross-promotion icon list, all
// pointing at blank placeholder images it also serves. HostMap is the GAME_HOSTS value that sends the
// game's server names here.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class GameServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public int Port { get; private set; }

        public string HostMap { get { return "www.game-ads.example=127.0.0.1:" + Port + ";ads.example=127.0.0.1:" + Port; } }

        public static GameServer Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            GameServer server = new GameServer { Port = ((IPEndPoint)probe.LocalEndpoint).Port };
            probe.Stop();
            server.listener.Prefixes.Add("http://127.0.0.1:" + server.Port + "/");
            server.listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                byte[] body = Answer(context.Request.Url.AbsolutePath, context.Request.Url.Host);
                context.Response.StatusCode = body == null ? 404 : 200;
                body = body ?? Encoding.UTF8.GetBytes("not found");
                context.Response.Close(body, false);
            }
        }

        private static byte[] Answer(string path, string host)
        {
            const string site = "http://www.game-ads.example/img/";
            switch (path)
            {
                case "/game_config/get_config.php":
                    return Text(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "*");
                case "/left_ad/left_ad.php":
                    return Text(string.Join("*", Enumerable.Range(1, 2).Select(i => "market://details?id=com.example.banner" + i + "*" + site + "banner" + i + ".png")));
                case "/ad/new_more/new_more.php":
                    return Text(string.Join("*", Enumerable.Range(1, 6).Select(i => site + "more" + i + (i == 1 ? "b" : "") + ".jpg*market://details?id=com.example.more" + i)));
                case "/ad/get_games_from_cocos2d.php":
                    return Text(string.Join("*", Enumerable.Range(1, 3).Select(i => "http://ads.example/img/icon" + i + ".png*market://details?id=com.example.icon" + i)));
            }
            return path.StartsWith("/img/") ? ImageConversion.BlankPng(80, 80) : null;
        }

        private static byte[] Text(string s) { return Encoding.UTF8.GetBytes(s); }

        public void Dispose() { listener.Close(); }
    }
}
