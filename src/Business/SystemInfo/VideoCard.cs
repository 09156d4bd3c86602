/*
 * Lists video controllers from WMI Win32_VideoController, one record each with name, memory in
 * megabytes, driver provider, version and date. Chip type and BIOS text are added from
 * Win32_VideoConfiguration. Exceptions from the controller query or date parsing reach the caller,
 * while configuration failures become empty strings.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Business.SystemInfo
{
    public class VideoCard
    {
        public static List<Dictionary<string, string>> GetVideoCard()
        {
            List<Dictionary<string, string>> properties = new List<Dictionary<string, string>>();

            string queryString = "SELECT * FROM Win32_VideoController ";
            ManagementObjectSearcher query = new ManagementObjectSearcher("root\\CIMV2", queryString);
            ManagementObjectCollection queryCollection = query.Get();

            foreach (ManagementObject mo in queryCollection)
            {
                var properties2 = new Dictionary<string, string>();
                properties2["Name"] = Util.GetValue(mo["Caption"]);
                // The "n2" format gives two decimals and the current culture's separators before
                // the " MB" suffix.
                properties2["VideoCardMemory"] = (Util.ConvertBytesToMegabytes(Util.GetValueFloat(mo["AdapterRAM"])).ToString("n2") + " MB");
                properties2["DriverProvider"] = Util.GetValue(mo["AdapterCompatibility"]);
                // The first eight characters of DriverDate are read as yyyyMMdd:
                // "20200115000000.000000-000" becomes "01-15-2020", appended after the driver
                // version.
                DateTime differentCulture = DateTime.ParseExact(Util.GetValue(mo["DriverDate"]).Substring(0, 8), "yyyyMMdd", new System.Globalization.CultureInfo("en-US"));
                properties2["DriverVersion"] = Util.GetValue(mo["DriverVersion"]) + " " + differentCulture.ToString("MM-dd-yyyy");
                
                // Only the first configuration instance is read, so every controller record gets
                // the same chip type and BIOS values.
                GetVideoConfiguration(properties2);
                properties2["DIV"] = "DIV";

                properties.Add(properties2);
            }

            return properties;
        }

        private static void GetVideoConfiguration(Dictionary<string, string> properties)
        {
            try
            {
                string queryString = "SELECT * FROM Win32_VideoConfiguration ";
                ManagementObjectSearcher query = new ManagementObjectSearcher("root\\CIMV2", queryString);
                ManagementObjectCollection queryCollection = query.Get();

                if (queryCollection.Count == 0)
                {
                    // Throwing on an empty result routes it through the catch, so both keys are
                    // always set.
                    throw new Exception("Zero");
                }

                foreach (ManagementObject mo in queryCollection)
                {
                    properties["VideoCardChipType"] = Util.GetValue(mo["AdapterChipType"]);
                    properties["VideoCardBIOS"] = Util.GetValue(mo["AdapterCompatibility"]);
                    break;
                }
            }
            catch
            {
                properties["VideoCardChipType"] = string.Empty;
                properties["VideoCardBIOS"] = string.Empty;
            }
        }
    }
}
