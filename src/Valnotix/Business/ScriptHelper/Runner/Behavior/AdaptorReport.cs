/*
 * Reports the outcome of a finished script run on one device. Report reads the device's error code
 * and sends a status text for it. For codes 0 and 1001 to 1006 it packs the run results into one
 * binary file through SaveRunData and CreateRecord. Depending on the task policy, it then either
 * notifies the task listener and main window directly, or uploads the file and waits up to about a
 * minute for OnReceiveTaskReport to set the status field. Report fills the instance fields that
 * the private helpers read, and Clearup runs last on every exit to delete the files the policy
 * marks for removal.
 */
using System;
using System.Text;
using System.Drawing;
using System.Xml;
using System.Threading;
using System.IO;
using Valnotix.Business.FileHelper;
using Valnotix.Business.JSONHelper;
using Valnotix.Business.Global;
using Valnotix.Business.Entitys;
using Valnotix.Business.ScriptHelper.Util;
using Valnotix.Business.ScriptHelper.Entitys;

namespace Valnotix.Business.ScriptHelper.Runner.Behavior
{
    public class AdaptorReport : IReportBehavior
    {
        private const int TIME_OUT = 60000;
        /// <summary>
        /// Set by Report from its argument and read by SaveRunData, CreateRecord and Clearup;
        /// Clearup skips all deletion while it is null.
        /// </summary>
        private ScriptInfo scriptInfo = null;
        private DeviceInfo deviceInfo = null;
        private string taskId = null;
        private string serialNumber = null;
        private string imei = null;
        /// <summary>
        /// Latest status text; each branch of Report and SaveRunData overwrites it before sending
        /// it, so it holds the text of the last step reached.
        /// </summary>
        private string message = null;
        /// <summary>
        /// Run-record XML built by CreateRecord and read by SaveRunData right after that call.
        /// </summary>
        private XmlDocument xmlRecord = null;

