/*
 * Stand-in for the spreadsheet export that GoogleSheetLoader downloads, which cannot be had. It is
 * not that service: it is a small HTTP server on 127.0.0.1 that answers the export request of a
 * document with that document's CSV text, read from the file <document id>.csv in its sheets
 * folder at each request, and a 404 for an unknown document.
 *
 *   /spreadsheets/d/<document id>/export?format=csv   (any method; GoogleSheetLoader posts an empty form)
 *
 * The player's --host docs.google.com=<this server's URL> points the game's requests here.
 * Run: dotnet run --project stubs/SheetServer -- --port N [--sheets DIR]   (port 0 picks a free one;
 * DIR defaults to the sheets folder beside the program)
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public class SheetServer
{
    readonly string folder;
    HttpListener listener;
    Thread thread;

    public int Port { get; private set; }
    public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
    public TextWriter Log { get; set; } // one line per request when set

    public SheetServer(int port, string folder) { Port = port; this.folder = folder; }

    public void Start()
    {
        if (Port == 0) // pick a free port
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        thread = new Thread(Serve) { IsBackground = true, Name = "SheetServer" };
        thread.Start();
    }

    public void Stop()
    {
        if (listener == null)
            return;
        listener.Close();
        thread.Join(2000);
        listener = null;
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; } // closed by Stop
            try
            {
                string csv = null;
                Match export = Regex.Match(context.Request.Url.AbsolutePath, "^/spreadsheets/d/([A-Za-z0-9_-]+)/export$");
                string path = export.Success ? Path.Combine(folder, export.Groups[1].Value + ".csv") : null;
                if (path != null && File.Exists(path))
                    csv = File.ReadAllText(path);
                if (Log != null)
                    Log.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + (csv == null ? "404" : "200"));
                context.Response.StatusCode = csv == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(csv ?? "Not Found");
                context.Response.ContentType = "text/csv; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                if (Log != null)
                    Log.WriteLine("SheetServer error: " + ex.Message);
                try { context.Response.Abort(); } catch (Exception) { }
            }
        }
    }

    public static void Main(string[] args)
    {
        int port = 0;
        string folder = Path.Combine(AppContext.BaseDirectory, "sheets");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port")
                port = int.Parse(args[++i]);
            else if (args[i] == "--sheets")
                folder = args[++i];
        }
        SheetServer server = new SheetServer(port, Path.GetFullPath(folder)) { Log = Console.Out };
        server.Start();
        Console.WriteLine("SheetServer listening on " + server.Url + ", sheets in " + Path.GetFullPath(folder));
        Console.Out.Flush();
        Thread.Sleep(Timeout.Infinite);
    }
}
