/*
 * Runs packaged test scripts on one Android device and saves the results, using three threads that
 * the constructor starts at once. RunMain handles the script packages one at a time. For each
 * package, AnalysisBinaryFile unpacks it into summary XML, record XML and a monkey script.
 * GetMonkeyList cuts the monkey script into numbered shell files, which are written locally and
 * pushed to the device. RunScript replays those files countTimes, can reinstall the app, takes
 * screenshots in adapt tests, and has SaveRunData pack each pass into an archive. Meanwhile Logcat
 * collects device log lines into a shared list and ShowDelayValue posts elapsed time, until
 * IsStopRun is set.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Threading;
using System.Windows.Forms;
using Valnotix.Core;
using Valnotix.Business.Entitys;
using Valnotix.Business.Global;
using Valnotix.Business.FileHelper;
using Valnotix.Business.DeviceController;

#endregion

namespace Valnotix.Business.ScriptHelper
{
    public class ScriptRuner : IScriptRuner
    {
        #region 变量定义

        /// <summary>
        /// Device whose shell, status and summary objects every step reads. Each log message also
        /// carries its serial number.
        /// </summary>
        private DeviceInfo deviceInfo = null;
        /// <summary>
        /// Compared with DataSource.SOURCE_LOCAL. Only in that mode does RunMain read the package
        /// bytes from the given path.
        /// </summary>
        private int DataSourceFlag;
        private string SerialNumber = string.Empty;

        private string _monkeyScript = string.Empty;
        /// <summary>
        /// Holds the split monkey files of the current package, in execution order. GetMonkeyList
        /// clears it for each package, and RunScript and DeleteMonkeyFile walk it.
        /// </summary>
        private List<MonkeyInfo> monkeyFiles = new List<MonkeyInfo>();
        /// <summary>
        /// Number of passes RunScript makes over each package.
        /// </summary>
        private int countTimes = 0;
        /// <summary>
        /// The current pass number, starting at 1. SaveRunData uses it in the archive name.
        /// </summary>
        private int _runTimes = 0;
        /// <summary>
        /// Local folder for the current package's shell files, rebuilt for each package with a
        /// fresh GUID. It ends in a backslash so that file names can be appended directly.
        /// DeleteMonkeyFile removes it.
        /// </summary>
        private string _initMonkeyPath = string.Empty;
        private string _jsScript = string.Empty;
        private Thread ThreadRun = null;
        private Thread ThreadShowDelayValue = null;
        /// <summary>
        /// Parsed summary of the current package. It is kept across passes, so SaveRunData creates
        /// its run-time nodes on the first pass and updates them on later ones.
        /// </summary>
        private XmlDocument _xmlSummary = null;
        /// <summary>
        /// SaveRunData replaces this with a freshly built record on every save.
        /// </summary>
        private XmlDocument _xmlRecord = null;
        /// <summary>
        /// Timing for the current pass only; RunScript replaces it at the start of each pass.
        /// </summary>
        private SummaryRunInfo _runInfo = new SummaryRunInfo();

        /// <summary>
        /// Tick count taken when the timer thread starts. The elapsed-time display is measured from
        /// it, across all packages and passes.
        /// </summary>
        private long startTime = 0;

        //分析测试脚本
        private long scriptTimeCount = 0;

        /// <summary>
        /// Log lines shared between threads. The Logcat output callback adds to it, SaveRunData
        /// copies and empties it, and Logcat sets it to null when it stops.
        /// </summary>
        private List<string> _logsList = null;
        /// <summary>
        /// Raw bytes of the current package. It is set to null once AnalysisBinaryFile has unpacked
        /// them.
        /// </summary>
        private byte[] _fileData = null;
        private List<MemFileInfo> _fileList = null;
        /// <summary>
        /// Package paths processed in order by RunMain. Null or empty entries are skipped.
        /// </summary>
        private string[] scriptsFilePath = null;

        #endregion

        #region 属性定义

        /// <summary>
        /// Shared stop flag. The RunMain, RunScript, InitApp, Logcat and ShowDelayValue loops poll
        /// it. RunMain sets it when it finishes, which ends the other two threads.
        /// </summary>
        public bool IsStopRun { get; set; }

        /// <summary>
        /// Screenshots for the current pass. ShotAdptImage adds to it from an asynchronous call,
        /// and SaveRunData writes each entry into the archive.
        /// </summary>
        public List<ScriptImageInfo> ImageList { get; set; }

        #endregion

        #region 初始化

        /// <summary>
        /// Work starts as soon as the object is built; there is no separate start call. The script
        /// runner, log reader and timer threads begin in that order but then run concurrently.
        /// </summary>
        public ScriptRuner(DeviceInfo di, string[] filesName, int times, int dataFlag)
        {
            ImageList = new List<ScriptImageInfo>();
            deviceInfo = di;
            // The serial put into the adb -s arguments.
            SerialNumber = deviceInfo.SummaryDevice.SerialNumber;
            scriptsFilePath = filesName;
            countTimes = times;
            DataSourceFlag = dataFlag;

            ThreadRun = new Thread(RunMain);
            ThreadRun.Name = "ScriptProgress";
            ThreadRun.Start();

            ThreadRun = new Thread(Logcat);
            ThreadRun.Name = "Logcat";
            ThreadRun.Start();

            ThreadShowDelayValue = new Thread(ShowDelayValue);
            ThreadShowDelayValue.Name = "ShowDelayValue";
            ThreadShowDelayValue.Start();
        }

        #endregion

        #region 脚本运行

        /// <summary>
        /// Thread body that processes every package in turn. It marks the device as running and
        /// resets the window's progress and image display, then unlocks the device. For each
        /// package it loads, unpacks, runs and cleans up. At the end it reports completion, sets
        /// IsStopRun, locks the device and marks it complete. Each phase has its own catch-all, so
        /// a failure in one still lets the later steps run.
        /// </summary>
        private void RunMain()
        {
            deviceInfo.Status = (int)DeviceStatus.STATUS_RUNING;

            Messages.MessageData md;
            md = new Messages.MessageData();
            md.StrParam1 = string.Empty;
            // Registers the device with an empty name first; RunScript registers it again with the
            // test name on each pass.
            Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_REGISTERDEVICE, md);

            md = new Messages.MessageData();
            md.IntParam1 = 1;
            md.IntParam2 = countTimes;
            // Progress starts at 1 of countTimes.
            Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_SETPROGRESS, md);

            md = new Messages.MessageData();
            md.IntParam1 = (int)-1;
            md.IntParam2 = 0;
            // Sends -1 in place of an ImageList index; ShotAdptImage later sends real indices,
            // starting from 0.
            Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_SHOWIMAGE, md);

            //首先让设备处于解锁状态
            deviceInfo.DeviceShell.Unlock();

            try
            {
                foreach (string lfile in scriptsFilePath)
                {
                    if (!string.IsNullOrEmpty(lfile))
                    {
                        //初始化monkeyscript路径
                        _initMonkeyPath = Common.GetAppDirPath() + @"data\" + Guid.NewGuid().ToString("B") + @"\";

                        // Each package gets its own GUID folder, so the FileMode.CreateNew writes
                        // in CreateMonkeyFile do not collide with files left by earlier packages.
                        Common.CreateDir(_initMonkeyPath);

                        //判断数据来源
                        if (DataSourceFlag == (int)DataSource.SOURCE_LOCAL)
                        {
                            //本地模式
                            //从文件中加载数据
                            try
                            {
                                // The whole file is read into memory with a single Read call, and
                                // its length is cast to int for the count.
                                FileStream fs = new FileStream(lfile, FileMode.Open, FileAccess.Read);
                                _fileData = new byte[fs.Length];
                                fs.Read(_fileData, 0, (int)fs.Length);
                                fs.Close();
                            }
                            catch
                            {
                                // A package that cannot be opened is reported, and the loop moves
                                // on to the next path.
                                Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "打开脚本文件： " + lfile + " 失败!", deviceInfo.SummaryDevice.SerialNumber);
                                continue;
                            }
                        }

                        //解析数据
                        if (!AnalysisBinaryFile())
                        {
                            // If unpacking fails, DeleteMonkeyFile still removes any shell files
                            // already written or pushed. The loop then goes on to the next package
                            // without checking IsStopRun.
                            Messages.SendRunScriptInfo((int)MessageType.TYPE_ERROR, "脚本解析出错!", deviceInfo.SummaryDevice.SerialNumber);
                            DeleteMonkeyFile();
                        }
                        else
                        {
                            //运行脚本
                            try
                            {
                                // Exceptions from the run or the uninstall are swallowed, so the
                                // cleanup below still happens for this package.
                                RunScript();
                                //卸载程序
                                if (deviceInfo.SummaryApplication != null)
                                    deviceInfo.DeviceShell.UninstallApp(deviceInfo.SummaryApplication.PackageName);
                            }
                            catch
                            {
                            }

                            // Cleanup runs whether the run succeeded or threw.
                            DeleteMonkeyFile();

                            // The stop flag is checked only after a package that parsed
                            // successfully, so that package's cleanup has already run.
                            if (IsStopRun)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            try
            {
                // Sends the serial number when it is known and an empty string otherwise.
                if (deviceInfo != null && deviceInfo.SummaryDevice != null)
                    Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_RUNCOMPLETE, null, deviceInfo.SummaryDevice.SerialNumber);
                else
                    Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_RUNCOMPLETE, null, "");
            }
            catch
            {
            }

            try
            {
                // Setting the flag here ends the Logcat and ShowDelayValue loops even when no one
                // outside stopped the run.
                IsStopRun = true;
                deviceInfo.DeviceShell.Lock();
                deviceInfo.Status = (int)DeviceStatus.STATUS_COMPLETE;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Thread body for the elapsed-time display. It sends an update every 50 ms until IsStopRun
        /// becomes true.
        /// </summary>
        private void ShowDelayValue()
        {
            startTime = DateTime.Now.Ticks;
            while (!IsStopRun)
            {
                showRunTimeout();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Treats the elapsed ticks as a DateTime so that Hour, Minute and Second give a
        /// clock-style string. For example, 3725 seconds of elapsed time is shown as 01:02:05.
        /// </summary>
        private void showRunTimeout()
        {
            scriptTimeCount = DateTime.Now.Ticks - startTime;
            DateTime td = new DateTime(scriptTimeCount);
            string str = string.Format("{0:D2}:{1:D2}:{2:D2}", td.Hour, td.Minute, td.Second);

            Messages.MessageData md;
            md = new Messages.MessageData();
            md.StrParam1 = str;
            Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_SHOWCOUNTTIME, md);
        }

        #region 初始化脚本

        /// <summary>
        /// Unpacks _fileData into named entries and routes each entry by its name. The summary and
        /// record entries become XmlDocuments, and the JS and monkey entries become text. The
        /// monkey text is split into files at once. It then checks the package against the device
        /// and pushes each shell file, reporting load progress. Any exception gives false. A push
        /// failure stops further pushes, but the return value then comes from CheckAppPath alone.
        /// </summary>
        private bool AnalysisBinaryFile()
        {
            bool flag = true;

            try
            {
                Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "解密脚本中...", deviceInfo.SummaryDevice.SerialNumber);

                BinaryFile binFile = new BinaryFile();
                _fileList = binFile.ReadAllFiles(_fileData, Common.GetTempDirPath());

                // Releases the raw package bytes once they are unpacked.
                _fileData = null;

                string sFileName = null;
                foreach (MemFileInfo mfi in _fileList)
                {
                    // Entry names are stored as byte arrays. Trailing NUL padding is stripped
                    // before the name is compared with the SysConst names.
                    sFileName = System.Text.Encoding.Default.GetString(mfi.FileName).Replace("\0", "");
                    if (sFileName.Equals(SysConst.SCRIPT_SUMMARY_INF))
                    {
                        _xmlSummary = new XmlDocument();
                        _xmlSummary.InnerXml = System.Text.Encoding.UTF8.GetString(mfi.FileData);
                        // The summary is updated with this device's details right after it is
                        // parsed.
                        XmlHelper.UpdateSummary(_xmlSummary, deviceInfo);
                    }
                    else if (sFileName.Equals(SysConst.SCRIPT_RECORD_INF))
                    {
                        _xmlRecord = new XmlDocument();
                        _xmlRecord.InnerXml = System.Text.Encoding.UTF8.GetString(mfi.FileData);
                    }
                    else if (sFileName.Equals(SysConst.SCRIPT_JS_INF))
                    {
                        _jsScript = System.Text.Encoding.UTF8.GetString(mfi.FileData);
                    }
                    else if (sFileName.Equals(SysConst.SCRIPT_MONKEY_INF))
                    {
                        _monkeyScript = System.Text.Encoding.UTF8.GetString(mfi.FileData);

                        // GetMonkeyList also writes the local shell files, so a failure here
                        // abandons the whole package.
                        GetMonkeyList();
                    }
                }

                //检测包名
                if (!ScriptFunctions.CheckTestFilePfName(_xmlSummary, deviceInfo))
                {
                    // On a mismatch nothing has been pushed yet. RunMain's DeleteMonkeyFile then
                    // removes the local files.
                    return false;
                }

                // Load progress uses integer percentages that are truncated, not rounded. For
                // example, 1 of 3 shows 33% and 3 of 4 shows 75%. With no monkey files the loop
                // body never runs, so it never divides by zero.
                int incount = 0;
                int maxcount = monkeyFiles.Count;
                foreach (MonkeyInfo mi in monkeyFiles)
                {
                    if (!PushMonkeyFile(mi))
                    {
                        break;
                    }

                    incount++;

                    Messages.MessageData md;
                    md = new Messages.MessageData();
                    md.StrParam1 = "载入" + " " + (string.Format("{0}%", Convert.ToInt32(incount * 100 / maxcount))).ToString();
                    md.Type = (int)MessageType.TYPE_COMPLETE;
                    md.IntParam1 = incount;
                    md.IntParam2 = maxcount;
                    Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_READ_BUTTON_TEXT, md);
                }

                // The result comes from CheckAppPath, called with argument 1.
                flag = ScriptFunctions.CheckAppPath(deviceInfo, 1);
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.Message);
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Writes the file's Context text into the package folder with the Default encoding and
        /// records the local path on mi. FileMode.CreateNew throws if the file already exists. The
        /// exception is rethrown through GetMonkeyList, and AnalysisBinaryFile then returns false.
        /// </summary>
        private void CreateMonkeyFile(MonkeyInfo mi)
        {
            try
            {
                mi.LocalFilePath = _initMonkeyPath + mi.FileName;
                FileStream fs = new FileStream(mi.LocalFilePath, FileMode.CreateNew, FileAccess.ReadWrite);
                byte[] outByte = Encoding.Default.GetBytes(mi.Context);
                fs.Write(outByte, 0, outByte.Length);
                fs.Close();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Pushes one shell file to REMOTE_ROOT_PATH and falls back to REMOTE_ROOT_PATH2.
        /// RemoteFilePath is set only for the path that succeeded. Only when both pushes fail is an
        /// error reported and false returned, and RemoteFilePath is then left unset.
        /// </summary>
        private bool PushMonkeyFile(MonkeyInfo mi)
        {
            bool res = true;
            string fileName = Path.GetFileName(mi.LocalFilePath);
            string remotePath = ScriptFunctions.REMOTE_ROOT_PATH + fileName;
            ErrorInfo errorInfo = deviceInfo.DeviceShell.PushFile(mi.LocalFilePath, remotePath);
            if (errorInfo.ErrorCode == 0)
            {
                mi.RemoteFilePath = remotePath;
            }
            else
            {
                remotePath = ScriptFunctions.REMOTE_ROOT_PATH2 + fileName;
                errorInfo = deviceInfo.DeviceShell.PushFile(mi.LocalFilePath, remotePath);
                if (errorInfo.ErrorCode == 0)
                {
                    mi.RemoteFilePath = remotePath;
                }
                else
                {
                    Messages.SendRunScriptInfo((int)MessageType.TYPE_ERROR, "上传脚本文件失败!", deviceInfo.SummaryDevice.SerialNumber);
                    res = false;
                }
            }

            return res;
        }

        /// <summary>
        /// Removes each shell file from the device and then from the local disk, followed by the
        /// package folder. The two try blocks are separate, so a failure on the device side does
        /// not skip the local cleanup. Within a block, the first exception stops the rest of that
        /// block. Directory.Delete without the recursive flag only succeeds once the folder is
        /// empty.
        /// </summary>
        private void DeleteMonkeyFile()
        {
            try
            {
                foreach (MonkeyInfo mi in monkeyFiles)
                {
                    // RmFile receives the whole command text, "rm " followed by the remote path.
                    deviceInfo.DeviceShell.RmFile("rm " + mi.RemoteFilePath);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.Message);
            }

            try
            {
                foreach (MonkeyInfo mi in monkeyFiles)
                {
                    File.Delete(mi.LocalFilePath);
                }

                Directory.Delete(_initMonkeyPath);
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.Message);
            }
        }

        /// <summary>
        /// Splits the monkey text on '\n' into chunks that become numbered files. Lines starting
        /// with "cm", when longer than two characters, close the current chunk and take the integer
        /// after their first comma as its delay. Other non-empty lines accumulate. For example,
        /// "a\nb\ncm,500\nc" gives monkey_script_1.sh with "a\nb\n" and delay 500. It then gives
        /// monkey_script_2.sh with "c\n" and delay 0. A "cm" line without a numeric second field
        /// makes int.Parse or the index throw.
        /// </summary>
        private void GetMonkeyList()
        {
            string[] arrLine = _monkeyScript.Split('\n');
            monkeyFiles.Clear();
            int i = 1;
            string context = string.Empty;

            try
            {
                foreach (string lin in arrLine)
                {
                    if (lin.Length > 2 && lin.Substring(0, 2).Equals("cm"))
                    {
                        //add monkey file
                        MonkeyInfo mi = new MonkeyInfo();
                        mi.Context = context;
                        string[] subItem = lin.Split(',');
                        mi.LastDelay = int.Parse(subItem[1]);
                        mi.FileName = "monkey_script_" + i.ToString() + ".sh";
                        monkeyFiles.Add(mi);
                        CreateMonkeyFile(mi);
                        context = "";
                        i++;
                    }
                    else if (!string.IsNullOrEmpty(lin))
                    {
                        context = context + lin + "\n";
                    }
                }

                // Text after the last "cm" line becomes a final file with no delay.
                if (!string.IsNullOrEmpty(context))
                {
                    MonkeyInfo mi = new MonkeyInfo();
                    mi.Context = context;
                    mi.LastDelay = 0;
                    mi.FileName = "monkey_script_" + i.ToString() + ".sh";
                    monkeyFiles.Add(mi);
                    CreateMonkeyFile(mi);
                    context = "";
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reinstalls and starts the app, but only when the application has a local package path;
        /// otherwise it returns true with nothing done. The uninstall result is only reported and
        /// never fails the method. A missing package file, a failed install or a failed start
        /// returns false. A stop request between steps also returns false.
        /// </summary>
        private bool InitApp()
        {
            bool res = true;

            if (deviceInfo.SummaryApplication != null && !string.IsNullOrEmpty(deviceInfo.SummaryApplication.AppLocalPath))
            {
                try
                {
                    Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "正在卸载程序....", deviceInfo.SummaryDevice.SerialNumber);
                    ErrorInfo ei = deviceInfo.DeviceShell.UninstallApp(deviceInfo.SummaryApplication.PackageName);
                    if (ei.ErrorCode == 0)
                        Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "卸载程序成功", deviceInfo.SummaryDevice.SerialNumber);
                    else
                        Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "卸载程序失败", deviceInfo.SummaryDevice.SerialNumber);
                }
                catch
                {
                }

                // Checked after the uninstall, so a stop request skips the install.
                if (IsStopRun) return false;

                Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "正在安装新程序...", deviceInfo.SummaryDevice.SerialNumber);
                if (!File.Exists(deviceInfo.SummaryApplication.AppLocalPath))
                {
                    Messages.SendRunScriptInfo((int)MessageType.TYPE_ERROR, "应用安装包： " + deviceInfo.SummaryApplication.AppLocalPath + "不存在", deviceInfo.SummaryDevice.SerialNumber);
                    res = false;
                }
                else
                {
                    // InstallApp reports failure through ErrorCode rather than an exception.
                    ErrorInfo ei = deviceInfo.DeviceShell.InstallApp(deviceInfo.SummaryApplication.AppLocalPath, true, false, false, false);
                    if (ei.ErrorCode == 0)
                    {
                        if (IsStopRun) return false;

                        Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "安装应用程序成功...", deviceInfo.SummaryDevice.SerialNumber);
                        try
                        {
                            deviceInfo.DeviceShell.StartApp(deviceInfo.SummaryApplication.PackageName,
                                                                deviceInfo.SummaryApplication.StartPath);
                        }
                        catch
                        {
                            Messages.SendRunScriptInfo((int)MessageType.TYPE_ERROR, "运行应用程序失败", deviceInfo.SummaryDevice.SerialNumber);
                            res = false;
                        }
                    }
                    else
                    {
                        Messages.SendRunScriptInfo((int)MessageType.TYPE_ERROR, "安装App程序失败", deviceInfo.SummaryDevice.SerialNumber);
                        res = false;
                    }
                }
            }

            return res;
        }

        #endregion

        #region 首次运行monkeyscript脚本

        /// <summary>
        /// Runs the current package countTimes, and each pass goes through the same steps. It
        /// updates the window, resets the per-pass images and timing, and sets up the app if
        /// required. It then runs every shell file in order, measures the duration and saves the
        /// results. A stop request ends the method at any of several checkpoints, skipping the save
        /// of the current pass.
        /// </summary>
        private void RunScript()
        {
            try
            {
                _runTimes = 1;
                for (; _runTimes <= countTimes; _runTimes++)
                {
                    if (IsStopRun) return;

                    // This local startTime is separate from the field the timer thread uses. It
                    // measures only this pass.
                    long startTime = DateTime.Now.Ticks;
                    {
                        Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "当前运行: " + "第" + _runTimes.ToString() + "/" + countTimes.ToString() + "次脚本运行", deviceInfo.SummaryDevice.SerialNumber);
                        {
                            Messages.MessageData md;
                            md = new Messages.MessageData();
                            md.StrParam1 = deviceInfo.SummaryRequire.TestName;
                            Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_REGISTERDEVICE, md);

                            md = new Messages.MessageData();
                            md.IntParam1 = _runTimes;
                            md.IntParam2 = countTimes;
                            Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_SETPROGRESS, md);

                            md = new Messages.MessageData();
                            md.IntParam1 = (int)-1;
                            Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_SHOWIMAGE, md);

                            // Fresh lists per pass mean SaveRunData saves only this pass's
                            // screenshots and timing.
                            ImageList.Clear();
                            ImageList = new List<ScriptImageInfo>();
                            _runInfo = new SummaryRunInfo();

                            // The first pass always runs InitApp when an application is
                            // configured. Later passes do so only when InstallAlways is 1. If
                            // setup fails, continue skips the run and the save for that pass and
                            // moves on to the next pass.
                            if (_runTimes == 1 && deviceInfo.SummaryApplication != null)
                            {
                                //如果第一次、判断是否需要卸载和安装、强行卸载安装
                                if (!InitApp())
                                {
                                    //安装失败直接不运行
                                    continue;
                                }
                            }
                            else
                            {
                                if (deviceInfo.SummaryApplication != null && deviceInfo.SummaryApplication.InstallAlways == 1)
                                {
                                    if (!InitApp())
                                    {
                                        continue;
                                    }
                                }
                            }

                            if (IsStopRun)
                                return;

                            int i = 1;
                            foreach (MonkeyInfo mi in monkeyFiles)
                            {
                                if (IsStopRun)
                                    return;

                                try
                                {
                                    // Each file is started with ExecMonkeyScript, passing argument
                                    // 1. In adapt tests a positive LastDelay is waited out and
                                    // then a screenshot is taken asynchronously, tagged with step
                                    // number i. Performance tests only wait. A delay of 0 gives
                                    // neither a wait nor a screenshot.
                                    deviceInfo.DeviceShell.ExecMonkeyScript(mi.RemoteFilePath, 1);
                                    if (deviceInfo.SummaryRequire.TestType == (int)TestType.TEST_ADAPT)
                                    {
                                        if (mi.LastDelay > 0)
                                        {
                                            Thread.Sleep(mi.LastDelay);
                                            DelegateShotImage DS = new DelegateShotImage(ShotAdptImage);
                                            // BeginInvoke runs ShotAdptImage asynchronously, so
                                            // the next shell file may start before the screenshot
                                            // is stored.
                                            DS.BeginInvoke(i, null, null);
                                        }
                                    }
                                    else if (deviceInfo.SummaryRequire.TestType == (int)TestType.TEST_PERFORMANCE)
                                    {
                                        if (mi.LastDelay > 0)
                                            Thread.Sleep(mi.LastDelay);
                                    }
                                }
                                catch
                                {
                                }

                                // i advances for every file, even when no screenshot is taken, so
                                // step ids match the file numbers.
                                i++;
                            }

                            // One tick is 100 ns, so dividing by 10 and then by 1000 gives
                            // milliseconds. For example, 25,000,000 ticks gives 2500 ms.
                            _runInfo.RunCountTimeLen = (int)((DateTime.Now.Ticks - startTime) / 10 / 1000);

                            Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "第" + _runTimes.ToString() + "次现在运行时间" + _runInfo.RunCountTimeLen.ToString() + "毫秒", deviceInfo.SummaryDevice.SerialNumber);

                            if (IsStopRun)
                                return;

                            Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "保存脚本运行结果中...", deviceInfo.SummaryDevice.SerialNumber);

                            // Saving starts 6 seconds after the last step. Screenshots and log
                            // lines that arrive in that window are included in this pass's
                            // archive.
                            Thread.Sleep(6000);
                            SaveRunData(_runTimes);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.Message);
            }
        }

        /// <summary>
        /// Adds up the numbers on lines that contain "sleep" in a file's local copy, after removing
        /// "sleep" and any dots. For example, "sleep 1.5" becomes " 15" and adds 15. int.Parse
        /// accepts the leading space. If a line fails to parse, the total gathered so far is
        /// returned.
        /// </summary>
        private int ParseStepTimeLen(MonkeyInfo mi)
        {
            int valueLen = 0;
            try
            {
                FileStream fs = new FileStream(mi.LocalFilePath, FileMode.Open);
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                fs.Close();
                string data = Encoding.UTF8.GetString(bytes);

                string[] strarr = data.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string tmp in strarr)
                {
                    if (tmp.IndexOf("sleep") != -1)
                    {
                        string str = tmp.Replace("sleep", "");
                        str = str.Replace(".", "");

                        valueLen += int.Parse(str);
                    }
                }
            }
            catch
            {
            }
            return valueLen;
        }

        private delegate void DelegateShotImage(int stepid);

        /// <summary>
        /// Takes a device screenshot, passing argument 2, and appends an entry tagged with the step
        /// id and "&lt;stepid&gt;.png". The other fields are zeroed or empty. A null image adds
        /// nothing. The window is then told the index of the new entry.
        /// </summary>
        private void ShotAdptImage(int stepid)
        {
            try
            {
                Image img = deviceInfo.DeviceShell.ShotScreenImage(2);
                if (img == null)
                    return;

                long timestamp = Common.GetTimeStamp();
                ScriptImageInfo si = new ScriptImageInfo();

                si.ShotTimestamp = timestamp;
                si.StepId = stepid;
                si.ImagePath = stepid.ToString() + ".png";
                si.ImageX = 0;
                si.ImageY = 0;
                si.ImageWidth = 0;
                si.ImageHeight = 0;
                si.OcrText = "";
                si.OcrBgColor = "";
                si.OcrFgColor = "";
                si.Similarity = 0;
                si.Factdelay = 0;
                si.MaxDelay = 0;
                si.Language = "1";
                si.ShowImage = img;
                ImageList.Add(si);

                Messages.MessageData md;
                md = new Messages.MessageData();
                md.IntParam1 = ImageList.Count - 1;
                Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_SHOWIMAGE, md);
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.Message);
            }
        }

        /// <summary>
        /// Runs "logcat -c" through adb for this device so that earlier log lines are not captured.
        /// Output is read and discarded. After 100 ms the Process object is closed, with no wait
        /// for the process to exit.
        /// </summary>
        private void LogcatClear()
        {
            Process pDataCMD = new Process();
            try
            {
                StringBuilder sbcmd = new StringBuilder(@" -s " + SerialNumber + @" logcat -c");
                ProcessStartInfo psinfo;
                psinfo = new ProcessStartInfo(AndroidDebugBridge.AdbOsLocation, sbcmd.ToString());
                psinfo.CreateNoWindow = true;
                psinfo.ErrorDialog = false;
                psinfo.UseShellExecute = false;
                psinfo.RedirectStandardOutput = true;
                psinfo.RedirectStandardError = true;
                psinfo.WindowStyle = ProcessWindowStyle.Hidden;
                pDataCMD.StartInfo = psinfo;
                pDataCMD.OutputDataReceived +=
                    new DataReceivedEventHandler((_, e) => { });
                pDataCMD.ErrorDataReceived +=
                    new DataReceivedEventHandler((_, e) => { });
                pDataCMD.Exited +=
                    new EventHandler((_, e) => { });
                pDataCMD.Start();

                pDataCMD.BeginOutputReadLine();
                pDataCMD.BeginErrorReadLine();

                Thread.Sleep(100);
            }
            catch
            {
                if (pDataCMD != null)
                    pDataCMD.Close();
            }
            finally
            {
                if (pDataCMD != null)
                    pDataCMD.Close();
            }
        }

        /// <summary>
        /// Thread body that clears the device log, then streams adb logcat for this serial into
        /// _logsList and the window. Lines containing "[main]" are dropped. It polls IsStopRun
        /// every 100 ms, then kills the adb process and empties the shared list, setting it to
        /// null.
        /// </summary>
        private void Logcat()
        {
            new ReadDeviceInfos(deviceInfo, false);

            LogcatClear();
            if (_logsList != null)
                _logsList.Clear();
            _logsList = new List<string>();

            Process pDataCMD = new Process();
            try
            {
                StringBuilder sbcmd = new StringBuilder(@" -s " + SerialNumber + @" logcat");
                ProcessStartInfo psinfo;
                psinfo = new ProcessStartInfo(AndroidDebugBridge.AdbOsLocation, sbcmd.ToString());
                psinfo.CreateNoWindow = true;
                psinfo.ErrorDialog = false;
                psinfo.UseShellExecute = false;
                psinfo.RedirectStandardOutput = true;
                psinfo.RedirectStandardError = true;
                psinfo.WindowStyle = ProcessWindowStyle.Hidden;
                pDataCMD.StartInfo = psinfo;
                pDataCMD.OutputDataReceived +=
                    new DataReceivedEventHandler((_, e) =>
                    {
                        if (!string.IsNullOrEmpty(e.Data))
                        {
                            try
                            {
                                string line = e.Data.Trim();

                                // Lines are trimmed before the "[main]" check, and empty results
                                // are dropped.
                                if (!string.IsNullOrEmpty(line) && line.IndexOf("[main]") < 0)
                                {
                                    _logsList.Add(line);
                                    Messages.SendRunScriptLogs((int)MessageType.TYPE_INFO, line);
                                }
                            }
                            catch
                            {
                            }
                        }
                    });

                pDataCMD.ErrorDataReceived +=
                    new DataReceivedEventHandler((_, e) =>
                    {
                        if (!string.IsNullOrEmpty(e.Data))
                        {
                        }
                    });

                pDataCMD.Exited +=
                    new EventHandler((_, e) =>
                    {
                    });

                pDataCMD.Start();

                pDataCMD.BeginOutputReadLine();
                pDataCMD.BeginErrorReadLine();

                // The process runs until the stop flag is set, so the log covers every package and
                // pass.
                do
                {
                    Thread.Sleep(100);
                } while (!IsStopRun);

                pDataCMD.Kill();
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (pDataCMD != null)
                        pDataCMD.Kill();
                }
                catch
                {
                }
                try
                {
                    pDataCMD.Close();
                }
                catch
                {
                }

                // Setting the list to null ends log collection. SaveRunData reads this field, so
                // it depends on this thread still running.
                if (_logsList != null)
                {
                    _logsList.Clear();
                    _logsList = null;
                }
            }
        }

        /// <summary>
        /// Writes one pass's results to an archive. Run-time values go into the summary XML, and a
        /// new record is built from ImageList. The collected log lines are joined with CRLF and
        /// drained. The summary, record, log and images are packed together. The archive goes under
        /// the results folder in a subfolder named after the test. Its name is the save time plus
        /// the pass number, for example "...(3).tar" for pass 3, followed by FILE_EXT_CZLX.
        /// </summary>
        private void SaveRunData(int times)
        {
            try
            {
                BinaryFile bf = new BinaryFile();

                XmlNode largetEle = XmlHelper.GetNodeByName(_xmlSummary, SysConst.TAG_RESULT_INFO);
                XmlNode subEle = XmlHelper.GetNodeByName(_xmlSummary, SysConst.TAG_RUN_TIME_INFO);
                // The run-time node is created under the result node the first time and updated in
                // place on later passes.
                if (subEle == null)
                {
                    subEle = _xmlSummary.CreateElement(SysConst.TAG_RUN_TIME_INFO);
                    largetEle.AppendChild(subEle);
                }

                XmlNode tmpEle = XmlHelper.GetNodeByName(_xmlSummary, SysConst.TAG_START_MILLIS);
                if (tmpEle == null)
                    XmlHelper.CreateNewNode(_xmlSummary, subEle, SysConst.TAG_START_MILLIS, _runInfo.StartTimeLen);
                else
                    tmpEle.InnerText = _runInfo.StartTimeLen.ToString();

                tmpEle = XmlHelper.GetNodeByName(_xmlSummary, SysConst.TAG_SVN_TIME_LEN);
                if (tmpEle == null)
                    XmlHelper.CreateNewNode(_xmlSummary, subEle, SysConst.TAG_SVN_TIME_LEN, _runInfo.RunCountTimeLen);
                else
                    tmpEle.InnerText = _runInfo.RunCountTimeLen.ToString();

                //开始创建记录文本文件
                _xmlRecord = new XmlDocument();

                XmlHelper.CreateRecord(_xmlRecord, deviceInfo, ImageList);

                StringBuilder logs = new StringBuilder();
                //保存设备测试日志
                string[] strLogs = _logsList.ToArray();
                foreach (string line in strLogs)
                {
                    logs.Append(line + "\r\n");
                }
                // Emptying the list means each archive holds only the lines collected since the
                // previous save.
                _logsList.Clear();

                bf.Summary2Bytes(_xmlSummary.InnerXml);                     //汇总信息
                bf.Text2Bytes(_xmlRecord.InnerXml, SysConst.SCRIPT_RECORD_INF, 1);
                bf.Text2Bytes(logs, SysConst.SCRIPT_LOG_INF, (short)3);

                int index = 1;
                // Images are named by their position in the list, 1.png, 2.png and so on, not by
                // their step id.
                foreach (ScriptImageInfo si in ImageList)
                {
                    bf.Image2Bytes(si.ShowImage, index.ToString() + ".png", BinaryFile.FILE_TYPE_PNG);
                    index++;
                }

                string dirPath = Common.GetRunResultDirPath() + deviceInfo.SummaryRequire.TestName + "\\";
                Common.CreateDir(dirPath);

                dirPath = dirPath + string.Format("{0}({1}).tar", DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss"), times)
                            + SysConst.FILE_EXT_CZLX;

                // MergeAllBytes writes all the added parts into the single file at dirPath.
                bf.MergeAllBytes(dirPath);

                Messages.SendRunScriptInfo((int)MessageType.TYPE_INFO, "保存结果数据成功", deviceInfo.SummaryDevice.SerialNumber);
            }
            catch (Exception ex)
            {
                Messages.SendRunScriptInfo((int)MessageType.TYPE_ERROR, "保存结果出现异常", deviceInfo.SummaryDevice.SerialNumber);
                Logger.LogError(this, ex.Message);
            }
        }
        #endregion

        #endregion
    }
}
