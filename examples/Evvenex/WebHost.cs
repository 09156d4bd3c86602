// Host: Mono's ASP.NET (ApplicationHost + HttpRuntime.ProcessRequest) runs the pages of the missing web site in the
// program's folder (web.config beside it), keeping the cookies between requests as a browser does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Evvenex.Example
{
    public class WebHost : MarshalByRefObject
    {
        internal static Func<Page, object[], string> Job;
        internal static object[] Args;
        readonly Dictionary<string, string> cookies = new Dictionary<string, string>();

        /// <summary>Starts the web application in the program's folder; ASP.NET loads its assemblies from bin/, so they are copied there.</summary>
        public static WebHost Start()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory, bin = Path.Combine(dir, "bin");
            Directory.CreateDirectory(bin);
            foreach (string f in Directory.GetFiles(dir))
                if (f.EndsWith(".dll") || f.EndsWith(".exe")) File.Copy(f, Path.Combine(bin, Path.GetFileName(f)), true);
            return (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", dir);
        }

        public override object InitializeLifetimeService() => null;

        /// <summary>Requests page.aspx, whose Load runs the job on the page; returns what the job returned.</summary>
        public string Run(Func<Page, object[], string> job, params object[] args)
        {
            lock (cookies)
            {
                Job = job; Args = args;
                var output = new StringWriter();
                var request = new Request(output, this);
                HttpRuntime.ProcessRequest(request);
                request.Done.WaitOne(30000);
                return output.ToString();
            }
        }

        public void ClearCookies() { lock (cookies) cookies.Clear(); }

        public string Cookie(string name) { lock (cookies) return cookies.TryGetValue(name, out string v) ? v : null; }

        public string[] CookieNames() { lock (cookies) return new List<string>(cookies.Keys).ToArray(); }

        class Request : SimpleWorkerRequest
        {
            readonly WebHost host;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public Request(TextWriter output, WebHost host) : base("page.aspx", "", output) { this.host = host; }

            public override string GetKnownRequestHeader(int index)
            {
                if (index != HeaderCookie) return base.GetKnownRequestHeader(index);
                var parts = new List<string>();
                foreach (var c in host.cookies) parts.Add(c.Key + "=" + c.Value);
                return string.Join("; ", parts);
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                if (index == HeaderSetCookie) SetCookie(value);
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                if (name.Equals("Set-Cookie", StringComparison.OrdinalIgnoreCase)) SetCookie(value);
            }

            void SetCookie(string header)
            {
                string pair = header.Split(';')[0];
                int eq = pair.IndexOf('=');
                string name = pair.Substring(0, eq).Trim(), value = pair.Substring(eq + 1).Trim();
                if (value.Length == 0) host.cookies.Remove(name); else host.cookies[name] = value;
            }

            public override void EndOfRequest() { base.EndOfRequest(); Done.Set(); }
        }
    }

    /// <summary>A page as ASP.NET 1.x laid it out: Controls[0] a literal, Controls[1] the form. The job fills the form and runs.</summary>
    public class JobPage : Page, IRequiresSessionState
    {
        string result;

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            Controls.Add(new LiteralControl("<html><body>"));
            Controls.Add(new HtmlForm { ID = "form1" });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try { result = WebHost.Job(this, WebHost.Args); }
            catch (Exception ex) { result = "!" + ex.GetBaseException(); }
        }

        protected override void Render(HtmlTextWriter writer) { writer.Write(result); }
    }
}
