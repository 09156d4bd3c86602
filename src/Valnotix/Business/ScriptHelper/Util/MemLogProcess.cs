/*
 * Collects log text for one device in an in-memory buffer, skipping text that contains a filter
 * string, and sends formatted lines to that device's logcat.
 */
using System;
using System.Linq;
using System.Text;
using Valnotix.Business.Entitys;

namespace Valnotix.Business.ScriptHelper.Util
{
    public class MemLogProcess
    {
        private const String EOF = "\r\n";

        // current device
        private DeviceInfo deviceInfo;
        private StringBuilder logsInfo = new StringBuilder();

        public MemLogProcess(DeviceInfo deviceInfo)
        {
            this.deviceInfo = deviceInfo;
        }

        public void Log(String log)
        {
            if (String.IsNullOrEmpty(log))
                return;

            // Text containing StringTable entry 0 is dropped; other text is appended with no
            // separator.
            if (log.IndexOf(StringTable.Get(0)) == -1)
            {
                lock (logsInfo)
                {
                    logsInfo.Append(log);
                }
            }
        }

        /// <summary>
        /// Writes to the device logcat, not to the in-memory buffer.
        /// </summary>
        public void InsertLog(String format, params Object[] args)
        {
            String result = String.Format(format, args);
            deviceInfo.DeviceShell.InsertLogcat(result);
        }

        public string GetLogsInfo()
        {
            return logsInfo.ToString();
        }
    }
}