        public void Report(ScriptInfo si)
        {
            try
            {
                // The fields below are copied once here so the private helpers and log lines can
                // use them; a null argument or missing device or task info throws into the catch
                // below, and Clearup still runs.
                this.scriptInfo = si;
                this.deviceInfo = scriptInfo.DeviceInfo;
                this.imei = deviceInfo.SummaryDevice.Imei;
                this.serialNumber = deviceInfo.SummaryDevice.SerialNumber;
                this.taskId = scriptInfo.RemoteTaskInfo.TaskId;

                Log4.LogInfo(this, String.Format(Messages.DL_Thread_Runner1, imei, taskId, deviceInfo.SummaryRunInfo.ErrorCode, deviceInfo.SummaryRunInfo.ErrorMsg));

                // A cancelled run only reports a normal-state text and returns; no result file is
                // saved or uploaded.
                if (scriptInfo.IsCancel)
                {
                    deviceInfo.SetDeviceError(false, message);
                    message = Messages.DL_Thread_Runner2;
                    Messages.SendRunScriptInfo((int)EMessageRunScript.Normal, message, serialNumber);

                    return;
                }

                // Codes 0 and 1001 to 1006 each send their own normal-state text and break out to
                // the save step; 1099 sends a text and returns without saving; any other code is
                // treated as a failed run.
                switch (deviceInfo.SummaryRunInfo.ErrorCode)
                {
                    case 0:
                        deviceInfo.SetDeviceError(false, message);
                        message = Messages.DL_Thread_Runner3;
                        Messages.SendRunScriptInfo((int)EMessageRunScript.Normal, message, serialNumber);
                        break;
                    case 1001:
                        deviceInfo.SetDeviceError(false, message);
                        message = Messages.DL_Thread_Runner4;
                        Messages.SendRunScriptInfo((int)EMessageRunScript.Normal, message, serialNumber);
                        break;
                    case 1002:
                        deviceInfo.SetDeviceError(false, message);
                        message = Messages.DL_Thread_Runner5;
                        Messages.SendRunScriptInfo((int)EMessageRunScript.Normal, message, serialNumber);
                        break;
                    case 1003:
                        deviceInfo.SetDeviceError(false, message);
                        message = Messages.DL_Thread_Runner6;
                        Messages.SendRunScriptInfo((int)EMessageRunScript.Normal, message, serialNumber);
                        break;
                    case 1004:
                        deviceInfo.SetDeviceError(false, message);
                        message = Messages.DL_Thread_Runner7;
                        Messages.SendRunScriptInfo((int)EMessageRunScript.Normal, message, serialNumber);
                        break;
                    case 1005:
                        deviceInfo.SetDeviceError(false, message);
                        message = Messages.DL_Thread_Runner8;
                        Messages.SendRunScriptInfo((int)EMessageRunScript.Normal, message, serialNumber);
                        break;
                    case 1006:
                        deviceInfo.SetDeviceError(false, message);
                        message = Messages.DL_Thread_Runner9;
                        Messages.SendRunScriptInfo((int)EMessageRunScript.Normal, message, serialNumber);
                        break;
                    case 1099:
                        deviceInfo.SetDeviceError(false, message);
                        message = Messages.DL_Thread_Runner10;
                        Messages.SendRunScriptInfo((int)EMessageRunScript.Normal, message, serialNumber);

                        return;
                    default:
                        // The device's own error text is used when present; a null or empty one
                        // falls back to a fixed text.
                        message = string.IsNullOrEmpty(deviceInfo.SummaryRunInfo.ErrorMsg) ? Messages.DL_Thread_Runner11 : deviceInfo.SummaryRunInfo.ErrorMsg;
                        // Only code 1092 marks the device itself as in error; other failure codes
                        // leave that flag untouched here.
                        if (deviceInfo.SummaryRunInfo.ErrorCode == 1092) deviceInfo.SetDeviceError(true, message);

                        LogInfo logInfo = new LogInfo();
                        logInfo.level = (int)LogInfo.LogLevel.Error;
                        logInfo.time = DateTime.Now.ToString(Messages.FT_H_M_S);
                        logInfo.message = message;
                        // The error is also added to the per-device log list keyed by IMEI, then
                        // sent both as a running-state info and as an error notice before
                        // returning without saving.
                        LogInfoManager.GetInstance().AddLogInfo(deviceInfo.SummaryDevice.Imei, logInfo);

                        Messages.SendRunScriptInfo((int)EMessageRunScript.Running, message, serialNumber);
                        Messages.SendRunScriptError(message, serialNumber);
                        return;
                }

                // A false result means SaveRunData has already set code 1093 and sent its failure
                // text, so nothing more is done here apart from cleanup.
                if (SaveRunData())
                {
                    // When the policy does not ask for the result to be reported, the saved file
                    // is not uploaded: the listener, if any, gets the current code and text, and
                    // the main window is told the report succeeded.
                    if (!scriptInfo.RunTaskPloy.RunTask_ReportResult)
                    {
                        if (scriptInfo.RemoteTaskInfo.TaskListener != null)
                        {
                            int code = deviceInfo.SummaryRunInfo.ErrorCode;
                            string msg = deviceInfo.SummaryRunInfo.ErrorMsg;
                            scriptInfo.RemoteTaskInfo.TaskListener.OnExit(code, msg);
                        }

                        message = Messages.DL_Report_Success;

                        Messages.MessageData msgdata = new Messages.MessageData();
                        msgdata.Type = 0;
                        msgdata.StrParam1 = message;
                        Messages.SendMessage(GlobalVars.m_main_hwd, (int)WinMsgOrder.WM_User_NotifyScriptHelper, msgdata, serialNumber);

                        return;
                    }

                    string filePath = scriptInfo.ResultBinaryFile;
                    // DateTime ticks are 100-nanosecond units; this start value is used below to
                    // time the upload.
                    Int64 timeStart = DateTime.Now.Ticks;
                    JsonProxy.FileUploadSync(3, taskId, Messages.DL_Report_UploadType, imei, 3, filePath, serialNumber);

                    long timeStampStart = RunnerHelper.CurrentTimeMillis();
                    // Waits in one-second steps while status is still 2, for at most 60 steps, so
                    // the upload outcome must arrive through OnReceiveTaskReport within roughly a
                    // minute.
                    for (int i = 0; (status == 2) && (i != 60); i++)
                    {
                        Thread.Sleep(1000);
                    }

                    // Ticks divided by 10 give microseconds, and a further division by 1000 gives
                    // milliseconds; for example, 250,000,000 ticks (25 seconds) becomes 25000.
                    deviceInfo.SummaryRunInfo.BinaryFileUploadTimeLen = (int)((DateTime.Now.Ticks - timeStart) / 10 / 1000);
                    // 0 is success and clears the error code; 1 is a reported failure and 2 means
                    // no answer arrived during the wait, both stored as code 1091 with different
                    // texts; any other value leaves the run info unchanged.
                    switch (status)
                    {
                        case 0:
                            message = Messages.DL_Report_Success;
                            deviceInfo.SummaryRunInfo.ErrorCode = 0;
                            deviceInfo.SummaryRunInfo.ErrorMsg = message;

                            Messages.MessageData msgData = new Messages.MessageData();
                            msgData.Type = 0;
                            msgData.StrParam1 = message;
                            Messages.SendMessage(GlobalVars.m_main_hwd, (int)WinMsgOrder.WM_User_NotifyScriptHelper, msgData, serialNumber);
                            break;
                        case 1:
                            message = Messages.DL_Report_Failure4;
                            deviceInfo.SummaryRunInfo.ErrorCode = 1091;
                            deviceInfo.SummaryRunInfo.ErrorMsg = message;

                            Log4.LogInfo(this, String.Format(Messages.DL_Report_Failure5, imei, taskId, deviceInfo.SummaryRunInfo.ErrorCode, deviceInfo.SummaryRunInfo.ErrorMsg));

                            LogInfo logInfo = new LogInfo();
                            logInfo.level = (int)LogInfo.LogLevel.Error;
                            logInfo.time = DateTime.Now.ToString(Messages.FT_H_M_S);
                            logInfo.message = message;
                            LogInfoManager.GetInstance().AddLogInfo(deviceInfo.SummaryDevice.Imei, logInfo);

                            Messages.SendRunScriptInfo((int)EMessageRunScript.Running, message, serialNumber);
                            Messages.SendRunScriptError(message, serialNumber);
                            break;
                        case 2:
                            message = Messages.DL_Report_Failure1;
                            deviceInfo.SummaryRunInfo.ErrorCode = 1091;
                            deviceInfo.SummaryRunInfo.ErrorMsg = message;
                            Log4.LogInfo(this, String.Format(Messages.DL_Report_Failure2, imei, taskId, deviceInfo.SummaryRunInfo.ErrorCode, deviceInfo.SummaryRunInfo.ErrorMsg));

                            LogInfo logInfo2 = new LogInfo();
                            logInfo2.level = (int)LogInfo.LogLevel.Error;
                            logInfo2.time = DateTime.Now.ToString(Messages.FT_H_M_S);
                            logInfo2.message = message;
                            LogInfoManager.GetInstance().AddLogInfo(deviceInfo.SummaryDevice.Imei, logInfo2);

                            Messages.SendRunScriptInfo((int)EMessageRunScript.Running, message, serialNumber);
                            Messages.SendRunScriptError(message, serialNumber);
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception in the steps above is only logged; the finally block below still
                // cleans up.
                Log4.LogError(this, String.Format(Messages.DL_Thread_Error12, imei, taskId, Messages.DL_Thread_Error61), e);
            }
            finally
            {
                // Runs on every exit, including the early returns, so files are removed only after
                // any upload wait has ended.
                Clearup();
            }
        }

        /// <summary>
        /// 清理现场
        /// </summary>
        private void Clearup()
        {
            try
            {
                // Each of the three deletions is gated by its own policy flag and skipped when the
                // path is null, empty or not an existing file.
                if (scriptInfo != null)
                {
                    //清除结果文件
                    if (scriptInfo.RunTaskPloy.CleanTask_RmResultBinaryFile)
                    {
                        if (!string.IsNullOrEmpty(scriptInfo.ResultBinaryFile) && File.Exists(scriptInfo.ResultBinaryFile))
                        {
                            File.Delete(scriptInfo.ResultBinaryFile);
                        }
                    }

                    // The script and app paths live on the local task info, so both of those
                    // deletions are skipped when it is null.
                    if (scriptInfo.LocalTaskInfo != null)
                    {
                        //清除脚本文件
                        if (scriptInfo.RunTaskPloy.CleanTask_RmScriptFile)
                        {
                            if (!string.IsNullOrEmpty(scriptInfo.LocalTaskInfo.TaskLocalPath) && File.Exists(scriptInfo.LocalTaskInfo.TaskLocalPath))
                            {
                                File.Delete(scriptInfo.LocalTaskInfo.TaskLocalPath);
                            }
                        }

                        //清除程序文件
                        if (scriptInfo.RunTaskPloy.CleanTask_RmAppFile)
                        {
                            if (!string.IsNullOrEmpty(scriptInfo.LocalTaskInfo.AppLocalPath) && File.Exists(scriptInfo.LocalTaskInfo.AppLocalPath))
                            {
                                File.Delete(scriptInfo.LocalTaskInfo.AppLocalPath);
                            }
                        }
                    }
                }


            }
            catch (Exception e)
            {
                // A failure here is logged and swallowed so it cannot escape Report's finally
                // block; files after the failing one are not deleted.
                Log4.LogError(this, Messages.DL_Thread_Error13, e);
            }
        }

        /// <summary>
        /// 创建记录XML
        /// </summary>
        /// <returns></returns>
        private bool CreateRecord()
        {
            // Returns true unless building the XML throws, in which case the error is logged and
            // false is returned.
            bool result = true;

            try
            {
                // Each call starts a new document that replaces any earlier record. It has one
                // run-record root holding the test id, the device width and height, and a steps
                // element.
                xmlRecord = new XmlDocument();
                //    创建 XML 声明语句   
                XmlNode xmlNode = xmlRecord.CreateXmlDeclaration(Messages.WV_VN, Messages.WV_VE, null);
                xmlRecord.AppendChild(xmlNode);

                XmlNode nodeRunRecord = xmlRecord.CreateElement(Messages.WV_RunRecord);
                xmlRecord.AppendChild(nodeRunRecord);

                //    脚本ID
                XmlHelper.CreateNewNode(xmlRecord, nodeRunRecord, Messages.WV_Script, deviceInfo.SummaryRequire.TestId);
                //    脚本分辨率（横向）
                XmlHelper.CreateNewNode(xmlRecord, nodeRunRecord, Messages.WV_Resolut_X, deviceInfo.SummaryDevice.DpiWidth);
                //    脚本分辨率（纵向)
                XmlHelper.CreateNewNode(xmlRecord, nodeRunRecord, Messages.WV_Resolut_Y, deviceInfo.SummaryDevice.DpiHeight);

                XmlNode nodeSteps = xmlRecord.CreateElement(Messages.WV_Steps);
                nodeRunRecord.AppendChild(nodeSteps);


                int i = 1;
                XmlNode node;
                // One step element is written per step image, numbered from 1; the images are only
                // counted here, and the timing, result, coordinate and performance values are
                // written as fixed values (0 or empty).
                foreach (Image image in scriptInfo.StepImages)
                {
                    node = xmlRecord.CreateElement(Messages.WV_Step);
                    nodeSteps.AppendChild(node);

                    //    步骤号
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_Nosteps, i);
                    //    步骤名称 
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_Steps_Name, i.ToString() + Messages.WV_Step_Name);
                    //    步骤到开始的时间 （单位：10毫秒）
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_DownTime, 0);
                    //    步骤执行时间（单位：10毫秒）
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_StepsTime, 0);
                    //    执行结果  1--未执行，2--成功，3--警告，4--错误，5--系统错误，6--性能错误
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_Results, 0);
                    //    错误说明
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_Illustrate, 0);
                    //    运行坐标 x 
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_Run_X, "");
                    //    运行坐标 y
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_Run_Y, "");
                    //    运行坐标 z
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_Run_Z, "");
                    //    性能值J
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_JavaMemory, 0);
                    //    性能值C
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_LocalMemory, 0);
                    //    性能值P
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_CPURate, 0);
                    //    性能描述  [可为空]
                    XmlHelper.CreateNewNode(xmlRecord, node, Messages.WV_Performancecategory, Messages.WV_Performancecategory1);
                    i++;
                }
            }
            catch (Exception e)
            {
                Log4.LogError(this, Messages.WV_Logmessage3, e);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 保存运行结果文件
        /// </summary>
        /// <returns></returns>
        private bool SaveRunData()
        {
            // Sends a saving-state text before any work, so the saving state is reported even if
            // packing later fails.
            message = Messages.DL_Report_Save;
            Messages.SendRunScriptInfo((int)EMessageRunScript.Saving, message, serialNumber);

            bool result = false;

            try
            {
                XmlDocument xmlSummary = new XmlDocument();
                XmlHelper.CreateSummary(xmlSummary, deviceInfo);

                BinaryFile txtSave = new BinaryFile();
                // The summary XML comes from the device info; its run-info node is looked up and
                // created under the root if missing, then the start and run-count time lengths are
                // appended to it.
                XmlNode root = XmlHelper.GetNodeByName(xmlSummary, ConstantValue.XMLAttrRoot);
                XmlNode node = XmlHelper.GetNodeByName(xmlSummary, ConstantValue.XMLAttrRunInfo);
                if (node == null)
                {
                    node = xmlSummary.CreateElement(ConstantValue.XMLAttrRunInfo);
                    root.AppendChild(node);
                }
                XmlHelper.CreateNewNode(xmlSummary, node, ConstantValue.XMLAttrStartTimeLen, deviceInfo.SummaryRunInfo.StartTimeLen);
                XmlHelper.CreateNewNode(xmlSummary, node, ConstantValue.XMLAttrRunCountTimeLen, deviceInfo.SummaryRunInfo.RunCountTimeLen);

                // Fills xmlRecord, whose InnerXml is packed below as the record entry.
                CreateRecord();

                // The run's log text, packed below as the log entry.
                String blobBytes = scriptInfo.LogInfo;

                //保存摘要信息
                txtSave.Summary2Bytes(xmlSummary.InnerXml);
                //保存脚本操作信息
                txtSave.Text2Bytes(xmlRecord.InnerXml, ConstantValue.RecordFileName, (short)BinaryFile.PackType.PT_RecordFile);
                //保存脚本日志
                txtSave.Text2Bytes(blobBytes, ConstantValue.LogFileName, (short)BinaryFile.PackType.PT_LogFile);
                //保存监控脚本
                if (!string.IsNullOrEmpty(scriptInfo.MonkeyScript)) txtSave.Text2Bytes(scriptInfo.MonkeyScript, ConstantValue.MonkeyFileName, (short)BinaryFile.PackType.PT_MonkeyFile);
                //保存JS脚本
                if (!string.IsNullOrEmpty(scriptInfo.JsScript)) txtSave.Text2Bytes(scriptInfo.JsScript, ConstantValue.ScriptFileName, (short)BinaryFile.PackType.PT_ScriptFile);

                //保存截图
                int i = 1;
                // Step images are packed in list order as 1.png, 2.png and so on, matching the
                // step numbers CreateRecord writes for the same list.
                foreach (Image image in scriptInfo.StepImages)
                {
                    txtSave.Image2Bytes(image, i.ToString() + ".png", (short)BinaryFile.PackType.PT_ResultFile);
                    i++;
                }

                // The result path is the run-result directory plus a folder named after the test,
                // created if needed; the file name is formatted from today's date and the MD5 of
                // the serial number, plus a fixed suffix.
                string resultFile = Common.GetRunResultDirPath() + deviceInfo.SummaryRequire.TestName + Messages.BSLASH;
                Common.CreateDir(resultFile);
                resultFile = resultFile + string.Format(Messages.DL_Report_Result1, System.DateTime.Now.ToString(Messages.FT_Date), Encrypt.GetMD5Value(StringHelper.GetBytes(serialNumber))) + Messages.WV_TXT;
                // All packed parts are written as one file; its path is stored on the script info,
                // where Report uploads it and Clearup may delete it.
                txtSave.MergeAllBytes(resultFile);
                scriptInfo.ResultBinaryFile = resultFile;

                result = true;

                message = Messages.DL_Report_Done;

                Messages.SendRunScriptInfo((int)EMessageRunScript.Saving, message, serialNumber);
            }
            catch (Exception e)
            {
                message = Messages.DL_Report_Failure;
                // Code 1093 marks a save failure; Report sees false and stops after this, leaving
                // cleanup to its finally block.
                deviceInfo.SummaryRunInfo.ErrorCode = 1093;
                deviceInfo.SummaryRunInfo.ErrorMsg = message;
                Log4.LogError(this, String.Format(Messages.DL_Thread_Error14, imei, taskId, Messages.DL_Thread_Error61), e);

                Messages.SendRunScriptInfo((int)EMessageRunScript.Running, message, serialNumber);
            }

            return result;
        }

        /// <summary>
        /// Sets the status that Report's wait loop polls; any value other than 2 ends the wait, and
        /// 0 and 1 select the success and failure branches.
        /// </summary>
        public void OnReceiveTaskReport(int errorCode)
        {
            this.status = errorCode;
        }

        /// <summary>
        /// Starts at 2, the value Report treats as still waiting for the upload outcome.
        /// </summary>
        private int status = 2;

    }
}
