// Stand-in for the vendor's product-registration and warranty services, on 127.0.0.1 (the dashboard reaches the
// registration service at the address of its settings.xml, and the fixed https warranty address through its proxy
// setting pointing here: CONNECT is answered by TLS with the certificate service.pfx).
// Answers from a data folder: registration/<serial> holds the registration date (404 when absent); warranty/<serial>.xml
// holds the warranty reply (an empty wiOutputForm when absent).
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace SupportServices
{
    public class SupportServer
    {
        TcpListener listener;
        readonly string dataFolder;

        public SupportServer(string dataFolder) { this.dataFolder = dataFolder; }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>The certificate of the warranty address, which clients of this stand-in trust.</summary>
        public static X509Certificate2 Certificate { get; } =
            new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "service.pfx"), "standin");

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try { while (true) { TcpClient c = listener.AcceptTcpClient(); ThreadPool.QueueUserWorkItem(_ => Serve(c)); } }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop() { listener.Stop(); }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    string[] request = ReadHead(stream);
                    if (request[0] == "CONNECT")
                    {
                        Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
                        var tls = new SslStream(stream);
                        tls.AuthenticateAsServer(Certificate);
                        stream = tls;
                        request = ReadHead(stream);
                    }
                    Answer(stream, request[1].StartsWith("http", StringComparison.OrdinalIgnoreCase) ? new Uri(request[1]).PathAndQuery : request[1]);
                }
                catch (Exception) { }
            }
        }

        void Answer(Stream stream, string target)
        {
            int status = 200;
            string body;
            string query = target.Contains("?") ? target.Substring(target.IndexOf('?') + 1) : "";
            if (target.StartsWith("/ibapp/POIRequest.jsp", StringComparison.OrdinalIgnoreCase))
            {
                string xml = HttpUtility.ParseQueryString(query)["xml"] ?? "";
                string file = Data("warranty", Regex.Match(xml, "<serial>([^<]*)</serial>").Groups[1].Value + ".xml");
                body = file != null ? File.ReadAllText(file) : "<wiOutputForm/>";
            }
            else
            {
                string serial = HttpUtility.ParseQueryString(query)["serial"] ?? target.Substring(target.LastIndexOf('/') + 1);
                string file = Data("registration", serial);
                if (file != null) body = File.ReadAllText(file).Trim();
                else { status = 404; body = "not registered"; }
            }
            byte[] bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(body);
            Write(stream, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: text/plain; charset=ISO-8859-1\r\nContent-Length: "
                + bytes.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        string Data(string kind, string name)
        {
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return null;
            string path = Path.Combine(dataFolder, kind, name);
            return File.Exists(path) ? path : null;
        }

        static string[] ReadHead(Stream stream)
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0) break;
                head.Append((char)b);
            }
            return head.ToString().Split(' ');
        }

        static void Write(Stream stream, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            stream.Write(b, 0, b.Length);
        }

        /// <summary>SupportServices.exe port data-folder</summary>
        static void Main(string[] args)
        {
            var server = new SupportServer(args.Length > 1 ? args[1] : "support-data");
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 18080);
            Console.WriteLine("support services stand-in on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
