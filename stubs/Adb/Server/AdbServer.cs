// Stand-in for the adb server and its Android devices: speaks the adb host protocol on 127.0.0.1 (host:version/devices/
// features/transport, shell:, exec:, sync: SEND/RECV/STAT) to the Valnotix adb client and to Debian's adb program.
// Each sub-folder <serial> of the data folder is one device: getprop.txt (getprop output), screen*.png (its screens, the
// next one shown after each input), logcat.txt (its log), packages.txt (installed packages); pushed files live under
// <serial>/fs/. Shell commands act on
// that state: getprop, wm size, screencap, logcat (-c, -d, -s tag), log, id, ls, cat, rm, pm install (an APK named by aapt)/uninstall, am start/
// force-stop, pidof, input, monkey -f (tap/press/sleep and Tap()/DispatchPress()/UserWait() lines), settings, svc, media.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AdbStandIn
{
    public class AdbServer
    {
        readonly TcpListener listener;
        readonly string data;
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public AdbServer(int port, string dataFolder)
        {
            data = dataFolder;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() => { try { while (true) { var c = listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } } catch (Exception) { } }) { IsBackground = true }.Start();
        }
        public void Stop() => listener.Stop();

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : int.TryParse(Environment.GetEnvironmentVariable("ANDROID_ADB_SERVER_PORT"), out int p) ? p : 5037;
            var s = new AdbServer(port, args.Length > 1 ? args[1] : "adb-data");
            Console.WriteLine("adb stand-in on 127.0.0.1:" + s.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        IEnumerable<string> Serials => Directory.Exists(data) ? Directory.GetDirectories(data).Select(Path.GetFileName) : new string[0];

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream s = client.GetStream())
            {
                string serial = null;
                try
                {
                    while (true)
                    {
                        string req = Encoding.UTF8.GetString(Read(s, Convert.ToInt32(Encoding.ASCII.GetString(Read(s, 4)), 16)));
                        if (req == "host:version") { Okay(s); Str(s, "0029"); return; }
                        if (req.StartsWith("host:devices")) { Okay(s); Str(s, string.Concat(Serials.Select(d => d + "\tdevice\n"))); return; }
                        // Every features query gets an empty list here, where a real adb server
                        // lists the device's features.
                        if (req.EndsWith(":features")) { Okay(s); Str(s, ""); return; }
                        if (req.EndsWith(":get-state")) { Okay(s); Str(s, "device"); return; }
                        // This only answers OKAY and keeps listening; a real server exits on
                        // host:kill.
                        if (req == "host:kill") { Okay(s); return; }
                        if (req.StartsWith("host:transport") || req.StartsWith("host:tport:"))
                        {
                            string want = req.StartsWith("host:transport:") ? req.Substring(15) : req.StartsWith("host:tport:serial:") ? req.Substring(18) : null;
                            serial = want ?? Serials.FirstOrDefault();
                            if (serial == null || !Serials.Contains(serial)) { Fail(s, "device '" + want + "' not found"); return; }
                            Okay(s);
                            if (req.StartsWith("host:tport:")) s.Write(new byte[8], 0, 8);
                            continue;
                        }
                        if (serial == null) { Fail(s, "no transport"); return; }
                        var dev = new Dev(Path.Combine(data, serial));
                        if (req == "sync:") { Okay(s); Sync(s, dev); return; }
                        int colon = req.IndexOf(':');
                        if (req.StartsWith("shell") || req.StartsWith("exec:")) { Okay(s); dev.Shell(req.Substring(colon + 1), s); return; }
                        Fail(s, "unknown service " + req);
                        return;
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
        }

        static byte[] Read(Stream s, int n)
        {
            byte[] b = new byte[n];
            for (int off = 0, r; off < n; off += r) if ((r = s.Read(b, off, n - off)) <= 0) throw new IOException("closed");
            return b;
        }
        static void Raw(Stream s, string t) { byte[] b = Encoding.UTF8.GetBytes(t); s.Write(b, 0, b.Length); }
        static void Okay(Stream s) => Raw(s, "OKAY");
        static void Str(Stream s, string t) => Raw(s, Encoding.UTF8.GetByteCount(t).ToString("x4") + t);
        static void Fail(Stream s, string msg) { Raw(s, "FAIL"); Str(s, msg); }
        static void SyncMsg(Stream s, string id, byte[] payload, int arg = -1)
        {
            Raw(s, id);
            s.Write(BitConverter.GetBytes(arg >= 0 ? arg : payload.Length), 0, 4);
            if (payload != null) s.Write(payload, 0, payload.Length);
        }

        static void Sync(Stream s, Dev dev)
        {
            while (true)
            {
                string id = Encoding.ASCII.GetString(Read(s, 4));
                int len = BitConverter.ToInt32(Read(s, 4), 0);
                if (id == "QUIT") return;
                string path = Encoding.UTF8.GetString(Read(s, len));
                if (id == "STAT")
                {
                    string f = dev.Fs(path);
                    Raw(s, "STAT");
                    // Answers with fixed file and folder modes and a zero mtime, not the file's
                    // real mode and time.
                    foreach (int v in new[] { File.Exists(f) ? 0x81B6 : Directory.Exists(f) ? 0x41ED : 0, File.Exists(f) ? (int)new FileInfo(f).Length : 0, 0 })
                        s.Write(BitConverter.GetBytes(v), 0, 4);
                }
                else if (id == "RECV")
                {
                    string f = dev.Fs(path);
                    if (!File.Exists(f)) { SyncMsg(s, "FAIL", Encoding.UTF8.GetBytes("No such file or directory")); continue; }
                    byte[] all = File.ReadAllBytes(f);
                    for (int off = 0; off < all.Length; off += 65536) SyncMsg(s, "DATA", all.Skip(off).Take(65536).ToArray());
                    SyncMsg(s, "DONE", null, 0);
                }
                else if (id == "SEND")
                {
                    // The mode after the comma and the time sent with DONE are both ignored,
                    // unlike a real device, which applies them.
                    string f = dev.Fs(path.Substring(0, path.LastIndexOf(',')));
                    var ms = new MemoryStream();
                    while (true)
                    {
                        string cid = Encoding.ASCII.GetString(Read(s, 4));
                        int n = BitConverter.ToInt32(Read(s, 4), 0);
                        if (cid == "DONE") break;
                        byte[] chunk = Read(s, n);
                        ms.Write(chunk, 0, n);
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(f));
                    File.WriteAllBytes(f, ms.ToArray());
                    SyncMsg(s, "OKAY", null, 0);
                }
                else return;
            }
        }
    }

    /// <summary>One stand-in device and its shell.</summary>
    class Dev
    {
        readonly string root;
        static readonly object Gate = new object();
        public Dev(string root) { this.root = root; }
        string F(string name) => Path.Combine(root, name);
        public string Fs(string p) => Path.Combine(root, "fs", p.TrimStart('/'));
        void Log(string tag, string msg) { lock (Gate) File.AppendAllText(F("logcat.txt"), $"{DateTime.Now:MM-dd HH:mm:ss.fff} I/{tag}: {msg}\n"); }
        string[] LogLines() { lock (Gate) return File.Exists(F("logcat.txt")) ? File.ReadAllLines(F("logcat.txt")) : new string[0]; }
        static readonly Dictionary<string, int> Shown = new Dictionary<string, int>();
        /// <summary>The screen shown: screen.png, or with screen1.png, screen2.png ... the next one after each input.</summary>
        string Screen(int advance = 0)
        {
            string[] all = Directory.GetFiles(root, "screen*.png").OrderBy(f => f).ToArray();
            lock (Shown) { Shown.TryGetValue(root, out int i); Shown[root] = i + advance; return all[(i + advance) % all.Length]; }
        }
        List<string> Packages() => File.Exists(F("packages.txt")) ? File.ReadAllLines(F("packages.txt")).Where(l => l.Length > 0).ToList() : new List<string>();

        public void Shell(string cmdline, Stream s)
        {
            // Only the last command of a ;-joined line runs here, where a real device shell runs
            // them all.
            string cmd = cmdline.Split(';').Last().Trim();
            if (cmd.StartsWith("exec ")) cmd = cmd.Substring(5);
            string[] a = cmd.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim('\'')).ToArray();   // adb quotes each argument
            if (a.Length == 0) return;
            // Always writes the PNG file, with or without -p; a real screencap without -p writes
            // raw pixels.
            if (a[0] == "screencap") { byte[] png = File.ReadAllBytes(Screen()); s.Write(png, 0, png.Length); return; }
            if (a[0] == "logcat" && !a.Contains("-c") && !a.Contains("-d")) { Stream(s, a); return; }
            byte[] o = Encoding.UTF8.GetBytes(Run(a, cmd));
            s.Write(o, 0, o.Length);
        }

        void Stream(Stream s, string[] a)
        {
            int sent = 0;
            string tag = Tag(a);
            while (true)
            {
                string[] lines = LogLines();
                for (; sent < lines.Length; sent++)
                    if (tag == null || lines[sent].Contains(tag)) { byte[] b = Encoding.UTF8.GetBytes(lines[sent] + "\n"); s.Write(b, 0, b.Length); }
                Thread.Sleep(100);
                s.Write(new byte[0], 0, 0);
            }
        }
        /// <summary>The package that a real APK (a zip) names in its manifest, read by aapt; null for the stand-in's package files.</summary>
        static string ApkPackage(string file)
        {
            using (var f = File.OpenRead(file)) if (f.ReadByte() != 'P' || f.ReadByte() != 'K') return null;
            var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("aapt", "dump badging \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            var m = System.Text.RegularExpressions.Regex.Match(p.StandardOutput.ReadToEnd(), "package: name='([^']+)'");
            p.WaitForExit();
            return m.Success ? m.Groups[1].Value : null;
        }

        static string Tag(string[] a) { int i = Array.IndexOf(a, "-s"); return i >= 0 && i + 1 < a.Length ? a[i + 1] : null; }

        string Run(string[] a, string cmd)
        {
            string arg = a.Length > 1 ? a[a.Length - 1] : "";
            switch (a[0])
            {
                case "getprop":
                    string props = File.Exists(F("getprop.txt")) ? File.ReadAllText(F("getprop.txt")) : "";
                    if (a.Length == 1) return props;
                    return props.Split('\n').Where(l => l.StartsWith("[" + arg + "]")).Select(l => l.Substring(l.IndexOf("]: [") + 4).TrimEnd('\r', ']') + "\n").FirstOrDefault() ?? "\n";
                case "wm":
                    // Every wm subcommand reports the size read from the current screen image's
                    // header, not a display setting.
                    byte[] png = File.ReadAllBytes(Screen());
                    Func<int, int> be = i => (png[i] << 24) | (png[i + 1] << 16) | (png[i + 2] << 8) | png[i + 3];
                    return $"Physical size: {be(16)}x{be(20)}\n";
                case "logcat":
                    if (a.Contains("-c")) { lock (Gate) File.WriteAllText(F("logcat.txt"), ""); return ""; }
                    string tag = Tag(a);
                    return string.Concat(LogLines().Where(l => tag == null || l.Contains(tag)).Select(l => l + "\n"));
                case "log":
                    int t = Array.IndexOf(a, "-t");
                    Log(t >= 0 ? a[t + 1] : "log", string.Join(" ", a.Skip(t >= 0 ? t + 2 : 1)).Trim('"'));
                    return "";
                case "id": return "uid=2000(shell) gid=2000(shell)\n";
                // Prints only the name, even for a folder, where a real ls lists its contents.
                case "ls": return File.Exists(Fs(arg)) || Directory.Exists(Fs(arg)) ? arg + "\n" : $"ls: {arg}: No such file or directory\n";
                case "cat": return File.Exists(Fs(arg)) ? File.ReadAllText(Fs(arg)) : $"cat: {arg}: No such file or directory\n";
                // Missing files are skipped silently; a real rm without -f reports them.
                case "rm": foreach (string p in a.Skip(1).Where(x => !x.StartsWith("-"))) File.Delete(Fs(p)); return "";
                case "pm":
                    var pk = Packages();
                    if (a[1] == "install")
                    {
                        if (!File.Exists(Fs(arg)) || new FileInfo(Fs(arg)).Length == 0) return "Failure [INSTALL_FAILED_INVALID_APK]\n";
                        string name = ApkPackage(Fs(arg)) ?? File.ReadLines(Fs(arg)).First().Trim();   // an APK's from its manifest, the stand-in's package files name it on line 1
                        if (pk.Contains(name) && !a.Contains("-r")) return "Failure [INSTALL_FAILED_ALREADY_EXISTS]\n";
                        File.WriteAllLines(F("packages.txt"), pk.Where(x => x != name).Concat(new[] { name }));
                        Log("PackageManager", "installed " + name);
                        return "Success\n";
                    }
                    if (a[1] == "uninstall")
                    {
                        if (!pk.Contains(arg)) return "Failure [DELETE_FAILED_INTERNAL_ERROR]\n";
                        File.WriteAllLines(F("packages.txt"), pk.Where(x => x != arg));
                        return "Success\n";
                    }
                    return "";
                case "am":
                    string pkg = arg.Split('/')[0];
                    if (a[1] == "force-stop") { Log("ActivityManager", "force stop " + pkg); return ""; }
                    // Only checks that the package is installed and logs; no activity is resolved
                    // and no process starts.
                    if (!Packages().Contains(pkg)) return $"Error: Activity not started, unable to resolve Intent {{ cmp={arg} }}\n";
                    Log("ActivityManager", "Start proc " + arg);
                    return $"Starting: Intent {{ cmp={arg} }}\n";
                // A fixed pid for any installed package, started or not; a real pidof prints
                // nothing for a package with no running process.
                case "pidof": return Packages().Contains(arg) ? "4242\n" : "";
                case "dumpsys": return Packages().Contains(arg) ? $"** MEMINFO in pid 4242 [{arg}] **\n TOTAL 20480\n" : $"No process found for: {arg}\n";
                case "input": Log("Input", cmd); Screen(1); return "";
                case "monkey": return Monkey(a);
                // These are only logged, with no settings change, radio or media action, or
                // reboot.
                case "settings": case "svc": case "media": case "reboot": Log("Shell", cmd); return "";
            }
            return $"/system/bin/sh: {a[0]}: not found\n";
        }

        string Monkey(string[] a)
        {
            int f = Array.IndexOf(a, "-f");
            if (f < 0 || !File.Exists(Fs(a[f + 1]))) return "** Monkey aborted due to error.\n";
            int times = int.TryParse(a.Last(), out int n) ? n : 1, events = 0;
            string[] lines = File.ReadAllLines(Fs(a[f + 1]));
            for (int i = 0; i < times; i++)
                foreach (string raw in lines)
                {
                    string l = raw.Trim().Trim('#');
                    var nums = System.Text.RegularExpressions.Regex.Matches(l, @"\d+").Cast<System.Text.RegularExpressions.Match>().Select(m => int.Parse(m.Value)).ToArray();
                    // Tap and press lines are logged and counted rather than injected; the sleep
                    // branch below caps waits at 2000 ms.
                    if (l.StartsWith("tap") || l.StartsWith("Tap") || l.StartsWith("press") || l.StartsWith("DispatchPress")) { Log("Monkey", l); events++; }
                    else if ((l.StartsWith("sleep") || l.StartsWith("UserWait")) && nums.Length > 0) Thread.Sleep(Math.Min(nums[0], 2000));
                }
            return $"Events injected: {events}\n";
        }
    }
}
