/*
 * Builds a script package from an XML summary, a monkey script and a 32x48 image, writes it to a
 * tar file and lists its entries. It then prepares a device folder with properties, a log line and
 * a screen image, and points the device manager's adb connection at a local server through an
 * environment variable. The package is replayed on the device found under that serial. Posted
 * messages print run info and signal completion, after which the newest file in the result folder
 * is listed. The process exits explicitly at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Valnotix.Business.DeviceController;
using Valnotix.Business.Entitys;
using Valnotix.Business.FileHelper;
using Valnotix.Business.Global;

// Valnotix example: (1) packs a summary, a monkey script and a screenshot into a script package, reads it back and prints
// the entries; (2) replays that package on the stand-in Android device (adb server stand-in on 127.0.0.1) and prints the
// entries of the result package.
class Program
{
    static void Main(string[] args)
    {
        // The first argument is the working folder, otherwise a folder under the temp path.
        string dir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "valnotix-example");
        Directory.CreateDirectory(dir);
        var di = new DeviceInfo();
        di.SummaryDevice.SerialNumber = "emulator-5554"; di.SummaryDevice.SyspfName = "Android";
        di.SummaryDevice.DpiWidth = 320; di.SummaryDevice.DpiHeight = 480;
        var summary = new XmlDocument();
        XmlHelper.CreateSummary(summary, di);
        // The test name "demo" is also the folder name searched under RunResult for the result
        // package.
        summary.SelectSingleNode("//LocalRequire").AppendChild(summary.CreateElement("testName")).InnerText = "demo";

        var pack = new BinaryFile();
        pack.Summary2Bytes(summary.InnerXml);
        pack.Text2Bytes("tap 0 10 100 200\nsleep 100\ncm,500\npress 4\ncm,500\n", BinaryFile.FILE_NAME_MONKEY, BinaryFile.FILE_TYPE_MONKEY);
        using (var img = new Bitmap(32, 48))
        {
            // Fills the top-left 16x24 quarter of the 32x48 image. The same image is both packed
            // and saved as the device's screen.
            using (var g = Graphics.FromImage(img)) g.FillRectangle(Brushes.SteelBlue, 0, 0, 16, 24);
            pack.Image2Bytes(img, "1.png", BinaryFile.FILE_TYPE_PNG);
            // the stand-in device: properties, screen and a log line of the device agent
            string device = Directory.CreateDirectory(Path.Combine(dir, "adb", "emulator-5554")).FullName;
            File.WriteAllText(Path.Combine(device, "getprop.txt"), "[ro.serialno]: [emulator-5554]\n[ro.product.brand]: [Valnotix]\n[ro.product.model]: [StandIn]\n[ro.build.version.release]: [9]\n");
            File.WriteAllText(Path.Combine(device, "logcat.txt"), "I/log4device: log4device:-:MemTotal{2048 MB\n");
            img.Save(Path.Combine(device, "screen.png"), ImageFormat.Png);
        }
        string file = Path.Combine(dir, "script.tar");
        pack.MergeAllBytes(file);
        Console.WriteLine("package " + file + " (" + new FileInfo(file).Length + " bytes)");
        Print(file);

        // local replay on the stand-in device
        var adb = new AdbStandIn.AdbServer(0, Path.Combine(dir, "adb"));
        // Set before DevicesManager starts, so its adb client uses the port the server actually
        // listens on.
        Environment.SetEnvironmentVariable("ANDROID_ADB_SERVER_PORT", adb.Port.ToString());
        var done = new ManualResetEvent(false);
        // Subscribed before Start so that no posted message is missed. Completion releases the
        // wait below.
        Messages.Posted += (hwnd, msg, data, sn) =>
        {
            if (msg == Messages.WM_RUNSCRIPT_INFO) Console.WriteLine("  [" + sn + "] " + data.StrParam1);
            if (msg == WinMessages.WM_SCRIPT_RUNCOMPLETE) done.Set();
        };
        DevicesManager.Instance.Start();
        DeviceInfo android = null;
        // Polls up to 100 times, 100 ms apart, so about 10 seconds for the device to appear.
        for (int i = 0; i < 100 && (android = DevicesManager.Instance.GetDeviceInfo4Sn("emulator-5554")) == null; i++) Thread.Sleep(100);
        Console.WriteLine($"device {android.SummaryDevice.SerialNumber}: {android.SummaryDevice.BrandName} {android.SummaryDevice.ModelName}, " +
            $"{android.SummaryDevice.DpiWidth}x{android.SummaryDevice.DpiHeight}, memory {android.SummaryDevice.MemTotal} MB");
        android.StartRun(new[] { Path.GetFullPath(file) }, 1, (int)DataSource.SOURCE_LOCAL);
        // Waits at most 60 seconds. Without the completion message it goes on anyway.
        done.WaitOne(60000);
        // Takes the most recently written file in RunResult/demo beside the program, or null when
        // the folder is empty.
        string result = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RunResult", "demo")).OrderBy(File.GetLastWriteTime).LastOrDefault();
        Console.WriteLine("result " + result);
        if (result != null) Print(result);
        // Ends the process even while the device manager and adb server still have threads
        // running.
        Environment.Exit(0);
    }

    static void Print(string file)
    {
        foreach (MemFileInfo e in new BinaryFile().GetFileList(file))
            Console.WriteLine($"  {Encoding.Default.GetString(e.FileName).TrimEnd('\0'),-12} type {e.FileType} {e.FileSize} bytes");
    }
}
