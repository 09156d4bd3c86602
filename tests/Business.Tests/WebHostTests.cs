/*
 * Runs the business library inside a real ASP.NET host and checks its pages and session behaviour
 * over in-process requests. WebApp.Start lays out a temporary application folder and creates a
 * host domain. Get then pushes one request through HttpRuntime using a worker request that records
 * the status, headers and body. Jobs that have no page of their own are reached through
 * ProbeHandler, which dispatches on ?job= and writes the results as text. A session carries over
 * only when the cookie from one Get is passed into the next, so those calls must stay in order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using Business;
using Xunit;

/// <summary>An ASP.NET application (Mono's System.Web) in a temporary folder: the captcha page and a probe page that runs the
/// session- and file-bound jobs inside real requests.</summary>
public class WebApp : MarshalByRefObject
{
    public static WebApp Start()
    {
        // The Guid in the folder name gives each start its own application folder.
        string dir = Path.Combine(Path.GetTempPath(), "business-web", Guid.NewGuid().ToString("N")), here = AppDomain.CurrentDomain.BaseDirectory;
        Directory.CreateDirectory(Path.Combine(dir, "bin"));
        // The host domain loads assemblies from bin, so every DLL next to the tests is copied
        // there, including the Business.Tests assembly that web.config names for the probe
        // handler.
        foreach (string f in Directory.GetFiles(here, "*.dll")) File.Copy(f, Path.Combine(dir, "bin", Path.GetFileName(f)));
        Directory.CreateDirectory(Path.Combine(dir, "Database"));
        File.Copy(Path.Combine(here, "Database", "Business.sql"), Path.Combine(dir, "Database", "Business.sql"));
        File.WriteAllText(Path.Combine(dir, "VerifyImage.aspx"), "<%@ Page Language=\"C#\" Inherits=\"Business.VerifyImagePage\" %>");
        // Maps probe.axd, for every verb, to ProbeHandler in the Business.Tests assembly.
        File.WriteAllText(Path.Combine(dir, "web.config"), "<configuration><system.web><httpHandlers><add verb=\"*\" path=\"probe.axd\" type=\"ProbeHandler, Business.Tests\" /></httpHandlers></system.web></configuration>");
        // Creates a new application domain rooted at dir and returns a WebApp living in it. Calls
        // on it cross the domain boundary, which is why WebApp derives from MarshalByRefObject.
        return (WebApp)ApplicationHost.CreateApplicationHost(typeof(WebApp), "/", dir);
    }

    /// <summary>
    /// Returning null gives the remoting proxy an unlimited lease, so the static App shared by the
    /// tests is not disconnected between slow tests.
    /// </summary>
    public override object InitializeLifetimeService() { return null; }

    /// <summary>Runs one GET request; returns status, content type, Location, the session cookie and the body.</summary>
    public object[] Get(string page, string query, string cookie)
    {
        var r = new Request(page, query, cookie);
        HttpRuntime.ProcessRequest(r);
        // The wait ends when EndOfRequest fires or after 30 seconds; after a timeout the partial
        // reply is still returned.
        r.Done.WaitOne(30000);
        // Only the name=value part before the first ';' is kept. When the response sets no cookie,
        // the caller's cookie is passed back, so chaining it keeps one session. Headers holds one
        // value per name, so only the last Set-Cookie survives.
        string sid = r.Headers.Where(h => h.Key == "Set-Cookie").Select(h => h.Value.Split(';')[0]).FirstOrDefault() ?? cookie;
        string location;
        r.Headers.TryGetValue("Location", out location);
        // Layout the tests index into: [0] status, [1] content type or "", [2] Location or null,
        // [3] cookie, [4] body bytes.
        return new object[] { r.Status, r.Headers.ContainsKey("Content-Type") ? r.Headers["Content-Type"] : "", location, sid, r.Body.ToArray() };
    }

    class Request : SimpleWorkerRequest
    {
        readonly string cookie;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public readonly MemoryStream Body = new MemoryStream();
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();
        public int Status;
        /// <summary>
        /// Output is captured by the overrides below, so the base writer is TextWriter.Null.
        /// </summary>
        public Request(string page, string query, string cookie) : base(page, query, TextWriter.Null) { this.cookie = cookie; }
        /// <summary>
        /// Only the Cookie header is supplied; every other known request header reads as absent.
        /// </summary>
        public override string GetKnownRequestHeader(int index) { return index == HeaderCookie ? cookie : null; }
        public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
        /// <summary>
        /// Stored under the standard header name, such as "Content-Type", which is the key Get
        /// looks up.
        /// </summary>
        public override void SendKnownResponseHeader(int index, string value) { Headers[GetKnownResponseHeaderName(index)] = value; }
        public override void SendUnknownResponseHeader(string name, string value) { Headers[name] = value; }
        public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
        public override void EndOfRequest() { Done.Set(); }
    }
}

/// <summary>Runs a job named by ?job= inside the request, with its session, and writes what came back.</summary>
public class ProbeHandler : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable => false;

    /// <summary>
    /// IRequiresSessionState on the class is what makes ctx.Session available in this method.
    /// </summary>
    public void ProcessRequest(HttpContext ctx)
    {
        var r = ctx.Request;
        var f = new FileControl();
        string Out;
        switch (r["job"])
        {
            // Reads the code the captcha page stored in the session, so the captcha response's
            // cookie must be sent.
            case "vcode": Out = (string)ctx.Session["VCode"]; break;
            case "addmaster": Out = new Master().MasterAddNew("chief", "pw", "'a'", 1, "1") + "," + new User().AddUserInfo("amy", "pw", "", "", 0, "", "", "", "", "", "", "", 90, "2"); break;
            // Returns without writing a body; the test expects a 302 to index.aspx for both a
            // known and an unknown id.
            case "login": new Master().MasterLogined(r["id"]); return;
            case "whoami":
                var m = new Master();
                Out = m.MasterID + "," + m.GetMasterLoginCount() + "," + m.GetMasterLastLogIP() + "," + m.GetMasterPowerList().Rows.Count + "," + new User().UserLoginCheck("amy", "pw") + "," + ctx.Session["dis"];
                break;
            case "files":
                // string.Join evaluates its arguments left to right, so each step sees the files
                // left by the one before: write, read back, check, list, delete, check, remove the
                // folder. The test expects "1,中文,True,1,1,False,1,20,1,0".
                Out = string.Join(",", f.FileWrite("/up/a/t.txt", "中文", "gb2312"), f.FileRead("/up/a/t.txt", "gb2312"), f.FileExitsts("/up/a/t.txt"),
                    f.GetDirFiles("/up/a/").Rows.Count, f.FileDelete("/up/a/t.txt"), f.FileExitsts("/up/a/t.txt"), f.DeleteFolder("/up/a/"), f.GetFileName().Length,
                    f.FileWrite("/up/b/t.txt", "x", "utf-8"), f.DeleteFolder("/up/b/"));
                break;
            case "xml":
                // Seeds one Template named b, so later reads can show that edits to a leave b's
                // title as "B".
                f.FileWrite("/x/t.xml", "<Templates><Template name=\"b\"><Resource tag=\"title\">B</Resource></Template></Templates>", "utf-8");
                Out = string.Join(",", f.InsertXmlNode("/x/t.xml", "Template", "name", "a", "Resource", "tag", "title", "A"), f.ReadXmlNode("/x/t.xml", "a", "title"),
                    f.InsertXmlNode("/x/t.xml", "a", "Resource", "tag", "intro", "I"), f.EditXmlNode("/x/t.xml", "a", "title", "A2"), f.ReadXmlNode("/x/t.xml", "a", "title"),
                    f.ReadXmlNode("/x/t.xml", "b", "title"), f.DeleteNode("/x/t.xml", "a", "intro"), f.ReadXmlNode("/x/t.xml", "a", "intro"));
                break;
            // Returns without Response.Write; the test expects a Word content type and a GB2312
            // body.
            case "doc": f.OutPutDoc("report", "<p>中文</p>"); return;
            case "shop":
                var p = new Products();
                new ProductCatalog().AddCatalog("tea", 0, 0);
                p.AddProductInfo("G1", "green", 1, "", "", "", "10", "", "10", "1", "5", "", "", "10");
                p.FlagProductInfo("1", 1);
                new Business.Common().AddAllData();
                // The leading "|" marks where these values start, because earlier calls may also
                // write to the response. The test checks only the tail, "|1,1,1,10".
                Out = "|" + new User().GetUserGroupStatic() + "," + p.GetProductInfoCountUIA("", 1) + "," + p.GetProductListUI("", 1, 5).Rows.Count + "," + new NewsCatalog().GetCatalogTable().Rows.Count;
                break;
            default: Out = "?"; break;
        }
        ctx.Response.Write(Out);
    }
}

/// <summary>
/// xUnit runs tests that share a named collection one at a time, not in parallel.
/// </summary>
[Collection("web")]
public class WebHostTests
{
    /// <summary>
    /// One host serves the whole class, so files and database rows created by one test remain for
    /// the others.
    /// </summary>
    static readonly WebApp App = WebApp.Start();

    static object[] Get(string page, string query = "", string cookie = null) { return App.Get(page, query, cookie); }
    static string Text(object[] reply) { return Encoding.UTF8.GetString((byte[])reply[4]); }

    [Fact]
    public void CaptchaPageDrawsTheSessionCode()
    {
        object[] img = Get("VerifyImage.aspx");
        Assert.Equal(200, img[0]);
        Assert.Equal("image/pjpeg", img[1]);
        using (var bmp = new Bitmap(new MemoryStream((byte[])img[4])))
        {
            Assert.Equal(new Size(70, 20), bmp.Size);
            // Requires at least one clearly blue pixel (blue above 80, red and green below 60)
            // among all 70×20 pixels.
            Assert.Contains(Enumerable.Range(0, 70).SelectMany(x => Enumerable.Range(0, 20).Select(y => bmp.GetPixel(x, y))), p => p.B > 80 && p.R < 60 && p.G < 60);
        }
        // Sending the cookie from the image response puts the probe in the same session.
        string code = Text(Get("probe.axd", "job=vcode", (string)img[3]));
        Assert.Matches("^[0-9]{4}$", code);
        // For i = 1 to 3 each digit is compared with the one before it, so "1223" would fail.
        Assert.DoesNotContain(Enumerable.Range(1, 3), i => code[i] == code[i - 1]);
    }

    [Fact]
    public void AdminLoginKeepsTheSession()
    {
        Assert.Equal("1,1", Text(Get("probe.axd", "job=addmaster")));
        object[] login = Get("probe.axd", "job=login&id=chief");
        Assert.Equal(302, login[0]);
        Assert.EndsWith("index.aspx", (string)login[2]);
        // The expected string means: id chief, login count 0, an empty last IP, no power rows,
        // user check 1, and session "dis" 90.
        Assert.Equal("chief,0,,0,1,90", Text(Get("probe.axd", "job=whoami", (string)login[3])));
        Assert.Equal(302, Get("probe.axd", "job=login&id=nobody")[0]);
    }

    [Fact]
    public void ShopPagesReadTheGroupCookie()
    {
        // Sends a GroupID cookie with an empty value.
        string body = Text(Get("probe.axd", "job=shop", "GroupID="));
        Assert.EndsWith("|1,1,1,10", body);
        Assert.Contains("新闻栏目9'", body);
    }

    [Fact]
    public void FilesAndXmlTemplates()
    {
        Assert.Equal("1,中文,True,1,1,False,1,20,1,0", Text(Get("probe.axd", "job=files")));
        Assert.Equal("1,A,1,1,A2,B,1,", Text(Get("probe.axd", "job=xml")));
        object[] doc = Get("probe.axd", "job=doc");
        // Only the media type before any ';' charset part is compared.
        Assert.Equal("application/ms-word", ((string)doc[1]).Split(';')[0]);
        Assert.Equal("<p>中文</p>", Encoding.GetEncoding("GB2312").GetString((byte[])doc[4]));
    }
}
