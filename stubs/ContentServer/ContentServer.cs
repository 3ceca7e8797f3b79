// Stand-in for the game's content server: serves a folder of its files over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ContentServerStandIn
{
    public sealed class ContentServer : IDisposable
    {
        readonly TcpListener _listener;
        readonly string _root;
        volatile bool _running = true;

        public string BaseUrl { get; }

        public static string DefaultFolder =>
            Path.Combine(Path.GetDirectoryName(typeof(ContentServer).Assembly.Location), "www");

        ContentServer(string folder, int port)
        {
            _root = Path.GetFullPath(folder);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public static ContentServer Start(string folder, int port = 0) => new ContentServer(folder, port);

        async Task AcceptLoop()
        {
            while (_running)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    bool head = request[0] == "HEAD";
                    string file = request.Length >= 2 && (head || request[0] == "GET") ? Resolve(request[1]) : null;
                    int status = file != null ? 200 : 404;
                    byte[] body = file != null ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not Found");
                    string header = "HTTP/1.1 " + (status == 200 ? "200 OK" : "404 Not Found") +
                        "\r\nContent-Type: " + (file != null ? ContentType(file) : "text/plain") +
                        "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(header);
                    stream.Write(headBytes, 0, headBytes.Length);
                    if (!head) stream.Write(body, 0, body.Length);
                }
                catch (IOException) { }
            }
        }

        string Resolve(string target)
        {
            int q = target.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) target = target.Substring(0, q);
            if (target.StartsWith("http://") || target.StartsWith("https://"))
                target = new Uri(target).AbsolutePath;
            string rel = Uri.UnescapeDataString(target).TrimStart('/');
            string full = Path.GetFullPath(Path.Combine(_root, rel));
            bool inside = full.StartsWith(_root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
            return inside && File.Exists(full) ? full : null;
        }

        static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json": return "application/json";
                case ".png": return "image/png";
                case ".txt": return "text/plain; charset=utf-8";
                case ".csv": return "text/csv; charset=utf-8";
                default: return "application/octet-stream";
            }
        }

        public void Stop()
        {
            _running = false;
            _listener.Stop();
        }

        public void Dispose() => Stop();
    }
}
