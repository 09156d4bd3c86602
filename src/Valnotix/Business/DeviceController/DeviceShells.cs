/*
 * Puts the device actions used by scripts behind one base class. The Android form sends adb shell
 * commands, and the iOS form sends text commands through a native helper. The base holds the
 * DeviceInfo, caches the device, root and monkey states, and turns exceptions inside Try into
 * DEVICE_ERROR results, so most actions report failure through ErrorInfo instead of throwing.
 * ReadDeviceInfos fills an Android device's SummaryDevice from its properties, screen size and
 * agent log lines, on the calling thread or a background one. Touch points are collected from down
 * to up before one tap or swipe is sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Valnotix.Business.Entitys;
using Valnotix.Business.Global;
using Valnotix.Business.ScriptHelper.Util;
using Valnotix.Core;

namespace Valnotix.Business.DeviceController
{
    /// <summary>
    /// 0 means success; the other two values are cast to int to serve as ErrorInfo codes.
    /// </summary>
    public enum DeviceMgrErrorType { EXEC_SUCCESS = 0, SCRIPT_RUN_ERROR = 1008, NOT_SUPPORTED = 1009 }

    /// <summary>
    /// Key-name lookup ignores case, so 'home' and 'Home' both give 3. Names not listed must be
    /// given as a numeric key code.
    /// </summary>
    public static class ReadDeviceEvents
    {
        /// <summary>Key names of scripts and key files mapped to Android key codes.</summary>
        public static readonly Dictionary<string, int> STAND_KEY_LIST = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "HOME", 3 }, { "BACK", 4 }, { "CALL", 5 }, { "ENDCALL", 6 }, { "DPAD_UP", 19 }, { "DPAD_DOWN", 20 }, { "DPAD_LEFT", 21 },
            { "DPAD_RIGHT", 22 }, { "DPAD_CENTER", 23 }, { "VOLUME_UP", 24 }, { "VOLUME_DOWN", 25 }, { "POWER", 26 }, { "CAMERA", 27 },
            { "ENTER", 66 }, { "DEL", 67 }, { "MENU", 82 }, { "SEARCH", 84 }, { "APP_SWITCH", 187 }
        };
    }

    /// <summary>Reads a device's facts: Android properties and the agent's "log4device" lines, or the iOS device information.</summary>
    public class ReadDeviceInfos
    {
        public ReadDeviceInfos(DeviceInfo di, bool async)
        {
            // With async the constructor returns at once, and the caller can only watch
            // IsReadingProps and IsReadPropsOk. Without async, the read is done when the
            // constructor returns.
            if (async) new Thread(() => Read(di)) { IsBackground = true }.Start();
            else Read(di);
        }
        static void Read(DeviceInfo di)
        {
            try
            {
                // With no adb device, the read is handed to the device's shell, which is how iOS
                // devices get their facts.
                if (di.Device == null) { di.DeviceShell?.GetDeviceInformation(); return; }
                di.IsReadingProps = true;
                di.Device.RefreshProperties();
                SummaryDevice s = di.SummaryDevice;
                // Properties are keyed with the brackets of getprop output, e.g.
                // '[ro.product.model]', and a missing key gives an empty string.
                string P(string k) => di.Device.Properties.TryGetValue("[" + k + "]", out string v) ? v : "";
                s.BrandName = P("ro.product.brand"); s.ModelName = P("ro.product.model");
                s.ReleaseVer = P("ro.build.version.release"); s.SdkVer = P("ro.build.version.sdk");
                string size = di.Device.ExecuteShellCommand("wm size");
                // For the output 'Physical size: 1080x1920', the first match gives DpiWidth 1080
                // and DpiHeight 1920. No match leaves both unchanged.
                var m = System.Text.RegularExpressions.Regex.Match(size, @"(\d+)x(\d+)");
                if (m.Success) { s.DpiWidth = int.Parse(m.Groups[1].Value); s.DpiHeight = int.Parse(m.Groups[2].Value); }
                // -d dumps the buffer and exits and -s keeps only the log4device tag, so the agent
                // lines already logged are read once rather than followed.
                foreach (string line in di.Device.ExecuteShellCommand("logcat -d -s log4device").Split('\n'))
                {
                    int i = line.IndexOf("log4device:-:");
                    // Text before the marker is cut off, and a trailing carriage return from CRLF
                    // line ends is removed, before FilterLog4DeviceInfo sees the line.
                    if (i >= 0) di.FilterLog4DeviceInfo(line.Substring(i).TrimEnd('\r'));
                }
                // This line is reached only when every step above succeeded. Any exception marks
                // the read as failed, and the finally clears IsReadingProps either way.
                di.IsReadPropsOk = true;
            }
            catch (Exception e) { Log4.LogError(typeof(ReadDeviceInfos), e); di.IsReadPropsOk = false; }
            finally { di.IsReadingProps = false; }
        }
    }

    /// <summary>The device actions both platforms share; an action a platform lacks answers NOT_SUPPORTED.</summary>
    public abstract class DeviceShellBase : IDeviceShell
    {
        protected readonly DeviceInfo di;
        /// <summary>
        /// The device state is only what SetDeviceState stored. Root and monkey support start
        /// unchecked and are probed on first query, then cached.
        /// </summary>
        protected DeviceState state = DeviceState.Online;
        protected RootState root = RootState.NoCheckRoot;
        protected SupportMonkeyState monkey = SupportMonkeyState.NoCheckMonkey;
        protected DeviceShellBase(DeviceInfo di) { this.di = di; }
        protected static ErrorInfo Ok => new ErrorInfo();
        protected static ErrorInfo Fail(int code, string msg) => new ErrorInfo(code, msg, msg);
        protected ErrorInfo NotSupported(string what) => Fail((int)DeviceMgrErrorType.NOT_SUPPORTED, what + " is not supported on " + di.SummaryDevice.SyspfName);
        /// <summary>
        /// Exceptions become an ErrorInfo with DEVICE_ERROR and the exception message, while errors
        /// returned by f pass through unchanged.
        /// </summary>
        protected static ErrorInfo Try(Func<ErrorInfo> f) { try { return f(); } catch (Exception e) { return Fail(ErrorInfo.DEVICE_ERROR, e.Message); } }

        public virtual void Start() { }
        public virtual void Stop() { }
        public virtual void ReadDeviceBaseInfo() => GetDeviceInformation();
        public virtual string GetProperty(string propertyName) => null;
        public DeviceState GetDeviceState() => state;
        public void SetDeviceState(DeviceState s) => state = s;
        public virtual void CheckRoot() => root = RootState.NoRoot;
        /// <summary>
        /// The first call runs CheckRoot, and later calls return the cached result even if the
        /// device changes.
        /// </summary>
        public RootState GetRootState() { if (root == RootState.NoCheckRoot) CheckRoot(); return root; }
        public void SetFingerMark() => di.SummaryDevice.FingerMark = GlobalVars.m_pc_fingerMark;
        public abstract Image ShotScreenImage(int type);
        /// <summary>
        /// All region, scale and save arguments are ignored and imageid is left as passed; this
        /// overload returns the type-1 screenshot.
        /// </summary>
        public Image ShotScreenImage(float type, ref int imageid, bool iscaale = true, int x = 0, int y = 0, int w = 0, int h = 0, int scale = 1, int saveflag = 0) => ShotScreenImage(1);
        /// <summary>
        /// All stops at the first command whose ErrorCode is not 0, and an empty list returns true.
        /// </summary>
        public bool ExecMultiCommand(List<string> cmdList) => cmdList.All(c => ExecCommand(c).ErrorCode == 0);
        public abstract ErrorInfo InstallApp(string localPath, bool reinstall = true, bool sdcard = false, bool rmUserPacks = false, bool inputKeyHome = false);
        public abstract ErrorInfo StartApp(string packageName, string launchablePath);
        public abstract ErrorInfo UninstallApp(string appPath);
        public abstract ErrorInfo KillApp(string packageName, string launchablePath);
        public virtual ErrorInfo PushFile(string localPath, string remotePath) => NotSupported("PushFile");
        public virtual ErrorInfo RmFile(string remotePath) => NotSupported("RmFile");
        /// <summary>
        /// Lock and Unlock each send a single key down with no hold, which on Android is one
        /// keyevent.
        /// </summary>
        public virtual ErrorInfo Lock() => InputKey(TouchKeyAct.down, "POWER", 0);
        public virtual ErrorInfo Unlock() => InputKey(TouchKeyAct.down, "MENU", 0);
        public abstract ErrorInfo GetDeviceInformation(bool async = false);
        public virtual ErrorInfo ParseApp(string localPath, bool findLocalFile = true) => NotSupported("ParseApp");
        public virtual ErrorInfo GetInstalledPacksInfo() => NotSupported("GetInstalledPacksInfo");
        public virtual ErrorInfo StartLog(int level, string filter, ILogListener listener) => NotSupported("StartLog");
        public virtual ErrorInfo StopLog() => Ok;
        public virtual ErrorInfo ClearLog() => NotSupported("ClearLog");
        public virtual ErrorInfo StartCpuMemMonitor(string packageName, string launchablePath) => NotSupported("CpuMemMonitor");
        public virtual ErrorInfo StopCpuMemMonitor() => Ok;
        public virtual ErrorInfo StartProcessStateMonitor(string packageName) => NotSupported("ProcessStateMonitor");
        public virtual ErrorInfo StopProcessStateMonitor() => Ok;
        public virtual ErrorInfo Reboot() => NotSupported("Reboot");
        public ErrorInfo UsbDisconnect() => NotSupported("UsbDisconnect");
        public ErrorInfo Reset() => NotSupported("Reset");
        public virtual void CheckSupportMonkey() => monkey = SupportMonkeyState.NotSupportMonkey;
        public SupportMonkeyState GetSupportMonkeyState() { if (monkey == SupportMonkeyState.NoCheckMonkey) CheckSupportMonkey(); return monkey; }
        public virtual ErrorInfo ExecMonkeyScript(string remotePath, int cycleNum) => NotSupported("Monkey");
        /// <summary>
        /// The timeout is dropped, and only the cycle count is passed on.
        /// </summary>
        public ErrorInfo ExecMonkeyScript(string remotePath, int timeout, int cycleNum) => ExecMonkeyScript(remotePath, cycleNum);
        public virtual ErrorInfo GetFilesFromDevice(List<string> remoteFiles, string localPath) => NotSupported("GetFilesFromDevice");
        public ErrorInfo GetNetworkFlow(string packageName) => NotSupported("GetNetworkFlow");
        public virtual ErrorInfo InsertLogcat(string log) => NotSupported("InsertLogcat");
        /// <summary>
        /// These setters go through ExecCommand and discard its result, so on a shell that keeps
        /// the base ExecCommand they do nothing.
        /// </summary>
        public virtual void Unmute() => ExecCommand("media volume --set 5");
        public virtual void Mute() => ExecCommand("media volume --set 0");
        public virtual void SetAirplan(bool on) => ExecCommand("settings put global airplane_mode_on " + (on ? 1 : 0));
        public virtual void SetWifi(bool on) => ExecCommand("svc wifi " + (on ? "enable" : "disable"));
        /// <summary>
        /// 2147483647 is Int32.MaxValue milliseconds, about 24.8 days.
        /// </summary>
        public virtual void OffScreenTimeout() => ExecCommand("settings put system screen_off_timeout 2147483647");
        public void ListenCallState(bool bListen) { }
        public void ListenScreenState(bool bListen) { }
        public virtual ErrorInfo GetProp() => NotSupported("GetProp");
        public void GetScreenDirection() { }
        public virtual ErrorInfo ExecCommand(string command) => NotSupported("ExecCommand");
        public abstract ErrorInfo InputKey(TouchKeyAct touchKeyAct, string keyName, int holdTime);
        public abstract ErrorInfo Touch(TouchKeyAct touchKeyAct, int x, int y);
    }

    /// <summary>Android device actions through the adb server (shell, sync) and the PC's aapt.</summary>
    public class AndroidShell : DeviceShellBase, ILogListener
    {
        /// <summary>
        /// The setting is read once, when the class is first used. With no AaptLocation setting,
        /// 'aapt' is looked up on the PATH.
        /// </summary>
        public static string AaptLocation = System.Configuration.ConfigurationManager.AppSettings["AaptLocation"] ?? "aapt";
        Device Dev => di.Device;
        /// <summary>
        /// Holds the points of the current gesture, with the first point at index 0; the list is
        /// cleared on each down and each up.
        /// </summary>
        readonly List<System.Drawing.Point> touch = new List<System.Drawing.Point>();
        LogReceiver log;
        public AndroidShell(DeviceInfo di) : base(di) { }
        string Sh(string cmd) => Dev.ExecuteShellCommand(cmd);
        /// <summary>
        /// Unlike the read path in ReadDeviceInfos, a missing property gives null here, not an
        /// empty string.
        /// </summary>
        public override string GetProperty(string name) => Dev.Properties.TryGetValue("[" + name + "]", out string v) ? v : null;
        /// <summary>
        /// Root is assumed when the output of id contains uid=0, meaning the shell runs as root.
        /// </summary>
        public override void CheckRoot() => root = Sh("id").Contains("uid=0") ? RootState.HasRoot : RootState.NoRoot;
        public override Image ShotScreenImage(int type)
        {
            // screencap -p writes PNG bytes; any failure is logged and null is returned instead of
            // an ErrorInfo.
            try { return Image.FromStream(new MemoryStream(Dev.ExecuteShellBytes("screencap -p"))); }
            catch (Exception e) { Log4.LogError(this, e); return null; }
        }
        public override ErrorInfo ExecCommand(string command) => Try(() => { Sh(command); return Ok; });
        public override ErrorInfo PushFile(string localPath, string remotePath) => Try(() => { Dev.PushFile(localPath, remotePath); return Ok; });
        public override ErrorInfo RmFile(string remotePath) => ExecCommand("rm -f " + remotePath);
        public override ErrorInfo InstallApp(string localPath, bool reinstall = true, bool sdcard = false, bool rmUserPacks = false, bool inputKeyHome = false) => Try(() =>
        {
            // The package is staged under /data/local/tmp with its file name. With only reinstall
            // set, 'a.apk' gives 'pm install -r /data/local/tmp/a.apk'.
            string remote = "/data/local/tmp/" + Path.GetFileName(localPath);
            Dev.PushFile(localPath, remote);
            // GetInstallErrorCode4Msg turns pm's output into the result, and the staged copy is
            // removed whatever that result is.
            ErrorInfo ei = ErrorInfo.GetInstallErrorCode4Msg(Sh("pm install" + (reinstall ? " -r" : "") + (sdcard ? " -s" : "") + " " + remote));
            Sh("rm -f " + remote);
            if (inputKeyHome) InputKey(TouchKeyAct.down, "HOME", 0);
            return ei;
        });
        /// <summary>
        /// Success is decided only by the word 'Success' appearing in pm's output.
        /// </summary>
        public override ErrorInfo UninstallApp(string appPath) => Try(() => Sh("pm uninstall " + appPath).Contains("Success") ? Ok : Fail(ErrorInfo.UNINSTALL_APP_FAILED, appPath));
        public override ErrorInfo StartApp(string packageName, string launchablePath) => Try(() =>
        {
            string o = Sh("am start -n " + packageName + "/" + launchablePath);
            // am start reports failures on standard output, so the text is searched for 'Error'.
            return o.Contains("Error") ? Fail(ErrorInfo.START_APP_FAILED, o.Trim()) : Ok;
        });
        /// <summary>
        /// Only the package name is used; launchablePath is ignored.
        /// </summary>
        public override ErrorInfo KillApp(string packageName, string launchablePath) => ExecCommand("am force-stop " + packageName);
        public override ErrorInfo GetDeviceInformation(bool async = false) { new ReadDeviceInfos(di, async); return Ok; }
        public override ErrorInfo GetProp() => new GetpropProcess().GetProp(di);
        public override ErrorInfo ParseApp(string localPath, bool findLocalFile = true) => Try(() =>
        {
            // Backslashes become forward slashes and the path is quoted, so paths with spaces
            // reach aapt as one argument.
            var p = Process.Start(new ProcessStartInfo(AaptLocation, "dump badging \"" + localPath.Replace('\\', '/') + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Standard output is read to the end before WaitForExit so that a full output pipe
            // cannot stall aapt.
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            var r = new AaptBrandingCommandResult(text);
            r.SetShowValue();
            // An empty package means aapt produced no package line, and only in that case is
            // stderr read into the message.
            if (string.IsNullOrEmpty(r.Package)) return Fail(ErrorInfo.ANALYZE_SCRIPT_ERROR, "aapt: " + p.StandardError.ReadToEnd());
            // A missing or non-numeric SDK version leaves AppMinSdkVer at 0.
            int.TryParse(r.SdkVersion, out int sdk);
            di.SummaryApplication = new SummaryApplication
            {
                PackageName = r.Package, StartPath = r.StartPath, AppName = r.Label, AppVersion = r.Version, AppLocalPath = localPath,
                AppFileSize = new FileInfo(localPath).Length, FileMd5Value = FileHelper.FilesHelper.GetFileMd5Value(localPath), AppMinSdkVer = sdk, AppMinSdkVerShow = r.SdkVersionShow
            };
            return Ok;
        });
        public override ErrorInfo StartLog(int level, string filter, ILogListener listener)
        {
            // Any earlier log stream is cancelled first. With no listener given, the receiver
            // falls back to this shell, which writes each line to Log4.
            StopLog();
            log = new LogReceiver(listener ?? this);
            // The thread keeps its own receiver reference, so replacing log later does not
            // redirect an older stream. OnExit(0) is sent when logcat ends, even after an
            // exception.
            var lr = log;
            new Thread(() => { try { Dev.ExecuteShellCommand("logcat " + filter, lr); } catch (Exception e) { Log4.LogError(this, e); } lr.Listener.OnExit(0); }) { IsBackground = true }.Start();
            return Ok;
        }
        /// <summary>
        /// Only sets the current receiver's IsCancelled flag; the log field itself stays set.
        /// </summary>
        public override ErrorInfo StopLog() { if (log != null) log.IsCancelled = true; return Ok; }
        public override ErrorInfo ClearLog() => ExecCommand("logcat -c");
        /// <summary>
        /// Double quotes become single quotes so the text stays one quoted shell argument; for
        /// example, say "hi" becomes say 'hi'.
        /// </summary>
        public override ErrorInfo InsertLogcat(string text) => ExecCommand("log -t " + GlobalVars.m_product_name + " \"" + text.Replace("\"", "'") + "\"");
        /// <summary>
        /// Takes one meminfo snapshot and writes it into logcat. Nothing keeps running, which is
        /// why StopCpuMemMonitor only returns Ok.
        /// </summary>
        public override ErrorInfo StartCpuMemMonitor(string packageName, string launchablePath) => InsertLogcat("monitor cpu/mem " + packageName + ": " + Sh("dumpsys meminfo " + packageName).Trim());
        public override ErrorInfo StartProcessStateMonitor(string packageName) => InsertLogcat("monitor process " + packageName + ": " + Sh("pidof " + packageName).Trim());
        public override ErrorInfo Reboot() => ExecCommand("reboot");
        /// <summary>
        /// Monkey support is judged by whether ls on /system/bin/monkey answers with 'No such'.
        /// </summary>
        public override void CheckSupportMonkey() => monkey = Sh("ls /system/bin/monkey").Contains("No such") ? SupportMonkeyState.NotSupportMonkey : SupportMonkeyState.SupportMonkey;
        public override ErrorInfo ExecMonkeyScript(string remotePath, int cycleNum) => Try(() =>
        {
            string o = Sh("monkey -f " + remotePath + " " + cycleNum);
            // Either 'aborted' or 'Error' in monkey's output makes the run a SCRIPT_RUN_ERROR.
            return o.Contains("aborted") || o.Contains("Error") ? Fail((int)DeviceMgrErrorType.SCRIPT_RUN_ERROR, o.Trim()) : Ok;
        });
        /// <summary>
        /// Each file keeps its name under localPath, and the first failing pull ends the loop
        /// through Try.
        /// </summary>
        public override ErrorInfo GetFilesFromDevice(List<string> remoteFiles, string localPath) =>
            Try(() => { foreach (string f in remoteFiles) Dev.PullFile(f, Path.Combine(localPath, Path.GetFileName(f))); return Ok; });
        public override ErrorInfo InputKey(TouchKeyAct act, string keyName, int holdTime)
        {
            // An up with no hold does nothing because the press was already sent on down; every
            // other case sends the key.
            if (act == TouchKeyAct.up && holdTime == 0) return Ok;
            // A name not in the table is parsed as a number, so '66' gives 66. An unknown
            // non-numeric name throws FormatException here, outside Try.
            int code = ReadDeviceEvents.STAND_KEY_LIST.TryGetValue(keyName, out int c) ? c : int.Parse(keyName);
            // Holds over 500 ms become a long press; for example, ('HOME', 800) sends 'input
            // keyevent --longpress 3'.
            return ExecCommand("input keyevent " + (holdTime > 500 ? "--longpress " : "") + code);
        }
        public override ErrorInfo Touch(TouchKeyAct act, int x, int y)
        {
            // A down starts a new gesture and any other non-up act adds a point to it; nothing is
            // sent until up.
            if (act != TouchKeyAct.up) { if (act == TouchKeyAct.down) touch.Clear(); touch.Add(new System.Drawing.Point(x, y)); return Ok; }
            var from = touch.Count > 0 ? touch[0] : new System.Drawing.Point(x, y);
            touch.Clear();
            // Only the first and last points are used. down(100,200) then up(100,600) sends 'input
            // swipe 100 200 100 600'. An up at the down point, or with no down before it, sends a
            // tap.
            return ExecCommand(from.X == x && from.Y == y ? $"input tap {x} {y}" : $"input swipe {from.X} {from.Y} {x} {y}");
        }
        public void Log(string line) => Log4.LogInfo(this, line);
        public void OnExit(int exitValue) { }

        class LogReceiver : BaseMultiLineReceiver
        {
            public readonly ILogListener Listener;
            public LogReceiver(ILogListener l) { Listener = l; }
            /// <summary>
            /// Every line of logcat output goes to the listener given to StartLog.
            /// </summary>
            protected override void ProcessNewLines(string[] lines) { foreach (string l in lines) Listener.Log(l); }
        }
    }

    /// <summary>iOS device actions through the native helper; the app facts from the Info.plist of the .ipa.</summary>
    public class IosShell : DeviceShellBase
    {
        global::IosManager.IosHelper H => di.IosHelper;
        public IosShell(DeviceInfo di) : base(di) { }
        /// <summary>
        /// The helper returns 0 on success, and any other value becomes DEVICE_ERROR naming the
        /// action.
        /// </summary>
        ErrorInfo Send(string action) => H.Send(action) == 0 ? Ok : Fail(ErrorInfo.DEVICE_ERROR, "device not reachable: " + action);
        public override Image ShotScreenImage(int type) => H.ScreenShot();
        /// <summary>
        /// Runs synchronously whatever async says and marks the read as successful. Missing keys
        /// give empty strings.
        /// </summary>
        public override ErrorInfo GetDeviceInformation(bool async = false)
        {
            Dictionary<string, string> info = H.GetDeviceInfo();
            string V(string k) => info.TryGetValue(k, out string v) ? v : "";
            SummaryDevice s = di.SummaryDevice;
            s.BrandName = "Apple"; s.ModelName = V("ProductType"); s.ReleaseVer = V("ProductVersion"); s.Imei = V("InternationalMobileEquipmentIdentity");
            s.DeviceMark = V("DeviceName");
            di.IsReadPropsOk = true;
            return Ok;
        }
        public override ErrorInfo ParseApp(string localPath, bool findLocalFile = true) => Try(() =>
        {
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(localPath))
            {
                // The first entry matching Payload/<name>.app/Info.plist at exactly that depth is
                // used, so plists nested deeper do not match.
                var e = zip.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().FirstOrDefault(z => System.Text.RegularExpressions.Regex.IsMatch(z.Name, @"^Payload/[^/]+\.app/Info\.plist$"));
                if (e == null) return Fail(ErrorInfo.ANALYZE_SCRIPT_ERROR, "ipa: no Payload/<name>.app/Info.plist");
                var plist = (Claunia.PropertyList.NSDictionary)Claunia.PropertyList.PropertyListParser.Parse(zip.GetInputStream(e));
                string P(string key) => plist.ObjectForKey(key)?.ToString();
                // The display name falls back to CFBundleName. No launch path or SDK version is
                // set for iOS.
                di.SummaryApplication = new SummaryApplication
                {
                    PackageName = P("CFBundleIdentifier"), AppName = P("CFBundleDisplayName") ?? P("CFBundleName"), AppVersion = P("CFBundleShortVersionString"), AppLocalPath = localPath,
                    AppFileSize = new FileInfo(localPath).Length, FileMd5Value = FileHelper.FilesHelper.GetFileMd5Value(localPath)
                };
            }
            return Ok;
        });
        /// <summary>
        /// The local file is checked before anything is sent. Install, launch, uninstall and kill
        /// each reduce to one helper command.
        /// </summary>
        public override ErrorInfo InstallApp(string localPath, bool reinstall = true, bool sdcard = false, bool rmUserPacks = false, bool inputKeyHome = false) =>
            File.Exists(localPath) ? Send("install " + localPath) : Fail(ErrorInfo.INSTALL_APP_FAILED, localPath);
        public override ErrorInfo StartApp(string packageName, string launchablePath) => Send("launch " + packageName);
        public override ErrorInfo UninstallApp(string appPath) => Send("uninstall " + appPath);
        public override ErrorInfo KillApp(string packageName, string launchablePath) => Send("kill " + packageName);
        /// <summary>
        /// The act is written by its enum name, e.g. 'touch down 10 20', so the helper's commands
        /// depend on those member names.
        /// </summary>
        public override ErrorInfo InputKey(TouchKeyAct act, string keyName, int holdTime) => Send($"key {act} {keyName} {holdTime}");
        public override ErrorInfo Touch(TouchKeyAct act, int x, int y) => Send($"touch {act} {x} {y}");
    }
}
