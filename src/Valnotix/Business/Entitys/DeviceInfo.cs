/*
 * Holds the runtime state of one connected device and routes its work to platform-specific
 * helpers. Recording and script playback pick an iOS or Android implementation from
 * SummaryDevice.SyspfName, while tasks always go through a TaskRunner. The Stop methods,
 * IsRunningTask and OnReceiveTaskReport act only on objects created by the matching Start call,
 * and do nothing before that call. Initialization failures are tallied in ErrorCount for
 * IsDeviceError. FilterLog4DeviceInfo parses tagged device log lines into SummaryDevice fields, so
 * the summary fills in one field per line as lines arrive.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using Valnotix.Core;
using Valnotix.Business.ScriptHelper;
using Valnotix.Business.ScriptHelper.Runner;
using Valnotix.Business.DeviceController;
using System.Net.NetworkInformation;
using Valnotix.Business.Global;
using Valnotix.Business.JSONHelper;
using Ionic.Zip;
using log4net;
using Valnotix.Business.ScriptHelper.Port;
using IosManager;

namespace Valnotix.Business.Entitys
{
    public class DeviceInfo
    {
        public enum EnumDeviceStatus { 空闲 = 0, 设备掉线 = 2 }
        /// <summary>
        /// Set by StartRun to an iOS or Android runner; StopRun only raises its IsStopRun flag, so
        /// the reference stays after stopping.
        /// </summary>
        public IScriptRuner ScriptRuner = null;
        /// <summary>
        /// Replaced on each StartRecord call; StopRecord signals it through IsStopRecord but never
        /// clears the field.
        /// </summary>
        public IScriptRecorder ScriptRecorder = null;
        /// <summary>
        /// Replaced with a new TaskRunner on every StartTask, so the task methods below always
        /// address the most recent one.
        /// </summary>
        public ITaskRunner taskRunner = null;
        public SummaryApplication SummaryApplication = null;
         //操作事件集合
        public SortedList<string, DeviceEvents> DeviceEvents = null;
        //初始化失败次数
        public int ErrorCount = 0;
        public IosHelper IosHelper { get; set; }
        public bool IsMapPorts { get; set; }
        public Device Device { get; set; }
        public IDeviceShell DeviceShell { get; set; }

        public SummaryRunInfo SummaryRunInfo { get; set; }

        public SummaryDevice SummaryDevice = new SummaryDevice();

        public SummaryRequire SummaryRequire = new SummaryRequire();

        public List<int> TouckKeys = new List<int>();
        //默认设备为待检测状态
        public int Status = 9;
        //录制脚本时的截屏间隔时间
        public int RecordAutoShotInterval { get; set; }
        //录制脚本时的间隔类型，0表示间隔时间，1表示有动作时截图，2表示横屏时截一张图。
        public int RecordShotType { get; set; }
        //是否在截屏时添加备注
        public bool IsAddImageNote { get; set; }
        //是否正在使用，正在使用为true ，未使用为false 
        public bool IsUsing { get; set; }
        //设备错误信息
        public string ErrMsg { get; set; }
        //是否读取设备属性成功
        public bool IsReadPropsOk { get; set; }
        //是否正在读取设备属性
        public bool IsReadingProps { get; set; }
        //是否初始化设备成功，插件安装，屏幕设置
        public bool IsDeviceInitOk { get; set; }
        //是否正在初始化设备
        public bool IsDeviceInitializing { get; set; }
        //是否wifi在连接
        public bool IsWifiDeviceConnecting { get; set; }
        //是否重置设备
        public bool IsDeviceReseting { get; set; }
        //设备事件日志的文本行对象,从设备读取的日志
        public string[] DeviceEventsLines { get; set; }

        public DeviceInfo()
        {
            // Client type 2 marks every new device as in use from construction; other client types
            // leave IsUsing at its default of false.
            if (GlobalVars.m_client_type == 2)
            {
              IsUsing = true;
            }
        }

        //是否wifi方式连接的设备
        public bool IsWifi()
        {
            bool result = false;
            string tempSerialNumber = SummaryDevice.SerialNumber;
            if (tempSerialNumber.IndexOf(":") != -1)
            {
                string[] parts = tempSerialNumber.Split(Convert.ToChar(":"));
                if (parts.Length == 2)
                {
                    string ip = parts[0];
                    string port = parts[1];

                    bool isCheckIp = CommandHelper.CheckIP(ip);
                    bool isCheckPort = CommandHelper.CheckPort(port);
                    result = isCheckIp && isCheckPort ? true : false;
                }
            }
            return result;
        }

        //设置设备错误状态
        public void SetDeviceError( bool isError, string errorMessage)
        {
            // An error report without a message is ignored and does not count, and any non-error
            // report resets the tally, so ErrorCount counts failures since the last success.
            if (isError)
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    return;
                }
                ErrorCount ++;
            }
            else
            {
                ErrorCount = 0;
            }
        }

        public bool IsDeviceError()
        {
            // Three counted failures since the last reset mark the device as in error, for example
            // three SetDeviceError(true, msg) calls with no SetDeviceError(false, ...) between
            // them.
            return ErrorCount >= 3;
        }

        //开始录制脚本
        public void StartRecord() {
            // The platform match ignores case, so ios or IOS also selects the iOS recorder, and
            // any other platform name falls back to the Android recorder.
            if (SummaryDevice.SyspfName.Equals("iOS",StringComparison.CurrentCultureIgnoreCase)) {
                //iOS 录制脚本
                ScriptRecorder = new IosScriptRecorder(this);
            } else {
                //Android 录制脚本
                ScriptRecorder = new ScriptRecorder(this);
            }
        }

        //停止录制脚本
        public void StopRecord()
        {
            if (ScriptRecorder != null)
            {
                // Stopping is by flag only: the recorder and its RecordCmd, when present, are both
                // told to stop, and neither is disposed or cleared.
                ScriptRecorder.IsStopRecord = true;

                if (ScriptRecorder.RecordCmd != null)
                    ScriptRecorder.RecordCmd.IsStopRecord = true;
            }
        }

        //开始使用脚本
        public void StartRun(string[] filesPath, int times, int dataSourceFlag)
        {
            // Uses the same platform test as StartRecord; filesPath, times and dataSourceFlag pass
            // unchanged to the chosen runner's constructor.
            if (SummaryDevice.SyspfName.Equals("iOS", StringComparison.CurrentCultureIgnoreCase))
            {
                //iOS
                ScriptRuner = new IosScriptRuner(this, filesPath, times, dataSourceFlag);
            }
            else
            {
                //Android
                ScriptRuner = new ScriptRuner(this, filesPath, times, dataSourceFlag);
            }
        }

        //停止使用脚本
        public void StopRun()
        {
            if (ScriptRuner != null)
                ScriptRuner.IsStopRun = true;
        }

        //开始使用任务
        public void StartTask(TaskInfo taskInfo)
        {
            // A fresh runner is built per task and stored before StartTask is called on it, so the
            // other task methods address this runner from here on.
            taskRunner = new TaskRunner(this);
            taskRunner.StartTask(taskInfo);
        }

        //停止任务
        public void StopTask()
        {
            if (taskRunner != null)
                taskRunner.StopTask();
        }

        //是否正在任务
        public bool IsRunningTask()
        {
            if (taskRunner != null)
                return taskRunner.IsRunningTask();
            // With no runner yet, the device reports that no task is running.
            return false;
        }

        //接收任务执行的返回值
        public void OnReceiveTaskReport(int errorCode)
        {
            // Error codes that arrive before any task has started are dropped.
            if (taskRunner != null)
                taskRunner.OnReceiveTaskReport(errorCode);
        }

        //处理设备属性
        public void FilterLog4DeviceInfo(string log)
        {
            // Lines look like log4device:-:Tag{value. The prefix is removed wherever it occurs,
            // and the text before the first brace becomes the tag.
            log = log.Replace("log4device:-:", "");

            int index = log.IndexOf("{");
            // A brace at position 0, or no brace at all (index -1), leaves no tag, so the line is
            // skipped.
            if (index > 0)
            {
                try
                {
                    string tag = log.Substring(0, index);
                    // Removing the tag and skipping one character drops the brace and keeps the
                    // rest of the line. For MemTotal{1024 mb, index is 8, and 16 minus 8 minus 1
                    // gives 7 characters, which yields 1024 mb.
                    string fileDataJson = log.Replace(tag, "").Substring(1, log.Length - tag.Length - 1);
                    // Unknown tags fall through the switch and change nothing.
                    switch (tag)
                    {
                        case "MemTotal":
                            // Size values are upper-cased so that mb and MB are both stripped
                            // before parsing, turning 1024 mb into 1024; the same steps repeat for
                            // the other memory, ROM and SD card tags.
                            fileDataJson = fileDataJson.ToUpper();
                            fileDataJson = fileDataJson.Replace("MB", "").Trim();
                            SummaryDevice.MemTotal = int.Parse(fileDataJson);
                            break;
                        case "MemFree":
                            fileDataJson = fileDataJson.ToUpper();
                            fileDataJson = fileDataJson.Replace("MB", "").Trim();
                            SummaryDevice.MemFree = int.Parse(fileDataJson);
                            break;
                        case "RamTotal":
                            fileDataJson = fileDataJson.ToUpper();
                            fileDataJson = fileDataJson.Replace("MB", "").Trim();
                            SummaryDevice.RamTotal = int.Parse(fileDataJson);
                            break;
                        case "RamAvail":
                            fileDataJson = fileDataJson.ToUpper();
                            fileDataJson = fileDataJson.Replace("MB", "").Trim();
                            SummaryDevice.RamAvail = int.Parse(fileDataJson);
                            break;
                        case "RomTotal":
                            fileDataJson = fileDataJson.ToUpper();
                            fileDataJson = fileDataJson.Replace("MB", "").Trim();
                            SummaryDevice.RomTotal = int.Parse(fileDataJson);
                            break;
                        case "RomAvail":
                            fileDataJson = fileDataJson.ToUpper();
                            fileDataJson = fileDataJson.Replace("MB", "").Trim();
                            SummaryDevice.RomAvail = int.Parse(fileDataJson);
                            break;
                        case "sdcardTotal":
                            fileDataJson = fileDataJson.ToUpper();
                            fileDataJson = fileDataJson.Replace("MB", "").Trim();
                            SummaryDevice.sdCardTotal = int.Parse(fileDataJson);
                            break;
                        case "sdcardAvail":
                            fileDataJson = fileDataJson.ToUpper();
                            fileDataJson = fileDataJson.Replace("MB", "").Trim();
                            SummaryDevice.SdCardAvail = int.Parse(fileDataJson);
                            break;
                        case "cpuinfo":
                            SummaryDevice.CpuInfo = fileDataJson.Trim();
                            break;
                        case "CpuFreq":
                            fileDataJson = fileDataJson.ToUpper();
                            // CPU frequency arrives with a KHZ suffix in any letter case and is
                            // stored as the bare number.
                            fileDataJson = fileDataJson.Replace("KHZ", "").Trim();
                            SummaryDevice.CpuFreq = int.Parse(fileDataJson);
                            break;
                        case "cpuNumbers":
                            fileDataJson = fileDataJson.ToUpper();
                            // Upper-casing leaves digits unchanged, so this value must already be
                            // a plain integer.
                            SummaryDevice.CpuNumbers = int.Parse(fileDataJson);
                            break;
                        case "macAddress":
                            SummaryDevice.MacAddress = fileDataJson.Trim();
                            break;
                        case "deviceUserTime":
                            SummaryDevice.DeviceUserTime = fileDataJson.Trim();
                            break;
                        case "NetType":
                            SummaryDevice.NetType = fileDataJson.Trim();
                            break;
                        case "phoneType":
                            SummaryDevice.PhoneType = fileDataJson.Trim();
                            break;
                        case "deviceCountryIso":
                            SummaryDevice.SimCountryIso = fileDataJson.Trim();
                            break;
                        case "networkCountryIso":
                            SummaryDevice.NetworkCountryIso = fileDataJson.Trim();
                            break;
                        case "SimOperator":
                            SummaryDevice.SimOperator = fileDataJson.Trim();
                            // OperatorCode is kept equal to the SIM operator value.
                            SummaryDevice.OperatorCode = SummaryDevice.SimOperator;
                            break;
                        case "networkOperator":
                            SummaryDevice.NetworkOperator = fileDataJson.Trim();
                            break;
                        case "SimOperatorName":
                            SummaryDevice.SimOperatorName = fileDataJson.Trim();
                            break;
                        case "networkOperatorName":
                            SummaryDevice.NetworkOperatorName = fileDataJson.Trim();
                            break;
                        case "subscriberId":
                            SummaryDevice.SubscriberId = fileDataJson.Trim();
                            break;
                        case "deviceId":
                            // A literal null text leaves any earlier Imei untouched instead of
                            // storing the word.
                            if (fileDataJson.Trim().Equals("null"))
                            {
                                break;
                            }
                            else
                            {
                                SummaryDevice.Imei = fileDataJson.Trim();
                            }
                            break;
                        case "simSerialNumber":
                            SummaryDevice.SimSerialNumber = fileDataJson.Trim();
                            break;
                        case "line1Number":
                            SummaryDevice.Line1Number = fileDataJson.Trim();
                            break;
                        case "networkRoaming":
                            // Lower-casing makes values such as TRUE and true compare the same
                            // later.
                            SummaryDevice.NetworkRoaming = fileDataJson.Trim().ToLower();
                            break;
                    }

                }
                catch (Exception e)
                {
                    // Any parse failure, such as a non-numeric size, is logged here and does not
                    // escape; fields set by earlier lines keep their values.
                    Log4.LogError(this, e);
                }
            }
        }
    }
}
