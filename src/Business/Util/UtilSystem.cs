using System;
using System.Globalization;
using System.Management;

namespace Business
{
    public static partial class Util
    {
        /// <summary>A property value as a number; 0 for null or text that is not one.</summary>
        public static float GetValueFloat(object value)
        {
            float f;
            return float.TryParse(GetValue(value), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
        }

        public static double ConvertBytesToMegabytes(float bytes)
        {
            return bytes / 1024f / 1024f;
        }

        /// <summary>The date as the dashboard shows it; "" for an invalid date (before 1980, as MinValue).</summary>
        public static string GetFormattedDate(DateTime date)
        {
            return date.Year < 1980 ? "" : date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>A stored date text in the dashboard's form; "" when it is empty or no date.</summary>
        public static string GetFormattedDate(string date)
        {
            DateTime d;
            return DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? GetFormattedDate(d) : "";
        }

        /// <summary>The signed drivers of the device.</summary>
        public static ManagementObjectCollection GetDriverInformationById(string deviceId)
        {
            string id = deviceId.Replace("\\", "\\\\").Replace("'", "\\'");
            return new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPSignedDriver WHERE DeviceID = '" + id + "'").Get();
        }
    }
}

namespace Util { }
namespace TaskScheduler { }
namespace PwrMgrIF { }
namespace PerformanceMonitor { }
