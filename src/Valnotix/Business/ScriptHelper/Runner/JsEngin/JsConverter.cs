/*
 * Turns text made of JMobileProxy calls into commands a device runner can use. Each line is
 * matched against fixed regular expressions into a JsCmdInfo holding its type, its arguments and,
 * for key and touch commands, a prebuilt command string. For iOS, the parsed list is rewritten so
 * that a KD, the delay after it and the KR become one KR carrying a duration. For Android,
 * convertJsParts first cuts the text into block lines and plain chunks. convertMonkey then turns
 * each chunk into a numbered monkey script of sleep, press and tap lines, which JSEngine runs in
 * order with the block lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Valnotix.Business.ScriptHelper.Runner.Fast;
using Valnotix.Business.DeviceController;

namespace Valnotix.Business.ScriptHelper.Runner.JsEngin
{
    public class JsConverter
    {
        /// <summary>
        /// Ends every line that convertMonkey writes into a monkey script.
        /// </summary>
        public const String EOF = "\n";

        /// <summary>
        /// 匹配start
        /// </summary>
        public const String startRegex = "JMobileProxy.start\\(\\);";

        /// <summary>
        /// 匹配stepStart
        /// </summary>
        public const String stepStartRegex = "JMobileProxy.stepStart\\([\\s]*([0-9]*)[\\s]*\\);"; //修改匹配经销方式，添加空格约束
                                                                                                             

        /// <summary>
        /// 匹配restartapp
        /// </summary>
        public const String restartappRegex = "JMobileProxy.restartapp\\('([\\S]*)'[\\s]*,[\\s]*'([\\S]*)'\\)"; //修改匹配经销方式，添加空格约束

        /// <summary>
        /// 匹配delay
        /// </summary>
        public const String delayRegex = "JMobileProxy.delay\\([\\s]*([0-9]*)[\\s]*\\);"; //修改匹配经销方式，添加空格约束

        /// <summary>
        /// 匹配stepEnd
        /// </summary>
        public const String stepEndRegex = "JMobileProxy.stepEnd\\([\\s]*([0-9]*)[\\s]*\\);"; //修改匹配经销方式，添加空格约束

        /// <summary>
        /// 匹配end
        /// </summary>
        public const String endRegex = "JMobileProxy.end\\(\\);";

        /// <summary>
        /// 匹配触摸抬起的命令
        /// </summary>
        public const String trRegex = "JMobileProxy.sendCommand\\('TR[\\s]*([0-9.*?]*)[\\s]*([0-9.*?]*)'\\);"; //修改匹配经销方式，添加空格约束

        /// <summary>
        /// 匹配触摸按下的命令
        /// </summary>
        public const String tdRegex = "JMobileProxy.sendCommand\\('TD[\\s]*([0-9.*?]*)[\\s]*([0-9.*?]*)'\\);"; //修改匹配经销方式，添加空格约束

        /// <summary>
        /// 匹配触摸移动的命令
        /// </summary>
        public const String tmRegex = "JMobileProxy.sendCommand\\('TM[\\s]*([0-9.*?]*)[\\s]*([0-9.*?]*)'\\);"; //修改匹配经销方式，添加空格约束

        /// <summary>
        /// 匹配按键按下
        /// </summary>
        public const String kdRegex = "JMobileProxy.sendCommand\\('KD[\\s]*([\\S]*)'\\);"; //修改匹配经销方式，添加空格约束

        /// <summary>
        /// 匹配按键抬起
        /// </summary>
        public const String krRegex = "JMobileProxy.sendCommand\\('KR[\\s]*([\\S]*)'\\);"; //修改匹配经销方式，添加空格约束
        /// <summary>
        /// matcher fills keyCmd with the KD or KR token and the key name, and touchCmd with the TD,
        /// TR or TM token and integer coordinates. convertIosCommands uses iosKeyCmd to add the
        /// duration taken from the delay after KD.
        /// </summary>
        public const String keyCmd = "{0} {1}"; //cmd keyCode
        public const String touchCmd = "{0} {1} {2}"; //cmd x y
        public const String iosKeyCmd = "{0} {1} {2}"; //cmd keyCode duration

        /// <summary>
        /// Line prefixes that convertJsParts treats as block headers. The test is StartsWith, so a
        /// line merely beginning with these letters, such as "parse", also counts, while an
        /// indented "if" does not.
        /// </summary>
        private String[] PartMarks=new String[]{"if","else","elif","case","par"};
       

        /// <summary>
        /// The patterns are tried in this fixed order, and each later one runs only while the
        /// result is still CmdType.None. Because no pattern is anchored, a line holding two calls
        /// is classed by the first pattern in this order. For example, "JMobileProxy.delay(5);
        /// JMobileProxy.start();" becomes Start.
        /// </summary>
        public JsCmdInfo GetSingleJsCommandType(string jsCommand)
        {
            JsCmdInfo jsCmdInfo = matcher(JsConverter.startRegex, jsCommand, JsCmd.CmdType.Start);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.stepStartRegex, jsCommand, JsCmd.CmdType.StepStart);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.restartappRegex, jsCommand, JsCmd.CmdType.RestartApp);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.delayRegex, jsCommand, JsCmd.CmdType.Delay);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.stepEndRegex, jsCommand, JsCmd.CmdType.StepEnd);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.endRegex, jsCommand, JsCmd.CmdType.End);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.trRegex, jsCommand, JsCmd.CmdType.Tr);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.tdRegex, jsCommand, JsCmd.CmdType.Td);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.tmRegex, jsCommand, JsCmd.CmdType.Tm);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.kdRegex, jsCommand, JsCmd.CmdType.Kd);
            if (jsCmdInfo.cmdType == JsCmd.CmdType.None) jsCmdInfo = matcher(JsConverter.krRegex, jsCommand, JsCmd.CmdType.Kr);
            

            return jsCmdInfo;
        }

        /// <summary>
        /// A new Regex is built on every call, with IgnoreCase, so the proxy name and the KD/TD
        /// tokens match in any letter case. On a match, only the fields that the type uses are
        /// filled. Start and End carry just their type.
        /// </summary>
        private JsCmdInfo matcher(string regex, string input, JsCmd.CmdType cmdType)
        {
            JsCmdInfo jsCmdInfo = new JsCmdInfo();
            Regex r = new Regex(regex, RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            Match m = r.Match(input);
            if (m.Success)
            {
                jsCmdInfo.cmdType = cmdType;
                switch (cmdType)
                {
                    case JsCmd.CmdType.StepStart:
                        // The digit group may be empty, so "JMobileProxy.stepStart();" matches and
                        // Convert.ToInt32("") then throws FormatException. The same holds for
                        // stepEnd and delay.
                        jsCmdInfo.stepId = Convert.ToInt32(m.Groups[1].Value);
                        break;
                    case JsCmd.CmdType.StepEnd:
                        jsCmdInfo.stepId = Convert.ToInt32(m.Groups[1].Value);
                        break;
                    case JsCmd.CmdType.RestartApp:
                        // Both groups exclude whitespace, so a package name or path containing a
                        // space does not match this pattern.
                        jsCmdInfo.packageName = m.Groups[1].Value;
                        jsCmdInfo.startPath = m.Groups[2].Value;
                        break;
                    case JsCmd.CmdType.Delay:
                        jsCmdInfo.delay = Convert.ToInt32(m.Groups[1].Value);
                        break;
                    case JsCmd.CmdType.Kd:
                        jsCmdInfo.keyName = m.Groups[1].Value;
                        // Example: "JMobileProxy.sendCommand('KD HOME');" gives keyName "HOME",
                        // and a command made of the KD token, a space and HOME.
                        jsCmdInfo.command = String.Format(keyCmd, JsCmd.KD, jsCmdInfo.keyName);
                        break;
                    case JsCmd.CmdType.Kr:
                        jsCmdInfo.keyName = m.Groups[1].Value;
                        jsCmdInfo.command = String.Format(keyCmd, JsCmd.KR, jsCmdInfo.keyName);
                        break;
                    case JsCmd.CmdType.Td:
                        // The character class also accepts '.', so a coordinate such as "12.5" is
                        // read as a number and rounded to the nearest pixel. '*' and '?' still
                        // throw a FormatException.
                        jsCmdInfo.x = Convert.ToInt32(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture));
                        jsCmdInfo.y = Convert.ToInt32(Convert.ToDouble(m.Groups[2].Value, CultureInfo.InvariantCulture));
                        jsCmdInfo.command = String.Format(touchCmd, JsCmd.TD, jsCmdInfo.x, jsCmdInfo.y);
                        break;
                    case JsCmd.CmdType.Tr:
                        // Convert.ToInt32 on a double rounds halves to the even neighbour, so
                        // "12.5" gives 12 and "13.5" gives 14.
                        jsCmdInfo.x = Convert.ToInt32(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture));
                        jsCmdInfo.y = Convert.ToInt32(Convert.ToDouble(m.Groups[2].Value, CultureInfo.InvariantCulture));
                        jsCmdInfo.command = String.Format(touchCmd, JsCmd.TR, jsCmdInfo.x, jsCmdInfo.y);
                        break;
                    case JsCmd.CmdType.Tm:
                        jsCmdInfo.x = Convert.ToInt32(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture));
                        jsCmdInfo.y = Convert.ToInt32(Convert.ToDouble(m.Groups[2].Value, CultureInfo.InvariantCulture));
                        jsCmdInfo.command = String.Format(touchCmd, JsCmd.TM, jsCmdInfo.x, jsCmdInfo.y);
                        break;
                }
            }
            return jsCmdInfo;
        }

        /// <summary>
        /// 将js代码逐行转换为命令信息
        /// </summary>
        /// <param name="jsCommands"></param>
        /// <returns></returns>
        public List<JsCmdInfo> convertJsCmdInfos(String jsCommands)
        {
            // Splits on "\n" only and skips empty lines. Every other line yields one entry in line
            // order, including lines that no pattern matched.
            List<JsCmdInfo> jsCmdInfos = new List<JsCmdInfo>();
            String[] commands = jsCommands.Split(Convert.ToChar("\n"));
            foreach (String command in commands)
            {
                if (String.IsNullOrEmpty(command)) continue;
                JsCmdInfo jsCmdInfo = this.GetSingleJsCommandType(command);
                jsCmdInfos.Add(jsCmdInfo);
            }
            return jsCmdInfos;
        }

        /// <summary>
        /// 转换ios的js指令串
        /// 1.去除KD指令
        /// 2.KD之后的Delay作为KR指令的持续时间
        /// </summary>
        /// <param name="jsCommands"></param>
        /// <returns></returns>
        public List<JsCmdInfo> convertIosCommands(String jsCommands)
        {
            // Walks the parsed lines once. isKD marks a KD not yet closed by a KR, and kdOffset
            // holds the duration for that KR. Example: KD HOME, delay(300), KR HOME becomes one Kr
            // entry with delay 300, whose command is the KR token, HOME and 300.
            List<JsCmdInfo> jsCmdInfosOld = convertJsCmdInfos(jsCommands);
            List<JsCmdInfo> jsCmdInfosNew = new List<JsCmdInfo>();
            int kdOffset = 0;
            bool isKD = false;
            for (int i = 0; i < jsCmdInfosOld.Count; i++)
            {
                JsCmdInfo jsCmdInfo = jsCmdInfosOld[i];
                if (jsCmdInfo.cmdType == JsCmd.CmdType.Kd)
                {
                    // The KD itself is never emitted, so a KD with no later KR vanishes from the
                    // output.
                    isKD = true;
                    continue;
                }
                else if (jsCmdInfo.cmdType == JsCmd.CmdType.Delay)
                {
                    if (isKD)
                    {
                        // Every delay between a KD and its KR is dropped, and only the last one
                        // becomes the duration.
                        kdOffset = jsCmdInfo.delay;
                        continue;
                    }
                    else
                    {
                        jsCmdInfosNew.Add(jsCmdInfo);
                    }
                }
                else if (jsCmdInfo.cmdType == JsCmd.CmdType.Kr)
                {
                    // A KR with no KD before it gets duration 0. Only keyName is copied from the
                    // parsed entry, and the state is cleared for the next press.
                    JsCmdInfo newJsCmdInfo = new JsCmdInfo();
                    newJsCmdInfo.keyName = jsCmdInfo.keyName;
                    newJsCmdInfo.delay = kdOffset;
                    newJsCmdInfo.cmdType = JsCmd.CmdType.Kr;
                    newJsCmdInfo.command = String.Format(iosKeyCmd, JsCmd.KR, newJsCmdInfo.keyName, newJsCmdInfo.delay);
                    jsCmdInfosNew.Add(newJsCmdInfo);
                    isKD = false;
                    kdOffset = 0;
                }
                else
                {
                    jsCmdInfosNew.Add(jsCmdInfo);
                }
            }
            return jsCmdInfosNew;
        }

        /// <summary>
        /// 将android的js指令串拆分为条件判断部分和monkey脚本部分，大部分仍然使用monkey来执行
        /// </summary>
        /// <param name="jsCommands"></param>
        /// <returns></returns>
        public List<JSEngine.MonkeyCommand> convertAndroidCommands(String jsCommands)
        {
            // Chunks become monkey scripts numbered from 1 in order. Block lines pass through
            // unchanged in their place.
            List<JSEngine.MonkeyCommand> monkeyCommands = convertJsParts(jsCommands);
            List<JSEngine.MonkeyCommand> monkeyScripts = new List<JSEngine.MonkeyCommand>();

            int monkeyId = 1;
            foreach (JSEngine.MonkeyCommand monkeyCommand in monkeyCommands)
            {
                if (monkeyCommand.Type == 0)
                {
                    string script = convertMonkey(monkeyCommand.Content, monkeyId);
                    // convertMonkey returns empty only for empty input. A chunk whose lines all
                    // convert to nothing therefore still yields a script holding just its number
                    // line, and it still uses up an id.
                    if (!string.IsNullOrEmpty(script))
                    {
                        JSEngine.MonkeyCommand monkey = new JSEngine.MonkeyCommand();
                        monkey.Type = 0;
                        monkey.Content = script;
                        monkeyScripts.Add(monkey);
                        monkeyId++;
                    }
                }
                else
                {
                    monkeyScripts.Add(monkeyCommand);
                }
            }
            return monkeyScripts;
        }

        /// <summary>
        /// First pass, line by line. A line with a PartMarks prefix closes any open chunk and
        /// becomes a Type 1 block line with "{" appended. While no chunk is open, a line not
        /// starting with "{" becomes a Type 1 line with "}" appended. A line starting with "{"
        /// opens a Type 0 chunk, which later lines join until the next mark.
        /// </summary>
        private List<JSEngine.MonkeyCommand> convertJsParts(String jsCommands)
        {
            List<JSEngine.MonkeyCommand> jsParts = new List<JSEngine.MonkeyCommand>();
            String[] commands = jsCommands.Split(Convert.ToChar("\n"));
            StringBuilder builder = new StringBuilder();
            // Example: lines "if(a)", "x", "{", "y" give Type 1 "if(a){", then Type 1 "x}", and
            // after the loop the Type 0 chunk "{\ny\n".
            foreach (String command in commands)
            {
                if (String.IsNullOrEmpty(command)) continue;

                if (isPartMark(command))
                {
                    if (!string.IsNullOrEmpty(builder.ToString()))
                    {
                        JSEngine.MonkeyCommand partCommand = new JSEngine.MonkeyCommand();
                        partCommand.Content = builder.ToString();
                        partCommand.Type = 0;

                        jsParts.Add(partCommand);
                    }
                    builder = new StringBuilder();
                    builder.Append(command);
                    builder.Append("{");

                    JSEngine.MonkeyCommand startCommand = new JSEngine.MonkeyCommand();
                    startCommand.Content = builder.ToString();
                    startCommand.Type = 1;

                    jsParts.Add(startCommand);
                    builder = new StringBuilder();
                }
                else if (String.IsNullOrEmpty(builder.ToString()) && !command.StartsWith("{"))
                {
                    builder.Append(command);
                    builder.Append("}");

                    JSEngine.MonkeyCommand partCommand = new JSEngine.MonkeyCommand();
                    partCommand.Content = builder.ToString();
                    partCommand.Type = 1;

                    jsParts.Add(partCommand);
                    builder = new StringBuilder();
                }
                else
                {
                    builder.Append(command);
                    builder.Append("\n");
                }
            }

            // Flushes a chunk still open when the text ends.
            if (!string.IsNullOrEmpty(builder.ToString()))
            {
                JSEngine.MonkeyCommand partCommand = new JSEngine.MonkeyCommand();
                partCommand.Content = builder.ToString();
                partCommand.Type = 0;
                jsParts.Add(partCommand);
            }


            // Second pass: only Type 0 chunks are reworked, and block lines are copied through
            // where they stand.
            List<JSEngine.MonkeyCommand> result = new List<JSEngine.MonkeyCommand>();
            foreach (JSEngine.MonkeyCommand part in jsParts)
            {
                if (part.Type == 0)
                {
                    List<JSEngine.MonkeyCommand> partParts = new List<JSEngine.MonkeyCommand>();
                    StringBuilder bd = new StringBuilder();
                    // Splitting on "}" removes every closing brace. Example: "{\na\n}\nb\nc\n"
                    // gives "{\na\n" and "\nb\nc\n". The last piece yields "c}" and then "b}", and
                    // the first piece starts with "{", so it goes into bd.
                    string[] commandParts = part.Content.Split(Convert.ToChar("}"));
                    // The second pass walks the pieces between "}" from the end, splitting
                    // trailing block text away from plain commands, one item per plain line.
                    // partParts are collected in reverse and restored to the original order below.
                    for (int i = commandParts.Length - 1; i >= 0; i--)
                    {
                        string commandPart = commandParts[i];
                        if (!String.IsNullOrEmpty(commandPart))
                        {
                            // Only the pieces after the last one starting with "{" are broken into
                            // single lines. Once bd holds text, every earlier piece is added to it
                            // whole.
                            if (String.IsNullOrEmpty(bd.ToString()) && !commandPart.StartsWith("{"))
                            {
                                string[] lines = commandPart.Split(Convert.ToChar("\n"));
                                for (int k = lines.Length - 1; k >= 0; k--)
                                {
                                    if (String.IsNullOrEmpty(lines[k])) continue;
                                    bd.Append(lines[k]);
                                    bd.Append("}");

                                    JSEngine.MonkeyCommand pc = new JSEngine.MonkeyCommand();
                                    pc.Content = bd.ToString();
                                    pc.Type = 1;

                                    partParts.Add(pc);
                                    bd = new StringBuilder();
                                }
                            }
                            else
                            {
                                bd.Append(commandPart);
                                bd.Append("\n");
                            }
                        }
                    }

                    // bd becomes the only chunk, added last, so after the reversal below it
                    // precedes the block lines. The example ends as the chunk, then "b}", then
                    // "c}".
                    if (!string.IsNullOrEmpty(bd.ToString()))
                    {
                        JSEngine.MonkeyCommand monkey = new JSEngine.MonkeyCommand();
                        monkey.Content = bd.ToString();
                        monkey.Type = 0;

                        partParts.Add(monkey);
                    }

                    for (int i = partParts.Count - 1; i >= 0; i--)
                    {
                        JSEngine.MonkeyCommand mk = partParts[i];
                        if (mk.Type == 0)
                        {
                            // Each non-empty line gets "#" after it and "#" before the next, so
                            // "{\na\n\n" becomes "{#\n#a#\n#". convertMonkey still finds calls in
                            // these lines because the patterns are not anchored.
                            StringBuilder mksb = new StringBuilder();
                            string[] mkstrs = mk.Content.Split(Convert.ToChar("\n"));
                            for (int j = 0; j < mkstrs.Length; j++)
                            {
                                string str = mkstrs[j];
                                if (!string.IsNullOrEmpty(str))
                                {
                                    mksb.Append(str);
                                    mksb.Append("#\n#");
                                }
                            }

                            mk = new JSEngine.MonkeyCommand();
                            mk.Content = mksb.ToString();
                            mk.Type = 0;
                            result.Add(mk);
                        }
                        else
                        {
                            result.Add(mk);
                        }
                    }


                }
                else
                {
                    result.Add(part);
                }
            }

            return result;
        }

        private bool isPartMark(String command)
        {
            foreach (String PartMark in PartMarks)
            {
                if (command.StartsWith(PartMark))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first line is "#" followed by the id. Each converted command follows, ended by EOF,
        /// and lines that convert to empty are left out. The whole line array is passed on so that
        /// a TM line can look ahead.
        /// </summary>
        private string convertMonkey(string jsCommands, int monkeyId)
        {
            if (String.IsNullOrEmpty(jsCommands))
                return String.Empty;


            StringBuilder monkeyScript = new StringBuilder();

            monkeyScript.Append(String.Format("#{0}\n", monkeyId));

           
            string[] commands = jsCommands.Split(Convert.ToChar("\n"));
            for (int i = 0; i < commands.Length; i++)
            {
                string command=convertMonkey(commands, commands[i], i);
                if (!String.IsNullOrEmpty(command))
                    monkeyScript.Append(command + EOF);
            }

            return monkeyScript.ToString();
        }

       
        /// <summary>
        /// Delay becomes "sleep" with the same number, KR becomes "press" with the code from
        /// ReadDeviceEvents.STAND_KEY_LIST, and each touch type becomes a "tap" line with its
        /// coordinates. Start, step, restart and end markers and unmatched lines yield empty.
        /// </summary>
        private string convertMonkey(string[] commands, string line, int index)
        {
            JsCmdInfo jsCmdInfo = this.GetSingleJsCommandType(line);
            switch (jsCmdInfo.cmdType)
            {
                case JsCmd.CmdType.Start:
                    line = String.Empty;
                    break;
                case JsCmd.CmdType.StepStart:
                    line = String.Empty;
                    break;
                case JsCmd.CmdType.RestartApp:
                    line = String.Empty;
                    break;
                case JsCmd.CmdType.Delay:
                    line = String.Format("sleep {0}", jsCmdInfo.delay);
                    break;
                case JsCmd.CmdType.Kd:
                    string key=jsCmdInfo.keyName;
                    // The indexer throws KeyNotFoundException for a key name that is missing from
                    // STAND_KEY_LIST. A monkey "press" is a whole key press, so only KR emits it.
                    int keyCode=ReadDeviceEvents.STAND_KEY_LIST[key];
                    line = String.Empty;
                    break;
                case JsCmd.CmdType.Kr:
                    string key1=jsCmdInfo.keyName;
                    // An unknown key name throws KeyNotFoundException here too. This conversion
                    // runs inside convertAndroidCommands, before JSEngine starts its loop, so such
                    // a key stops the script before anything is sent.
                    int keyCode1=ReadDeviceEvents.STAND_KEY_LIST[key1];
                    line = String.Format("press {0}", keyCode1);
                    break;
                // A touch written as TD then TR therefore produces two tap lines, one for each
                // point.
                case JsCmd.CmdType.Td:
                    line = String.Format("tap 0 {0} {1} {2}", 10, jsCmdInfo.x, jsCmdInfo.y);
                    break;
                case JsCmd.CmdType.Tr:
                    line = String.Format("tap 0 {0} {1} {2}", 10, jsCmdInfo.x, jsCmdInfo.y);
                    break;
                case JsCmd.CmdType.Tm:
                    // Looks two entries ahead in the array convertMonkey split, not one. Example:
                    // TM 100 200, then a delay line, then TR 100 200 gives "tap 0 20 100 200". Any
                    // other line there, or the end of the array, keeps 10.
                    int offset = 10;
                    if (index + 2 < commands.Length)
                    {
                        string nextLine = commands[index + 2];
                        JsCmdInfo nextCmdInfo = this.matcher(JsConverter.trRegex, nextLine, JsCmd.CmdType.Tr);
                        if (nextCmdInfo.cmdType == JsCmd.CmdType.Tr) offset = 20;
                    }
                    line = String.Format("tap 0 {0} {1} {2}", offset, jsCmdInfo.x, jsCmdInfo.y);
                    break;
                case JsCmd.CmdType.StepEnd:
                    line = String.Empty;
                    break;
                case JsCmd.CmdType.End:
                    line = String.Empty;
                    break;
                // Lines that no pattern matched, such as the lone "#" fragments and brace lines,
                // are dropped here.
                case JsCmd.CmdType.None:
                    line = String.Empty;
                    break;
                default:
                    line = String.Empty;
                    break;
            }
            return line;
        }
}
}
