/*
 * Static helpers around the main window. SendMessage raises the Posted event with a message id and
 * a payload. The Send* shortcuts address run-script info, errors, log lines and information text
 * to the window handle held in GlobalVars. The rest are string tables for status texts, time
 * formats and run-record XML names, plus MD5 naming, DES decryption of stored values, and the
 * element names of the config file.
 */
using System;

namespace Valnotix.Business.Global
{
    /// <summary>
    /// Message bus to the main window. The original posted Win32 messages to a window handle; here every message
    /// is raised as the Posted event, which the host subscribes to.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// A generic payload: the shortcuts below put their type or level into Type, widened to
        /// long, and their text into StrParam1. They leave IntParam1 and IntParam2 at 0.
        /// </summary>
        public class MessageData { public long Type; public string StrParam1; public int IntParam1, IntParam2; }
        public enum MsgType { EVENT_PUSH_A_NEW_SETUP_PATH, EVENT_SETUP_META_RESOURCE_ERROR, EVENT_SETUP_META_PREPARED, EVENT_await_document_half }
        /// <summary>(window, message id, data, serial number)</summary>
        public static event Action<IntPtr, int, MessageData, string> Posted;
        /// <summary>
        /// Run-script ids take 0x0400 + 100 to + 104, so they stay clear of the other WM_USER-based
        /// ranges in Entities.
        /// </summary>
        public const int M_WM_TEST_MESSAGE = 0x0400 + 100, WM_RUNSCRIPT_INFO = 0x0400 + 101, WM_RUNSCRIPT_ERROR = 0x0400 + 102,
            WM_RUNSCRIPT_LOG = 0x0400 + 103, WM_INFORMATION_APPEND = 0x0400 + 104;

        /// <summary>
        /// Handlers run synchronously on the caller's thread, and an exception from a handler
        /// reaches the caller. With no subscriber the message is dropped without error.
        /// </summary>
        public static void SendMessage(IntPtr hwnd, int msg, MessageData data, string serial) => Posted?.Invoke(hwnd, msg, data, serial);
        /// <summary>
        /// A null serial marks a message that is not tied to one device.
        /// </summary>
        public static void SendMessage(IntPtr hwnd, int msg, MessageData data) => SendMessage(hwnd, msg, data, null);
        public static void SendRunScriptInfo(int type, string msg, string serial) =>
            SendMessage(GlobalVars.m_main_hwd, WM_RUNSCRIPT_INFO, new MessageData { Type = type, StrParam1 = msg }, serial);
        public static void SendRunScriptError(string msg, string serial) =>
            SendMessage(GlobalVars.m_main_hwd, WM_RUNSCRIPT_ERROR, new MessageData { StrParam1 = msg }, serial);
        /// <summary>
        /// Log and information messages carry no serial, so the receiver cannot tell which device
        /// they came from.
        /// </summary>
        public static void SendRunScriptLogs(int type, string line) =>
            SendMessage(GlobalVars.m_main_hwd, WM_RUNSCRIPT_LOG, new MessageData { Type = type, StrParam1 = line });
        public static void SendInfomationAppend(int level, string msg) =>
            SendMessage(GlobalVars.m_main_hwd, WM_INFORMATION_APPEND, new MessageData { Type = level, StrParam1 = msg });

