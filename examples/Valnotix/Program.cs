using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using Valnotix.Business.Entitys;
using Valnotix.Business.FileHelper;

// Valnotix example: packs a summary, a script and a screenshot into a script package, reads it back and prints the entries.
class Program
{
    static void Main(string[] args)
    {
        string dir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "valnotix-example");
        Directory.CreateDirectory(dir);
        var di = new DeviceInfo();
        di.SummaryDevice.SerialNumber = "emulator-5554"; di.SummaryDevice.SyspfName = "Android";
        di.SummaryDevice.DpiWidth = 320; di.SummaryDevice.DpiHeight = 480;
        var summary = new XmlDocument();
        XmlHelper.CreateSummary(summary, di);

        var pack = new BinaryFile();
        pack.Summary2Bytes(summary.InnerXml);
        pack.Text2Bytes("JMobileProxy.start();\nJMobileProxy.sendCommand('TD 100 200');\nJMobileProxy.sendCommand('TR 100 200');\nJMobileProxy.end();\n", BinaryFile.FILE_NAME_JS, BinaryFile.FILE_TYPE_JS);
        using (var img = new Bitmap(32, 48))
        {
            using (var g = Graphics.FromImage(img)) g.FillRectangle(Brushes.SteelBlue, 0, 0, 16, 24);
            pack.Image2Bytes(img, "1.png", BinaryFile.FILE_TYPE_PNG);
        }
        string file = dir + @"\script.tar"; // BinaryFile.SaveFile expects a Windows path (MONO_IOMAP=all maps it)
        pack.MergeAllBytes(file);
        Console.WriteLine("package " + file + " (" + new FileInfo(file).Length + " bytes)");
        foreach (MemFileInfo e in new BinaryFile().GetFileList(file))
            Console.WriteLine($"  {Encoding.Default.GetString(e.FileName).TrimEnd('\0'),-12} type {e.FileType} {e.FileSize} bytes");
    }
}
