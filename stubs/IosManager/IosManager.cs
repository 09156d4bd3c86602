// Stand-in for the iOS native layer (IosManager.IosHelper over iTunes/Apple Mobile Device DLLs, port forwarding and the
// device-side touch agent). Devices come from a data folder (appSetting IosStandIn.Folder or env IOS_STANDIN_DIR, else
// "ios" beside the program): devices.txt lists "uuid_id" lines; per device id: <id>.png (screen), <id>.info (key=value),
// <id>.coords (recorded touch stream, one JSON object a line). Touches, keys, installs and launches sent to a device are
// appended to <id>.events.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;

namespace IosManager
{
    public class IosDevice { public string DeviceID { get; set; } public string DeviceUUID { get; set; } }

    public class IosHelper
    {
        public static string Folder = ConfigurationManager.AppSettings["IosStandIn.Folder"] ?? Environment.GetEnvironmentVariable("IOS_STANDIN_DIR")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ios");
        public static bool IsIniting;
        public static string IsiTunes, IsENV, IsJailBreak;
        static DateTime lastList;
        static string DevicesFile => Path.Combine(Folder, "devices.txt");

        /// <summary>Prepares the native environment; "" when it is ready, else a tip for the user.</summary>
        public static string SetDllEnv() => Directory.Exists(Folder) ? string.Empty : "iOS support folder missing: " + Folder;

        /// <summary>1 when the device list changed since it was last read.</summary>
        public static int CheckDeviceChange() => File.Exists(DevicesFile) && File.GetLastWriteTimeUtc(DevicesFile) != lastList ? 1 : 0;

        public static List<string> GetDeviceList(ref int status, List<string> iTunesVer, List<string> env, List<string> jail)
        {
            status = 0;
            if (!File.Exists(DevicesFile)) return new List<string>();
            lastList = File.GetLastWriteTimeUtc(DevicesFile);
            return File.ReadAllLines(DevicesFile).Select(l => l.Trim()).Where(l => l.Contains("_")).ToList();
        }

        public IosHelper(string sn, string id) { Device = new IosDevice { DeviceUUID = sn, DeviceID = id }; }
        public IosDevice Device { get; }
        public event EventHandler OnSocketDisconnect;
        string Dev(string ext) => Path.Combine(Folder, Device.DeviceID + ext);
        Queue<string> stream;

        /// <summary>0 when the device is listed; -32 when it does not trust this computer (listed with ".untrusted").</summary>
        public int IosHelperInit() => File.Exists(Dev(".untrusted")) ? -32 : GetDeviceList(ref status, null, null, null).Any(l => l.EndsWith("_" + Device.DeviceID)) ? 0 : -1;
        int status;
        public int InitDevicePorts() => IosHelperInit();

        /// <summary>on=1: the next coordinate of the device's touch stream ("" when none); on=0 closes the stream.</summary>
        public string MouseCoordinate(int on, int bufLen, ref int cancel)
        {
            if (on == 0) { stream = null; return string.Empty; }
            if (stream == null) stream = new Queue<string>(File.Exists(Dev(".coords")) ? File.ReadAllLines(Dev(".coords")) : new string[0]);
            if (stream.Count == 0) { OnSocketDisconnect?.Invoke(this, EventArgs.Empty); return string.Empty; }
            return stream.Dequeue();
        }

        public Image ScreenShot() => File.Exists(Dev(".png")) ? Image.FromStream(new MemoryStream(File.ReadAllBytes(Dev(".png")))) : null;
        public Dictionary<string, string> GetDeviceInfo() => (File.Exists(Dev(".info")) ? File.ReadAllLines(Dev(".info")) : new string[0])
            .Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        /// <summary>Sends one action to the device (touch, key, install, launch); 0 when delivered.</summary>
        public int Send(string action)
        {
            if (IosHelperInit() != 0) return -1;
            File.AppendAllText(Dev(".events"), action + "\n");
            return 0;
        }
    }
}

namespace IosManager.Entities
{
    public class Coordinateinfo { public int btn; public double timestamp; public int x, y; }

    /// <summary>Touch-agent button codes: BtnAction gives the action (0 down, 1 up, 2 move) of a code, BtnConvert the code of a key name.</summary>
    public class ButtonDictionary
    {
        public Dictionary<string, int> BtnAction = new Dictionary<string, int>
        {
            { "1", 0 }, { "2", 1 }, { "3", 2 }, { "1008", 1 }, { "1009", 0 }, { "1014", 0 }, { "1015", 0 }, { "1016", 0 }, { "1017", 0 }, { "1018", 0 }, { "1019", 0 }
        };
        public Dictionary<string, int> BtnConvert = new Dictionary<string, int>
        {
            { "home", 1008 }, { "power", 1009 }, { "volumeup", 1014 }, { "volumedown", 1015 }, { "mute", 1016 }, { "menu", 1017 }, { "back", 1018 }, { "search", 1019 }
        };
    }
}

namespace Valnotix.Business.IosManager
{
    /// <summary>The client's view of the native helper, with its multi-device notice.</summary>
    public class IosHelper : global::IosManager.IosHelper
    {
        public delegate void MoreDevicesButOneNeedInit(object sender, EventArgs e);
        public event MoreDevicesButOneNeedInit OnMoreDevicesButOneNeedInit;
        public IosHelper(string sn, string id) : base(sn, id) { }
    }

    public static class JsonHelper
    {
        public static T ToObject<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
    }
}
