/*
 * Defines JSON request and response entities. HeadReq fills the shared header at construction with
 * the API key, a timestamp from Common.GetTimeStamp and the current session id from JsonProxy,
 * leaving op and sig empty for subclasses or callers. FileUploadReq sets op to the manual log
 * upload operation, and LoginRes carries a LoginResData with the user id, name and session id.
 */
using Valnotix.Business.Global;

namespace Valnotix.Business.JSONHelper.Entitys
{
    public class HeadReq
    {
        /// <summary>
        /// 方法
        /// </summary>
        public string op { get; set; }

        /// <summary>
        /// apikey
        /// </summary>
        public string apikey { get; set; }

        /// <summary>
        /// timestamp
        /// </summary>
        public long timestamp { get; set; }

        /// <summary>
        /// sessionId
        /// </summary>
        public string sid { get; set; }

        /// <summary>
        /// signature
        /// </summary>
        public string sig { get; set; }

        public HeadReq()
        {
            this.op = string.Empty;
            this.apikey = "<API_KEY>";
            // Taken when the object is built, so a request kept before sending carries that
            // earlier time.
            this.timestamp = Common.GetTimeStamp();
            // Read at construction; a session id changed later is not reflected in an existing
            // request.
            this.sid = JsonProxy.Instance.MySid;
            this.sig = string.Empty;
        }
    }

    public class FileUploadReq : HeadReq
    {
        /// <summary>
        /// 文件类型
        /// </summary>
        public int fileType { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string ext { get; set; }

        public FileUploadReq()
        {
            this.op = "manualUploadLog";
        }
    }

    public class LoginRes : HeadRes
    {
        public LoginResData data { get; set; }

        public LoginRes()
        {
            // data is created up front so it is not null before deserialization fills it.
            this.data = new LoginResData();
        }
    }

    public class LoginResData : JsonObjectData
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public int userId { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// 会话ID 
        /// </summary>
        public string sid { get; set; }
    }
}
