/*
 * Decides whether a script may run on a device, and provides the Android and iOS recorders and the
 * iOS replay runner. ScriptRecorder subscribes to the device log in its constructor and buffers
 * lines until IsStopRecord is set. The iOS recorder and runner each start a background thread from
 * their constructor, so work begins on construction. The runner takes the JS entry from each
 * binary script file, replays its commands in match order, then marks the device complete and
 * notifies the main window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Valnotix.Business.DeviceController;
using Valnotix.Business.Entitys;
using Valnotix.Business.FileHelper;
using Valnotix.Business.Global;

namespace Valnotix.Business.ScriptHelper
{
    public static class ScriptFunctions
    {
        public const string REMOTE_ROOT_PATH = "/sdcard/", REMOTE_ROOT_PATH2 = "/data/local/tmp/";

        /// <summary>A script recorded on one platform only runs on that platform.</summary>
        public static bool CheckTestFilePfName(XmlDocument summary, DeviceInfo di)
        {
            // A null summary rejects; a missing or empty syspfname accepts any device, and the
            // match ignores case.
            if (summary == null) return false;
            string pf = XmlHelper.GetNodeValue(summary, "syspfname");
            return string.IsNullOrEmpty(pf) || pf.Equals(di.SummaryDevice.SyspfName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The script's app must be on disk: its path, or a file of the same size and MD5 in the Apps folder.</summary>
        public static bool CheckAppPath(DeviceInfo di, int flag)
        {
            SummaryApplication app = di.SummaryApplication;
            // With no app there is nothing to find; an existing path is kept unchanged.
            if (app == null || File.Exists(app.AppLocalPath)) return true;
            string found = FilesHelper.FindLocalFile(Common.GetAppsDirPath(), app.AppFileSize, app.FileMd5Value);
            if (string.IsNullOrEmpty(found)) return false;
            // A match rewrites AppLocalPath on the shared app record, so later installs use the
            // copy found by size and MD5.
            app.AppLocalPath = found;
            return true;
        }
    }

    /// <summary>Android recorder: collects the device log and screenshots while recording runs.</summary>
    public class ScriptRecorder : IScriptRecorder, ILogListener
    {
        readonly DeviceInfo di;
        readonly StringBuilder logs = new StringBuilder();
        public bool IsStopRecord { get; set; }
        public IRecordCommand RecordCmd { get; set; }
        public ScreenDirection screenDirection { get; set; }
        public List<ScriptImageInfo> ImageList { get; set; } = new List<ScriptImageInfo>();
        public ScriptRecorder(DeviceInfo di)
        {
            this.di = di;
            di.DeviceShell.StartLog(0, "", this);
        }
        public Image GetImage(ref int imageRotated) => di.DeviceShell.ShotScreenImage(1);
        /// <summary>
        /// The copy is taken under the same lock Log appends under, so callers get a snapshot that
        /// later lines can't change.
        /// </summary>
        public StringBuilder GetLogs() { lock (logs) return new StringBuilder(logs.ToString()); }
        /// <summary>
        /// After IsStopRecord is set, the next incoming line stops the device log instead of being
        /// stored, so stopping takes effect only when another line arrives.
        /// </summary>
        public void Log(string log) { if (IsStopRecord) di.DeviceShell.StopLog(); else lock (logs) logs.AppendLine(log); }
        public void OnExit(int exitValue) { }
    }

    /// <summary>iOS recorder: runs IosRecordCommand on its own thread and turns the touches into JS when stopped.</summary>
    public class IosScriptRecorder : IScriptRecorder
    {
        readonly DeviceInfo di;
        public bool IsStopRecord { get; set; }
        public IRecordCommand RecordCmd { get; set; }
        public ScreenDirection screenDirection { get; set; }
        public List<ScriptImageInfo> ImageList { get; set; } = new List<ScriptImageInfo>();
        public Thread Worker;
        public IosScriptRecorder(DeviceInfo di)
        {
            this.di = di;
            RecordCmd = new IosRecordCommand(di, 1, ImageList);
            // GetScriptInfo runs only after StartRecord returns; as a background thread it won't
            // keep the process alive.
            Worker = new Thread(() => { RecordCmd.StartRecord(); RecordCmd.GetScriptInfo(); }) { Name = "IosRecord", IsBackground = true };
            Worker.Start();
        }
        public Image GetImage(ref int imageRotated) { int id = 0; return di.DeviceShell.ShotScreenImage(0.5f, ref id); }
        public StringBuilder GetLogs() => new StringBuilder(RecordCmd.JsScript);
    }

    /// <summary>iOS replay: runs the recorded JS (taps, long taps, swipes, keys and waits) of each package through the device shell.</summary>
    public class IosScriptRuner : IScriptRuner
    {
        /// <summary>
        /// Group 1 is a wait in ms, groups 2 to 4 a tap kind with x and y, group 5 a key;
        /// TapXYIME(120, 340) gives x 120 and y 340, and the comma must be followed by exactly one
        /// space.
        /// </summary>
        static readonly Regex Cmd = new Regex(@"isTimeout\((\d+)\)|(TapXYIME|LongTapXYIME|SwipeIME)\((\d+), (\d+)\)|IBKeyPressIME\((\d+)\)");
        readonly DeviceInfo di;
        public bool IsStopRun { get; set; }
        public List<ScriptImageInfo> ImageList { get; set; } = new List<ScriptImageInfo>();
        public Thread Worker;
        public IosScriptRuner(DeviceInfo di, string[] files, int times, int dataSourceFlag)
        {
            this.di = di;
            Worker = new Thread(() => Run(files, times)) { Name = "IosScriptRun", IsBackground = true };
            Worker.Start();
        }
        void Run(string[] files, int times)
        {
            string sn = di.SummaryDevice.SerialNumber;
            di.Status = (int)DeviceStatus.STATUS_RUNING;
            foreach (string file in files)
            {
                // Once stopped, every remaining file is skipped, but the loop still ends in the
                // completion steps below.
                if (string.IsNullOrEmpty(file) || IsStopRun) continue;
                string js = null;
                // A null list counts as empty; entry names are null-padded bytes, and if several
                // match SCRIPT_JS_INF the last one wins.
                foreach (MemFileInfo f in new BinaryFile().GetFileList(file) ?? new List<MemFileInfo>())
                    if (Encoding.Default.GetString(f.FileName).TrimEnd('\0') == SysConst.SCRIPT_JS_INF) js = Encoding.UTF8.GetString(f.FileData);
                if (js == null) { Messages.SendRunScriptInfo((int)MessageType.TYPE_ERROR, "no script in " + file, sn); continue; }
                // A times value of zero or less replays nothing for this file.
                for (int t = 0; t < times && !IsStopRun; t++)
                    foreach (Match m in Cmd.Matches(js))
                    {
                        if (IsStopRun) break;
                        // Waits are capped at 10000 ms, so isTimeout(25000) sleeps 10 s.
                        if (m.Groups[1].Success) Thread.Sleep(Math.Min(int.Parse(m.Groups[1].Value), 10000));
                        else if (m.Groups[5].Success) di.DeviceShell.InputKey(TouchKeyAct.down, m.Groups[5].Value, 0);
                        else
                        {
                            int x = int.Parse(m.Groups[3].Value), y = int.Parse(m.Groups[4].Value);
                            // A swipe is a move then an up at the same point; a long tap holds
                            // 1000 ms between down and up.
                            var act = m.Groups[2].Value == "SwipeIME" ? TouchKeyAct.move : TouchKeyAct.down;
                            di.DeviceShell.Touch(act, x, y);
                            if (m.Groups[2].Value == "LongTapXYIME") Thread.Sleep(1000);
                            di.DeviceShell.Touch(TouchKeyAct.up, x, y);
                        }
                    }
            }
            // Set after a normal finish too, so callers polling IsStopRun see the run as over; the
            // status says complete even when stopped early.
            IsStopRun = true;
            di.Status = (int)DeviceStatus.STATUS_COMPLETE;
            Messages.SendMessage(GlobalVars.m_main_hwd, WinMessages.WM_SCRIPT_RUNCOMPLETE, null, sn);
        }
    }
}
