using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;
using PwrMgrIF;

namespace Business.SystemInfo
{
    public class FingerPrint
    {
        /// <summary>
        /// Produces one record per signed driver whose DeviceName contains "Finger" (WQL LIKE with
        /// % wildcards), and an empty list when none match. The driver fields come from the
        /// driver record, and the device version and USB fields are always empty.
        /// </summary>
        public static List<Dictionary<string, string>> GetFingerPrint()
        {
            List<Dictionary<string, string>> properties = new List<Dictionary<string, string>>();
            
         string qryFP = @"SELECT * FROM Win32_PnPSignedDriver Where DeviceName like '%Finger%'";
            ManagementObjectSearcher objqryFP = new ManagementObjectSearcher("root\\CIMV2", qryFP);
            ManagementObjectCollection objFP = objqryFP.Get();

            foreach (ManagementObject mo in objFP)
            {
                var property = new Dictionary<string, string>();
                property["Name"] = Util.GetValue(mo["Caption"]);
                property["Manufacturer"] = Util.GetValue(mo["Manufacturer"]);
                property["DeviceVersion"] = "";
                property["USBVersion"] = "";
                property["USBDeviceSpeed"] = "";
                property["Driver"] = Util.GetValue(mo["InfName"]);
                property["DriverProvider"] = Util.GetValue(mo["DriverProviderName"]);
                property["DriverVersion"] = Util.GetValue(mo["DriverVersion"]);
                property["DIV"] = "DIV";
                properties.Add(property);
            }
            return properties;
        }
    }
}
