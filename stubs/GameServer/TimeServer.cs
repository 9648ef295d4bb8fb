// Stand-in for the game's own server (menu-host.example), written from the game's call: the menu asks
// its time.php for the server's Unix time. It answers the time of this machine, on a local port.
using System;
using System.Net;
using System.Threading.Tasks;

public static class TimeServer
{
    private static HttpListener listener;

    /// <summary>
    /// Serves time.php on this machine and points the game's host at it, unless the setting
    /// WWW_HOSTS already points it somewhere.
    /// </summary>
    public static void Start()
    {
        if (listener != null || Environment.GetEnvironmentVariable("WWW_HOSTS") != null)
        {
            return;
        }
        int port = new Random().Next(20000, 60000);
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Environment.SetEnvironmentVariable("WWW_HOSTS", "menu-host.example=127.0.0.1:" + port);
        Task.Run(delegate
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = System.Text.Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
    }
}
