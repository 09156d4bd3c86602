/*
 * Mutable state for one cloud task run, shared by reference between the run's helpers. The
 * constructor sets only the task and the device, and everything else stays null or false until
 * assigned.
 */
using System.Collections.Generic;
using System.Drawing;
using Valnotix.Business.Entitys;

namespace Valnotix.Business.ScriptHelper.Entitys
{
    /// <summary>Everything one cloud task run carries: the task, its device, policy, scripts and the step images.</summary>
    public class ScriptInfo
    {
        public ScriptInfo(TaskInfo taskInfo, DeviceInfo deviceInfo) { RemoteTaskInfo = taskInfo; DeviceInfo = deviceInfo; }
        public DeviceInfo DeviceInfo { get; set; }
        public TaskInfo RemoteTaskInfo { get; set; }
        public LocalTaskInfo LocalTaskInfo { get; set; }
        public RunTaskPloy RunTaskPloy { get; set; }
        public bool IsCancel { get; set; }
        public string JsScript { get; set; }
        public string MonkeyScript { get; set; }
        public string ResultBinaryFile { get; set; }
        public string LogInfo { get; set; }
        /// <summary>
        /// JsScriptCmdList, MonkeyFiles and StepImages start empty, so code can add to a fresh
        /// instance without null checks.
        /// </summary>
        public List<IosJSCommand> JsScriptCmdList { get; set; } = new List<IosJSCommand>();
        public List<MonkeyInfo> MonkeyFiles { get; set; } = new List<MonkeyInfo>();
        public List<Image> StepImages { get; set; } = new List<Image>();
        public SummaryRequire SummaryRequire { get; set; }
        public SummarySecurity SummarySecurity { get; set; }
    }
}
