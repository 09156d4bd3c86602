// Stand-in for the Valnotix cloud service and the outside web services the client reaches (IP check, IP location,
// download cache, task and app file hosts). One small HTTP server on 127.0.0.1: the client's API_DOMAIN_URL points at
// it, and its proxy setting too, so fixed addresses in the code arrive here as proxy requests.
//   /file.action?op=File.transUpload   stores the uploaded file under <data>/uploads, answers its fileUrl
//   /pathfinder.action?op=Task.report  verdict 0 when the reported upload is a result package (length + gzip), else 1
//   /file.api?op=manualUploadLog       stores the log upload
//   selectip.jsp                       the caller's address; /location/ip: the caller's location (loopback)
//   any other GET                      the file of that name under <data>/files (also through cache.example/r/<url>)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace CloudStandIn
{
    public class CloudService
    {
        readonly TcpListener listener;
        readonly string data;
        public readonly List<string> Requests = new List<string>();
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public CloudService(int port, string dataFolder)
        {
            data = dataFolder;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() => { try { while (true) { var c = listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } } catch (Exception) { } }) { IsBackground = true }.Start();
        }
        public void Stop() => listener.Stop();

        static void Main(string[] args)
        {
            var s = new CloudService(args.Length > 0 ? int.Parse(args[0]) : 8090, args.Length > 1 ? args[1] : "cloud-data");
            Console.WriteLine("cloud stand-in on 127.0.0.1:" + s.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream s = client.GetStream())
                try
                {
                    var head = new StringBuilder();
                    while (!head.ToString().EndsWith("\r\n\r\n")) { int b = s.ReadByte(); if (b < 0) return; head.Append((char)b); }
                    string[] lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] rl = lines[0].Split(' ');
                    var h = lines.Skip(1).Where(l => l.Contains(":")).ToDictionary(l => l.Substring(0, l.IndexOf(':')).ToLower(), l => l.Substring(l.IndexOf(':') + 1).Trim());
                    if (h.TryGetValue("expect", out string ex) && ex.StartsWith("100")) Write(s, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    // Only a Content-Length body is read. A chunked request body, which HTTP/1.1
                    // allows, is not decoded, so such a request is handled with an empty body and
                    // its chunks stay unread on the stream.
                    byte[] body = new byte[h.TryGetValue("content-length", out string cl) ? int.Parse(cl) : 0];
                    for (int off = 0, r; off < body.Length; off += r) if ((r = s.Read(body, off, body.Length - off)) <= 0) return;
                    var uri = rl[1].StartsWith("http") ? new Uri(rl[1]) : new Uri("http://" + (h.TryGetValue("host", out string host) ? host : "localhost") + rl[1]);
                    lock (Requests) Requests.Add(rl[0] + " " + uri);
                    Handle(s, rl[0], uri, h, body, ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString());
                }
                catch (IOException) { }
        }

        static void Write(Stream s, byte[] b) => s.Write(b, 0, b.Length);
        static void Reply(Stream s, int code, string type, byte[] body)
        {
            // Each connection carries a single request: the reply always says Connection: close
            // and Serve ends after Handle, so the keep-alive reuse that HTTP/1.1 servers normally
            // offer does not happen. The status text is only ever OK, Not Found or Error.
            Write(s, Encoding.ASCII.GetBytes($"HTTP/1.1 {code} {(code == 200 ? "OK" : code == 404 ? "Not Found" : "Error")}\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
            Write(s, body);
        }
        static void Json(Stream s, string json) => Reply(s, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(json));

        void Handle(Stream s, string method, Uri uri, Dictionary<string, string> h, byte[] body, string caller)
        {
            string op = Regex.Match(uri.Query, @"op=([^&]*)").Groups[1].Value, path = uri.AbsolutePath;
            string uploads = Path.Combine(data, "uploads");
            if (path.EndsWith("/file.action") || path.EndsWith("/file.api"))
            {
                Directory.CreateDirectory(uploads);
                Match m = Regex.Match(h.TryGetValue("content-type", out string ct) ? ct : "", "boundary=(.+)");
                byte[] file = m.Success ? Part(body, m.Groups[1].Value, out string name) : body;
                string fileName = Guid.NewGuid().ToString("N") + "_" + Regex.Match(Encoding.UTF8.GetString(body), "filename=\"([^\"]*)\"").Groups[1].Value.Split('/', '\\').Last();
                File.WriteAllBytes(Path.Combine(uploads, fileName), file);
                Json(s, $"{{\"op\":\"{op}\",\"code\":0,\"msg\":\"\",\"data\":{{\"fileUrl\":\"http://127.0.0.1:{Port}/uploads/{fileName}\"}}}}");
            }
            else if (path.EndsWith("/pathfinder.action") && op == "Task.report")
            {
                string url = Regex.Match(Encoding.UTF8.GetString(body), "\"fileUrl\":\"([^\"]*)\"").Groups[1].Value;
                string f = Path.Combine(uploads, url.Split('/').Last());
                bool ok = url.Length > 0 && File.Exists(f) && File.ReadAllBytes(f).Skip(4).Take(2).SequenceEqual(new byte[] { 0x1f, 0x8b });
                Json(s, $"{{\"op\":\"{op}\",\"code\":0,\"msg\":\"\",\"data\":{{\"result\":{(ok ? 0 : 1)}}}}}");
            }
            else if (path.EndsWith("/selectip.jsp")) Json(s, $"{{\"ip\":\"{caller}\"}}");
            else if (path == "/location/ip")
                Reply(s, 200, "text/plain", Encoding.UTF8.GetBytes($"countryCode=\"ZZ\";countryName=\"Loopback\";city=\"Local\";region=\"LO\";regionName=\"Local\";latitude=\"0\";longitude=\"0\";postalCode=\"0\";areaCode=\"0\";metroCode=\"0\";ak=\"{caller}\""));
            else
            {
                string f = Path.Combine(data, path.StartsWith("/uploads/") ? "uploads" : "files", Uri.UnescapeDataString(uri.AbsoluteUri.Split('/').Last()));
                if (method == "GET" && File.Exists(f)) Reply(s, 200, "application/octet-stream", File.ReadAllBytes(f));
                else Reply(s, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
        }

        static byte[] Part(byte[] body, string boundary, out string name)
        {
            string text = Encoding.GetEncoding(28591).GetString(body);
            int start = text.IndexOf("\r\n\r\n") + 4, end = text.IndexOf("\r\n--" + boundary, start);
            name = Regex.Match(text, "name=\"([^\"]*)\"").Groups[1].Value;
            return body.Skip(start).Take((end < 0 ? text.Length : end) - start).ToArray();
        }
    }
}
