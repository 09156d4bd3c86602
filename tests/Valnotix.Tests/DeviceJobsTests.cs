/*
 * Prepares one Android device, dev1, as files in a temporary folder, and starts the AdbServer and
 * CloudService from AdbStandIn and CloudStandIn. StandIns then points adb, the API domain and the
 * proxy settings at those servers and refreshes the Android device manager. Tests in the "devices"
 * collection use that device for local replay, fast adaptation, cloud tasks, iOS recording and JS
 * command conversion. They check the device's logcat file, the cloud's requests and upload folder,
 * or the saved result packages. The setup lives in a static constructor, so it runs once, on first
 * use of StandIns, and later tests see what earlier ones left, such as logcat lines and
 * SummaryApplication. Tests that need a background job to finish poll it with Wait.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Valnotix.Business.Compatible.AndroidLocal;
using Valnotix.Business.DeviceController;
using Valnotix.Business.Entitys;
using Valnotix.Business.FileHelper;
using Valnotix.Business.Global;
using Valnotix.Business.ScriptHelper.Entitys;
using Valnotix.Business.ScriptHelper.Runner;
using Valnotix.Business.ScriptHelper.Runner.JsEngin;
using Valnotix.Business.ScriptHelper.Util;
using Valnotix.Core;
using Xunit;

/// <summary>The adb and cloud stand-ins with one Android device, shared by the device jobs.</summary>
public class StandIns
{
    /// <summary>
    /// A new Guid per run keeps the folder apart from earlier runs. Device is declared after Dir
    /// because static initializers run in textual order and Device builds on Dir.
    /// </summary>
    public static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vxdev" + Guid.NewGuid().ToString("N"))).FullName;
    public static readonly string Device = Directory.CreateDirectory(Path.Combine(Dir, "adb", "dev1")).FullName;
    public static readonly AdbStandIn.AdbServer Adb;
    public static readonly CloudStandIn.CloudService Cloud;
    /// <summary>
    /// The files are written before the servers start and before Refresh, so the manager finds dev1
    /// with its properties on its first scan.
    /// </summary>
    static StandIns()
    {
        // Brand Vx, model StandIn and SDK 28 come from these getprop lines; the first test reads
        // brand and model back.
        File.WriteAllText(Path.Combine(Device, "getprop.txt"), "[ro.serialno]: [dev1]\n[ro.product.model]: [StandIn]\n[ro.product.brand]: [Vx]\n[ro.build.version.sdk]: [28]\n");
        // The log4device lines carry MemTotal 2048 MB and deviceId 861234, which the first test
        // expects as MemTotal and as the key for GetDeviceInfo4Imei.
        File.WriteAllText(Path.Combine(Device, "logcat.txt"), "I/log4device: log4device:-:MemTotal{2048 MB\nI/log4device: log4device:-:deviceId{861234\n");
        // Writes 13 screens, screen.png for k = 0 and screen1.png to screen12.png after it, each
        // with its mark in a different place.
        for (int k = 0; k < 13; k++) Screen(Path.Combine(Device, "screen" + (k == 0 ? "" : k.ToString()) + ".png"), k);
        // Port 0 is passed, and the port actually used is read back through Port on the next line.
        Adb = new AdbStandIn.AdbServer(0, Path.Combine(Dir, "adb"));
        // ANDROID_ADB_SERVER_PORT is the variable adb clients use to find their server, so it must
        // be set before the device manager refreshes.
        Environment.SetEnvironmentVariable("ANDROID_ADB_SERVER_PORT", Adb.Port.ToString());
        Directory.CreateDirectory(Path.Combine(Dir, "cloud", "files"));
        Cloud = new CloudStandIn.CloudService(0, Path.Combine(Dir, "cloud"));
        // The API domain and the proxy both name the cloud's port, so plain HTTP requests,
        // whatever their host, reach CloudService.
        GlobalVarsDefine.API_DOMAIN_URL = "http://127.0.0.1:" + Cloud.Port;
        GlobalVars.m_sys_config.NetUseProxy = 1; GlobalVars.m_sys_config.NetAddress = "127.0.0.1"; GlobalVars.m_sys_config.NetPort = Cloud.Port;
        AndroidSimpleDevicesManager.Instance.Refresh();
    }
    /// <summary>
    /// Draws a 64x96 white image with an 8x6 black box in cell (k % 4, k / 4) of a 16x12 grid: k =
    /// 5 puts it at (20, 15) and k = 12 at (4, 39). The 64x96 size is what the device tests expect
    /// as DpiWidth and DpiHeight.
    /// </summary>
    public static void Screen(string file, int k = 0)
    {
        using (var b = new Bitmap(64, 96))
        {
            using (var g = Graphics.FromImage(b)) { g.Clear(Color.White); g.FillRectangle(Brushes.Black, k % 4 * 16 + 4, k / 4 * 12 + 3, 8, 6); }
            b.Save(file, ImageFormat.Png);
        }
    }
    /// <summary>
    /// Looks dev1 up again on every access rather than holding one DeviceInfo.
    /// </summary>
    public static DeviceInfo Android => DevicesManager.Instance.GetDeviceInfo4Sn("dev1");
    /// <summary>
    /// Reads the whole logcat file, so assertions see every line written to it so far, including
    /// lines from earlier tests.
    /// </summary>
    public static string Log => File.ReadAllText(Path.Combine(Device, "logcat.txt"));
    /// <summary>
    /// Checks the condition up to seconds * 10 times, 100 ms apart, and returns one last check, so
    /// the result shows the state when waiting ended. For 60 that is at most 600 sleeps.
    /// </summary>
    public static bool Wait(Func<bool> cond, int seconds) { for (int i = 0; i < seconds * 10 && !cond(); i++) Thread.Sleep(100); return cond(); }
}

[Collection("devices")]
public class DeviceJobsTests
{
    [Fact]
    public void AndroidManager_RegistersDeviceWithItsFacts()
    {
        DeviceInfo di = StandIns.Android;
        // The IMEI 861234 from the logcat deviceId line must resolve to the same instance as the
        // serial lookup.
        Assert.Same(di, DevicesManager.Instance.GetDeviceInfo4Imei("861234"));
        Assert.Contains(di, DevicesManager.Instance.GetAndroidDevicesList());
        Assert.DoesNotContain(di, DevicesManager.Instance.GetIosDevicesList());
        Assert.Equal(new object[] { "Vx", "StandIn", 64, 96, 2048, true }, new object[] { di.SummaryDevice.BrandName, di.SummaryDevice.ModelName, di.SummaryDevice.DpiWidth, di.SummaryDevice.DpiHeight, di.SummaryDevice.MemTotal, di.IsDeviceInitOk });
        // GetProp returns its text in ErrorMsg, with each key followed directly by its value and
        // no brackets around the value.
        Assert.Contains("[ro.product.model]:StandIn", di.DeviceShell.GetProp().ErrorMsg);
    }

    [Theory]
    [InlineData("192.168.1.5:5555", true)]
    [InlineData("192.168.1.5:99999", false)]
    [InlineData("fe80::1:5555", false)]
    [InlineData("emulator-5554", false)]
    public void IsWifi(string serial, bool wifi)
    {
        var di = new DeviceInfo();
        di.SummaryDevice.SerialNumber = serial;
        Assert.Equal(wifi, di.IsWifi());
    }

    [Fact]
    public void DeviceError_CountsOnlyConsecutiveReportedErrors()
    {
        var di = new DeviceInfo();
        // After a, b and an empty message the device is not yet in error. One more non-empty
        // report, c, turns the error on, and a false report clears it.
        di.SetDeviceError(true, "a"); di.SetDeviceError(true, "b"); di.SetDeviceError(true, "");
        Assert.False(di.IsDeviceError());
        di.SetDeviceError(true, "c");
        Assert.True(di.IsDeviceError());
        di.SetDeviceError(false, null);
        Assert.False(di.IsDeviceError());
    }

    [Fact]
    public void LocalReplay_RunsMonkeyFilesAndSavesResultPackage()
    {
        DeviceInfo di = StandIns.Android;
        string results = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RunResult", "replay");
        // The folder is named after testName "replay" and is emptied first, so Single below finds
        // only this run's package.
        if (Directory.Exists(results)) Directory.Delete(results, true);
        var summary = new System.Xml.XmlDocument();
        XmlHelper.CreateSummary(summary, di);
        // The testName element under LocalRequire decides the name of the result folder.
        summary.SelectSingleNode("//LocalRequire").AppendChild(summary.CreateElement("testName")).InnerText = "replay";
        var pack = new BinaryFile();
        pack.Summary2Bytes(summary.InnerXml);
        // Three monkey lines: a tap, a line starting with cm, and a key press; the device log is
        // expected to show the tap.
        pack.Text2Bytes("tap 0 10 5 6\ncm,200\npress 4\n", BinaryFile.FILE_NAME_MONKEY, BinaryFile.FILE_TYPE_MONKEY);
        string file = StandIns.Dir + @"\replay.tar";
        pack.MergeAllBytes(file);
        di.StartRun(new[] { Path.Combine(StandIns.Dir, "replay.tar") }, 1, (int)DataSource.SOURCE_LOCAL);
        // Both conditions are needed, because the runner stopping does not by itself mean the
        // device reached the complete status.
        Assert.True(StandIns.Wait(() => di.ScriptRuner.IsStopRun && di.Status == (int)DeviceStatus.STATUS_COMPLETE, 60));
        List<MemFileInfo> entries = new BinaryFile().GetFileList(Directory.GetFiles(results).Single());
        // Result entry names are NUL-padded bytes, so they are decoded and trimmed before
        // comparing; the order must be summary, record, log, then one PNG.
        Assert.Equal(new[] { "summary.xml", "record.xml", "log.log", "1.png" }, entries.Select(f => Encoding.Default.GetString(f.FileName).TrimEnd('\0')));
        Assert.Contains("I/Monkey: tap 0 10 5 6", Encoding.UTF8.GetString(entries[2].FileData));   // the device log, through adb logcat
        Assert.Equal(BinaryFile.FILE_TYPE_PNG, entries[3].FileType);
    }

    /// <summary>
    /// Builds a task for FastAdaptRunner with the given timeout and image count, at least one
    /// image, 100 ms between events, at most two clicks, and reinstall on.
    /// </summary>
    static ScriptInfo Task(DeviceInfo di, int timeout, int images) => new ScriptInfo(new TaskInfo { TaskId = "t" }, di)
    {
        RunTaskPloy = new RunTaskPloy { RunTask_TimeOut = timeout, RunTask_ImageCount = images, RunTask_Min_ImageCount = 1, RunTask_SendEventInterval = 100, RunTask_ClickMaxCount = 2, Install_ReInstall = true }
    };

    static void App(DeviceInfo di)
    {
        string apk = Path.Combine(StandIns.Dir, "demo.apk");
        // The APK file holds only the package name as text, and the run is then expected to start
        // com.demo/com.demo.Main on the device.
        File.WriteAllText(apk, "com.demo\n");
        di.SummaryApplication = new SummaryApplication { PackageName = "com.demo", StartPath = "com.demo.Main", AppLocalPath = apk };
    }

    [Fact]
    public void FastAdaptation_InstallsStartsExploresAndKeepsStepImages()
    {
        DeviceInfo di = StandIns.Android;
        App(di);
        // A fresh SummaryRunInfo makes ErrorCode reflect only this run.
        di.SummaryRunInfo = new SummaryRunInfo();
        ScriptInfo si = Task(di, 3000, 3);
        new FastAdaptRunner().ExecScript(si);
        Assert.Equal(0, di.SummaryRunInfo.ErrorCode);
        Assert.NotEmpty(si.StepImages);
        Assert.Contains("Start proc com.demo/com.demo.Main", StandIns.Log);
        Assert.Contains("I/Input: input tap", StandIns.Log);
    }

    [Fact]
    public void CloudTask_DownloadsParsesRunsAndReports()
    {
        DeviceInfo di = StandIns.Android;
        string files = Path.Combine(StandIns.Dir, "cloud", "files");
        // The file names at the end of TaskUrl and AppUrl below match the files placed in the
        // cloud's files folder.
        File.WriteAllText(Path.Combine(files, "app1.apk"), "com.demo\n");
        var pack = new BinaryFile();
        pack.Summary2Bytes("<a/>");
        // The task package holds a SUMMARY.XML entry of type 1 and a MONKEYS.TXT entry of type 3.
        // Its install_always="1" is expected back as InstallAlways 1.
        pack.Text2Bytes("<TTesting><Information><TestId>9</TestId><TestName>cloud</TestName><TestType>2</TestType></Information><AppInfo install_always=\"1\">" +
            "<PackageName>com.demo</PackageName><StartPath>com.demo.Main</StartPath><AppFileSize>9</AppFileSize><AppMinSdkVer>15</AppMinSdkVer></AppInfo></TTesting>", "SUMMARY.XML", 1);
        pack.Text2Bytes("line1\n:E,100\nUserWait(300)\n", "MONKEYS.TXT", 3);
        File.WriteAllBytes(Path.Combine(files, "task1.COM"), pack.MergeAllBytes());
        var listener = new Listener();
        var notices = new List<string>();
        // Only notices for dev1 that carry data are kept, and the lock guards the list against
        // posts arriving on other threads.
        Messages.Posted += (h, msg, d, sn) => { if (d != null && sn == "dev1") lock (notices) notices.Add(d.StrParam1); };
        di.StartTask(new TaskInfo { TaskId = "t1", TaskLevel = 0, CustomLogic = CAppDefineType.APP_ANALYZE_FOR_SISCTESTING, TaskUrl = "http://files.example/task1.COM", AppUrl = "http://files.example/app1.apk", TaskListener = listener });
        Assert.True(StandIns.Wait(() => !di.IsRunningTask(), 60));
        Assert.Equal(new object[] { "com.demo", 1 }, new object[] { di.SummaryApplication.PackageName, di.SummaryApplication.InstallAlways });
        // The runner notice must come before the report-success notice; other notices are ignored.
        Assert.Equal(new[] { Messages.DL_Thread_Runner3, Messages.DL_Report_Success }, notices.Where(n => n == Messages.DL_Thread_Runner3 || n == Messages.DL_Report_Success));
        Assert.Contains(StandIns.Cloud.Requests, r => r.Contains("op=Task.report"));
        // Besides the Task.report request, the run must upload at least one file to the cloud.
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(StandIns.Dir, "cloud", "uploads")));
    }

    [Fact]
    public void CloudTask_DefaultMode_ParsesTheApkWithAapt()
    {
        // a real APK made with aapt alone: a framework package pinning the attribute ids of the manifest, then the app
        string src = Path.Combine(StandIns.Dir, "apk");
        // Writes a file under src, creating its folders first.
        void W(string f, string text) { Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(src, f))); File.WriteAllText(Path.Combine(src, f), text); }
        // Runs aapt from the search path with src as the working folder and waits, so each package
        // exists before the next step uses it.
        void Aapt(string args) { using (var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("aapt", args) { UseShellExecute = false, WorkingDirectory = src })) p.WaitForExit(); }
        W("fw/AndroidManifest.xml", "<manifest package=\"android\"/>");
        W("fw/res/values/attrs.xml", "<resources><attr name=\"label\" format=\"string\"/><attr name=\"name\" format=\"string\"/><attr name=\"minSdkVersion\" format=\"integer\"/>" +
            "<attr name=\"versionCode\" format=\"integer\"/><attr name=\"versionName\" format=\"string\"/></resources>");
        W("fw/res/values/public.xml", "<resources><public type=\"attr\" name=\"label\" id=\"0x01010001\"/><public type=\"attr\" name=\"name\" id=\"0x01010003\"/>" +
            "<public type=\"attr\" name=\"minSdkVersion\" id=\"0x0101020c\"/><public type=\"attr\" name=\"versionCode\" id=\"0x0101021b\"/><public type=\"attr\" name=\"versionName\" id=\"0x0101021c\"/></resources>");
        W("app/res/values/strings.xml", "<resources><string name=\"app\">Demo</string></resources>");
        W("app/AndroidManifest.xml", "<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"com.vx.demo\" android:versionCode=\"3\" android:versionName=\"1.2\">" +
            "<uses-sdk android:minSdkVersion=\"15\"/><application android:label=\"@string/app\"><activity android:name=\".Main\"><intent-filter>" +
            "<action android:name=\"android.intent.action.MAIN\"/><category android:name=\"android.intent.category.LAUNCHER\"/></intent-filter></activity></application></manifest>");
        // -x builds the framework package with the attribute IDs fixed by public.xml. The app is
        // then packaged against it with -I, straight into the cloud's files folder.
        Aapt("package -x -M fw/AndroidManifest.xml -S fw/res -F fw.apk");
        Aapt("package -M app/AndroidManifest.xml -S app/res -I fw.apk -F " + Path.Combine(StandIns.Dir, "cloud", "files", "vxdemo.apk"));
        DeviceInfo di = StandIns.Android;
        // Only AppUrl is given, so this mode parses the downloaded APK itself.
        di.StartTask(new TaskInfo { TaskId = "t2", TaskLevel = 0, CustomLogic = CAppDefineType.CMD_MODE_DEFAULT, AppUrl = "http://files.example/vxdemo.apk", TaskListener = new Listener() });
        Assert.True(StandIns.Wait(() => !di.IsRunningTask(), 60));
        SummaryApplication app = di.SummaryApplication;
        // ".Main" must be expanded with the package name, and the label "@string/app" must resolve
        // to Demo.
        Assert.Equal(new object[] { "com.vx.demo", "com.vx.demo.Main", "Demo", "1.2", 15 }, new object[] { app.PackageName, app.StartPath, app.AppName, app.AppVersion, app.AppMinSdkVer });
        Assert.Contains("Start proc com.vx.demo/", StandIns.Log);
    }

    /// <summary>
    /// Reports no error and ignores OnExit.
    /// </summary>
    class Listener : ITaskListener
    {
        public void OnExit(int errorCode, string errorMessage) { }
        public int GetErrorCode() => 0;
        public string GetErrorMessage() => "";
    }

    [Fact]
    public void IpAndLocation_ComeThroughTheProxySetting()
    {
        Common.GetPCIPAddress();
        // GetPCIPAddress finishes in the background, so the test polls until the address arrives
        // through the proxy setting.
        Assert.True(StandIns.Wait(() => GlobalVars.m_pc_ipaddress == "127.0.0.1", 10));
        Common.GetPosition();
        // The position is expected to report Loopback for the local address.
        Assert.Equal("Loopback", GlobalVars.m_Position.CountryName);
    }

    [Fact]
    public void LogUpload_PostsTheBytesToTheCloud()
    {
        // Reading Cloud runs the static constructor, so the cloud is up and the API domain is set
        // before the upload.
        Assert.NotNull(StandIns.Cloud);
        FilesHelper.UploadFileFromBytes(Encoding.UTF8.GetBytes("log text"), "client.log");
        Assert.Contains(Directory.GetFiles(Path.Combine(StandIns.Dir, "cloud", "uploads")), f => File.ReadAllText(f) == "log text");
    }

    [Fact]
    public void MemLog_InsertsIntoDeviceLog_AndKeepsLines()
    {
        var mem = new MemLogProcess(StandIns.Android);
        // InsertLog formats the text with its arguments and writes it to the device log with the
        // tag MAT.
        mem.InsertLog("step {0} done", "x");
        Assert.Contains("I/MAT: step x done", StandIns.Log);
        mem.Log("kept;");
        mem.Log("dropped 0;");   // the filter text is a hidden string; its stand-in is "0"
        // Only the first entry comes back, with no separator added.
        Assert.Equal("kept;", mem.GetLogsInfo());
    }

    [Fact]
    public void IosRecording_RegistersDevice_AndTurnsTouchesIntoJs()
    {
        string ios = Directory.CreateDirectory(Path.Combine(StandIns.Dir, "ios")).FullName;
        IosManager.IosHelper.Folder = ios;
        // The .info file gives model, version and IMEI, and the png sets the screen width expected
        // below.
        File.WriteAllText(Path.Combine(ios, "i1.info"), "ProductType=iPhone9,1\nProductVersion=12.1\nInternationalMobileEquipmentIdentity=35000\n");
        StandIns.Screen(Path.Combine(ios, "i1.png"));
        // Touch events for i1: two events at (10, 20) and then button 1008, each with its own
        // timestamp.
        File.WriteAllLines(Path.Combine(ios, "i1.coords"), new[] { "{\"btn\":1,\"timestamp\":1000000,\"x\":10,\"y\":20}", "{\"btn\":2,\"timestamp\":2000000,\"x\":10,\"y\":20}", "{\"btn\":1008,\"timestamp\":3000000,\"x\":0,\"y\":0}" });
        // Each line of devices.txt lists a device as uuid_serial; the manager watches this file.
        File.WriteAllText(Path.Combine(ios, "devices.txt"), "uuid1_i1\n");
        IosDevicesManager.Instance.Start();
        try
        {
            Assert.True(StandIns.Wait(() => DevicesManager.Instance.GetDeviceInfo4Sn("i1") != null, 20));
            DeviceInfo di = DevicesManager.Instance.GetDeviceInfo4Sn("i1");
            Assert.Equal(new object[] { "iPhone9,1", "35000", 64 }, new object[] { di.SummaryDevice.ModelName, di.SummaryDevice.Imei, di.SummaryDevice.DpiWidth });
            di.StartRecord();
            // Gives the recorder time to read the touch events before the screenshot marker is
            // added.
            Thread.Sleep(1500);
            ((Valnotix.Business.ScriptHelper.IosRecordCommand)di.ScriptRecorder.RecordCmd).AddDelayCmd();   // a screenshot marker
            di.StopRecord();
            ((Valnotix.Business.ScriptHelper.IosScriptRecorder)di.ScriptRecorder).Worker.Join(5000);
            string js = di.ScriptRecorder.RecordCmd.JsScript;
            // The script must begin with a timer wait, tap at (10, 20), then press key 1008, then
            // end with the screenshot marker, a timer stop and a 100 ms wait.
            Assert.Matches(@"timer1 = new Timer\(\);\r\nwhile \(!timer1\.isTimeout\(\d+\)\);\r\nwhile \(!fs\.TapXYIME\(10, 20\)\)[\s\S]*IBKeyPressIME\(1008\)[\s\S]*" +
                @"\r\ndelayToShotAndAddNode\(\d+\);\r\ntimer1\.stop\(\);\r\ntimer2 = new Timer\(\);\r\nwhile \(!timer2\.isTimeout\(100\)\);\r\n$", js);
            // i1 goes away; it comes back locked (its ports fail) together with a new device i2, which is still added
            File.WriteAllText(Path.Combine(ios, "devices.txt"), "");
            // Emptying devices.txt must mark i1 as no longer initialised.
            Assert.True(StandIns.Wait(() => !di.IsDeviceInitOk, 10));
            File.WriteAllText(Path.Combine(ios, "i1.untrusted"), "");
            File.WriteAllText(Path.Combine(ios, "devices.txt"), "uuid1_i1\nuuid2_i2\n");
            Assert.True(StandIns.Wait(() => DevicesManager.Instance.GetDeviceInfo4Sn("i2") != null, 20));
            // The failed return of i1 is recorded on its own run info as ExecCodeResultDeviceann.
            Assert.Equal((int)EnumResultErrorCode.ExecCodeResultDeviceann, di.SummaryRunInfo.ErrorCode);
        }
        finally { IosDevicesManager.Instance.IsClose = true; }
    }

    [Fact]
    public void IosCloudTask_ParsesTheIpaInfoPlist()
    {
        // A hand-built iOS device with an IosShell, needing no device manager.
        var di = new DeviceInfo();
        di.SummaryDevice.SyspfName = "iOS";
        di.DeviceShell = new IosShell(di);
        string ipa = Path.Combine(Path.GetTempPath(), "vx" + Guid.NewGuid().ToString("N") + ".ipa");
        // A binary plist with identifier, display name and short version, stored as
        // Payload/Vx.app/Info.plist inside a zip.
        byte[] plist = Claunia.PropertyList.BinaryPropertyListWriter.WriteToArray(new Claunia.PropertyList.NSDictionary { { "CFBundleIdentifier", "com.vx.ios" }, { "CFBundleDisplayName", "Vx" }, { "CFBundleShortVersionString", "2.0" } });
        using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(ipa)))
        {
            zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("Payload/Vx.app/Info.plist"));
            zip.Write(plist, 0, plist.Length);
        }
        Assert.Equal(0, di.DeviceShell.ParseApp(ipa, false).ErrorCode);   // as TaskRunner's default mode calls it
        SummaryApplication app = di.SummaryApplication;
        // Parsing also records the file's path, size and MD5.
        Assert.Equal(new object[] { "com.vx.ios", "Vx", "2.0", ipa, new FileInfo(ipa).Length, FilesHelper.GetFileMd5Value(ipa) }, new object[] { app.PackageName, app.AppName, app.AppVersion, app.AppLocalPath, app.AppFileSize, app.FileMd5Value });
        // An archive with no Info.plist must fail with ANALYZE_SCRIPT_ERROR.
        using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(ipa + "2"))) zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("Payload/Vx.app/Vx"));
        Assert.Equal(ErrorInfo.ANALYZE_SCRIPT_ERROR, di.DeviceShell.ParseApp(ipa + "2", false).ErrorCode);
    }

    [Fact]
    public void JsEngine_Ios_FoldsKeyDownIntoTimedKeyRelease()
    {
        var di = new DeviceInfo();
        di.SummaryDevice.SyspfName = "iOS";
        var h = new Recorder();
        new JSEngine(new ScriptInfo(null, di), h).ExecJsCommands("JMobileProxy.start();\nJMobileProxy.sendCommand('KD HOME');\nJMobileProxy.delay(300);\nJMobileProxy.sendCommand('KR HOME');\nJMobileProxy.sendCommand('TD 1.6 2');\nJMobileProxy.stepEnd(3);\n");
        // KD HOME, delay 300 and KR HOME merge into one "KR HOME 300" call, with no separate delay
        // call. The coordinate 1.6 is passed as 2.
        Assert.Equal(new[] { "start", "KR HOME 300", "TD 2 2", "stepEnd 3" }, h.Calls);
    }

    [Fact]
    public void JsEngine_Ios_FailedTouchReleaseStopsTheScript()
    {
        var di = new DeviceInfo();
        di.SummaryDevice.SyspfName = "iOS";
        var h = new Recorder { FailOn = "TR 1 2" };
        ErrorInfo e = new JSEngine(new ScriptInfo(null, di), h).ExecJsCommands("JMobileProxy.sendCommand('TD 1 2');\nJMobileProxy.sendCommand('TR 1 2');\nJMobileProxy.stepEnd(3);\n");
        Assert.Equal(ErrorInfo.DEVICE_ERROR, e.ErrorCode);
        // Once TR fails the script stops with DEVICE_ERROR, so stepEnd never reaches the handler.
        Assert.Equal(new[] { "TD 1 2", "TR 1 2" }, h.Calls);
    }

    [Fact]
    public void JsConverter_Android_MonkeyBatchKeepsOrderAndLines()
    {
        List<JSEngine.MonkeyCommand> cmds = new JsConverter().convertAndroidCommands("{\nJMobileProxy.sendCommand('TD 10 20');\nJMobileProxy.delay(100);\nJMobileProxy.sendCommand('TR 11 21');\nJMobileProxy.sendCommand('KD HOME');\nJMobileProxy.delay(300);\nJMobileProxy.sendCommand('KR HOME');\n}\n");
        // The braced block becomes one command that starts with "#1". Each touch down or up
        // becomes a tap line, each delay a sleep line, and the key down, delay and key up become
        // "sleep 300" and "press 3".
        Assert.Equal("#1\ntap 0 10 10 20\nsleep 100\ntap 0 10 11 21\nsleep 300\npress 3\n", cmds[0].Content);
    }

    [Fact]
    public void JsEngine_Android_LinesAfterABlockReachTheDeviceOneByOne()
    {
        var si = new ScriptInfo(null, StandIns.Android);
        // The braced line comes first, then two single lines that must reach the device one by
        // one.
        new JSEngine(si, new Valnotix.Business.ScriptHelper.Runner.Fast.FastJsCmdHandler(si)).ExecJsCommands(
            "{JMobileProxy.sendCommand('TD 7 8');}\nJMobileProxy.sendCommand('TD 60 70');\nJMobileProxy.sendCommand('TR 61 90');\n");
        // The separate TD 60 70 and TR 61 90 lines arrive on the device as one swipe from (60, 70)
        // to (61, 90).
        Assert.Contains("I/Input: input swipe 60 70 61 90", StandIns.Log);
    }

    /// <summary>
    /// Records every handler call as text and returns DEVICE_ERROR for the call equal to FailOn,
    /// success for all others.
    /// </summary>
    class Recorder : JsCmdHandler
    {
        public List<string> Calls = new List<string>();
        public string FailOn;
        ErrorInfo Add(string c) { Calls.Add(c); return c == FailOn ? new ErrorInfo(ErrorInfo.DEVICE_ERROR, c, c) : new ErrorInfo(); }
        public ErrorInfo start() => Add("start");
        public ErrorInfo stepStart(int stepId) => Add("stepStart " + stepId);
        public ErrorInfo restartapp(string p, string s) => Add("restart " + p);
        public ErrorInfo delay(int millis) => Add("delay " + millis);
        public ErrorInfo sendCommand(string command) => Add(command);
        public ErrorInfo stepEnd(int stepId) => Add("stepEnd " + stepId);
        public ErrorInfo end() => Add("end");
    }
}
