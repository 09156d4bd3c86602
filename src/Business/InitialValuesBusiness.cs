/*
 * Reads machine facts through WMI queries and the registry and returns each record as a string
 * dictionary. InitialValuesBusiness reads Win32_ComputerSystemProduct, HardDriveBusiness reads
 * Win32_LogicalDisk, and BackupBusiness reads the recovery tool's key through RegistryClass. Each
 * dictionary gets an extra DIV entry, and every value passes through Util.GetValue, so a missing
 * property becomes an empty string.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Business
{
    /// <summary>The machine's identity: family, product (machine type and model) and serial number, from WMI.</summary>
    public static class InitialValuesBusiness
    {
        public static List<Dictionary<string, string>> InitValues()
        {
            var list = new List<Dictionary<string, string>>();
            // Adds one dictionary for each instance WMI returns, so the list is empty when there
            // is none.
            foreach (ManagementObject mo in new ManagementObjectSearcher("root\\CIMV2", "SELECT Name, Version, IdentifyingNumber FROM Win32_ComputerSystemProduct").Get())
            {
                // MachineType is the first space-separated word of the trimmed Version: "20XY
                // Model" gives "20XY", and an empty Version gives "".
                string version = Util.GetValue(mo["Version"]).Trim();
                list.Add(new Dictionary<string, string>
                {
                    { "MachineType", version.Split(' ')[0] },
                    { "Product", Util.GetValue(mo["Name"]) },
                    { "SerialNumber", Util.GetValue(mo["IdentifyingNumber"]) },
                    { "DIV", "DIV" }
                });
            }
            return list;
        }

        public static string GetSerialNumber()
        {
            // Reads only the first instance; with none, the [0] index throws
            // ArgumentOutOfRangeException.
            return InitValues()[0]["SerialNumber"];
        }

        /// <summary>Windows 8 and 8.1 (NT 6.2 and 6.3).</summary>
        public static bool IsWin8()
        {
            Version v = Environment.OSVersion.Version;
            return Environment.OSVersion.Platform == PlatformID.Win32NT && v.Major == 6 && (v.Minor == 2 || v.Minor == 3);
        }

        /// <summary>
        /// Reports the bitness of the operating system, not of the process: a 32-bit process on
        /// 64-bit Windows still gets true.
        /// </summary>
        public static bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;
    }

    public static class HardDriveBusiness
    {
        /// <summary>The logical disks: drive (Caption) and label (VolumeName).</summary>
        public static List<Dictionary<string, string>> GetLogicalDisks()
        {
            var list = new List<Dictionary<string, string>>();
            foreach (ManagementObject mo in new ManagementObjectSearcher("root\\CIMV2", "SELECT Caption, VolumeName FROM Win32_LogicalDisk").Get())
                list.Add(new Dictionary<string, string> { { "Caption", Util.GetValue(mo["Caption"]) }, { "VolumeName", Util.GetValue(mo["VolumeName"]) }, { "DIV", "DIV" } });
            return list;
        }
    }

    public static class BackupBusiness
    {
        const string ONE_KEY_RECOVERY = @"SOFTWARE\Evritra\OneKey Recovery";

        /// <summary>The rescue-and-recovery tool: its path (oneKeyPath, "" when it is not installed).</summary>
        public static Dictionary<string, string> GetRnRInformation()
        {
            var key = WindowsRegistry.RegistryClass.GetRegistry(ONE_KEY_RECOVERY);
            // A key without a Path value also gives "", because RegistryKey.GetValue returns null
            // there and GetValue maps null to "".
            return new Dictionary<string, string> { { "oneKeyPath", key == null ? "" : Util.GetValue(key.GetValue("Path")) }, { "DIV", "DIV" } };
        }
    }
}
