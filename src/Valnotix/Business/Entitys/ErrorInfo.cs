/*
 * Defines numeric result codes for task steps and maps Android package-install output to an
 * ErrorInfo carrying a code, a failure description and a suggested action. GetInstallErrorCode4Msg
 * scans the static InstallErrorMessages table for a key contained in the message and returns that
 * table entry. When no key matches, it builds a new device-error entry instead. A second table of
 * the same shape holds iOS install results, but the lookup here does not read it.
 */
using System.Collections.Generic;

namespace Valnotix.Business.Entitys
{
    public class ErrorInfo
    {
        /// <summary>
        /// Codes fall in bands: 0 is success, 10xx are failures of a run step such as install,
        /// start, download or upload, 2xxx and 3xxx are install failures (most of them come from
        /// InstallErrorMessages), and 4xxx are download failures split by remote or local side.
        /// </summary>
        public const int SUCCESS = 0;
        public const int UNOWN = -1;
        public const int INSTALL_APP_FAILED = 1001;
        public const int START_APP_FAILED = 1002;
        public const int RUNPATH_NOT_FOUND = 1003;
        public const int UNINSTALL_APP_FAILED = 1004;
        public const int DOWNLOAD_SCRIPT_ERROR = 1005;
        public const int DOWNLOAD_APP_ERROR = 1006;
        public const int ANALYZE_SCRIPT_ERROR = 1007;
        public const int UPLOAD_FILE_ERROR = 1090;
        public const int UPLOAD_RESULT_ERROR = 1091;
        public const int DEVICE_ERROR = 1092;
        public const int UNOWN_ERROR = 1093;
        public const int CANCEL_RUN_TASK = 1099;
        public const int INSTALL_FAILED_INVALID_APK = 2000;
        public const int INSTALL_FAILED_DEVICE_ERROR = 3000;
        public const int DOWNLOAD_REMOTE_ERROR = 4000;
        public const int DOWNLOAD_LOCAL_ERROR = 4050;

        /// <summary>
        /// Leaves ErrorCode at 0, which equals SUCCESS, and both message strings null, so an unset
        /// instance carries the success code.
        /// </summary>
        public ErrorInfo()
        {
        }

        public ErrorInfo(int errorCode, string errorMsg, string errorShowMsg)
        {
            this.ErrorCode = errorCode;
            this.ErrorMsg = errorMsg;
            this.ErrorShowMsg = errorShowMsg;
        }

        /// <summary>
        /// InstallErrorMessages is searched, and entries are tried in insertion order. The
        /// first key found anywhere in the upper-cased message wins, so "Success" is tested first.
        /// If nothing matches, the result is code 3000, with the raw message as detail and "请重试。"
        /// as advice. A null msg throws at ToUpper.
        /// </summary>
        public static ErrorInfo GetInstallErrorCode4Msg(string msg)
        {
            // The fallback is built fresh on each call, while a match returns the very instance
            // stored in the table; changing a returned object's properties therefore changes what
            // later matching calls return.
            ErrorInfo errorInfo = new ErrorInfo(INSTALL_FAILED_DEVICE_ERROR, msg, "请重试。");
            // Only the local copy is upper-cased; the keys are upper-cased to match.
            msg = msg.ToUpper();
            string key;
            foreach (KeyValuePair<string, ErrorInfo> pair in InstallErrorMessages)
            {
                key = pair.Key.ToUpper();
                // Matching is by substring, so surrounding text does not matter: "Failure
                // [INSTALL_FAILED_OLDER_SDK]" is upper-cased, contains that key and yields the
                // entry with code 2009.
                if (msg.IndexOf(key) != -1)
                {
                    errorInfo = pair.Value;
                    break;
                }
            }
            return errorInfo;
        }

        public int ErrorCode { get; set; }

        /// <summary>
        /// In table entries this holds the failure description; in the fallback it holds the
        /// install output as passed in, before upper-casing.
        /// </summary>
        public string ErrorMsg { get; set; }

