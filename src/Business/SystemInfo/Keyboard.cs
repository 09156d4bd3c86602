/*
 * Lists the keyboards reported by WMI's Win32_Keyboard class, one string dictionary each. Name and
 * DriverPath are set directly. GetDriverInformation fills Manufacturer and DriverVersion from the
 * first driver record that matches the device id.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Globalization;

namespace Business.SystemInfo
{
    public class Keyboard
    {
        /// <summary>
        ///Reurns Keyboards that are currently installed on the machine 
        /// </summary>
        /// <returns></returns>
        public static List<Dictionary<string, string>> GetKeyboard()
        {
            List<Dictionary<string, string>> lstKeyBoard = new List<Dictionary<string, string>>();

            string query = "SELECT * FROM Win32_Keyboard ";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", query);
            ManagementObjectCollection collection = searcher.Get();

            foreach (ManagementObject element in collection)
            {
                Dictionary<string, string> dictionaryKeyboard = new Dictionary<string, string>();

                string deviceId = Util.GetValue(element["DeviceId"]);

                dictionaryKeyboard["Name"] = Util.GetValue(element["Description"]);
                dictionaryKeyboard["DriverPath"] = Util.GetValue(string.Empty);

                // When no driver record matches the id, the dictionary gets no Manufacturer or
                // DriverVersion keys.
                GetDriverInformation(deviceId, dictionaryKeyboard);

                dictionaryKeyboard["DIV"] = "DIV";
                lstKeyBoard.Add(dictionaryKeyboard);
            }
            return lstKeyBoard;
        }

        /// <summary>
        /// Gets Driver information
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="properties"></param>
        private static void GetDriverInformation(string deviceId, Dictionary<string, string> properties)
        {
            // Only the first driver record is used, since the return leaves the loop after it.
            foreach (ManagementObject product in Util.GetDriverInformationById(deviceId))
            {
                properties["Manufacturer"] = Util.GetValue(product["Manufacturer"]);
                // DriverDate is a WMI datetime string whose first eight characters are yyyyMMdd.
                // The fixed en-US culture keeps parsing independent of the user's settings, and a
                // shorter or non-date value throws.
                DateTime driverDate = DateTime.ParseExact(Util.GetValue(product["DriverDate"]).Substring(0, 8), "yyyyMMdd", new CultureInfo("en-US"));
                // The date follows the version after a space, as for the sound and video cards.
                properties["DriverVersion"] = Util.GetValue(product["DriverVersion"]) + " " + driverDate.ToString("MM-dd-yyyy");
                return;
            }
        }
    }
}
