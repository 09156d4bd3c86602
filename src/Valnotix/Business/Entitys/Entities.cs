/*
 * Plain data holders and constants shared by the client. They cover device facts for the summary,
 * cloud task descriptions, input-device tables parsed from a phone, and monkey and log records.
 * They also hold the enums and numeric ids used to tag messages and errors. Most message ids are
 * offsets from 0x0400, the Win32 WM_USER base, so each group's value is its offset plus 1024.
 */
using System.Collections.Generic;
using Valnotix.Business.ScriptHelper.Runner;

namespace Valnotix.Business.Entitys
{
    /// <summary>Device facts written into summary.xml.</summary>
    public class SummaryDevice
    {
        public string SerialNumber, Imei, SyspfName, FingerMark, DeviceMark, ReleaseVer, BrandName, ModelName, NetType, OperatorCode,
            CpuInfo, MacAddress, DeviceUserTime, PhoneType, SimCountryIso, NetworkCountryIso, SimOperator, NetworkOperator,
            SimOperatorName, NetworkOperatorName, SubscriberId, SimSerialNumber, Line1Number, NetworkRoaming, SdkVer;
        /// <summary>
        /// DpiWidth and DpiHeight are the device screen size that FastHelper.GetTouchJs scales
        /// screenshot click points to.
        /// </summary>
        public int DpiWidth, DpiHeight, MemTotal, MemFree, RamTotal, RamAvail, RomTotal, RomAvail, sdCardTotal, SdCardAvail, CpuFreq, CpuNumbers;
        public long NetSpeedDown, NetSpeedUp, NetFlow, NetFlowUp, NetFlowDown;
    }
    public class SummaryRequire { public string TestId, TestName, ScriptVerison, Submiter, Tester; public int TestType; }
    /// <summary>A cloud task. TaskLevel: 0 smoke, 1 logic, 9 monkey.</summary>
    public class TaskInfo
    {
        public string TaskId, TaskUrl, AppUrl;
        public int TaskLevel, CustomLogic;
        public ITaskListener TaskListener;
    }
    public class AbsValue { public int Min, Max; }
    public class VirtualKey { public int x, y, w, h, standValue; }
    /// <summary>Input devices of a phone as read from getevent -p; DeviceType 1 maps scan codes through key files, 2 through KeyValues.</summary>
    public class DeviceEvents
    {
        public int DeviceType;
        /// <summary>
        /// The four tables start empty rather than null, so parsing code can add to a fresh
        /// instance without creating them first.
        /// </summary>
        public Dictionary<string, AbsValue> AbsValueses = new Dictionary<string, AbsValue>();
        public Dictionary<string, string> FileKeys = new Dictionary<string, string>();
        public Dictionary<string, int> KeyValues = new Dictionary<string, int>();
        public Dictionary<string, VirtualKey> VirtualKeys = new Dictionary<string, VirtualKey>();
    }
    public class MonkeyInfo { public string Context, FileName, LocalFilePath, RemoteFilePath; public int LastDelay, TotalDelay; }
    public class LogRecord { public long Delay, Ticks; public int KeyCode, Flag, Action, X, Y; public string LogMessage; }

    public enum DeviceStatus { STATUS_RUNING = 1, STATUS_COMPLETE = 2 }
    public enum DataSource { SOURCE_LOCAL = 1, SOURCE_REMOTE = 2 }
    public enum MessageType { TYPE_INFO, TYPE_ERROR, TYPE_COMPLETE }
    public enum TestType { TEST_ADAPT = 2, TEST_PERFORMANCE = 3 }
    /// <summary>
    /// SUCCESS is 0 and every other member carries a fixed number, so changing a value changes the
    /// number each use of that member produces.
    /// </summary>
    public enum CommonError { SUCCESS = 0, ANDROID_PAKERA_GET = 1003, DOWNLOAD_TASK = 1005, DOWNLOAD_APP = 1006, DEVICE_PARSE = 1007, STOPED = 1099 }
    public enum UrlStatus { Error, Downloaded }
    public enum DownloadType { APP, TASK }
    public enum EMessageRunScript { Normal, Running, Saving }
    public enum WinMsgOrder { WM_User_NotifyScriptHelper = 0x0400 + 200 }
    /// <summary>
    /// Members without an initializer follow the previous one, so WM_TASKMGR_TIPS_INFORMATION is
    /// 0x0400 + 301 and the last member is 0x0400 + 302.
    /// </summary>
    public enum MessageDefine { WM_TASKMGR_DEVICE_STATUSCHANGED = 0x0400 + 300, WM_TASKMGR_TIPS_INFORMATION, WM_IOSDEVICQSMCONTROL_SHOWDEVICELOADINFO }
    public enum EnumResultErrorCode { ExecCodeResultDeviceann = 1092 }

    public static class WinMessages
    {
        /// <summary>
        /// These ids run 0x0400 + 10 to 0x0400 + 15, apart from the 100, 200 and 300 ranges used by
        /// Messages, WinMsgOrder and MessageDefine.
        /// </summary>
        public const int WM_SCRIPT_SHOWIMAGE = 0x0400 + 10, WM_SCRIPT_SETPROGRESS = 0x0400 + 11, WM_SCRIPT_RUNCOMPLETE = 0x0400 + 12,
            WM_SCRIPT_REGISTERDEVICE = 0x0400 + 13, WM_SCRIPT_SHOWCOUNTTIME = 0x0400 + 14, WM_READ_BUTTON_TEXT = 0x0400 + 15;
    }
    public static class CAppDefineType { public const int CMD_MODE_DEFAULT = 0, APP_ANALYZE_FOR_SISCTESTING = 1; }
    public static class DeviceSyspfName { public const string ANDROID = "Android", IOS = "iOS"; }
    /// <summary>Entry and tag names of script and result packages (the names BinaryFile writes).</summary>
    public static class SysConst
    {
        public const string SCRIPT_PASSWORD = "", SCRIPT_SUMMARY_INF = "summary.xml", SCRIPT_RECORD_INF = "record.xml",
            SCRIPT_JS_INF = "record.js", SCRIPT_MONKEY_INF = "monkey", SCRIPT_LOG_INF = "log.log", TAG_RESULT_INFO = "ValnotixXml",
            TAG_RUN_TIME_INFO = "Runlnfo", TAG_START_MILLIS = "startTimeLen", TAG_SVN_TIME_LEN = "runCountTimeLen", FILE_EXT_CZLX = ".czlx";
    }
    public static class ConstantValue
    {
        /// <summary>
        /// Each name aliases a SysConst constant, so the values are kept only in SysConst;
        /// RecordFileName, for example, is "record.xml".
        /// </summary>
        public const string XMLAttrRoot = SysConst.TAG_RESULT_INFO, XMLAttrRunInfo = SysConst.TAG_RUN_TIME_INFO,
            XMLAttrStartTimeLen = SysConst.TAG_START_MILLIS, XMLAttrRunCountTimeLen = SysConst.TAG_SVN_TIME_LEN,
            RecordFileName = SysConst.SCRIPT_RECORD_INF, LogFileName = SysConst.SCRIPT_LOG_INF, MonkeyFileName = SysConst.SCRIPT_MONKEY_INF,
            ScriptFileName = SysConst.SCRIPT_JS_INF;
    }
    /// <summary>
    /// A null string is treated as empty, so GetBytes(null) returns a zero-length array instead of
    /// throwing.
    /// </summary>
    public static class StringHelper { public static byte[] GetBytes(string s) => System.Text.Encoding.UTF8.GetBytes(s ?? ""); }
}
