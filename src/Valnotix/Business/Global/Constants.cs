/*
 * Groups the program's fixed values in one class: integer status and type codes, timeouts and
 * intervals, byte type tags, server action and operation names, web addresses, command prefixes
 * and recording limits. It has no state and no methods. Every member is a public const, so the
 * compiler copies the value into each place that uses it, and any assembly that uses one must be
 * rebuilt when that value changes.
 */
using Valnotix.Business.Bean;
using System.IO;
using System.Windows.Forms;

namespace Valnotix.Business.Global
{
    /// <summary>
    /// The class holds only const members, which are read through the type name, so an instance is
    /// never needed.
    /// </summary>
    public class Constants
    {
        #region websocket result

        public const int CLIENT_S = 1;
        public const int CLIENT_M = 2;
        #endregion

        #region CheckDeviceThread task intervals
        /// <summary>
        /// By the millisecond reading the file's own comments give further down (300000 for 300
        /// seconds), these are 3 s, 2 s, 60 s and 10 s.
        /// </summary>
        public const int USBCHECK_INTERVAL = 3000;
        public const int USBCHECK_WAIT = 2000;
        public const int NORMAL_CHECK_INTERVAL = 60000;
        public const int DEVICE_ERROR_INTERVAL = 10000;
        #endregion

        #region 应用任务常量
        /// <summary>
        /// Three distinct task outcome codes, with waiting given 2, not a negative value.
        /// </summary>
        public const int FLAG_FAILED = 0; //任务失败
        public const int FLAG_SUCCESS = 1; //任务成功
        public const int FLAG_WAIT_ING = 2; //等待中
        #endregion

        #region 全局常量值
        // 通知消息类型
        public const int MSG_INFO = 0;
        /// <summary>
        /// Message types run 0 through 4 with no gaps.
        /// </summary>
        public const int MSG_WARN = 1;
        public const int MSG_ERROR = 2;
        public const int MSG_QUEST = 3;
        public const int MSG_KEY = 4;

        #endregion

        #region 窗体大小常量值
        // 主页面窗体大小
        public const int FORM_MAIN_W = 322;
        /// <summary>
        /// The main form is 322 wide and 260 high.
        /// </summary>
        public const int FORM_MAIN_H = 260;
        #endregion

        #region 数值编码

        /// <summary>
        /// The heartbeat wait of 30000 equals JSON_TIMEOUT.
        /// </summary>
        public const int MAX_HEARTBEAT_WAIT = 30000;
        public const int MAX_TESTINCMD_WAIT = 10000;
        // ValnotixCMD status 返回结果
        public const int TESTINCMD_STATUS_OK = 10001;
        /// <summary>
        /// The two status codes differ by one, and 10001 is the OK value.
        /// </summary>
        public const int TESTINCMD_STATUS_NO = 10000;
        // 获取用户默认输入法
        public const byte IME_USERDEFAULT = 0x00;
        /// <summary>
        /// These are byte values, not int, unlike most codes here.
        /// </summary>
        public const byte IME_VALNOTIX = 0x01;

        // 签名参数
        public const string KEY_API = "<API_KEY>";
        public const string KEY_SECRET = "<API_SECRET>";

        public const int DEVICE_STATE_FREE = 0;
        public const int DEVICE_STATE_OCCUPATION = 1;
        /// <summary>
        /// The unknown state is 9, leaving 2 to 8 unused between it and the known states.
        /// </summary>
        public const int DEVICE_STATE_UNKNOW = 9;
        #endregion

        #region WEBWebView URL

        // 测试服务器测试JSON-URL
        public const string JSON_URL = "https://mapi.cloudcheck.example/";
        // 测试服务器IP查看地址
        public const string IPCHECK_URL = "http://www.cloudcheck.example/selectip.jsp";
        // 临时可用帐户
        public const string TEMP_USERCODE = "demo.user@mail.example";
        public const string TEMP_PWD = "<TEMP_PASSWORD>";
        // SSO 注册页面WEBURL
        public const string REGISTRY_WEB_URL = "http://sso.cloudcheck.example/user.action?op=Reg.layout";
        // 专业适配版(查看)
        public const string WEB_DEEP_ADAPT_LIST_URL = "http://realauto.cloudcheck.example/realauto.action?op=RealAuto.list";
        // 专业适配版(创建)
        public const string WEB_CREATE_DEEP_ADAPT_URL = "http://real.cloudcheck.example/realauto.action?op=RealAuto.createDeep";
        // 云测试社区
        public const string WEB_SNS_URL = "http://sns.cloudcheck.example";
        // 常见问题解答
        public const string WEB_FAQ = "http://www.cloudcheck.example/portal.action?op=Portal.faq";

        // 用户协议
        public const string WEB_CLOUD_AGREEMENT_WEB = "http://i.cloudcheck.example/agreement.html";
        // 首页
        public const string WEB_MAIN_PAGE_URL = "http://www.cloudcheck.example";

        #endregion

        #region WEB-Service Parameters

        /* JSON通信操作Action名称 */
        public const string ACTION_USER = "user.action";
        /// <summary>
        /// The trailing note pairs this action with OP_HEARTBEAT and OP_TASK_REPORT below.
        /// </summary>
        public const string ACTION_PATHFINDER = "pathfinder.action"; //Pathfinder.heartbeat/Task.report
        public const string ACTION_FILE = "file.action";
        public const string ACTION_PFCFG = "pfcfg.action";
        public const string ACTION_REALAUTO = "realauto.action";
        public const string ACTION_REALAPP = "realapp.action";

