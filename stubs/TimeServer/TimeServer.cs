// Stand-in for the game's time server (the /time.cgi address in SdkCtrl.timeURL): answers GET
// /time.cgi with its local time as "yyyy-MM-dd HH:mm:ss", shifted by Shift so a later day can be tried.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class TimeServer
{
    HttpListener listener;

    public TimeServer(int port, TimeSpan shift)
    {
        Port = port;
        Shift = shift;
    }

    public TimeSpan Shift { get; set; }
    public int Port { get; private set; }
    public string Url => "http://127.0.0.1:" + Port + "/time.cgi";

    // Port 0 takes a free port (HttpListener cannot bind port 0 itself).
    public void Start()
    {
        if (Port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start(listener);
    }

    public void Stop()
    {
        listener.Close();
    }

    void Serve(object state)
    {
        HttpListener l = (HttpListener)state;
        while (l.IsListening)
        {
            HttpListenerContext c;
            try { c = l.GetContext(); }
            catch (Exception) { return; } // the listener was stopped
            bool found = c.Request.HttpMethod == "GET" && c.Request.Url.AbsolutePath == "/time.cgi";
            string body = found ? (DateTime.Now + Shift).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : "not found";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            c.Response.StatusCode = found ? 200 : 404;
            c.Response.ContentType = "text/plain; charset=utf-8";
            c.Response.ContentLength64 = bytes.Length;
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            c.Response.Close();
        }
    }
}

static class Program
{
    // Usage: TimeServer [--port N] [--shift-days D]
    static void Main(string[] args)
    {
        int port = 8080;
        string shift = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[++i]);
            else if (args[i] == "--shift-days") shift = args[++i];
        }
        double days = string.IsNullOrEmpty(shift) ? 0 : double.Parse(shift, CultureInfo.InvariantCulture);
        TimeServer server = new TimeServer(port, TimeSpan.FromDays(days));
        server.Start();
        Console.WriteLine("Serving " + server.Url + " (clock shifted by " + days.ToString(CultureInfo.InvariantCulture) + " days)");

        // Runs until Ctrl+C or the process is killed.
        ManualResetEventSlim stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        stop.Wait();
        server.Stop();
    }
}
