/*
 * Produces a text report of selected device properties, returned in an ErrorInfo. A multi-line
 * receiver callback also gathers output lines into a shared buffer. GetProp reads the device's
 * property dictionary and keeps only entries whose key contains one of five bracketed system
 * names. It wraps those entries between two banner lines. A comparer that reverses
 * string.CompareTo ordering is also defined here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using Valnotix.Business.Entitys;

namespace Valnotix.Business.ScriptHelper.Util
{
    public class GetpropProcess : BaseMultiLineReceiver
    {
        /// <summary>
        /// Matched as substrings, so any key that contains one of these bracketed names anywhere is
        /// kept.
        /// </summary>
        private static string[] systemInfoField = { "[ro.serialno]", "[ro.product.model]",
                                                       "[ro.build.version.release]", "[ro.product.cpu.abi]", "[ro.debuggable]" };

        private const string EOF = "\r\n";

        private const int MAX_TIME_TO_OUTPUT_RESPONSE = 30000;
        private StringBuilder prop = new StringBuilder();
        public ErrorInfo GetProp(DeviceInfo deviceInfo)
        {
            ErrorInfo error = new ErrorInfo();
            
            try
            {
                Dictionary<string, string> props = deviceInfo.Device.Properties;
               
                // If the property dictionary is null, no text is produced and the ErrorInfo keeps
                // its constructed values.
                if (props != null)
                {
                    StringBuilder str = new StringBuilder();
                    str.Append("======================properties========================");
                    str.Append(EOF);
                    foreach (KeyValuePair<string, string> pair in props)
                    {
                        string key = pair.Key;
                        string value = pair.Value;
                        // A key is written once for each tag it contains, so a key holding two
                        // tags would appear twice.
                        foreach (string ik in systemInfoField)
                        {
                            if (key.IndexOf(ik) >=0)
                            {
                                string strFormat = "{0}:{1}";
                                // For example, key "[ro.product.model]" with value "X" becomes
                                // "[ro.product.model]:X" followed by CRLF.
                                strFormat = string.Format(strFormat, key, value);
                                str.Append(strFormat + EOF) ;
                            }
                        }
                        
                    }
                  
                    str.Append("======================properties========================");
                    str.Append(EOF);
                    // The report is returned through ErrorMsg even on success, and ErrorCode is
                    // left untouched.
                    error.ErrorMsg = str.ToString();
                    
                }
            }
            catch (Exception ex)
            {
                Log4.LogError(this, "GetProp error", ex);
                // Any exception, such as a null Device, is logged and reported as code 100, and
                // ErrorMsg is then not set.
                error.ErrorCode = 100;
            }
            return error;
            
        }



        protected override void ProcessNewLines(string[] lines)
        {

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Empty lines are dropped. Kept lines get CRLF appended, so prop accumulates
                // CRLF-terminated text across calls.
                if (line.Length > 0)
                {
                    line += EOF;
                    prop.Append(line);
                }
            }

        }
    }

    internal class CharComparator : IComparer<string>
    {
        /// <summary>
        /// Inverts CompareTo: for "a" and "b", CompareTo is negative, so this returns 1 and "b"
        /// sorts first. A null s1 throws.
        /// </summary>
        public int Compare(string s1, string s2)
        {
            if(s1.Equals(s2))
            {
                return 0;
            }            
            else if(s1.CompareTo(s2) < 0)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }  
    }

    
}
