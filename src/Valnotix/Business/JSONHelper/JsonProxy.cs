/*
 * HTTP access to the cloud API. Send performs one GET or POST with the configured timeout and
 * optional proxy, and returns the body as text. Call wraps a payload in the common envelope and
 * posts it as JSON. FileUploadSync chains a multipart upload with a report call and then notifies
 * the device. GetIpAddr and FileUploadSync log their failures and return "" or null instead of
 * throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Valnotix.Business.Entitys;
using Valnotix.Business.Global;
using Valnotix.Business.JSONHelper.Entitys;
using Valnotix.Core;

namespace Valnotix.Business.JSONHelper
{
    /// <summary>Base of the cloud API's data objects.</summary>
    public class JsonObjectData { }
    public class JsonObject : JsonObjectData { public string Name; public object Value; public JsonPropertyType Type; }

    /// <summary>HTTP client of the cloud API (GlobalVarsDefine.API_DOMAIN_URL), through the proxy of the config.</summary>
    public class JsonProxy
    {
        public static readonly JsonProxy Instance = new JsonProxy();
        /// <summary>
        /// Sent as sid in every Call envelope; it starts empty until set.
        /// </summary>
        public string MySid { get; set; } = string.Empty;

        /// <summary>
        /// A proxy is applied only when NetUseProxy is 1 and an address is set, and credentials
        /// only when a user name is set. Otherwise the request's proxy is left untouched.
        /// </summary>
        public static void ProxySetting(HttpWebRequest request)
        {
            Config c = GlobalVars.m_sys_config;
            if (c.NetUseProxy != 1 || string.IsNullOrEmpty(c.NetAddress)) return;
            var proxy = new WebProxy(c.NetAddress, c.NetPort);
            if (!string.IsNullOrEmpty(c.NetUserName)) proxy.Credentials = new NetworkCredential(c.NetUserName, c.NetPassword, c.NetDomain);
            request.Proxy = proxy;
        }

        /// <summary>
        /// A null body leaves HttpWebRequest's default GET. A non-success HTTP status or a timeout
        /// (JSON_TIMEOUT, in milliseconds) makes GetResponse throw a WebException to the caller.
        /// </summary>
        static string Send(string url, string contentType, byte[] body)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Timeout = Constants.JSON_TIMEOUT;
            ProxySetting(req);
            if (body != null)
            {
                req.Method = "POST";
                req.ContentType = contentType;
                // The request stream is disposed before GetResponse, so the whole body is written
                // when the response is awaited.
                using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            using (var resp = req.GetResponse())
            using (var r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8)) return r.ReadToEnd();
        }

        static T Call<T>(string action, string op, object data)
        {
            // The envelope carries op, key, timestamp and session id around the payload under
            // data. op is also repeated in the query string.
            string json = JsonHelper.ToJson(new { op, apikey = Constants.KEY_API, timestamp = Common.GetTimeStamp(), sid = Instance.MySid, sig = "", data });
            // For action A and op B, the POST goes to API_DOMAIN_URL/A?op=B, and the reply body is
            // deserialized as T.
            return JsonHelper.ToObject<T>(Send($"{GlobalVarsDefine.API_DOMAIN_URL}/{action}?op={op}", "application/json", Encoding.UTF8.GetBytes(json)));
        }

        /// <summary>The machine's public address from the IP check service; "" when it can't be had.</summary>
        public static string GetIpAddr()
        {
            // A null parse result or a missing ip field also yields "".
            try { return JsonHelper.ToObject<GetIpAddrRes>(Send(Constants.IPCHECK_URL, null, null))?.ip ?? ""; }
            catch (Exception e) { Log4.LogError(typeof(JsonProxy), e); return ""; }
        }

        /// <summary>
        /// Uploads a result file (File.transUpload), reports it for the task (Task.report) and hands the server's verdict
        /// (0 ok, 1 refused) to the device's task runner.
        /// </summary>
        public static TaskReportRes FileUploadSync(int fileType, string taskId, string type, string imei, int dataType, string filePath, string serial)
        {
            try
            {
                // The boundary is derived from the current ticks in hex, so it changes from call
                // to call.
                string boundary = "----" + DateTime.Now.Ticks.ToString("x");
                var ms = new MemoryStream();
                byte[] head = Encoding.UTF8.GetBytes($"--{boundary}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{Path.GetFileName(filePath)}\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                ms.Write(head, 0, head.Length);
                // The whole file is read into memory; a missing file throws here and ends in the
                // catch, which returns null.
                byte[] file = File.ReadAllBytes(filePath);
                ms.Write(file, 0, file.Length);
                byte[] tail = Encoding.UTF8.GetBytes($"\r\n--{boundary}--\r\n");
                ms.Write(tail, 0, tail.Length);
                // The query values are inserted as given.
                string url = $"{GlobalVarsDefine.API_DOMAIN_URL}/{Constants.ACTION_FILE}?op={Constants.OP_FILE_UPLOAD}&fileType={fileType}&dataType={dataType}&taskId={taskId}&imei={imei}&type={type}";
                var up = JsonHelper.ToObject<FileUploadRes>(Send(url, "multipart/form-data; boundary=" + boundary, ms.ToArray()));
                // A non-zero upload code becomes an exception carrying the server's message, which
                // is logged, and null is returned.
                if (up.code != 0) throw new Exception(up.msg);
                // The report passes on the fileUrl returned by the upload, so it must follow a
                // successful upload.
                var res = Call<TaskReportRes>(Constants.ACTION_PATHFINDER, Constants.OP_TASK_REPORT, new { taskId, imei, type, fileUrl = up.data.fileUrl });
                // The device is notified only when the report code is 0 and a device with this
                // serial is found. A non-zero response is still returned to the caller.
                if (res.code == 0) Common.GetDeviceInfo4Sn(serial)?.OnReceiveTaskReport(res.data.result);
                return res;
            }
            catch (Exception e)
            {
                Log4.LogError(typeof(JsonProxy), e);
                return null;
            }
        }
    }
}
