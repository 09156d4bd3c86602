/*
 * Static helpers shared across the program: they resolve and create folders under the install
 * directory, identify the machine, and look up devices. Every folder getter builds on
 * GetAppDirPath, which guarantees a trailing backslash, and creates its folder on request so
 * callers can write to it at once. Three getters prefer a path from GlobalVars.m_sys_config when
 * one is set. Two entry points start worker threads that poll network lookups, write the results
 * into GlobalVars, and retry every 30 seconds until a value arrives. The remaining methods read
 * the shared device list or the native system through P/Invoke and return plain values.
 */
using Valnotix.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace Valnotix.Business.Global
{
    public class Common
    {
        #region dll提供的接口

        /// <summary>
        /// Native export called with cdecl; GetFingerMark hands it a 256-byte buffer to fill and
        /// ignores the int it returns.
        /// </summary>
        [DllImport("FingerMark.dll", EntryPoint = "GetMachineFingerprint", CallingConvention = CallingConvention.Cdecl)]
        public extern static int GetMachineFingerprint(byte[] data);

        /// <summary>
        /// GetNativeSystemInfo reports the real processor architecture even when a 32-bit process
        /// runs under WOW64, which is what GetSysBit relies on.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        #endregion

        /// <summary>
        ///  获取本程序安装路径
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAppDirPath()
        {
            // BaseDirectory is the folder the program was loaded from; the check appends a
            // backslash only when it is missing, so "C:\App" and "C:\App\" both become "C:\App\",
            // and the getters below can append a subfolder name directly.
            string appDirPath = AppDomain.CurrentDomain.BaseDirectory;
            if (!appDirPath.Substring(appDirPath.Length - 1, 1).Equals("\\"))
                appDirPath = appDirPath + @"\";

            return appDirPath;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAppsDirPath()
        {
            string path = "";
            // A null or empty configured path falls back to Apps under the install folder. A
            // configured path is returned exactly as written, so it ends in a separator only if
            // the configuration does.
            if (string.IsNullOrEmpty(GlobalVars.m_sys_config.FileAppPath))
                path = GetAppDirPath() + "Apps\\";
            else
                path = GlobalVars.m_sys_config.FileAppPath;
            // CreateDirectory also builds any missing parent folders; exceptions from an invalid
            // or inaccessible path reach the caller, because this getter has no catch.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetEventsDriPath()
        {
            // Same pattern as the other fixed getters: a subfolder of the install directory,
            // created on demand and returned with a trailing backslash.
            string path = GetAppDirPath() + "Events\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        ///  获取扩展目录
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetExtensionsDriPath()
        {
            string path = GetAppDirPath() + "Extensions\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetInfosDriPath()
        {
            string path = GetAppDirPath() + "Infos\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetItestResultDriPath()
        {
            string path = GetAppDirPath() + "itestResult\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLocalScriptsDirPath()
        {
            string path = "";
            // A configured FileScriptPath overrides the default LocalScripts folder, with the same
            // trailing-separator rule as GetAppsDirPath.
            if (string.IsNullOrEmpty(GlobalVars.m_sys_config.FileScriptPath))
                path = GetAppDirPath() + "LocalScripts\\";
            else
                path = GlobalVars.m_sys_config.FileScriptPath;
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSubmitScriptsDirPath()
        {
            string path = GetAppDirPath() + "SubmitScripts\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }


        /// <summary>
        ///  获取日志的目录
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLogsDriPath()
        {
            string path = GetAppDirPath() + "Log\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRunResultDirPath()
        {
            string path = "";
            // A configured FileRunPath overrides the default RunResult folder in the same way.
            if (string.IsNullOrEmpty(GlobalVars.m_sys_config.FileRunPath))
                path = GetAppDirPath() + "RunResult\\";
            else
                path = GlobalVars.m_sys_config.FileRunPath;
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }
        /// <summary>
        /// 获取临时文件目录
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTempDirPath()
        {
            string path = GetAppDirPath() + "Temp\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        ///  获取当前工具目录 ，因为后面判断的地方比较多，重新独立
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetToolsDirPath()
        {
            string path = GetAppDirPath()+ "Tools\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUsersDirPath()
        {
            string path = GetAppDirPath() + "Users\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUpdateDirPath()
        {
            string path = GetAppDirPath() + "Update\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDevicesDirPath()
        {
            string path = GetAppDirPath() + "Devices\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetConfigDirPath()
        {
            string path = GetAppDirPath() + "Config\\";
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        ///  只杀本程序的adb
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void KillMyAdbProcess()
        {
             try
            {
                // Only adb processes whose executable is exactly Tools\adb.exe of this install are
                // killed. The comparison ignores case, and adb started from any other location
                // keeps running.
                var adbPath = Common.GetToolsDirPath() + "adb.exe";
                string exepath = string.Empty;
                Process[] processes = Process.GetProcessesByName("adb");
                foreach (Process process in processes)
                {
                    // Reading MainModule can throw for processes this one may not inspect. The
                    // catch below wraps the whole loop, so such an exception ends the scan and
                    // leaves the remaining adb processes untouched.
                    exepath = process.MainModule.FileName;
                    if (adbPath.Equals(exepath, StringComparison.OrdinalIgnoreCase))
                    {
                        process.Kill();
                    }
                }
            }
            catch 
            {
                
            }
        }
      

       [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateDir(string path)
        {

            // Any failure, such as an invalid path or a missing permission, is swallowed, so
            // callers get no signal when the folder could not be created.
            try
            {


                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);
            }
            catch 
            {


            }
        }

   

       [MethodImpl(MethodImplOptions.NoInlining)]
       public static void GetLocation()
       {
            // New threads are foreground by default, so this lookup and its retries keep the
            // process alive until the lookup finishes.
            Thread th = new Thread(GetPosition);
           th.Name = "获取IP线程";
           th.Start();
           
       }


       [MethodImpl(MethodImplOptions.NoInlining)]
       public static void GetPosition()
       {
           try
           {
               // The request is routed through the shared proxy settings before the response is
               // read.
               HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("http://api.map.baidu.com/location/ip");
               httpWebRequest.Method = "GET";
               JSONHelper.JsonProxy.ProxySetting(httpWebRequest);
               using (WebResponse wr = httpWebRequest.GetResponse())
               {
                   Stream strstream = wr.GetResponseStream();
                   Encoding encode = System.Text.Encoding.GetEncoding("utf-8");
                   StreamReader streamReader = new StreamReader(strstream, encode);
                   Char[] readBuffer = new Char[256];
                   string resultStr = string.Empty;
                   // The body is read in 256-character chunks until Read returns 0, and each chunk
                   // is appended to resultStr.
                   int count = streamReader.Read(readBuffer, 0, 256);
                   while (count > 0)
                   {
                       String str = new String(readBuffer, 0, count);
                       resultStr += str;
                       count = streamReader.Read(readBuffer, 0, 256);
                   }
                   streamReader.Close();
                   // Parsing runs only when the body contains the text "ak"; otherwise every
                   // position field is reset to an empty string.
                   if (resultStr.IndexOf("ak") != -1)
                   {
                       // The body is split on ';' and the first ten pieces are mapped in order to
                       // the fields. Each value is the text after the first '=' with double quotes
                       // removed, so a piece like x="CN" yields CN, and a piece with no '=' is
                       // taken whole. A body with fewer than ten pieces throws
                       // IndexOutOfRangeException, which the catch below logs without retrying.
                       string[] pos = resultStr.Split(new char[]{';'});
                       GlobalVars.m_Position.CountryCode = pos[0].Substring(pos[0].IndexOf("=") + 1).Replace("\"", "");
                       GlobalVars.m_Position.CountryName = pos[1].Substring(pos[1].IndexOf("=") + 1).Replace("\"", "");
                       GlobalVars.m_Position.City = pos[2].Substring(pos[2].IndexOf("=") + 1).Replace("\"", "");
                       GlobalVars.m_Position.Region = pos[3].Substring(pos[3].IndexOf("=") + 1).Replace("\"", "");
                       GlobalVars.m_Position.RegionName = pos[4].Substring(pos[4].IndexOf("=") + 1).Replace("\"", "");
                       GlobalVars.m_Position.Latitude = pos[5].Substring(pos[5].IndexOf("=") + 1).Replace("\"", "");
                       GlobalVars.m_Position.Longitude = pos[6].Substring(pos[6].IndexOf("=") + 1).Replace("\"", "");
                       GlobalVars.m_Position.PostalCode = pos[7].Substring(pos[7].IndexOf("=") + 1).Replace("\"", "");
                       GlobalVars.m_Position.AreaCode = pos[8].Substring(pos[8].IndexOf("=") + 1).Replace("\"", "");
                       GlobalVars.m_Position.MetroCode = pos[9].Substring(pos[9].IndexOf("=") + 1).Replace("\"", "");
                   }
                   else
                   {
                       GlobalVars.m_Position.CountryCode = "";
                       GlobalVars.m_Position.CountryName = "";
                       GlobalVars.m_Position.City = "";
                       GlobalVars.m_Position.Region = "";
                       GlobalVars.m_Position.RegionName = "";
                       GlobalVars.m_Position.Latitude = "";
                       GlobalVars.m_Position.Longitude = "";
                       GlobalVars.m_Position.PostalCode = "";
                       GlobalVars.m_Position.AreaCode = "";
                       GlobalVars.m_Position.MetroCode = "";

                   }




               }
               // While CountryCode stays empty, the method waits 30 seconds and calls itself again
               // on the same thread. It keeps polling until a code is parsed or an exception stops
               // it.
               if (string.IsNullOrEmpty(GlobalVars.m_Position.CountryCode))
               {
                   Thread.Sleep(30000);
                   GetPosition();
               }
           }
           catch (Exception Ex)
           {
               // Only the message is logged, and the position fields keep whatever values they
               // held before the failure.
               Logger.LogError(typeof(Common), Ex.Message);
           }
       }

       [MethodImpl(MethodImplOptions.NoInlining)]
       public static void GetPCIPAddress()
       {

           // Uses the same foreground-thread pattern as GetLocation, here for the public IP
           // address.
           Thread th = new Thread(GetIP4Json);
           th.Name = "获取ip线程";
           th.Start(); 
       }
       [MethodImpl(MethodImplOptions.NoInlining)]
       private static void GetIP4Json()
       {
           try
           {
               var ipAddr = JSONHelper.JsonProxy.GetIpAddr();
               // A null or empty result waits 30 seconds and retries recursively. The global
               // address is written only on success, and an exception ends the attempts silently.
               if (string.IsNullOrEmpty(ipAddr))
               {

                   Thread.Sleep(30000);
                   GetIP4Json();
               }
               else
               {
                   GlobalVars.m_pc_ipaddress = ipAddr;
               }
           }
           catch
           { 
           
           }
       
       }

       [MethodImpl(MethodImplOptions.NoInlining)]
       public static string GetFingerMark()
       {

           string finger = string.Empty;
           // The native function receives only the array and never its length, so it relies on the
           // buffer being 256 bytes.
           byte[] mark = new byte[256];

           try
           {
               // A failure to load or call the library is ignored, and the buffer is hashed as it
               // stands, so the call does not surface that failure to the caller.
               GetMachineFingerprint(mark);
           }
           catch
           { }
           finger = Encrypt.GetMD5Value(mark);
           return finger;

       }


       [MethodImpl(MethodImplOptions.NoInlining)]
       public static long GetTimeStamp()
       {
           // Ticks count 100-nanosecond units, so dividing the difference from the Unix epoch by
           // 10000 yields milliseconds. For example, one second past the epoch is 10,000,000 ticks
           // and returns 1000.
           return (DateTime.Now.ToUniversalTime().Ticks - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks) / 10000;
       }
       /// <summary>
       /// 通过IMEI获取device信息
       /// </summary>
       /// <param name="imei"></param>
       /// <returns></returns>
       [MethodImpl(MethodImplOptions.NoInlining)]
       public static Valnotix.Business.Entitys.DeviceInfo GetDeviceInfo4Imei(string imei)
       {
           Valnotix.Business.Entitys.DeviceInfo deviceInfo = null;
           try
           {
               // This is a linear scan of the shared device list that returns the first item whose
               // IMEI matches under ordinal, case-sensitive ==. No match returns null, and so does
               // any exception during the scan, such as a null list, a null SummaryDevice, or the
               // list changing while it is enumerated.
               foreach (Valnotix.Business.Entitys.DeviceInfo item in GlobalVars.m_device_list)
               {


                   if (item.SummaryDevice.Imei == imei)
                   {
                       deviceInfo = item;
                       break;
                   }

               }
           }
           catch
           { }
           return deviceInfo;
       }

       /// <summary>
       /// 通过SN获取device信息
       /// </summary>
       /// <param name="sn"></param>
       /// <returns></returns>
       [MethodImpl(MethodImplOptions.NoInlining)]
       public static Valnotix.Business.Entitys.DeviceInfo GetDeviceInfo4Sn(string sn)
       {
           Valnotix.Business.Entitys.DeviceInfo deviceInfo = null;
           try
           {
               // Same lookup and null rules as GetDeviceInfo4Imei, keyed on SerialNumber.
               foreach (Valnotix.Business.Entitys.DeviceInfo item in GlobalVars.m_device_list)
               {
                   if (item.SummaryDevice.SerialNumber == sn)
                   {
                       deviceInfo = item;
                       break;
                   }

               }
           }
           catch
           { }
           return deviceInfo;
       }
        /// <summary>
        /// Win32 architecture codes as they appear in SYSTEM_INFO.wProcessorArchitecture.
        /// </summary>
        internal const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
        internal const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        internal const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
        internal const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;
        /// <summary>
        /// Field order and types mirror the Win32 SYSTEM_INFO layout, which the marshaler fills by
        /// position, so reordering or resizing a field would shift every later value. The IntPtr
        /// and UIntPtr fields make the size follow the process bitness, as the native struct does.
        /// </summary>
        internal struct SYSTEM_INFO
        {
            /// <summary>
            /// Together with wReserved, this field fills the first 32-bit slot of the native
            /// structure.
            /// </summary>
            public ushort wProcessorArchitecture;
            public ushort wReserved;
            public uint dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public ushort wProcessorLevel;
            public ushort wProcessorRevision;
        }

        /// <summary>
        /// 获取系统是32位，还是64位
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetSysBit()
        {

            SYSTEM_INFO info = new SYSTEM_INFO();
            GetNativeSystemInfo(ref info);
            int sysbit = 0;
            // IA64 and AMD64 map to 64; every other code, including Intel x86 and unknown, maps to
            // 32.
            switch (info.wProcessorArchitecture)
            {
                case PROCESSOR_ARCHITECTURE_IA64:
                case PROCESSOR_ARCHITECTURE_AMD64:
                    sysbit = 64;
                    break;
                default:
                    sysbit = 32;
                    break;
            }
            return sysbit;

        }

        /// <summary>
        ///  获取系统名称
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSysName()
        {
            string strname = "Windows";
            // OSVersion.ToString gives text such as "Microsoft Windows NT 6.1.7601 Service Pack
            // 1", which the checks below match by substring. The initial "Windows" assigned above
            // is always overwritten here.
            strname = System.Environment.OSVersion.ToString();

            // These checks match the version after "NT " in the full OSVersion string and are
            // tested in order. The first match wins, and an unmatched string is kept unchanged.
            if (strname.Contains("NT 5.0.")) // 5.0.0000.0
                strname = "Windows 2000";
            else if (strname.Contains("NT 5.1."))
                strname = "Windows XP";
            else if (strname.Contains("NT 6.0."))
                strname = "Windows Vista";
            else if (strname.Contains("NT 6.1."))
                strname = "Windows 7"; 
            else if (strname.Contains("OS_VERSION_5"))
                strname = "OS_NAME_5";
            else if (strname.Contains("OS_VERSION_6"))
                strname = "OS_NAME_6";
            

            // Bitness is appended after a space, so 64-bit Windows 7 yields "Windows 7 64". An
            // unmatched version string keeps its full text, followed by " 32" or " 64".
            strname = strname +" "+ GetSysBit().ToString();

            return strname;
        }
    }
}
