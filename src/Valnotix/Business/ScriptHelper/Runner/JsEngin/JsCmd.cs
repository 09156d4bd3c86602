/*
 * Defines the command kinds and five two-letter command names of the JS command set, plus a plain
 * field record for one parsed command; nothing here parses.
 */
namespace Valnotix.Business.ScriptHelper.Runner.JsEngin
{
    public class JsCmd
    {
        public enum CmdType { None = 0, Start, StepStart, RestartApp, Delay, StepEnd, End, Tr, Td, Tm, Kd, Kr }
        public const string KD = "KD", KR = "KR", TD = "TD", TR = "TR", TM = "TM";
    }
    /// <summary>One JMobileProxy command parsed from a JS line.</summary>
    public class JsCmdInfo
    {
        public JsCmd.CmdType cmdType = JsCmd.CmdType.None;
        public int stepId, delay, x, y;
        public string packageName, startPath, command, keyName;
    }
}