        /* 登录 OP_USER_LOGIN */
        public const string OP_USER_LOGIN = "User.login";
        /// <summary>
        /// Operation names use an "Object.method" form whose object part matches an action name's
        /// prefix, as "User.login" does with "user.action".
        /// </summary>
        public const string OP_USER_PERMISSIONS = "Permissions.getUserFunctions";

        /* 发送心跳 OP_HEARTBEAT */
        public const string OP_HEARTBEAT = "Pathfinder.heartbeat";

        /* 发送设备信息 OP_DEVICE_REPORT */
        public const string OP_DEVICE_REPORT = "Device.infoReport";

        /* 发送测试任务结果 OP_TASK_REPORT */
        public const string OP_TASK_REPORT = "Task.report";

        /* 获取URLMD5 OP_GET_URL_MD5 */
        public const string OP_GET_URL_MD5 = "RealApp.getAppByCMd5";

        /* 上传文件 OP_FILE_UPLOAD */
        public const string OP_FILE_UPLOAD = "File.transUpload";

        /* 获取设备型号和版本 OP_GET_MODELS */
        public const string OP_GET_MODELS = "Model.getModels";

        /* 获取设备标本信息[型号/版本/设备状态/设备标本ID] OP_GET_SPECIMES */
        public const string OP_GET_SPECIMES = "Device.getSpecimens";

        /* 通过APP包MD5检查应用是否被适配 OP_MODELNUM_MD5 */
        public const string OP_MODELNUM_MD5 = "RealAuto.getAppModelNumByMd5";

        /* 专业适配提交应用适配结果 OP_ADD_ADAPT */
        public const string OP_ADD_ADAPT = "RealAuto.addAdapt";

        /// <summary>
        /// Held as a string, so any comparison with it is a string comparison, not a numeric one.
        /// </summary>
        public const string ERRCODE_LOGINUSER_INVALID = "10014";
        #endregion

        #region Json Constants

        /// <summary>
        /// The upload timeout of 300000 is ten times JSON_TIMEOUT.
        /// </summary>
        public const int FILE_UPLOAD_TIMEOUT = 300000;
        public const int JSON_TIMEOUT = 30000;
        public const int JSON_FILE_TYPE_RECORD = 2;
        /// <summary>
        /// 2 and 3 match FILE_TYPE_RECORD_SCRIPT and FILE_TYPE_RUN_SCRIPT, and also
        /// JSON_DATA_RECORD and JSON_DATA_RUN.
        /// </summary>
        public const int JSON_FILE_TYPE_RUN = 3;

        // 执行json数据类型设定
        public const byte JSON_DATA_COMM = 0x00;    // 通用
        public const byte JSON_DATA_APP = 0x01;    // 应用包
        public const byte JSON_DATA_RECORD = 0x02;    // 录制脚本
        public const byte JSON_DATA_RUN = 0x03;    // 执行脚本
        /// <summary>
        /// Byte tags 0x00 to 0x04 are contiguous, and this last one has no note like the others.
        /// </summary>
        public const byte JSON_DATA_ITEST = 0x04;

        #endregion

        #region 文件常量字段
        /// <summary>
        /// The app type 1 matches JSON_DATA_APP.
        /// </summary>
        public const int FILE_TYPE_APP = 1;
        public const int FILE_TYPE_RECORD_SCRIPT = 2;
        public const int FILE_TYPE_RUN_SCRIPT = 3;
        #endregion

        #region 系统平台
        public const string SYSPF_TYPE_ANDROID = "android";
        /// <summary>
        /// Both platform names are lowercase, so an exact match needs lowercase input.
        /// </summary>
        public const string SYSPF_TYPE_IOS = "ios";
        #endregion

        #region CMD命令常量字段

        // 传入json包为录制脚本格式
        public const string CMD_CONST = "T-E-S-T-IN-";
        /// <summary>
        /// Each prefix below is CMD_CONST followed by a tag and a colon; for example, CMD_CONST
        /// plus "T:" gives this value.
        /// </summary>
        public const string CMD_CONST_RECORD = "T-E-S-T-IN-T:";
        public const string CMD_CONST_DEVICEINFOS = "T-E-S-T-IN-INFO:";
        // 屏幕旋转指令
        public const string CMD_CONST_ROTATE = "T-E-S-T-IN-RT:";

        #endregion

        #region Script parameters

        // 正常模式，采集20张图片
        public const int SCRIPT_NOFREE_MAX_IMAGES = 20;
        // 本地模式，采集6张图片
        public const int SCRIPT_FREE_MAX_IMAGES = 6;

        // 正常模式，录制时间300秒, 5分钟
        public const int SCRIPT_NOFREE_MAX_TIME = 300000;
        // 本地模式，录制时间120秒, 2分钟
        public const int SCRIPT_FREE_MAX_TIME = 120000;
        #endregion

        #region DataSource
        public const int DATA_SOURCE_LOCAL = 1;
        /// <summary>
        /// The two data sources are 1 and 2, with 0 left unused.
        /// </summary>
        public const int DATA_SOURCE_REMOTE = 2;
        #endregion

    }
}