        /// <summary>
        /// Holds the suggested action for the user; the Success entries leave both strings empty.
        /// </summary>
        public string ErrorShowMsg { get; set; }

        /// <summary>
        /// Public and mutable, so entries added at run time join the lookup; keys may be written in
        /// any case because both key and message are upper-cased before comparing. The
        /// INSTALL_FAILED_INTERNAL_ERROR entry shares code 3000 with the fallback but carries a
        /// fixed description instead of the raw output.
        /// </summary>
        public static Dictionary<string, ErrorInfo> InstallErrorMessages = new Dictionary<string, ErrorInfo>()
        {
            {"Success", new ErrorInfo(SUCCESS,"","")},
            {"INSTALL_FAILED_INVALID_APK", new ErrorInfo(INSTALL_FAILED_INVALID_APK,
                "安装出错，无法解析安装包","请选择Android4.0以上的系统及硬件，或选择模拟器系统重试。")},
            {"INSTALL_FAILED_INSUFFICIENT_STORAGE", new ErrorInfo(2001,
                "安装出错，设备存储空间不足","请清除设备存储空间后重试。")},
            {"INSTALL_FAILED_DUPLICATE_PACKAGE", new ErrorInfo(2002,
                "安装出错，设备已被广告锁定或设备已安装其他应用", "请重试。")},
            {"INSTALL_FAILED_NO_SHARED_USER", new ErrorInfo(2003,
                "安装出错，指定的共享user不存在","请重试。")},
            {"INSTALL_FAILED_UPDATE_INCOMPATIBLE", new ErrorInfo(2004,
                "安装出错，安装包的signatures与已安装的app不匹配","请重试。")},
            {"INSTALL_FAILED_SHARED_USER_INCOMPATIBLE", new ErrorInfo(2005,
                "安装出错，请求shared user与已安装的app不匹配","请选择Android4.0以上的系统及硬件，或选择模拟器系统重试。")},
            {"INSTALL_FAILED_MISSING_SHARED_LIBRARY", new ErrorInfo(2006,
                "安装出错，设备系统给app依赖的shared library丢失", "请保证设备系统正常。")},
            {"INSTALL_FAILED_REPLACE_COULDNT_DELETE", new ErrorInfo(2007,
                "安装出错，设备的App正运行中", "请退出app后重试。")},
            {"INSTALL_FAILED_DEXOPT", new ErrorInfo(2008,
                "安装出错，设备的system版本或机型不兼容","请更改选择Android4.0以上版本。")},
            {"INSTALL_FAILED_OLDER_SDK", new ErrorInfo(2009,
                "安装出错，系统较低","请更换系统或选用不同版本模拟器安装。")},
            {"INSTALL_FAILED_CONFLICTING_PROVIDER", new ErrorInfo(2010,
                "安装出错，设备上已存在同名Content provider","请重试。")},
            {"INSTALL_FAILED_NEWER_SDK", new ErrorInfo(2011, "安装出错，apk内含过高的api版本",
                "请更换系统或选用不同版本模拟器安装。")},
            {"INSTALL_FAILED_TEST_ONLY", new ErrorInfo(2012,
                "安装出错，apk为android:test=”true”","请重试。")},
            {"INSTALL_FAILED_CPU_ABI_INCOMPATIBLE", new ErrorInfo(2013,
                "安装出错，不支持native lib的CPU","请更换系统或选用不同版本模拟器安装，或更换为x86平台的测试机型。")},
            {"INSTALL_FAILED_MISSING_FEATURE", new ErrorInfo(2014, "安装出错，apk试图使用设备不支持的特性",
                "请更换系统或选用不同版本模拟器安装。")},
            {"INSTALL_FAILED_CONTAINER_ERROR", new ErrorInfo(2015,
                "安装出错，sdcard访问失败","请重试。")},
            {"INSTALL_FAILED_INVALID_INSTALL_LOCATION", new ErrorInfo(2016,
                "安装出错，安装的位置问题","请重试。")},
            {"INSTALL_FAILED_MEDIA_UNAVAILABLE", new ErrorInfo(2017, "安装出错，设备没有sdcard",
                "请更换系统或选用不同版本真机设备或模拟器安装。")},
            {"INSTALL_FAILED_UID_CHANGED", new ErrorInfo(2018,
                "安装出错，共享相同userid的app尝试改变userid","请保证设备系统正常。")},
            {"INSTALL_FAILED_VERSION_DOWNGRADE", new ErrorInfo(2019,
                "安装出错，低版本安装却选择了allo downgrade的标志","请卸载设备的app，清除设备系统的文件或使用模拟器安装。")},
            {"INSTALL_FAILED_PERMISSION_MODEL_DOWNGRADE", new ErrorInfo(2020,
                "安装出错，设备与模拟器的平台代码不匹配", "请更换系统或使用模拟器或真机安装。")},
            {"INSTALL_FAILED_NOT_SUPPORTED_ON_SDCARD", new ErrorInfo(2021,
                "安装出错，设备sdcard不匹配","请更换系统或使用模拟器或真机安装。")},
            {"INSTALL_FAILED_ABORTED", new ErrorInfo(2022, "安装出错，安装包中止或设备程序安装界\n面被退出",
                "请下载低版本app。")},
            {"INSTALL_FAILED_VERIFICATION_FAILURE", new ErrorInfo(2023,
                "安装出错，设备程序没有授权安装","请保证设备系统正常。")},
            {"INSTALL_FAILED_PACKAGE_CHANGED", new ErrorInfo(2026, "安装出错，传递给pms的安装包与app的最终安装包不同",
                "请下载低版本app。")},
            {"INSTALL_FAILED_DUPLICATE_PERMISSION", new ErrorInfo(2028,
                "安装出错，申请的权限已被其他包使用，或相同的权限名称被定义在不同的签署包","请重试。")},
            {"INSTALL_FAILED_INVALID_PERMISSION", new ErrorInfo(2029,
                "安装出错，权限组件的版本不同","请重试。")},
            {"INSTALL_FAILED_INTERNAL_ERROR", new ErrorInfo(INSTALL_FAILED_DEVICE_ERROR,
                "安装出错，设备异常", "请重试。")},
            {"INSTALL_PARSE_FAILED_NOT_APK", new ErrorInfo(3001,
                "安装出错，所选文件不是应用文件","请重试。")},
            {"INSTALL_PARSE_FAILED_BAD_MANIFEST", new ErrorInfo(3002,
                "安装出错，AndroidManifest文件解析失败", "请重试。")},
            {"INSTALL_PARSE_FAILED_UNEXPECTED_EXCEPTION", new ErrorInfo(3003,
                "安装出错，解析应用文件异常","请重试。")},
            {"INSTALL_PARSE_FAILED_NO_CERTIFICATES", new ErrorInfo(3004,
                "安装出错，签名文件异常","请重试。")}
        };

        /// <summary>
        /// Same shape as the Android table, with codes 2050 to 2052, but GetInstallErrorCode4Msg
        /// searches only InstallErrorMessages.
        /// </summary>
        public static Dictionary<string, ErrorInfo> IosInstallErrorMessages = new Dictionary<string, ErrorInfo>()
        {
            {"Success", new ErrorInfo(SUCCESS,"","")},

            {"kAMDInvalidPackageError", new ErrorInfo(2050,
                "安装出错，无法解析安装包","请使用comex解包工具下载并解包。")},
            {"kAMDMissingDataUnderTestError", new ErrorInfo(2051,
                "安装出错，系统文件被移动或删除","请强制重新安装。")},
            {"kAMDDeviceDisconnectedError", new ErrorInfo(2052,
                "安装出错，设备异常", "请保证手机连接通畅。")},
        };
    }
}
