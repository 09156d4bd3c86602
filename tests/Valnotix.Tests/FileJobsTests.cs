/*
 * Unit tests for the package file format, zip and compression helpers, JSON and XML helpers,
 * config loading, aapt badging parsing, raw input events, the log store and a few lookups. Each
 * test builds its own input and checks the results read back from it. Several tests write real
 * files into the temp folder, the config folder or the current folder. LogInfoManager and
 * GlobalVars.LocalTaskInfos are process-wide, so the tests that touch them use unique keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Valnotix.Business.Entitys;
using Valnotix.Business.FileHelper;
using Valnotix.Business.Global;
using Valnotix.Business.JSONHelper;
using Valnotix.Business.JSONHelper.Entitys;
using Valnotix.Business.ScriptHelper.Entitys;
using Valnotix.Business.ScriptHelper.Util;
using Valnotix.Core;
using Xunit;

public class FileJobsTests
{
    /// <summary>
    /// File names are stored as fixed-width byte arrays padded with NUL. Decoding with the default
    /// encoding and trimming the padding lets the names compare as plain strings.
    /// </summary>
    static string Name(MemFileInfo f) => Encoding.Default.GetString(f.FileName).TrimEnd('\0');

    [Fact]
    public void Package_RoundTrip_KeepsSummaryEntriesAndIndex()
    {
        var bf = new BinaryFile();
        // The summary is added without a name, yet it reads back first as "summary.xml".
        bf.Summary2Bytes("<ValnotixXml/>");
        bf.Text2Bytes("js", BinaryFile.FILE_NAME_JS, BinaryFile.FILE_TYPE_JS);
        bf.Text2Bytes(new StringBuilder("log"), BinaryFile.FILE_NAME_LOG, BinaryFile.FILE_TYPE_TEXT);
        using (var img = new Bitmap(4, 4)) bf.Image2Bytes(img, "1.png", BinaryFile.FILE_TYPE_PNG);
        List<MemFileInfo> back = new BinaryFile().ReadAllFiles(bf.MergeAllBytes(), "");
        Assert.Equal(new[] { "summary.xml", "record.js", "log.log", "1.png" }, back.Select(Name));
        Assert.Equal("<ValnotixXml/>", Encoding.UTF8.GetString(back[0].FileData));
        Assert.Equal("log", Encoding.UTF8.GetString(back[2].FileData));
        Assert.Equal(new[] { 0, 0, 2, 5 }, back.Select(f => f.IndexStart));
        using (var png = Image.FromStream(new MemoryStream(back[3].FileData))) Assert.Equal(4, png.Width);
        Assert.Equal(0x82, back[3].FileData.Last());   // the PNG ends at its IEND trailer
        // This is the test's own arithmetic: the gap between the index list and the file content
        // must hold at least 110 slots of 100 bytes.
        Assert.True(110 * 100 <= BinaryFile.INDEX_START_FILECONTEXT - BinaryFile.INDEX_START_INDEXLIST);
        var full = new BinaryFile();
        // There is no summary here, so all 112 index entries are text files.
        for (int i = 0; i < 112; i++) full.Text2Bytes("x", i + ".txt", BinaryFile.FILE_TYPE_TEXT);
        Assert.Null(full.MergeAllBytes());   // 112 index entries don't fit: no package
    }

    [Fact]
    public void ReadAllFilesFromFile_WritesEntries_ButNotPathTricks()
    {
        // One unique name serves twice: with ".pkg" appended as the package file, and bare as the
        // folder to unpack into.
        string dir = Path.Combine(Path.GetTempPath(), "vx" + Guid.NewGuid().ToString("N"));
        var bf = new BinaryFile();
        bf.Summary2Bytes("<a/>");
        // The type is passed as the raw number 3. Both names start with a backslash, so they are
        // meant to resolve inside the output folder.
        bf.Text2Bytes("ok", @"\in.txt", 3);
        bf.Text2Bytes("evil", @"\..\out.txt", 3);
        File.WriteAllBytes(dir + ".pkg", bf.MergeAllBytes());
        new BinaryFile().ReadAllFilesFromFile(dir + ".pkg", dir);
        Assert.Equal("ok", File.ReadAllText(Path.Combine(dir, "in.txt")));
        Assert.Equal("<a/>", File.ReadAllText(Path.Combine(dir, "summary.xml")));
        // The ".." entry must not land in the temp root, which is the parent of the unpack folder.
        Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "out.txt")));
    }

    [Fact]
    public void Package_WithApkEntry_ListsEveryEntry_AndUnpacksIntoSlashFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "vx" + Guid.NewGuid().ToString("N"));
        var bf = new BinaryFile();
        bf.Summary2Bytes("<a/>");
        bf.Text2Bytes("apk", "vxslip.apk", BinaryFile.FILE_TYPE_APK);
        bf.Text2Bytes("js", BinaryFile.FILE_NAME_JS, BinaryFile.FILE_TYPE_JS);
        // This name begins with "/", which would point at the filesystem root if it were taken as
        // an absolute path.
        string rooted = "/vx" + Guid.NewGuid().ToString("N") + ".apk";
        bf.Text2Bytes("apk", rooted, BinaryFile.FILE_TYPE_APK);
        File.WriteAllBytes(dir + ".pkg", bf.MergeAllBytes());
        Assert.Equal(new[] { "summary.xml", "vxslip.apk", "record.js", rooted }, new BinaryFile().GetFileList(dir + ".pkg").Select(Name));
        Assert.False(File.Exists(rooted));   // kept in the current folder
        // Deletes the name without its leading slash, relative to the current working folder.
        File.Delete(rooted.Substring(1));
        // The trailing slash checks that unpacking still works when the target folder path ends in
        // a separator.
        new BinaryFile().ReadAllFilesFromFile(dir + ".pkg", dir + "/");
        Assert.Equal("js", File.ReadAllText(Path.Combine(dir, "record.js")));
    }

    [Fact]
    public void ByteUtil_And_Zip_RoundTrip()
    {
        // 258 is 0x0102, so the four bytes come out most significant first: 0, 0, 1, 2.
        Assert.Equal(new byte[] { 0, 0, 1, 2 }, ByteUtil.IntToByte(258));
        // A negative value checks that the sign survives the round trip through bytes.
        Assert.Equal(-5L, ByteUtil.GetLong(ByteUtil.LongToByte(-5), 0));
        Assert.Equal("名字", ByteUtil.GetString(ByteUtil.StringToBytes("名字"), 0));
        string dir = Path.Combine(Path.GetTempPath(), "vz" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "AppFile.csv"), "a,b");
        // The archive is password protected with "pw". The same password is needed both for
        // reading a single entry and for full extraction.
        Compression.CreateZipFile(new List<string> { Path.Combine(dir, "AppFile.csv") }, Path.Combine(dir, "z.zip"), "pw");
        Assert.Equal("a,b", Encoding.UTF8.GetString(FilesHelper.GetZipSubFile(Path.Combine(dir, "z.zip"), "AppFile.csv", "pw")));
        // The source csv is deleted first, so the file checked next can only come from extraction.
        File.Delete(Path.Combine(dir, "AppFile.csv"));
        string csv = Compression.UnZipFile(Path.Combine(dir, "z.zip"), dir, "pw");
        Assert.Equal("a,b", File.ReadAllText(csv));
    }

    [Fact]
    public void UnZip_EntryInSubfolderWithoutFolderEntry()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vz" + Guid.NewGuid().ToString("N"))).FullName;
        // The archive is built directly with SharpZipLib so that "sub/AppFile.csv" has no separate
        // folder entry. UnZipFile must then create "sub" itself.
        using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(Path.Combine(dir, "s.zip"))))
        {
            zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("sub/AppFile.csv"));
            zip.Write(new byte[] { 97 }, 0, 1);
        }
        // The empty string is passed as the password of an archive written with no password set.
        Assert.Equal("a", File.ReadAllText(Compression.UnZipFile(Path.Combine(dir, "s.zip"), dir, "")));
    }

    [Fact]
    public void PrettyPrint_KeepsApostropheInsideString()
    {
        // The comma and the apostrophe sit inside a quoted value, so the pretty-printed output
        // must keep that value as one unchanged string.
        Assert.Contains("\"it's, a b\"", Valnotix.Business.JSONHelper.FastJson.Formatter.PrettyPrint("{\"k\":\"it's, a b\"}"));
    }

    [Fact]
    public void FilesHelper_CompressAndMd5()
    {
        // Compress and Decompress must give back the exact bytes of 1000 repeated characters.
        byte[] data = Encoding.UTF8.GetBytes(new string('x', 1000));
        Assert.Equal(data, FilesHelper.Decompress(FilesHelper.Compress(data)));
        string f = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vm" + Guid.NewGuid().ToString("N"))).FullName, "a.txt");
        File.WriteAllText(f, "abc");
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FilesHelper.GetFileMd5Value(f));
        // FindLocalFile must locate the file in the folder from its MD5 alone and return the full
        // path.
        Assert.Equal(f, FilesHelper.FindLocalFile(Path.GetDirectoryName(f), 3, "900150983cd24fb0d6963f7d28e17f72"));
    }

    [Fact]
    public void Summary_CreateThenUpdate_ReadsRequireAndApp()
    {
        var di = new DeviceInfo { SummaryApplication = new SummaryApplication { PackageName = "com.a", StartPath = "com.a.Main", AppName = "A", AppFileSize = 7 } };
        di.SummaryDevice.SerialNumber = "s1"; di.SummaryDevice.DpiWidth = 320;
        var doc = new XmlDocument();
        XmlHelper.CreateSummary(doc, di);
        var other = new DeviceInfo();
        other.SummaryDevice.SerialNumber = "s2";
        // After UpdateSummary the data has moved both ways: the document takes the new serial
        // "s2", and the application fields stored in the document are copied into the other
        // DeviceInfo, which never set them.
        XmlHelper.UpdateSummary(doc, other);
        Assert.Equal("s2", XmlHelper.GetNodeValue(doc, "serialnumber"));
        Assert.Equal(2, other.SummaryRequire.TestType);
        Assert.Equal("com.a", other.SummaryApplication.PackageName);
        Assert.Equal(7, other.SummaryApplication.AppFileSize);
        Assert.Equal("A", other.SummaryApplication.AppName);
        var rec = new XmlDocument();
        // The image names are numbered from 1, so the second of the two images is "2.png".
        Assert.True(XmlHelper.CreateRecord(rec, di, new List<ScriptImageInfo> { new ScriptImageInfo(), new ScriptImageInfo() }));
        Assert.Equal("2.png", rec.SelectNodes("//imageName")[1].InnerText);
    }

    [Fact]
    public void Json_SerializesCloudShapes()
    {
        var res = JsonHelper.ToObject<HeratbeatRes>("{\"code\":0,\"data\":{\"tasks\":[{\"imei\":\"i\",\"taskId\":\"t\",\"customLogic\":1,\"taskUrl\":\"u\"}]}}");
        Assert.Equal(1, res.data.tasks[0].customLogic);
        Assert.Contains("\\u540d", JsonHelper.ToJson(new { n = "名" }));
        Assert.Contains("名", JsonHelper.ToJsonNoUnicode(new { n = "名" }));
        Assert.Contains("\"taskId\":\"t\"", JsonHelper.ToJsonAll(res.data.tasks[0]));
    }

    [Fact]
    public void Config_ReadsFileWithDesPassword_AndPersistsFirstUseCloud()
    {
        // The password is stored as DES ciphertext in Base64, with LOGIN_KEY used as both key and
        // IV. ReadConfig must decrypt it back to "secret".
        byte[] k = Encoding.ASCII.GetBytes(Encrypt.LOGIN_KEY), p = Encoding.UTF8.GetBytes("secret");
        string pw = Convert.ToBase64String(System.Security.Cryptography.DES.Create().CreateEncryptor(k, k).TransformFinalBlock(p, 0, p.Length));
        // This writes into the real config folder, and the test deletes the file at the end.
        string file = Path.Combine(Common.GetConfigDirPath(), Xml.configFileName);
        File.WriteAllText(file, $"<project><common><commonHide>1</commonHide><netAddress>127.0.0.1</netAddress><netPort>8888</netPort>" +
            $"<netPassword>{pw}</netPassword><netUseProxy>1</netUseProxy><did>d1</did></common></project>");
        var c = new Config();
        c.ReadConfig();
        Assert.Equal(new object[] { 1, "127.0.0.1", 8888, "secret", 1, "d1" }, new object[] { c.CommonHide, c.NetAddress, c.NetPort, c.NetPassword, c.NetUseProxy, c.Did });
        c.IsFirstUseCloud = 0;
        // SetFirstUseCloud must write the flag back into the same config file.
        c.SetFirstUseCloud();
        Assert.Contains("isFirstUseCloud", File.ReadAllText(file));
        File.Delete(file);
    }

    /// <summary>
    /// Known install failures map to their own codes. "Success" gives 0, and an unrecognised
    /// message falls back to 3000.
    /// </summary>
    [Theory]
    [InlineData("Success", 0)]
    [InlineData("Failure [INSTALL_FAILED_INVALID_APK]", 2000)]
    [InlineData("Failure [INSTALL_FAILED_VERSION_DOWNGRADE]", 2019)]
    [InlineData("what?", 3000)]
    public void InstallErrorLookup(string msg, int code) => Assert.Equal(code, ErrorInfo.GetInstallErrorCode4Msg(msg).ErrorCode);

    /// <summary>
    /// The label falls back from application-label to application-label-en-US to
    /// application-label-en. A start path given as ".Main" or bare "Main" is prefixed with the
    /// package name.
    /// </summary>
    [Theory]
    [InlineData("package: name='com.a' versionName='1.2'\napplication-label:'Aa'\nsdkVersion:'15'\nlaunchable-activity: name='com.a.Main'", "Aa", "com.a.Main")]
    [InlineData("package: name='com.a'\napplication-label-en-US:'En'\nlaunchable-activity: name='.Main'", "En", "com.a.Main")]
    [InlineData("package: name='com.a'\napplication-label-en:'E'\nlaunchable-activity: name='Main'", "E", "com.a.Main")]
    public void Badging_LabelFallbacks_AndFullStartPath(string text, string label, string start)
    {
        var r = new AaptBrandingCommandResult(text);
        r.SetShowValue();
        Assert.Equal(new[] { "com.a", label, start }, new[] { r.Package, r.Label, r.StartPath });
    }

    [Fact]
    public void Badging_SdkNames()
    {
        var r = new AaptBrandingCommandResult("package: name='p' versionName='3'\nsdkVersion:'15'\ntargetSdkVersion:'99'\napplication-icon-160:'i.png'");
        r.SetShowValue();
        // The icon comes from the density-specific line. The unknown target SDK "99" is shown as
        // is, while the known "15" must be shown as something other than the raw number.
        Assert.Equal(new[] { "3", "i.png", "99" }, new[] { r.Version, r.Icon, r.TargetSdkVersionShow });
        Assert.NotEqual("15", r.SdkVersionShow);
    }

    /// <summary>
    /// Builds one input device at "/dev/input/event1". Axis 0350 ranges over 0..1000 and axis 0351
    /// over 0..2000. Key 0074 maps to 26, and a virtual "back" key covers 100..140 by 1300..1340
    /// with key value 4.
    /// </summary>
    static SortedList<string, DeviceEvents> Events(int type)
    {
        var e = new DeviceEvents { DeviceType = type };
        e.AbsValueses["0350"] = new AbsValue { Min = 0, Max = 1000 };
        e.AbsValueses["0351"] = new AbsValue { Min = 0, Max = 2000 };
        e.KeyValues["0074"] = 26;
        e.VirtualKeys["back"] = new VirtualKey { x = 100, y = 1300, w = 40, h = 40, standValue = 4 };
        return new SortedList<string, DeviceEvents> { { "/dev/input/event1", e } };
    }

    /// <summary>
    /// 0x1f4 is 500. On axis 0350 this scales to 500/1000*720 = 360, and on axis 0351 to
    /// 500/2000*1280 = 320. The time "12.345678" gives 12345 ms, "[ 55]" gives 55000 and "[ 55.5]"
    /// gives 55500.
    /// </summary>
    [Theory]
    [InlineData("12.345678 [/dev/input/event1 [3 0350 000001f4", 1, 3, 360, 12345)]
    [InlineData("12.345678 [/dev/input/event1 [3 0351 000001f4", 1, 3, 320, 12345)]
    [InlineData("[ 55] /dev/input/event1 [1 0074 00000001", 2, 1, 1, 55000)]
    [InlineData("[ 55.5] /dev/input/event1 [1 0074 00000001", 2, 1, 1, 55500)]
    public void RawEvent_ScalesAxesAndMapsKeys(string line, int devType, int type, int value, long ticks)
    {
        var ev = new RawEvent(line, Events(devType), 720, 1280);
        Assert.Equal(new long[] { type, value, ticks }, new long[] { ev.Type, ev.Value, ev.Ticks });
        if (devType == 2) Assert.Equal(new[] { 26, 0 }, new[] { ev.KeyCode, ev.Action });
        else Assert.False(ev.GetVirualKey(Events(1), 10, 10, 720, 1280));
    }

    [Fact]
    public void RawEvent_VirtualKeyBeyondScreen()
    {
        var ev = new RawEvent("12.345678 [/dev/input/event1 [3 0350 00000001", Events(1), 720, 1280);
        // The point 110,1310 is inside the back key rectangle, below the 1280-pixel screen. It
        // resolves to that key's value 4.
        Assert.True(ev.GetVirualKey(Events(1), 110, 1310, 720, 1280));
        Assert.Equal(4, ev.KeyCode);
    }

    [Fact]
    public void LogInfoManager_KeepsLast100PerDevice()
    {
        // A unique imei keeps this test apart from the shared singleton's other entries.
        string imei = Guid.NewGuid().ToString();
        // 105 messages are added while only the last 100 are kept, so messages "5" to "104"
        // remain.
        for (int i = 0; i < 105; i++) LogInfoManager.GetInstance().AddLogInfo(imei, new LogInfo { message = i.ToString() });
        List<LogInfo> l = LogInfoManager.GetInstance().GetLogInfo(imei);
        Assert.Equal(new[] { "5", "104" }, new[] { l.First().message, l.Last().message });
        Assert.Empty(LogInfoManager.GetInstance().GetLogInfo("other" + imei));
        // Four threads add 80000 entries in parallel. Afterwards there must still be exactly 100
        // entries, all "p" and none null.
        System.Threading.Tasks.Parallel.For(0, 4, t => { for (int i = 0; i < 20000; i++) LogInfoManager.GetInstance().AddLogInfo(imei, new LogInfo { message = "p" }); });
        l = LogInfoManager.GetInstance().GetLogInfo(imei);
        Assert.Equal((100, 100), (l.Count, l.Count(x => x != null && x.message == "p")));
    }

    [Fact]
    public void GetProp_ListsKeyProperties()
    {
        var di = new DeviceInfo { Device = new Device("s", "device") };
        di.Device.Properties["[ro.product.model]"] = "Pixel";
        di.Device.Properties["[ro.other]"] = "x";
        ErrorInfo e = new GetpropProcess().GetProp(di);
        Assert.Contains("[ro.product.model]:Pixel", e.ErrorMsg);
        Assert.DoesNotContain("ro.other", e.ErrorMsg);
        // A DeviceInfo with no Device must give error code 100.
        Assert.Equal(100, new GetpropProcess().GetProp(new DeviceInfo()).ErrorCode);
    }

    [Fact]
    public void ImageComparer_SameImageScores100_BlackAndWhite0()
    {
        // A new Bitmap starts zeroed and b is cleared to white, so the two images differ in every
        // pixel.
        using (Bitmap a = new Bitmap(8, 8), b = new Bitmap(8, 8))
        {
            using (var g = Graphics.FromImage(b)) g.Clear(Color.White);
            Assert.Equal(100, Valnotix.Android.Business.ScriptHelper.ImageComparer.Compare(a, a));
            Assert.Equal(0, Valnotix.Android.Business.ScriptHelper.ImageComparer.Compare(a, b));
        }
    }

    /// <summary>
    /// With menu 20 and back 10, seeds up to 20 fall in the menu band, 21 to 30 in the back band
    /// and 31 and up in the click band. With both set to 0, seed 1 goes straight to click.
    /// </summary>
    [Theory]
    [InlineData(20, 10, 20, 1)]
    [InlineData(20, 10, 21, 2)]
    [InlineData(20, 10, 31, 3)]
    [InlineData(0, 0, 1, 3)]
    public void EventPloy_Bands(int menu, int back, int seed, int band)
    {
        var p = new EventPloy { MenuPer = menu, BackPer = back };
        var bounds = new[] { p.GetMenuBound(), p.GetBackBound(), p.GetClickBound() };
        // FindIndex plus one turns the first matching bound into band 1, 2 or 3, and gives 0 when
        // none matches.
        Assert.Equal(band, Array.FindIndex(bounds, b => EventPloy.Bound(seed, b)) + 1);
    }

    [Fact]
    public void TaskFiler_FindsCachedTaskByUrlMd5()
    {
        // GetTempFileName creates the file, so the task path exists while the ".none" app path
        // does not.
        string task = Path.GetTempFileName();
        var cached = new LocalTaskInfo { TaskUrlMd5 = "t", AppUrlMd5 = "a", TaskLocalPath = task, AppLocalPath = task + ".none" };
        // The list is a shared global, so it is locked while the cached entry is added.
        lock (GlobalVars.LocalTaskInfos) GlobalVars.LocalTaskInfos.Add(cached);
        var f = new Valnotix.Business.ScriptHelper.Runner.TaskFiler();
        // DoChain looks up the cached entry by the task and app URL hashes "t" and "a", then
        // checks which local files exist.
        f.DoChain(new TaskInfo(), "t", task, "a", task + ".none");
        Assert.Equal(new[] { true, true, false }, new[] { f.IsExistLocalTaskInfo(), f.IsExistTaskFile(), f.IsExistAppFile() });
        Assert.Same(cached, f.GetLocalTaskInfo());
    }
}
