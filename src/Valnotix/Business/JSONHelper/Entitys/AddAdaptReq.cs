/*
 * Request body for adding app adaptations. Each entry in adapts describes one package by URL,
 * checksum, size, name and version. It also lists the device models it targets and any
 * per-resolution scripts, which are nested as AdaptModel and DpiScriptInfoReqData.
 */
using Valnotix.Business.JSONHelper.FastJson;

namespace Valnotix.Business.JSONHelper.Entitys
{
    public class AddAdaptReq : HeadReq
    {
        public AdaptReqData[] adapts { get; set; }
        public AddAdaptReq()
        {
            // Setting op here gives every new instance the same route, so callers only fill
            // adapts.
            op = "/apk.adapt/addAdapt";
        }

        public class AdaptReqData : JsonObjectData
        {
            public int charge { get; set; }
            public string syspfName { get; set; }
            public string packageUrl { get; set; }
            public string minVer { get; set; }
            public string appMd5 { get; set; }
            public int appSize { get; set; }
            public string appName { get; set; }
            public string appVersion { get; set; }
            public string userEmail { get; set; }
            public int[] modelIds { get; set; }
            /// <summary>
            /// modelIds lists model ids alone, while adaptModels pairs each modelId with an
            /// osVersion.
            /// </summary>
            public AdaptModel[] adaptModels { get; set; }
            public int isRec { get; set; }//1--代表apk已经经过推荐人评估筛选出来的普通或试用版apk,0--代表新注册的用户上传的apk
            public DpiScriptInfoReqData[] dpiScript { get; set; }

        }

        /// <summary>
        /// One entry per screen size, keyed by dpiHeight and dpiWidth and pointing at a script by
        /// URL.
        /// </summary>
        public class DpiScriptInfoReqData : JsonObjectData
        {
            public int dpiHeight { get; set; }
            public int dpiWidth { get; set; }
            public string scriptUrl { get; set; }
        }
        public class AdaptModel : JsonObjectData
        {
            public int modelId { get; set; }
            public string osVersion { get; set; }
        }
    }
}
