// The ASP.NET host of the web pages (the captcha page): Mono's System.Web runtime in its own application domain, fed by an
// HttpListener on 127.0.0.1. The application folder is the program's folder (VerifyImage.aspx beside it).
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

/// <summary>
/// Derives from MarshalByRefObject because the instance lives in the ASP.NET application domain and
/// Run reaches it through a proxy.
/// </summary>
public class WebHost : MarshalByRefObject
{
    public static void Run(int port)
    {
        // CreateApplicationHost builds a new application domain with virtual path "/" rooted at
        // the program's folder. It returns a proxy to a WebHost created there, so Serve and
        // HttpRuntime run inside that domain.
        var host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", AppDomain.CurrentDomain.BaseDirectory);
        host.Serve("http://127.0.0.1:" + port + "/");
    }

    /// <summary>
    /// Requests are handled one at a time on the calling thread. GetContext blocks until the next
    /// request arrives, and the loop never ends.
    /// </summary>
    public void Serve(string prefix)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("serving " + prefix + " (captcha: " + prefix + "VerifyImage.aspx)");
        while (true) HttpRuntime.ProcessRequest(new Request(listener.GetContext()));
    }

    /// <summary>
    /// A null lease means the remoting proxy held by Run does not expire while Serve loops.
    /// </summary>
    public override object InitializeLifetimeService() { return null; }

    class Request : SimpleWorkerRequest
    {
        readonly HttpListenerContext c;
        /// <summary>
        /// The path and query are passed without their leading '/' and '?'. The base writer is
        /// TextWriter.Null because the body goes to the listener response through
        /// SendResponseFromMemory.
        /// </summary>
        public Request(HttpListenerContext c) : base(c.Request.Url.AbsolutePath.TrimStart('/'), c.Request.Url.Query.TrimStart('?'), TextWriter.Null) { this.c = c; }
        public override string GetHttpVerbName() { return c.Request.HttpMethod; }
        public override string GetRemoteAddress() { return c.Request.RemoteEndPoint.Address.ToString(); }
        public override string GetKnownRequestHeader(int index) { return c.Request.Headers[GetKnownRequestHeaderName(index)]; }
        public override string GetUnknownRequestHeader(string name) { return c.Request.Headers[name]; }
        public override int ReadEntityBody(byte[] buffer, int size) { return c.Request.InputStream.Read(buffer, 0, size); }
        public override void SendStatus(int statusCode, string statusDescription) { c.Response.StatusCode = statusCode; }
        /// <summary>
        /// Known headers are routed by name into the same handling as unknown ones.
        /// </summary>
        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value)
        {
            // Content-Type is set through its own property. Content-Length, Transfer-Encoding and
            // Connection are left to HttpListener, which derives them from how the body is written
            // and closed.
            if (name == "Content-Type") c.Response.ContentType = value;
            else if (name != "Content-Length" && name != "Transfer-Encoding" && name != "Connection") c.Response.Headers.Add(name, value);
        }
        public override void SendResponseFromMemory(byte[] data, int length) { c.Response.OutputStream.Write(data, 0, length); }
        /// <summary>
        /// Nothing to do here, since each chunk is already written to the listener's output stream.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        /// <summary>
        /// Closing the response completes the exchange for the client.
        /// </summary>
        public override void EndOfRequest() { c.Response.Close(); }
    }
}
