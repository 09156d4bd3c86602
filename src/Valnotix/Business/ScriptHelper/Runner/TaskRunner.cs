/*
 * Drives one test task on one device. StartTask fills a run policy from the client type and task
 * level, gets a script runner from the factory, and starts ThreadTaskRun on a new thread. That
 * thread downloads the task package and app file with up to three tries, parses the package,
 * checks that a package name was found, runs the script and reports. Each step passes its outcome
 * through deviceInfo.SummaryRunInfo.ErrorCode, and each later step runs only while that code is
 * SUCCESS, except Report. Downloaded files are cached under MD5-of-URL names and tracked in
 * GlobalVars.LocalTaskInfos, which runners share under a lock.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;

using Valnotix.Business.Entitys;
using Valnotix.Business.Global;
using Valnotix.Business.ScriptHelper.Entitys;
using Valnotix.Business.FileHelper;
using IosManager.Entities;

namespace Valnotix.Business.ScriptHelper.Runner
{
    /// <summary>
    /// Holds per-task state for one device: taskId, scriptInfo, scriptRunner and the worker thread.
    /// Each StartTask overwrites these fields, and the worker thread reads them until it ends.
    /// </summary>
    class TaskRunner : ITaskRunner
    {

        /// <summary>
        /// StartTask sets this to true before the thread starts, and ThreadTaskRun's finally block
        /// clears it, so IsRunningTask reports true through download, parse, execution and report.
        /// </summary>
        private bool isRunningTask = false;
        private readonly DeviceInfo deviceInfo;
        private ScriptInfo scriptInfo;
        private Thread threadTaskRunner;
        /// <summary>
        /// Created by ScriptRunnerFactory in StartTask. ExecScript, Report and OnReceiveTaskReport
        /// forward to it and do nothing while it is null, as it is before the first StartTask.
        /// </summary>
        private IScriptRunner scriptRunner;
        private readonly string initMonkeyPath;
        /// <summary>
        /// taskId and imei only prefix log entries, and serialNumber addresses UI messages. message
        /// is scratch text that each step overwrites before sending it to the UI or storing it as
        /// ErrorMsg.
        /// </summary>
        private string taskId, imei, serialNumber, message;

        /// <summary>
        /// imei and serialNumber are read once here from the device summary, so later changes to
        /// di.SummaryDevice do not reach the log prefixes or message routing.
        /// </summary>
        public TaskRunner(DeviceInfo di)
        {
            deviceInfo = di;
            imei = di.SummaryDevice.Imei;
            serialNumber = di.SummaryDevice.SerialNumber;

            Common.CreateDir(initMonkeyPath);
        }
        /// <summary>
        /// Returns as soon as the worker thread is started. SummaryRunInfo is replaced before the
        /// ScriptInfo is built, so codes from an earlier run don't carry over. The policy is
        /// attached before the factory call and the thread start, so the worker sees only this
        /// task's settings.
        /// </summary>
        public void StartTask(TaskInfo taskInfo)
        {
            taskId = taskInfo.TaskId;
            isRunningTask = true;
            deviceInfo.SummaryRunInfo = new SummaryRunInfo();
            scriptInfo = new ScriptInfo(taskInfo, deviceInfo);

            RunTaskPloy runTaskPloy = new RunTaskPloy();
            // Client type 2 sets every install, download, run and clean flag, plus the interval,
            // click count and report flag. Other client types set the same flags, several with
            // opposite values, but leave the interval, click count and report flag to the
            // task-level block or to RunTaskPloy's defaults.
            if (GlobalVars.m_client_type == 2)
            {
                runTaskPloy.RunTask_SendEventInterval = 1000;
                runTaskPloy.RunTask_ClickMaxCount = 5;
                runTaskPloy.RunTask_ReportResult = true;
                runTaskPloy.Install_SdcardFirst = true;
                runTaskPloy.Install_InputKeyHome = true;
                runTaskPloy.Install_ReInstall = true;
                runTaskPloy.Install_RmUserPacksFirst = true;
                runTaskPloy.Download_FromCacheUrlFirst = true;
                runTaskPloy.RunTask_SaveTempImg = true;
                runTaskPloy.RunTask_MuteFirst = true;
                runTaskPloy.RunTask_CloseAirplan = true;
                runTaskPloy.RunTask_OpenWifi = true;
                runTaskPloy.RunTask_OffScreenTimeout = true;
                runTaskPloy.RunTask_ListenCallState = false;
                runTaskPloy.CleanTask_KillAppProcess = true;
                runTaskPloy.CleanTask_Lock = false;
                runTaskPloy.CleanTask_RmResultBinaryFile = false;
                runTaskPloy.CleanTask_RmScriptFile = false;
                runTaskPloy.CleanTask_RmAppFile = false;
            }
            else
            {
                runTaskPloy.Install_SdcardFirst = true;
                runTaskPloy.Install_InputKeyHome = true;
                runTaskPloy.Install_ReInstall = true;
                runTaskPloy.Install_RmUserPacksFirst = false;
                runTaskPloy.Download_FromCacheUrlFirst = false;
                runTaskPloy.RunTask_SaveTempImg = false;
                runTaskPloy.RunTask_MuteFirst = false;
                runTaskPloy.RunTask_CloseAirplan = false;
                runTaskPloy.RunTask_OpenWifi = false;
                runTaskPloy.RunTask_OffScreenTimeout = false;
                runTaskPloy.RunTask_ListenCallState = true;
                runTaskPloy.CleanTask_KillAppProcess = false;
                runTaskPloy.CleanTask_Lock = true;
                runTaskPloy.CleanTask_RmResultBinaryFile = true;
                runTaskPloy.CleanTask_RmScriptFile = true;
                runTaskPloy.CleanTask_RmAppFile = true;
            }
            // The task level is applied after the client-type block, so its interval, click count
            // and report flag win. For example, client type 2 with level 9 ends with interval 5000
            // and ReportResult false, not 1000 and true. Levels other than 0, 1 and 9 set no
            // timeout or image counts, which leaves RunTaskPloy's defaults in place.
            if (taskInfo.TaskLevel == 1)
            {
                //logic
                runTaskPloy.RunTask_SendEventInterval = 3000;
                runTaskPloy.RunTask_ClickMaxCount = 5;
                runTaskPloy.RunTask_ReportResult = true;
                runTaskPloy.RunTask_TimeOut = 300000;
                runTaskPloy.RunTask_ImageCount = 12;
                runTaskPloy.RunTask_Min_ImageCount = 12;
            }
            else if (taskInfo.TaskLevel == 0)
            {
                //smoke
                runTaskPloy.RunTask_SendEventInterval = 1000;
                runTaskPloy.RunTask_ClickMaxCount = 5;
                runTaskPloy.RunTask_ReportResult = true;
                runTaskPloy.RunTask_TimeOut = 60000;
                runTaskPloy.RunTask_ImageCount = 6;
                runTaskPloy.RunTask_Min_ImageCount = 4;
            }
            else if (taskInfo.TaskLevel == 9)
            {
                //monkey
                runTaskPloy.RunTask_SendEventInterval = 5000;
                runTaskPloy.RunTask_ClickMaxCount = 10;
                runTaskPloy.RunTask_ReportResult = false;
                runTaskPloy.RunTask_TimeOut = 600000;
                runTaskPloy.RunTask_ImageCount = 20;
                runTaskPloy.RunTask_Min_ImageCount = 20;
            }

            // The policy must be attached before CreateScriptRunner receives scriptInfo, and
            // before Download reads RunTaskPloy.Download_FromCacheUrlFirst on the worker thread.
            scriptInfo.RunTaskPloy = runTaskPloy;

            scriptRunner = ScriptRunnerFactory.Instance.CreateScriptRunner(scriptInfo);
            // IsBackground is left at Thread's default of false, so this foreground thread keeps
            // the process alive until the task finishes.
            threadTaskRunner = new Thread(new ThreadStart(ThreadTaskRun));
            threadTaskRunner.Name = "ThreadTaskRun";
            threadTaskRunner.Start();

        }

        /// <summary>
        /// Can be called from another thread while ThreadTaskRun is working, and ThreadTaskRun's
        /// finally block calls it again. After a normal finish, this leaves SummaryRunInfo as
        /// STOPED with the stop message, after Report has already been called.
        /// </summary>
        public void StopTask()
        {
            if (scriptInfo != null)
                scriptInfo.IsCancel = true;

            if (deviceInfo.SummaryRunInfo != null)
            {
                // Setting STOPED makes the download retry loop in ThreadTaskRun quit at its next
                // check instead of starting another attempt.
                deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.STOPED;
                deviceInfo.SummaryRunInfo.ErrorMsg = "任务停止!";
            }
            if (scriptRunner != null)
                scriptRunner.StopScript();
        }

        public bool IsRunningTask()
        {
            return isRunningTask;
        }

        #region Thread Task Run

        /// <summary>
        /// Runs the whole task on the worker thread in order: download, parse, package-name check,
        /// execution and report. Every step except Report is gated on ErrorCode still being
        /// SUCCESS. Any exception is logged and swallowed, and the finally block stops the task,
        /// clears isRunningTask and marks the device idle on every exit path.
        /// </summary>
        public void ThreadTaskRun()
        {
            deviceInfo.Status = 1;//执行中
            try
            {
                //======================设备获取任务======================                
                message = "尝试获取PKG任务文件...";
                Messages.MessageData md = new Messages.MessageData();
                md.Type = 0;
                md.StrParam1 = message;
                Messages.SendMessage(GlobalVars.m_main_hwd, Messages.M_WM_TEST_MESSAGE, md, serialNumber);//提示

                // Makes up to three download attempts, with a 10000 ms sleep after each failure,
                // including the last one. Three failures therefore wait 30 seconds in total, while
                // one failure followed by a success waits 10 seconds. STOPED is checked before
                // calling DownloadTask because DownloadTask resets ErrorCode to SUCCESS when it
                // starts.
                for (int i = 0; i < 3; i++)
                {
                    if (deviceInfo.SummaryRunInfo.ErrorCode == (int)CommonError.STOPED)
                        break;
                    DownloadTask(scriptInfo.RemoteTaskInfo);
                    if (deviceInfo.SummaryRunInfo.ErrorCode == (int)CommonError.SUCCESS)
                        break;
                    Thread.Sleep(10000);
                }

                //======================解析任务======================
                if (deviceInfo.SummaryRunInfo.ErrorCode == (int)CommonError.SUCCESS)
                    ParseTask(scriptInfo.LocalTaskInfo);

                // A successful parse with an empty package name is turned into an error for
                // Android and iOS devices. Any other SyspfName passes with the empty name.
                if (deviceInfo.SummaryRunInfo.ErrorCode == (int)CommonError.SUCCESS)
                    if (string.IsNullOrEmpty(deviceInfo.SummaryApplication.PackageName))
                        if (deviceInfo.SummaryDevice.SyspfName.Equals("Android"))
                        {
                            deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.ANDROID_PAKERA_GET;
                            deviceInfo.SummaryRunInfo.ErrorMsg = "应用解析失败";
                        }
                        else if (deviceInfo.SummaryDevice.SyspfName.Equals("iOS"))
                        {
                            deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.ANDROID_PAKERA_GET;
                            deviceInfo.SummaryRunInfo.ErrorMsg = "应用解析失败";
                        }
                if (deviceInfo.SummaryRunInfo.ErrorCode == (int)CommonError.SUCCESS)
                {
                    // Replaces the AppFile path read from SUMMARY.XML with the locally cached app
                    // path, so the runner receives the downloaded file's location.
                    deviceInfo.SummaryApplication.AppLocalPath = scriptInfo.LocalTaskInfo.AppLocalPath;
                    ExecScript();
                }

                // Called whether or not an earlier step failed, so a download or parse error code
                // also reaches the runner's Report. It is skipped only when an exception escapes
                // first.
                Report();

            }
            catch (Exception e)
            {
                // Exceptions are not rethrown. The thread ends through the finally block, and the
                // failure shows only in the log and in whatever ErrorCode was already set.
                Log4.LogError(this, string.Format(@"[{0},{1},{2}] 任务运行失败。", imei, taskId, "ThreadTaskRun"), e);
            }
            finally
            {
                // Runs on both normal and exceptional exits. isRunningTask is cleared only after
                // StopTask has set the cancel flag and the STOPED code.
                StopTask();
                isRunningTask = false;
                deviceInfo.Status = 0; //空闲状态
            }
        }

        /// <summary>
        /// When called from ThreadTaskRun, this runs only after download and parse succeeded. With
        /// no runner it does nothing.
        /// </summary>
        public void ExecScript()
        {
            if (scriptRunner != null)
                scriptRunner.ExecScript(scriptInfo);
        }

        public void Report()
        {
            if (scriptRunner != null)
                scriptRunner.Report(scriptInfo);
        }

        /// <summary>
        /// Forwards an error code received for this task to the runner. The code is dropped if no
        /// runner has been created.
        /// </summary>
        public void OnReceiveTaskReport(int errorCode)
        {
            if (scriptRunner != null)
                scriptRunner.OnReceiveTaskReport(errorCode);
        }
        #endregion
        #region  ThreadTaskRun方法- 解析任务相关方法
        /// <summary>
        /// Chooses how to parse by CustomLogic. CMD_MODE_DEFAULT lets the device shell parse the
        /// downloaded app file, and APP_ANALYZE_FOR_SISCTESTING reads the .COM task package. Any
        /// other value leaves ErrorCode at SUCCESS with nothing parsed. Failures set DEVICE_PARSE
        /// and ErrorMsg for ThreadTaskRun to check.
        /// </summary>
        private void ParseTask(LocalTaskInfo localTaskInfo)
        {
            message = "解析任务包...";
            Messages.SendRunScriptInfo(4, message, serialNumber);
            if (scriptInfo.RemoteTaskInfo.CustomLogic == CAppDefineType.CMD_MODE_DEFAULT)
            {
                ErrorInfo androidError = deviceInfo.DeviceShell.ParseApp(localTaskInfo.AppLocalPath, false);
                if (androidError.ErrorCode != (int)CommonError.SUCCESS)
                {
                    message = "解析任务包失败, 读取apk文件失败";
                    deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.DEVICE_PARSE;
                    deviceInfo.SummaryRunInfo.ErrorMsg = message;
                    return;
                }
                // The app URL is copied only after a successful parse. On failure the method
                // returns before touching SummaryApplication.
                deviceInfo.SummaryApplication.AppRemoteUrl = localTaskInfo.AppRemoteUrl;
            }
            else if (scriptInfo.RemoteTaskInfo.CustomLogic == CAppDefineType.APP_ANALYZE_FOR_SISCTESTING)
            {
                if (!AnalysisBinaryFile())
                {
                    message = "解析任务包失败, 读取任务文件失败";
                    deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.DEVICE_PARSE;
                    deviceInfo.SummaryRunInfo.ErrorMsg = message;
                    return;
                }
                // SummaryApplication is replaced only when the package contains a SUMMARY.XML
                // entry. Without one it keeps its previous value, and this check passes only if
                // that value is non-null.
                if (deviceInfo.SummaryApplication == null)
                {
                    message = "解析任务包失败, 从任务文件获取应用信息失败";
                    deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.DEVICE_PARSE;
                    deviceInfo.SummaryRunInfo.ErrorMsg = message;
                }
            }
        }
        #region ParseTask方法- AnalysisBinaryFile 解析[.COM]文件相关方法
        /// <summary>
        /// Reads the whole .COM file, lets BinaryFile split it into named entries, and routes
        /// SUMMARY.XML, SCRIPT.JS and MONKEYS.TXT into scriptInfo and deviceInfo. Returns false
        /// when the file can't be read or any entry fails to parse, including XML, number and
        /// monkey-script errors. Entries handled before the failure keep what they set.
        /// </summary>
        private bool AnalysisBinaryFile() //压缩文件的生成&解压算法
        {
            string localTaskPath = scriptInfo.LocalTaskInfo.TaskLocalPath;
            //Step1:	从下载存储目录，将文件以字节流的方式读入到byte数组。
            //Step2:	使用byte数组初始化BinaryFile对象。
            //Step3:	调用BinaryFile.ReadAllFiles方法，读取.COM文件中所有的文件对象(以字节流的方式获得文件名对象和文件数据对象)并存于List<MemFileInfo>对象中。	

            byte[] taskBytes = null;
            try
            {
                FileStream fileStream = new FileStream(localTaskPath, FileMode.Open, FileAccess.Read);
                // The buffer is sized to the file's length, so the whole package is held in memory
                // for BinaryFile.
                taskBytes = new byte[fileStream.Length];
                fileStream.Read(taskBytes, 0, (int)fileStream.Length);
                fileStream.Close();
            }
            catch (Exception e)
            {
                Log4.LogError(this, string.Format(@"[{0},{1},{2}] 获取任务文件失败。", imei, taskId, "AnalysisCOM"), e);
                return false;
            }


            try
            {
                BinaryFile binaryFile = new BinaryFile();
                List<MemFileInfo> memFileInfos = binaryFile.ReadAllFiles(taskBytes, Common.GetTempDirPath()); //临时文件目录

                foreach (MemFileInfo memFileInfo in memFileInfos)
                {
                    // Entry names arrive as bytes in the system default encoding, padded with
                    // NULs. Stripping the NULs lets a padded SUMMARY.XML name match exactly. The
                    // comparisons are case-sensitive, so summary.xml would be ignored.
                    string fileName = Encoding.Default.GetString(memFileInfo.FileName).Replace("\0", "");
                    if (fileName.Equals(@"SUMMARY.XML"))
                    {
                        // Entry contents, unlike the names, are decoded as UTF-8.
                        string summaryStr = Encoding.UTF8.GetString(memFileInfo.FileData);

                        // Step5:取得任务简介信息，存储于ScriptInfo.SummaryInfo对象中。
                        SummaryRequire summaryRequire = getSummaryRequire(summaryStr);
                        // Each of the three getters parses the same XML text separately. All three
                        // results are built before any is stored, so a parse error in one leaves
                        // scriptInfo and deviceInfo untouched by this entry.
                        SummarySecurity summarySecurity = getSummarySecurity(summaryStr);
                        SummaryApplication appInfo = getSummaryAppInfo(summaryStr);

                        scriptInfo.SummaryRequire = summaryRequire;
                        scriptInfo.SummarySecurity = summarySecurity;
                        deviceInfo.SummaryApplication = appInfo;

                    }
                    else if (fileName.Equals(@"INFO.XML")) { //安全信息文件。
                       
                    }
                    else if (fileName.Equals(@"SCRIPT.JS"))
                    {
                        string jsScript = Encoding.UTF8.GetString(memFileInfo.FileData);
                        scriptInfo.JsScript = jsScript;
                        // Both the raw script and the command list parsed from it are kept on
                        // scriptInfo.
                        scriptInfo.JsScriptCmdList = GetCmdList(jsScript);
                    }
                    else if (fileName.Equals(@"MONKEYS.TXT"))
                    {
                        string monkeyScript = Encoding.UTF8.GetString(memFileInfo.FileData);
                        List<MonkeyInfo> monkeyInfos = GetMonkeyList(monkeyScript);
                        // MonkeyScript keeps the unsplit text, while MonkeyFiles holds the
                        // numbered segments. A malformed end line makes GetMonkeyList throw, and
                        // the catch below turns that into false.
                        scriptInfo.MonkeyScript = monkeyScript;
                        scriptInfo.MonkeyFiles = monkeyInfos;
                    }

                }

                // Reaching here means every entry was handled without an exception. It does not
                // require any particular entry to have been present.
                return true;

            }
            catch (Exception e)
            {
                Log4.LogError(this, string.Format(@"[{0},{1},{2}] 任务运行失败。", imei, taskId, "AnalysisCOM"), e);
                return false;
            }
        }
        #region AnalysisBinaryFile方法-辅助解析方法。
        /// <summary>
        /// Returns the matched node's text, or null when the XPath matches nothing. Callers differ
        /// in how they treat that null.
        /// </summary>
        private static string SelectValue(XmlDocument doc, string xpath) => doc.SelectSingleNode(xpath)?.InnerText;

        private SummaryRequire getSummaryRequire(string summaryXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = summaryXml;

            string testId = SelectValue(xmlDoc, @"/TTesting/Information/TestId"); //任务ID
            string testName = SelectValue(xmlDoc, @"/TTesting/Information/TestName"); //任务名称
            // TestType is the only required field here. A missing node gives int.Parse a null,
            // which throws and fails the whole package analysis, while the string fields simply
            // stay null.
            int testType = int.Parse(SelectValue(xmlDoc, @"/TTesting/Information/TestType")); //任务类型
            string scriptVersion = SelectValue(xmlDoc, @"/TTesting/Information/Version"); //任务脚本版本号
            string submiter = SelectValue(xmlDoc, @"/TTesting/Information/Submiter"); //任务提交者
            string tester = SelectValue(xmlDoc, @"/TTesting/Information/Tester"); //任务测试者

            SummaryRequire summaryRequire = new SummaryRequire();
            summaryRequire.TestId = testId;
            summaryRequire.TestName = testName;
            summaryRequire.TestType = testType;
            summaryRequire.ScriptVerison = scriptVersion;
            summaryRequire.Submiter = submiter;
            summaryRequire.Tester = tester;

            return summaryRequire;
        }
        /// <summary>
        /// Reads Hash and Encpend under /TTesting/Securities. Either value is null when its node is
        /// missing, and nothing here checks them.
        /// </summary>
        private SummarySecurity getSummarySecurity(string summaryXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = summaryXml;

            string hash = SelectValue(xmlDoc, @"/TTesting/Securities/Hash");
            string encpend = SelectValue(xmlDoc, @"/TTesting/Securities/Encpend");

            SummarySecurity summarySecurity = new SummarySecurity();
            summarySecurity.Hash = hash;
            summarySecurity.Encpend = encpend;

            return summarySecurity;
        }
        /// <summary>
        /// Builds the application summary from /TTesting/AppInfo. Numeric fields go through
        /// Convert, which turns a missing (null) value into 0 but throws on non-numeric text. So an
        /// absent AppFileSize gives 0, while 'abc' fails the whole analysis.
        /// </summary>
        private SummaryApplication getSummaryAppInfo(string summaryXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = summaryXml;

            //AppInfo
            string installAlways = SelectValue(xmlDoc, "/TTesting/AppInfo/@install_always");
            string packageName = SelectValue(xmlDoc, @"/TTesting/AppInfo/PackageName"); //应用包名
            string startPath = SelectValue(xmlDoc, @"/TTesting/AppInfo/StartPath"); //启动路径
            string appLocalPath = SelectValue(xmlDoc, @"/TTesting/AppInfo/AppFile"); //应用路径
            string appRemoteUrl = SelectValue(xmlDoc, @"/TTesting/AppInfo/AppRemoteUrl");
            string fileMd5Value = SelectValue(xmlDoc, @"/TTesting/AppInfo/AppMd5"); //md5加密字符串
            string appName = SelectValue(xmlDoc, @"/TTesting/AppInfo/AppName"); //应用名称
            string appVersion = SelectValue(xmlDoc, @"/TTesting/AppInfo/AppVersion"); //应用版本
            string appFileSize = SelectValue(xmlDoc, @"/TTesting/AppInfo/AppFileSize"); //应用大小(单位B)
            string appMinSdkVer = SelectValue(xmlDoc, @"/TTesting/AppInfo/AppMinSdkVer");
            string iosBundleName = SelectValue(xmlDoc, @"/TTesting/AppInfo/IosBundleName"); //Ios BundleName


            SummaryApplication appInfo = new SummaryApplication();
            // install_always is read from an attribute of AppInfo rather than a child element.
            // When the attribute is absent, the value becomes 0.
            appInfo.InstallAlways = Convert.ToInt32(installAlways);
            appInfo.PackageName = packageName;
            appInfo.StartPath = startPath;
            // ThreadTaskRun overwrites this AppFile value with the downloaded app's local path
            // before the script runs.
            appInfo.AppLocalPath = appLocalPath;
            appInfo.AppRemoteUrl = appRemoteUrl;
            appInfo.FileMd5Value = fileMd5Value;
            appInfo.AppName = appName;
            appInfo.AppVersion = appVersion;
            appInfo.AppFileSize = Convert.ToInt64(appFileSize);
            appInfo.AppMinSdkVer = Convert.ToInt32(appMinSdkVer);
            appInfo.IosBundleName = iosBundleName;

            return appInfo;
        }
        #endregion

        /// <summary>
        /// Turns the script into commands one text line at a time, matching marker comments by
        /// substring in a fixed order so the first match wins. Each non-empty line normally yields
        /// one command, and lines matching no marker are still added with IosJSCommand's default
        /// type. Key retry blocks differ: their opening line and parsed delays add nothing, and the
        /// closing line adds one key command carrying the block's last delay.
        /// </summary>
        private List<IosJSCommand> GetCmdList(string js)
        {
            const string s_start = @"//TTestingScript.Start";
            const string s_stepStart = @"//TTestingScript.Action.Step.Start";
            const string s_stepEnd = @"//TTestingScript.Action.Step.End";
            const string s_End = @"//TTestingScript.End";
            const string s_delay = @"//TTestingScript.Action.Delay(";
            const string s_retryStart = @"//TTestingScript.Action.Mode.Retry.Start :Start";

            List<IosJSCommand> cmdList = new List<IosJSCommand>();

            if (!string.IsNullOrEmpty(js))
            {
                string[] jss = js.Split('\n');
                cmdList.Clear();

                // Tracks an open key retry block. IsRetryRunning says a block is open, delay holds
                // the latest Delay value seen inside it, and RetryCmd is the key command waiting
                // for the closing line.
                bool IsRetryRunning = false;
                int delay = 0;
                
                IosJSCommand RetryCmd = null;

                // Maps the key name from a retry line to a command value through BtnConvert.
                // Unknown names leave the command's value at its default.
                ButtonDictionary ios_ButtonDic = new ButtonDictionary();

                foreach (string s in jss)
                {
                    // Empty strings produce no command. A line holding only whitespace or '\r' is
                    // not empty and falls through to a default-type command.
                    if (string.IsNullOrEmpty(s))
                        continue;

                    IosJSCommand cmd = new IosJSCommand();

                    if (0 <= s.IndexOf(s_start))
                        cmd.CommandType = IosJSCommand.CommandTypes.Start;
                    else if (0 <= s.IndexOf(s_stepStart))
                        cmd.CommandType = IosJSCommand.CommandTypes.StepStart;
                    else if (0 <= s.IndexOf(s_stepEnd))
                        cmd.CommandType = IosJSCommand.CommandTypes.StepEnd;
                    else if (0 <= s.IndexOf(s_End))
                        cmd.CommandType = IosJSCommand.CommandTypes.End;
                    else if (0 <= s.IndexOf(s_delay))
                    {
                        // Inside a key retry block, the delay is remembered for the block's key
                        // command instead of becoming its own command. If the number does not
                        // parse, the catch swallows the error, continue is skipped, and the line
                        // is added as a default-type command.
                        if (IsRetryRunning)
                        {
                            try
                            {
                                string s1_ = s.Replace(s_delay, "").Replace(@");", "");
                                delay = int.Parse(s1_);
                                continue;
                            }
                            catch {}
                        }
                        else
                        {
                            // Outside a block, '//TTestingScript.Action.Delay(500);' becomes a
                            // Delay command with CommandValue 500. Text that doesn't parse leaves
                            // CommandValue at its default, but the command is still added.
                            string s1 = s.Replace(s_delay, "").Replace(@");", "");
                            cmd.CommandType = IosJSCommand.CommandTypes.Delay;

                            try
                            {
                                cmd.CommandValue = int.Parse(s1);
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (0 <= s.IndexOf(s_retryStart))
                    {
                        // Strips the marker and the ' :Count(s)' suffix, then splits the rest on
                        // spaces. A remainder of 'touch1 100 200' gives ss2 = [touch1, 100, 200],
                        // so X = 100 and Y = 200. The first token has to follow the marker
                        // directly, because a leading space would make ss2[0] empty and match no
                        // branch.
                        string s1 = s.Replace(s_retryStart, "").Replace(@" :Count(s)", "");

                        string[] ss2 = s1.Split(' '); //用分割符分割字符串

                        // touch1, touch2 and screenshot each add one touch command immediately,
                        // with a fixed CommandValue. Missing or non-numeric coordinates leave X
                        // and/or Y at their defaults, because the try stops at the first failure.
                        if (ss2[0].Equals("touch1"))
                        {
                            cmd.TouchKey = IosJSCommand.TouchOrKey.Touch;
                            cmd.CommandType = IosJSCommand.CommandTypes.SendCommand;
                            try
                            {
                                cmd.CommandValue = 9;
                                cmd.X = int.Parse(ss2[1]);
                                cmd.Y = int.Parse(ss2[2]);
                            }
                            catch { }
                        }
                        else if (ss2[0].Equals("touch2"))
                        {
                            cmd.TouchKey = IosJSCommand.TouchOrKey.Touch;
                            cmd.CommandType = IosJSCommand.CommandTypes.SendCommand;
                            try
                            {
                                cmd.CommandValue = 14;
                                cmd.X = int.Parse(ss2[1]);
                                cmd.Y = int.Parse(ss2[2]);
                            }
                            catch { }
                        }
                        else if (ss2[0].Equals("screenshot"))
                        {
                            cmd.TouchKey = IosJSCommand.TouchOrKey.Touch;
                            cmd.CommandType = IosJSCommand.CommandTypes.SendCommand;
                            try
                            {
                                cmd.CommandValue = 10;
                                cmd.X = int.Parse(ss2[1]);
                                cmd.Y = int.Parse(ss2[2]);
                            }
                            catch { }
                        }
                        else if (ss2[0].Equals("key"))
                        {
                            // Opens a retry block: the key command is held in RetryCmd and nothing
                            // is added yet. A second key entry before the closing one replaces the
                            // held command, which is then lost.
                            IsRetryRunning = true;

                            RetryCmd = new IosJSCommand();
                            RetryCmd.TouchKey = IosJSCommand.TouchOrKey.Key;
                            RetryCmd.CommandType = IosJSCommand.CommandTypes.SendCommand;

                           
                            try
                            {
                               // ContainsKey guards the dictionary lookup. The try still catches
                               // an IndexOutOfRangeException when nothing follows 'key'.
                               if(ios_ButtonDic.BtnConvert.ContainsKey(ss2[1]))  RetryCmd.CommandValue = ios_ButtonDic.BtnConvert[ss2[1]];
                            }
                            catch
                            {
                            }
                            continue;
                        }
                        else if (ss2[0].Equals(":End"))
                        {
                            // Closing the block adds the held key command with the last delay seen
                            // inside it. For example, Delay(2000) inside the block gives
                            // RetryCmd.Delay 2000, and a block with no delay gives 0. A closing
                            // entry without an open block adds nothing, and all block state is
                            // reset either way.
                            if (RetryCmd != null) {
                                RetryCmd.Delay = delay;
                                cmdList.Add(RetryCmd);
                            }

                            RetryCmd = null;
                            delay = 0;
                            IsRetryRunning = false;
                            continue;
                        }
                    }


                    // Reached for marker lines, plain code lines, delays outside a block or
                    // failing to parse, touch and screenshot retry entries, and unrecognised retry
                    // entries. Key entries, closing entries and parsed in-block delays skip it via
                    // continue.
                    cmdList.Add(cmd);
                }
            }

            // An empty or null script gives an empty list.
            return cmdList;
        }

        /// <summary>
        /// 获取Monkey脚本列表
        /// </summary>
        /// <param name="monkeyScript"></param>
        /// <returns></returns>
        private List<MonkeyInfo> GetMonkeyList(string monkeyScript)
        {
            // Splits the monkey script into segments, each closed by an end line starting with
            // ':E'. Each segment becomes a MonkeyInfo named monkey1.txt, monkey2.txt and so on.
            // Its lines form Context, the number after the end line's comma becomes LastDelay, and
            // the sum of its UserWait values becomes TotalDelay.
            List<MonkeyInfo> monkeyFiles = new List<MonkeyInfo>();
            string[] monkeyArray = monkeyScript.Split('\n');

            int i = 1; //文件名后缀值
            string context = string.Empty; //monkey脚本内容

            try
            {
                int totalDelay = 0;
                MonkeyInfo monkeyInfo;
                foreach (string line in monkeyArray)
                {
                    // An end line needs more than two characters, so a bare ':E' counts as
                    // content. For example, 'UserWait(500)', 'Tap', 'UserWait(300)' then ':E,1000'
                    // give TotalDelay 800, LastDelay 1000 and FileName monkey1.txt.
                    if (line.Length > 2 && line.Substring(0, 2).Equals(":E"))
                    {
                        //脚本结束行
                        monkeyInfo = new MonkeyInfo();
                        monkeyInfo.Context = context;

                        // An end line without a comma, or with a non-numeric second field, throws
                        // here, and the rethrow sends the error up to AnalysisBinaryFile, which
                        // returns false. Consecutive end lines each produce an entry, and the
                        // later ones have an empty Context.
                        string[] strs = line.Split(',');
                        monkeyInfo.LastDelay = int.Parse(strs[1]);
                        monkeyInfo.FileName = "monkey" + i.ToString() + ".txt";
                        monkeyInfo.TotalDelay = totalDelay;
                        monkeyFiles.Add(monkeyInfo);

                        totalDelay = 0;
                        context = "";
                        i++;
                    }
                    else if (!string.IsNullOrEmpty(line))
                    {
                        // Content lines keep their text, each terminated with '\n', while empty
                        // strings are dropped.
                        context = context + line + "\n";
                        // Only lines containing UserWait add to TotalDelay, using the first
                        // parenthesised number on the line.
                        if (line.IndexOf(@"UserWait") != -1) //有等待命令
                            totalDelay += GetUserWait(line);
                    }
                }
                // Content after the last end line still becomes a final segment, with LastDelay 0
                // because there is no end line to read it from. Trailing empty strings alone add
                // nothing.
                if (!string.IsNullOrEmpty(context))
                {
                    monkeyInfo = new MonkeyInfo();
                    monkeyInfo.Context = context;
                    monkeyInfo.LastDelay = 0;
                    monkeyInfo.FileName = "monkey" + i.ToString() + ".txt";
                    monkeyInfo.TotalDelay = totalDelay;
                    monkeyFiles.Add(monkeyInfo);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return monkeyFiles;
        }

        /// <summary>
        /// 获取UserWait(500)中的休眠时间
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private int GetUserWait(string line)
        {
            // Returns the digits of the first '(number)' on the line; for example, 'UserWait(500)'
            // gives 500. No match gives 0. A number too large for int makes int.Parse throw, which
            // is swallowed and also gives 0.
            int ret = 0;
            try
            {
                string reMatch = @"\((\d+)\)";
                Regex re = new Regex(reMatch);
                Match ma = re.Match(line);
                if (ma.Success && ma.Groups.Count > 1)
                    ret = int.Parse(ma.Groups[1].Value);
            }
            catch (Exception) { }

            return ret;
        }
        #endregion
        #region  ThreadTaskRun方法- DownloadTask 任务包下载相关方法
        /// <summary>
        /// Resolves the task package and app file for taskInfo into the local cache, downloading
        /// whatever is missing, and leaves the outcome in SummaryRunInfo. Cache files are named by
        /// the MD5 value of the URL's UTF-8 bytes, the same naming Download uses. A file fetched by
        /// Download therefore lands on the path computed here.
        /// </summary>
        public void DownloadTask(TaskInfo taskInfo)
        {
            message = "";
            // Each attempt starts from SUCCESS so a failure from a previous retry does not linger.
            deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.SUCCESS;
            deviceInfo.SummaryRunInfo.ErrorMsg = message;

            message = "下载任务文件...";
            Messages.SendRunScriptInfo(4, message, serialNumber);

            TaskFiler taskFiler = new TaskFiler();

            // A null TaskUrl is hashed as the empty string. AppUrl must be non-null, because
            // Encoding.UTF8.GetBytes throws on null and the exception ends up in ThreadTaskRun's
            // catch.
            string taskUrl = taskInfo.TaskUrl == null ? "" : taskInfo.TaskUrl;
            string taskUrlMd5 = Encrypt.GetMD5Value(Encoding.UTF8.GetBytes(taskUrl));
            string taskLocalPath = Common.GetLocalScriptsDirPath() + taskUrlMd5 + @".COM";

            string appUrl = taskInfo.AppUrl;
            string appUrlMd5 = Encrypt.GetMD5Value(Encoding.UTF8.GetBytes(appUrl));
            string www_Ext;
            // The extension follows the device platform: '.ipa' for iOS and '.apk' for everything
            // else, matching Download's choice for app files.
            if (deviceInfo.SummaryDevice.SyspfName.Equals("iOS"))
                www_Ext = ".ipa";
            else
                www_Ext = ".apk";
            string appLocalPath = Common.GetAppsDirPath() + appUrlMd5 + www_Ext;

             
            // DoChain, the record lookup, the Add and the status updates all run under the shared
            // list's lock. Another runner taking the same lock therefore cannot change the list
            // between the existence check and the Add.
            lock(GlobalVars.LocalTaskInfos)
            {
                taskFiler.DoChain(taskInfo, taskUrlMd5,  taskLocalPath,  appUrlMd5, appLocalPath);

                if (taskFiler.IsExistLocalTaskInfo())
                    scriptInfo.LocalTaskInfo = taskFiler.GetLocalTaskInfo();
                else
                {
                    // Creates a new record for this pair of URLs and registers it globally so
                    // later tasks can find it. Its statuses are set just below.
                    LocalTaskInfo localTaskInfo = new LocalTaskInfo();
                    localTaskInfo.TaskUrlMd5 = taskUrlMd5;
                    localTaskInfo.TaskRemoteUrl = taskUrl;
                    localTaskInfo.TaskLocalPath = taskLocalPath;
                    localTaskInfo.AppUrlMd5 = appUrlMd5;
                    localTaskInfo.AppRemoteUrl = appUrl;
                    localTaskInfo.AppLocalPath = appLocalPath;
                    GlobalVars.LocalTaskInfos.Add(localTaskInfo);

                    scriptInfo.LocalTaskInfo = localTaskInfo;
                }

                // The statuses reflect only whether the files exist now. Error marks a file that
                // is absent and due for download under the second lock, and Downloaded marks one
                // that is present.
                if (!taskFiler.IsExistAppFile()) //本地不存在存储app的文件，则更改应用包下载状态(Error)。
                    scriptInfo.LocalTaskInfo.AppUrlStatus = (int)UrlStatus.Error;
                else
                    scriptInfo.LocalTaskInfo.AppUrlStatus = (int)UrlStatus.Downloaded;

                if (!taskFiler.IsExistTaskFile()) //如果本地不存在任务文件，则更改任务文件的下载状态(Error)
                    scriptInfo.LocalTaskInfo.TaskUrlStatus = (int)UrlStatus.Error;
                else
                    scriptInfo.LocalTaskInfo.TaskUrlStatus = (int)UrlStatus.Downloaded;


                // Stamps the record with the current time each time a task uses it.
                scriptInfo.LocalTaskInfo.LastUseTimestamp = Common.GetTimeStamp();
             }
            // Downloads happen under a lock on the record itself, so runners holding the same
            // record download one at a time. A download starts only while the record's status is
            // still Error.
            lock (scriptInfo.LocalTaskInfo)
            {
                // Default mode needs only the app file. Other modes need the task package first
                // and fetch the app only after the package is available.
                if (taskInfo.CustomLogic == CAppDefineType.CMD_MODE_DEFAULT)
                {
                    if (!taskFiler.IsExistAppFile()) //本地不存在存储app的文件
                        if (scriptInfo.LocalTaskInfo.AppUrlStatus == (int)UrlStatus.Error)//应用包下载状态为Error时，重新从远程下载应用包
                            appLocalPath = Download(appUrl, (int)DownloadType.APP);//优先从服务器的cache中下载文件。

                    //如果下载应用包失败，则退出执行。
                    if (string.IsNullOrEmpty(appLocalPath))
                    {
                        // appLocalPath starts as the computed cache path and becomes empty only
                        // when Download returns null or empty, so an app file that already exists
                        // never reaches this error.
                        message = "下载应用包失败, 请检查系统参数是否支持定制的缓存.";
                        deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.DOWNLOAD_APP;
                        deviceInfo.SummaryRunInfo.ErrorMsg = message;
                    }
                    else//表示下载应用包文件成功或者本地已经存在应用包文件，更改应用包下载状态(Downloaded)。
                        scriptInfo.LocalTaskInfo.AppUrlStatus = (int)UrlStatus.Downloaded;
                }
                else //比如CTS
                {
                    // The task package follows the same pattern: it is downloaded only when absent
                    // and still marked Error. A failed download stops here with DOWNLOAD_TASK, so
                    // the app is not fetched.
                    if (!taskFiler.IsExistTaskFile())
                        if (scriptInfo.LocalTaskInfo.TaskUrlStatus == (int)UrlStatus.Error)
                            taskLocalPath = Download(taskUrl, (int)DownloadType.TASK);
                    if (string.IsNullOrEmpty(taskLocalPath))
                    {
                        message = "下载任务包失败, 请检查系统参数是否支持定制的缓存.";
                        deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.DOWNLOAD_TASK;
                        deviceInfo.SummaryRunInfo.ErrorMsg = "下载任务包失败.";
                    }
                    else
                    {
                        // With the package in place, the app is handled exactly as in default
                        // mode.
                        scriptInfo.LocalTaskInfo.TaskUrlStatus = (int)UrlStatus.Downloaded;

                        //从共享目录中下载应用包(脚本中解析出的应用地址)
                        if (!taskFiler.IsExistAppFile())
                            if (scriptInfo.LocalTaskInfo.AppUrlStatus == (int)UrlStatus.Error)
                                appLocalPath = Download(appUrl, (int)DownloadType.APP);//优先从服务器的cache中下载文件。

                        //如果下载应用包失败，则退出执行。
                        if (string.IsNullOrEmpty(appLocalPath))
                        {
                            message = "下载应用包失败, 请检查系统参数是否支持定制的缓存.";
                            deviceInfo.SummaryRunInfo.ErrorCode = (int)CommonError.DOWNLOAD_APP;
                            deviceInfo.SummaryRunInfo.ErrorMsg = message;
                        }
                        else //表示下载应用包文件成功或者本地已经存在应用包文件，更改应用包下载状态(Downloaded)。
                            scriptInfo.LocalTaskInfo.AppUrlStatus = (int)UrlStatus.Downloaded;
                    }
                }
            }//end lock scriptInfo.LocalTaskInfo
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public string Download(string url, int type)
        {
            // Picks the target folder and extension from type, names the file by the MD5 value of
            // the URL, and hands it to FilesHelper.DownloadFile4Http with the policy's cache-first
            // flag. Returns that call's result, or null when anything throws, which callers treat
            // as a failed download.
            string localFilePath = null;
            try
            {
                string localDir;
                string localFileExt;

                switch (type)
                {
                    case (int)DownloadType.APP:
                        localDir = Common.GetAppsDirPath();
                        string syspfName = deviceInfo.SummaryDevice.SyspfName;
                        // Unknown platforms fall back to '.apk', the same as the non-iOS branch in
                        // DownloadTask.
                        if (syspfName.Equals("Android"))
                            localFileExt = @".apk";
                        else if (syspfName.Equals("iOS"))
                            localFileExt = @".ipa";
                        else
                            localFileExt = @".apk";
                        break;
                    case (int)DownloadType.TASK:
                        localDir = Common.GetLocalScriptsDirPath();
                        localFileExt = @".COM";
                        break;
                    // Types other than APP and TASK go to the temp folder with '.tmp'.
                    // DownloadTask passes only APP and TASK.
                    default:
                        localDir = Common.GetTempDirPath();
                        localFileExt = @".tmp";
                        break;
                }

                string localFileName = Encrypt.GetMD5Value(Encoding.UTF8.GetBytes(url));
                string tmpPath = localDir + localFileName + localFileExt;

                // Download_FromCacheUrlFirst comes from StartTask's policy: true for client type 2
                // and false otherwise.
                localFilePath = FilesHelper.DownloadFile4Http(
                                    deviceInfo.SummaryDevice.SerialNumber,
                                    url,
                                    tmpPath,
                                    scriptInfo.RunTaskPloy.Download_FromCacheUrlFirst
                                );
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so the caller sees only a null path.
                Log4.LogError(this, string.Format(@"[{0},{1},{2}] 下载文件失败。", imei, taskId, "Download"), e);
            }
            return localFilePath;
        }
        #endregion
        #endregion
    }
}
