/*
 * Reads motherboard and BIOS details through WMI and returns one string dictionary per
 * Win32_BaseBoard instance. For each board, GetInformationBIOS runs its own Win32_BIOS query and
 * writes vendor, release date, versions and ROM size into that board's dictionary. The DIV marker
 * is added afterwards.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Globalization;

namespace Business.SystemInfo
{
    public class Motherboard
    {
        public static List<Dictionary<string, string>> GetMotherboard()
        {
            var lstMotherboard = new List<Dictionary<string, string>>();

            string query = "SELECT * FROM Win32_BaseBoard ";
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("root\\CIMV2", query);
            ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get();

            foreach (ManagementObject data in managementObjectCollection)
            {
                var intitServ = new Dictionary<string, string>();
                intitServ["Manufacturer"] = Util.GetValue(data["Manufacturer"]);
                intitServ["Product"] = Util.GetValue(data["Product"]);
                intitServ["Chipset"] = Util.GetValue(string.Empty);
                intitServ["Southbridge"] = Util.GetValue(string.Empty);
                GetInformationBIOS(intitServ);
                intitServ["DIV"] = "DIV";
                lstMotherboard.Add(intitServ);
            }

            return lstMotherboard;
        }

        /// <summary>
        /// Retorna as informações da Motherboard
        /// </summary>
        /// <param name="properties">objeto que irá preencher os dados da motherboard</param>
        private static void GetInformationBIOS(Dictionary<string, string> properties)
        {
            var lstGraphicCard = new List<Dictionary<string, string>>();


            string query = "SELECT * FROM Win32_BIOS ";
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("root\\CIMV2", query);
            ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get();

            DateTime dt;

            // Each BIOS instance writes the same keys, so when several are returned, only the last
            // one's values remain.
            foreach (ManagementObject data in managementObjectCollection)
            {
                properties["Vendor"] = Util.GetValue(data["Manufacturer"]);
                // Reads the first eight characters of the WMI date string as year, month and day
                // and rewrites them month first. A shorter value makes Substring throw, and a
                // non-date makes ParseExact throw; either exception escapes GetMotherboard.
                dt = DateTime.ParseExact(Util.GetValue(data["ReleaseDate"]).Substring(0, 8), "yyyyMMdd",
                    new CultureInfo("en-US"));
                properties["ReleaseDate"] = dt.ToString("MM-dd-yyyy");
                properties["BIOSVersion"] = Util.GetValue(data["SMBIOSBIOSVersion"]);
                properties["ROMSize"] = Util.GetValue(string.Empty);
                properties["SMVersion"] = Util.GetValue(data["Version"]);
            }
        }
    }
}
