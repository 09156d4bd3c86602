// Stand-in for the Managed.Adb client library (Device, AndroidDebugBridge, BaseMultiLineReceiver): a small client of the
// adb host protocol (host:devices, host:transport, shell:, sync: SEND/RECV) talking to the adb server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Valnotix.Business.ScriptHelper.Util;

namespace Valnotix.Core
{
    public class AndroidDebugBridge
    {
        /// <summary>The adb program: appSetting AdbOsLocation, else the one on the PATH.</summary>
        public static string AdbOsLocation = ConfigurationManager.AppSettings["AdbOsLocation"] ?? "adb";
        /// <summary>adb server port: ANDROID_ADB_SERVER_PORT, else 5037.</summary>
        public static int Port => int.TryParse(Environment.GetEnvironmentVariable("ANDROID_ADB_SERVER_PORT"), out int p) ? p : 5037;

        internal static Stream Open(string serial, string service)
        {
            var client = new TcpClient("127.0.0.1", Port);
            Stream s = client.GetStream();
            try
            {
                if (serial != null) Request(s, "host:transport:" + serial);
                Request(s, service);
                return s;
            }
            catch { client.Close(); throw; }
        }

        static void Request(Stream s, string req)
        {
            byte[] b = Encoding.UTF8.GetBytes(req.Length.ToString("x4") + req);
            s.Write(b, 0, b.Length);
            string status = Encoding.ASCII.GetString(ReadFully(s, 4));
            if (status != "OKAY") throw new IOException("adb: " + ReadString(s));
        }

        internal static byte[] ReadFully(Stream s, int n)
        {
            byte[] b = new byte[n];
            for (int off = 0, r; off < n; off += r)
                if ((r = s.Read(b, off, n - off)) <= 0) throw new EndOfStreamException();
            return b;
        }

        static string ReadString(Stream s) => Encoding.UTF8.GetString(ReadFully(s, Convert.ToInt32(Encoding.ASCII.GetString(ReadFully(s, 4)), 16)));

        /// <summary>The devices the server knows (host:devices).</summary>
        public static List<Device> GetDevices()
        {
            var list = new List<Device>();
            using (Stream s = Open(null, "host:devices"))
                foreach (string line in ReadString(s).Split('\n'))
                {
                    string[] p = line.Split('\t');
                    if (p.Length == 2) list.Add(new Device(p[0], p[1]));
                }
            return list;
        }
    }

    public class Device
    {
        public Device(string serial, string state) { SerialNumber = serial; State = state; }
        public string SerialNumber { get; }
        public string State { get; }
        /// <summary>getprop output: keys as the device prints them ("[ro.serialno]"), values without brackets.</summary>
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public byte[] ExecuteShellBytes(string command)
        {
            using (Stream s = AndroidDebugBridge.Open(SerialNumber, "shell:" + command))
            using (var ms = new MemoryStream()) { s.CopyTo(ms); return ms.ToArray(); }
        }

        public string ExecuteShellCommand(string command) => Encoding.UTF8.GetString(ExecuteShellBytes(command));

        public void ExecuteShellCommand(string command, BaseMultiLineReceiver receiver)
        {
            using (Stream s = AndroidDebugBridge.Open(SerialNumber, "shell:" + command))
            using (var r = new StreamReader(s, Encoding.UTF8))
            {
                string line;
                while (!receiver.IsCancelled && (line = r.ReadLine()) != null) receiver.AddOutput(line);
            }
        }

        public void RefreshProperties()
        {
            lock (Properties)
            {
                Properties.Clear();
                foreach (string line in ExecuteShellCommand("getprop").Split('\n'))
                {
                    int i = line.IndexOf("]: [");
                    // Keys keep their square brackets in this stub, while ddmlib-style getprop
                    // parsing stores the bare property name.
                    if (i > 0) Properties[line.Substring(0, i + 1)] = line.Substring(i + 4).TrimEnd('\r', ']');
                }
            }
        }

        /// <summary>sync: SEND, DATA chunks, DONE; the server answers OKAY or FAIL.</summary>
        public void PushFile(string local, string remote)
        {
            using (Stream s = AndroidDebugBridge.Open(SerialNumber, "sync:"))
            {
                Sync(s, "SEND", Encoding.UTF8.GetBytes(remote + ",33206"));
                byte[] data = File.ReadAllBytes(local);
                for (int off = 0; off < data.Length; off += 64 * 1024)
                {
                    int n = Math.Min(64 * 1024, data.Length - off);
                    byte[] chunk = new byte[n];
                    Array.Copy(data, off, chunk, 0, n);
                    Sync(s, "DATA", chunk);
                }
                Sync(s, "DONE", null, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                string id = Encoding.ASCII.GetString(AndroidDebugBridge.ReadFully(s, 4));
                int len = BitConverter.ToInt32(AndroidDebugBridge.ReadFully(s, 4), 0);
                if (id != "OKAY") throw new IOException("push failed: " + Encoding.UTF8.GetString(AndroidDebugBridge.ReadFully(s, len)));
                Sync(s, "QUIT", null);
            }
        }

        /// <summary>sync: RECV; the server sends DATA chunks and DONE, or FAIL.</summary>
        public void PullFile(string remote, string local)
        {
            using (Stream s = AndroidDebugBridge.Open(SerialNumber, "sync:"))
            using (var f = new MemoryStream())
            {
                Sync(s, "RECV", Encoding.UTF8.GetBytes(remote));
                while (true)
                {
                    string id = Encoding.ASCII.GetString(AndroidDebugBridge.ReadFully(s, 4));
                    int len = BitConverter.ToInt32(AndroidDebugBridge.ReadFully(s, 4), 0);
                    if (id == "DONE") break;
                    byte[] data = AndroidDebugBridge.ReadFully(s, len);
                    if (id != "DATA") throw new IOException("pull failed: " + Encoding.UTF8.GetString(data));
                    f.Write(data, 0, data.Length);
                }
                Sync(s, "QUIT", null);
                File.WriteAllBytes(local, f.ToArray());
            }
        }

        static void Sync(Stream s, string id, byte[] data, int arg = -1)
        {
            byte[] head = new byte[8];
            Encoding.ASCII.GetBytes(id, 0, 4, head, 0);
            BitConverter.GetBytes(arg >= 0 ? arg : data?.Length ?? 0).CopyTo(head, 4);
            s.Write(head, 0, 8);
            if (data != null) s.Write(data, 0, data.Length);
        }
    }
}

namespace Valnotix.Business.ScriptHelper.Util
{
    /// <summary>Receives shell output and hands it on line by line.</summary>
    public abstract class BaseMultiLineReceiver
    {
        public bool IsCancelled { get; set; }
        /// <summary>
        /// Takes already decoded lines in this stub; ddmlib-style receivers get raw output bytes in
        /// AddOutput and split them into lines themselves.
        /// </summary>
        public void AddOutput(params string[] lines) => ProcessNewLines(lines);
        protected abstract void ProcessNewLines(string[] lines);
    }
}
