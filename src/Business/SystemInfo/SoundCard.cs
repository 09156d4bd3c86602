using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;

namespace Business.SystemInfo
{
    /// <summary>
    /// Each call runs a fresh WMI query and builds a new list, so results are never cached between
    /// calls.
    /// </summary>
    public class SoundCard
    {
        /// <summary>
        /// Chamar o win32 api que comunica com o winmgmt e retorna as informações do sotware dos sound cards.
        /// </summary>
        public static List<Dictionary<string, string>> GetSoundCard()
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();

            string query = @"SELECT * FROM Win32_SoundDevice ";
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("root\\CIMV2", query);
            ManagementObjectCollection queryCollection = managementObjectSearcher.Get();

            foreach (ManagementObject m in queryCollection)
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();

                dictionary["Name"] = Util.GetValue(m["Caption"]);
                dictionary["DriverProvider"] = Util.GetValue(m["Manufacturer"]);                
                // Version and date come from a second lookup keyed by the device id; an empty
                // string means no driver matched.
                dictionary["DriverVersion"] = GetDriverInformation(Util.GetValue(m["DeviceId"]));
                // Every row carries the same "DIV" marker entry alongside its data fields.
                dictionary["DIV"] = "DIV";
            
                list.Add(dictionary);
            }

            return list;
        }

        /// <summary>
        /// Chama o Win32_SystemDriver para validar se o nome do driver é igual o utilizado no win32_soundDevice
        /// </summary>
        private static string GetDriverInformation(string deviceId)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();

            foreach (ManagementObject m in Util.GetDriverInformationById(deviceId))
            {
                // Only the first eight characters of DriverDate are parsed, as yyyyMMdd; a shorter
                // or malformed value throws here and stops the whole listing.
                DateTime date = DateTime.ParseExact(Util.GetValue(m["DriverDate"]).Substring(0, 8), "yyyyMMdd", new System.Globalization.CultureInfo("en-US"));
                // Returns on the first driver found, giving "version MM-dd-yyyy"; for a date of
                // 20130512 this reads "6.1 05-12-2013".
                return Util.GetValue(m["DriverVersion"]) + " " + date.ToString("MM-dd-yyyy");
            }

            return string.Empty;
        }

    }
}
