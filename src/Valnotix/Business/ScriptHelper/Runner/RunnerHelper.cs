/*
 * Retries screenshots, runs monkey scripts on a device, and supplies the runner that the factory
 * creates for every script. ExecMonkeyScript writes the script to a temp file, pushes it, runs it
 * and removes both copies. FastAdaptRunner.ExecScript applies the task policy, installs and starts
 * the app, and passes itself to ScriptProxy. It then stops the monitors and, if the policy asks,
 * kills the app and locks the device. Its stop flag and the script's cancel flag are read together
 * through IsStopScript.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using Valnotix.Business.DeviceController;
using Valnotix.Business.Entitys;
using Valnotix.Business.Global;
using Valnotix.Business.ScriptHelper.Entitys;
using Valnotix.Business.ScriptHelper.Runner.Behavior;
using Valnotix.Business.ScriptHelper.Runner.Fast;

namespace Valnotix.Business.ScriptHelper.Runner
{
    public static class RunnerHelper
    {
        public static long CurrentTimeMillis() => Common.GetTimeStamp();

        /// <summary>Screenshot, retried up to tries times.</summary>
        public static Image CaptureScreen(IDeviceShell shell, int tries)
        {
            // The loop sleeps after every failed shot, the last one included, so three failing
            // tries cost 1500 ms of sleep before null; tries of zero or less return null at once.
            for (int i = 0; i < tries; i++)
            {
                Image img = shell.ShotScreenImage(2);
                if (img != null) return img;
                Thread.Sleep(500);
            }
            return null;
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so adding one makes max reachable: GetSeed(r, 1,
        /// 6) yields 1 to 6.
        /// </summary>
        public static int GetSeed(Random random, int min, int max) => random.Next(min, max + 1);

        /// <summary>Writes a monkey script, pushes it to the device, runs it times times and removes it.</summary>
        public static ErrorInfo ExecMonkeyScript(IDeviceShell shell, string serial, string script, int times)
        {
            // The GUID in N format is 32 hex digits without hyphens, so parallel runs get distinct
            // local and remote names.
            string name = "monkey_" + Guid.NewGuid().ToString("N") + ".sh", local = Path.Combine(Common.GetTempDirPath(), name);
            File.WriteAllText(local, script, Encoding.Default);
            try
            {
                string remote = ScriptFunctions.REMOTE_ROOT_PATH + name;
                ErrorInfo ei = shell.PushFile(local, remote);
                // Reassigning remote here makes the later run and removal use the folder that
                // accepted the push.
                if (ei.ErrorCode != 0) ei = shell.PushFile(local, remote = ScriptFunctions.REMOTE_ROOT_PATH2 + name);
                // When both pushes fail, the second push's error is returned and the finally block
                // still deletes the local copy.
                if (ei.ErrorCode != 0) return ei;
                ei = shell.ExecMonkeyScript(remote, times);
                shell.RmFile(remote);
                return ei;
            }
            finally { File.Delete(local); }
        }
    }

    public class ScriptRunnerFactory
    {
        public static readonly ScriptRunnerFactory Instance = new ScriptRunnerFactory();
        /// <summary>
        /// scriptInfo is not consulted; each call gives a fresh runner, so stop flags and log
        /// targets are never shared between scripts.
        /// </summary>
        public IScriptRunner CreateScriptRunner(ScriptInfo scriptInfo) => new FastAdaptRunner();
    }

    /// <summary>
    /// The fast adaptation runner: installs and starts the app, explores it through ScriptProxy, then stops it;
    /// the result goes out through AdaptorReport.
    /// </summary>
    public class FastAdaptRunner : IScriptRunner
    {
        readonly AdaptorReport report = new AdaptorReport();
        ScriptInfo si;
        bool stop;
        public void InsertLog(string format, params object[] args)
        {
            string line = string.Format(format, args);
            if (si != null) si.LogInfo += line + "\r\n";
            Log4.LogInfo(this, line);
        }
        public void ExecScript(ScriptInfo scriptInfo)
        {
            si = scriptInfo;
            DeviceInfo di = si.DeviceInfo;
            IDeviceShell shell = di.DeviceShell;
            RunTaskPloy p = si.RunTaskPloy;
            SummaryApplication app = di.SummaryApplication;
            if (p.RunTask_MuteFirst) shell.Mute();
            if (p.RunTask_OffScreenTimeout) shell.OffScreenTimeout();
            ErrorInfo ei = shell.InstallApp(app.AppLocalPath, p.Install_ReInstall, p.Install_SdcardFirst, p.Install_RmUserPacksFirst, p.Install_InputKeyHome);
            // StartApp runs only after a clean install, and the single check below covers either
            // failure: code and message go to the device's run info, and the script and cleanup
            // are skipped.
            if (ei.ErrorCode == 0) ei = shell.StartApp(app.PackageName, app.StartPath);
            if (ei.ErrorCode != 0)
            {
                di.SummaryRunInfo.ErrorCode = ei.ErrorCode;
                di.SummaryRunInfo.ErrorMsg = ei.ErrorMsg;
                return;
            }
            new ScriptProxy(this, si).RunScript();
            shell.StopCpuMemMonitor();
            shell.StopProcessStateMonitor();
            if (p.CleanTask_KillAppProcess) shell.KillApp(app.PackageName, app.StartPath);
            if (p.CleanTask_Lock) shell.Lock();
        }
        public void StopScript() => stop = true;
        public bool IsStopScript() => stop || (si != null && si.IsCancel);
        public void Report(ScriptInfo scriptInfo) => report.Report(scriptInfo);
        public void OnReceiveTaskReport(int errorCode) => report.OnReceiveTaskReport(errorCode);
    }
}