        /// <summary>
        /// FT_Date yields 14 digits with the year first, so strings of this format sort in time
        /// order.
        /// </summary>
        public const string FT_H_M_S = "HH:mm:ss", FT_Date = "yyyyMMddHHmmss", BSLASH = "\\", DL_Report_UploadType = "result";
        /// <summary>
        /// Placeholders read {0} device, {1} task, {2} code, {3} text; passing fewer arguments than
        /// a string uses makes string.Format throw a FormatException.
        /// </summary>
        public const string DL_Thread_Runner1 = "Device {0}, task {1}: run finished with code {2} {3}", DL_Thread_Runner2 = "Task cancelled",
            DL_Thread_Runner3 = "Task run finished", DL_Thread_Runner4 = "Installing the application failed", DL_Thread_Runner5 = "Starting the application failed",
            DL_Thread_Runner6 = "Start path not found", DL_Thread_Runner7 = "Uninstalling the application failed",
            DL_Thread_Runner8 = "Downloading the script failed", DL_Thread_Runner9 = "Downloading the application failed",
            DL_Thread_Runner10 = "Task stopped", DL_Thread_Runner11 = "Unknown error";
        public const string DL_Thread_Error12 = "Device {0}, task {1}: report failed: {2}", DL_Thread_Error13 = "Saving the summary failed",
            DL_Thread_Error14 = "Device {0}, task {1}: saving the result failed: {2}", DL_Thread_Error61 = "exception";
        public const string DL_Report_Success = "Result uploaded", DL_Report_Save = "Saving the result...", DL_Report_Done = "Result saved",
            DL_Report_Failure = "Saving the result failed", DL_Report_Failure1 = "Uploading the result timed out",
            DL_Report_Failure2 = "Device {0}, task {1}: upload timed out, code {2} {3}", DL_Report_Failure4 = "The server refused the result",
            DL_Report_Failure5 = "Device {0}, task {1}: result refused, code {2} {3}", DL_Report_Result1 = "{0}_{1}";
        /// <summary>
        /// WV_Step_Name starts with a space, so appending it to another name leaves a gap between
        /// the two words.
        /// </summary>
        public const string WV_VN = "1.0", WV_VE = "UTF-8", WV_RunRecord = "RunRecord", WV_Script = "Script", WV_Resolut_X = "ResolutionX",
            WV_Resolut_Y = "ResolutionY", WV_Steps = "Steps", WV_Step = "Step", WV_Nosteps = "NoStep", WV_Steps_Name = "StepName",
            WV_Step_Name = " step", WV_DownTime = "DownTime", WV_StepsTime = "StepTime", WV_Results = "Result", WV_Illustrate = "Illustrate",
            WV_Run_X = "RunX", WV_Run_Y = "RunY", WV_Run_Z = "RunZ", WV_JavaMemory = "JavaMemory", WV_LocalMemory = "LocalMemory",
            WV_CPURate = "CpuRate", WV_Performancecategory = "PerformanceCategory", WV_Performancecategory1 = "adapt",
            WV_Logmessage3 = "Creating the record failed", WV_TXT = ".txt";
    }

    /// <summary>MD5 naming and the DES decryption of stored passwords.</summary>
    public static class Encrypt
    {
        public const string LOGIN_KEY = "LoginKey";
        /// <summary>
        /// The 16-byte hash formats as "AB-CD-…" (47 characters); removing the dashes and lowering
        /// the case gives 32 lowercase hex digits.
        /// </summary>
        public static string GetMD5Value(byte[] data)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLower();
        }
        /// <summary>
        /// An empty or null cipher returns "" before the key is used. Otherwise the first 8
        /// characters of the key, as ASCII, serve as both DES key and IV, and a key shorter than 8
        /// makes Substring throw. The cipher must be Base64, and the plain bytes are read as UTF-8
        /// under the DES defaults of .NET (CBC, PKCS7).
        /// </summary>
        public static string DesDecrypt(string key, string cipher)
        {
            if (string.IsNullOrEmpty(cipher)) return "";
            var k = System.Text.Encoding.ASCII.GetBytes(key.Substring(0, 8));
            using (var des = System.Security.Cryptography.DES.Create())
            {
                byte[] c = Convert.FromBase64String(cipher);
                return System.Text.Encoding.UTF8.GetString(des.CreateDecryptor(k, k).TransformFinalBlock(c, 0, c.Length));
            }
        }
    }

    /// <summary>Names in the client's config XML.</summary>
    public static class Xml
    {
        public const string configFileName = "config.xml", commonNode = "common", projectNode = "project", value = "value",
            commonHide = "commonHide", commonExit = "commonExit", commonExitNotify = "commonExitNotify", fileAppPath = "fileAppPath",
            fileScriptPath = "fileScriptPath", fileRunPath = "fileRunPath", netAddress = "netAddress", netPort = "netPort",
            netUserName = "netUserName", netPassword = "netPassword", netDomain = "netDomain", netUseProxy = "netUseProxy",
            isFirstUseCloud = "isFirstUseCloud", freeFreque = "freeFreque", did = "did", token = "token";
    }
}
