/*
 * Runs a script made of JMobileProxy calls on one device, choosing the path by the device's
 * platform name. On Android, JsConverter cuts the text into monkey-script chunks and single block
 * lines. Chunks go through RunnerHelper.ExecMonkeyScript, and block lines are parsed again and run
 * through JsCmdHandler. On any other platform, every line is parsed into a JsCmdInfo and run
 * through JsCmdHandler. Both paths stop at the first ErrorInfo with a non-zero ErrorCode and
 * return it.
 */
using System;
using System.Collections.Generic;
using Valnotix.Business.Entitys;
using Valnotix.Business.ScriptHelper.Entitys;
using Valnotix.Business.ScriptHelper.Util;
using Valnotix.Business.ScriptHelper.Runner.Fast;
using Valnotix.Business.DeviceController;

namespace Valnotix.Business.ScriptHelper.Runner.JsEngin
{
    public class JSEngine
    {
        private JsCmdHandler jsCmdHandler;
        private JsConverter jsConverter=new JsConverter();
        private DeviceInfo deviceInfo;
        private IDeviceShell deviceShell;
        private string serialNumber;

        /// <summary>
        /// One item from JsConverter.convertAndroidCommands. Type 0 means Content is a whole monkey
        /// script. Any other Type means Content is one script line, which is matched again and run
        /// through JsCmdHandler.
        /// </summary>
        public struct MonkeyCommand
        {
            public string Content { get; set; }
            public int Type { get; set; }
        }

        /// <summary>
        /// scriptInfo.DeviceInfo and its SummaryDevice are dereferenced here, so both must be
        /// non-null. The shell and serial number captured here are reused by every monkey-script
        /// call.
        /// </summary>
        public JSEngine(ScriptInfo scriptInfo, JsCmdHandler jsCmdHandler)
        {
            this.jsCmdHandler = jsCmdHandler;
            this.deviceInfo = scriptInfo.DeviceInfo;
            this.deviceShell = deviceInfo.DeviceShell;
            this.serialNumber=deviceInfo.SummaryDevice.SerialNumber;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive: only "Android" takes the monkey path, and
        /// any other name, including "android", goes the iOS way. Parse exceptions such as
        /// FormatException reach the caller through the catch.
        /// </summary>
        public ErrorInfo ExecJsCommands(string jsCommands)
        {
           
            try
            {
                if (deviceInfo.SummaryDevice.SyspfName.Equals("Android"))
                    return this.AndroidJsCommands(jsCommands);
                else
                    return this.IosJsCommands(jsCommands);
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        private ErrorInfo IosJsCommands(string jsCommands)
        {
            ErrorInfo errorInfo = new ErrorInfo();
            List<JsCmdInfo> jsCmdInfos = jsConverter.convertIosCommands(jsCommands);
            // Stops at the first non-zero ErrorCode. Otherwise the last command's result is
            // returned, or the fresh ErrorInfo when the script has no lines.
            foreach (JsCmdInfo jsCmdInfo in jsCmdInfos)
            {
                errorInfo = this.ExecSingleJsCommand(jsCmdInfo);
                if (errorInfo.ErrorCode != 0) return errorInfo;
            }
            return errorInfo;
        }

        private ErrorInfo AndroidJsCommands(string jsCommands)
        {

            List<MonkeyCommand> monkeyCommands = jsConverter.convertAndroidCommands(jsCommands);

            foreach (MonkeyCommand monkeyCommand in monkeyCommands)
            {
                if (monkeyCommand.Type == 0)
                {
                    ErrorInfo errorInfo = RunnerHelper.ExecMonkeyScript(deviceShell, serialNumber, monkeyCommand.Content,1);
                    if (errorInfo.ErrorCode == 0)
                    {
                        continue;
                    }
                    else
                    {
                        return errorInfo;
                    }
                }
                else
                {
                    // The line still ends with the brace that convertJsParts appended. The
                    // patterns are not anchored, so a call inside the line still matches. A header
                    // such as "if(a){" matches nothing and yields CmdType.None.
                    JsCmdInfo jsCmdInfo = jsConverter.GetSingleJsCommandType(monkeyCommand.Content);
                    ErrorInfo errorInfo = this.ExecSingleJsCommand(jsCmdInfo);
                    if (errorInfo.ErrorCode != 0) return errorInfo;
                }
            }

            return new ErrorInfo();
        }


        /// <summary>
        /// KD, KR, TD, TR and TM all send the command string that JsConverter built for them.
        /// CmdType.None and any type without a case skip the handler and return a fresh ErrorInfo.
        /// </summary>
        private ErrorInfo ExecSingleJsCommand(JsCmdInfo jsCmdInfo)
        {

            ErrorInfo errorInfo = new ErrorInfo();

            switch (jsCmdInfo.cmdType)
            {
                case JsCmd.CmdType.Start:
                    errorInfo = jsCmdHandler.start();
                    break;
                case JsCmd.CmdType.StepStart:
                    errorInfo = jsCmdHandler.stepStart(jsCmdInfo.stepId);
                    break;
                case JsCmd.CmdType.RestartApp:
                    errorInfo = this.jsCmdHandler.restartapp(jsCmdInfo.packageName, jsCmdInfo.startPath);
                    break;
                case JsCmd.CmdType.Delay:
                    errorInfo = this.jsCmdHandler.delay(jsCmdInfo.delay);
                    break;
                case JsCmd.CmdType.Kd:
                    errorInfo = this.jsCmdHandler.sendCommand(jsCmdInfo.command);
                    break;
                case JsCmd.CmdType.Kr:
                    errorInfo = this.jsCmdHandler.sendCommand(jsCmdInfo.command);
                    break;
                case JsCmd.CmdType.Td:
                    errorInfo = this.jsCmdHandler.sendCommand(jsCmdInfo.command);
                    break;
                case JsCmd.CmdType.Tr:
                    // The result of this call is returned like the other command cases.
                    errorInfo = this.jsCmdHandler.sendCommand(jsCmdInfo.command);
                    break;
                case JsCmd.CmdType.Tm:
                    errorInfo = this.jsCmdHandler.sendCommand(jsCmdInfo.command);
                    break;
                case JsCmd.CmdType.StepEnd:
                    errorInfo = this.jsCmdHandler.stepEnd(jsCmdInfo.stepId);
                    break;
                case JsCmd.CmdType.End:
                    errorInfo = this.jsCmdHandler.end();
                    break;
            }
            return errorInfo;
        }
    }
}
