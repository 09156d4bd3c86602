/*
 * Gathers software-update status as string dictionaries. GetWindowsUpdateInformation reads the
 * AUOptions registry value, checks a preload folder and asks PowerShell for the latest
 * update-history entry. GetTVSUInformation checks the tvsu application path and registry keys.
 * GetSUData merges both results into one record ending in a DIV entry. Failures are returned under
 * an ERRO key with message and stack trace, not thrown.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Management.Automation;
using System.Collections.ObjectModel;
using WindowsRegistry;
using System.IO;
using TaskScheduler;

namespace Business
{
    public static class SoftwareUpdateBusiness
    {
        public const string FolderWindowsUpdate = "\\Microsoft\\Windows\\WindowsUpdate\\AutoUpdate\\";
		public const string EventViewerPath = "Microsoft-Windows-WindowsUpdateClient/Operational";
		public const string QueryWinUpdateEvent = 
							 @"<QueryList>" +
							 @"  <Query Id=""0"" Path=""{0}"">" +
							 @"    <Select Path=""{0}"">" +
							 @"        *[System[ " +
							 @"        TimeCreated[timediff(@SystemTime) &gt;= 0] " +
							 @"        and EventID=40]]" +
							 @"    </Select>" +
							 @"  </Query>" +
							 @"</QueryList>";
        public static string TimeFromPresentDay;
        public static Dictionary<string,string> GetWindowsUpdateInformation() 
        {
            var winSUData = new Dictionary<string, string>();
            try
            {
                //REGISTRO DO WINDOWS UPDATES
                String pathWinUpdate = @"Software\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\";
                RegistryKey WinUpdateRegKey = WindowsRegistry.RegistryClass.GetRegistry(pathWinUpdate);
                // Both the key and its AUOptions value must exist; otherwise the else branch
                // reports status "0" with auto-download "false".
                if (WinUpdateRegKey != null && WinUpdateRegKey.GetValue("AUOptions")!=null)
                {
                    winSUData.Add("winIDStatus", WinUpdateRegKey.GetValue("AUOptions").ToString());
                    // Only AUOptions 4 sets winAutoDownloadUpdates to "true". Values 1, 2 and 3
                    // set "false", and any other value leaves the key out of the result.
                    if (Util.GetValue(winSUData["winIDStatus"]) == "1")
                    {
                        winSUData.Add("winAutoDownloadUpdates", "false");
                    }
                    else if (Util.GetValue(winSUData["winIDStatus"]) == "2")
                    {
                        winSUData.Add("winAutoDownloadUpdates", "false");
                    }
                    else if (Util.GetValue(winSUData["winIDStatus"]) == "3")
                    {
                        winSUData.Add("winAutoDownloadUpdates", "false");
                    }
                    else if (Util.GetValue(winSUData["winIDStatus"]) == "4")
                    {
                        winSUData.Add("winAutoDownloadUpdates", "true");
                    }

                    // PreLoad is added only in this branch, so it is absent when AUOptions could
                    // not be read.
                    GetPathPreloadTVSU(winSUData);
					//BUSINESS METHODS
					var dtLastUpdate = GetWindowsLastUpdate();
                    if (Util.GetFormattedDate(dtLastUpdate) == "")
                    {
                        winSUData.Add("winDtLastUpdate", string.Empty);
                    }
                    else
                    {
                        winSUData.Add("winDtLastUpdate", Util.GetFormattedDate(dtLastUpdate.ToLocalTime()));
                    }
                }
                else
                {
                    winSUData.Add("winIDStatus", "0");
                    winSUData.Add("winAutoDownloadUpdates", "false");
                    winSUData.Add("winDtLastUpdate", Util.GetFormattedDate(GetWindowsLastUpdate()));
                }
               
                
                return winSUData;
            }
            catch (Exception ex)
            {
                // Keys added before the failure stay in the dictionary next to ERRO.
                winSUData.Add("ERRO", ex.Message + " - " + ex.StackTrace);
                return winSUData;
            }
        }

        /// <summary>
        /// Example: DateTime.MinValue (year 1), which GetWindowsLastUpdate returns when it finds no
        /// date, counts as invalid, as does any date in 1979.
        /// </summary>
        public static bool IsInvalidDate(DateTime date)
        {
			return date.Year < 1980;
        }

        /// <summary>
        /// Asks for one history entry starting at index 0 and takes the first DateTime-typed
        /// property of each returned object, with the last object winning. With no such property,
        /// the result stays DateTime.MinValue.
        /// </summary>
        private static DateTime GetWindowsLastUpdate()
        {
            DateTime windowsLastUpdate = DateTime.MinValue;

            string script = "$wu = new-object -com \"Microsoft.Update.Searcher\"\n"
                          + "$wu.QueryHistory(0,1)";
            Powershell.PowershellScript powershellWU = new Powershell.PowershellScript(script);
            Collection<PSObject> scriptResult = powershellWU.Run();

            foreach (PSObject item in scriptResult)
            {
                if (item != null && item.Properties != null)
                {
                    foreach (PSPropertyInfo p in item.Properties)
                    {
                        if (p.Value is DateTime)
                        {
                            windowsLastUpdate = (DateTime)p.Value;
                            break;
                        }
                    }
                }
            }

            return windowsLastUpdate;
        }
        /// <summary>
        /// tvsuInstalled is "true" only when PathTVSU finds an application path and one of the two
        /// registry keys opens. Otherwise all three keys are returned with "false" and empty
        /// strings.
        /// </summary>
        public static Dictionary<string, string> GetTVSUInformation()
        {
            var tvsuData = new Dictionary<string, string>();                
            try
            {
                string pathApp = PathTVSU();
                string tvsuPath = @"Software\\Lenovo\\System Update\\";
                RegistryKey tvsuRegKey = WindowsRegistry.RegistryClass.GetRegistry(tvsuPath);
                // A null key from the first path triggers one retry under Wow6432Node.
                if (tvsuRegKey == null)
				{
					tvsuPath = @"SOFTWARE\\Wow6432Node\\Lenovo\\System Update";
					tvsuRegKey = WindowsRegistry.RegistryClass.GetRegistry(tvsuPath);
				}

                if ((pathApp =="") || (tvsuRegKey == null))
                {
                    tvsuData.Add("tvsuInstalled", "false");
                    tvsuData.Add("tvsuDtLastUpdate", string.Empty);
                    tvsuData.Add("tvsuApp", "");
                    return tvsuData;
                }
                else {
                    tvsuData.Add("tvsuInstalled", "true");
                    if (Util.GetValue(tvsuRegKey.GetValue("LastCheckForUpdatesDateTime")) != "")
                    {
                        // Convert.ToDateTime parses the stored text with the current culture, so
                        // text the culture cannot read throws and ends in ERRO.
                        var dtTVSU = Convert.ToDateTime(Util.GetValue(tvsuRegKey.GetValue("LastCheckForUpdatesDateTime")));
                        tvsuData.Add("tvsuDtLastUpdate", Util.GetFormattedDate(dtTVSU));
                    }
                    else
                    {
                        tvsuData.Add("tvsuDtLastUpdate", "");
                    }
                    tvsuData.Add("tvsuApp", pathApp);
                }

               return tvsuData;
            }
            catch (Exception ex)
            {
                tvsuData.Add("ERRO", ex.Message + " - " + ex.StackTrace);
                return tvsuData;
            }

        }

        /// <summary>
        /// Among the keys shown, the two sources overlap only in a possible ERRO. If both carry
        /// one, Add throws, and the catch records that exception through the indexer, which
        /// overwrites an existing ERRO rather than throwing again.
        /// </summary>
        public static List<Dictionary<string, string>> GetSUData()
        {
            var suData = new List<Dictionary<string,string>>();
            var suSummary = new Dictionary<string, string>();
            var winSUData = new Dictionary<string, string>();
            Dictionary<string, string> tvsuData;
            try
            {
                winSUData = SoftwareUpdateBusiness.GetWindowsUpdateInformation();
                tvsuData = SoftwareUpdateBusiness.GetTVSUInformation();
                foreach (var item in winSUData)
                {
                    suSummary.Add(Util.GetValue(item.Key), Util.GetValue(item.Value));
                }
                foreach (var item in tvsuData)
                {
                    suSummary.Add(Util.GetValue(item.Key), Util.GetValue(item.Value));
                }
                suSummary.Add("DIV", "DIV");
                suData.Add(suSummary);              
                
                return suData;
            }
            catch (Exception ex)
            {
                suSummary["ERRO"] = ex.Message + " - " + ex.StackTrace;
                suData.Add(suSummary);
                return suData;
            }

        }

        /// <summary>
        /// Looks for the tvsu.exe App Paths key, then its Wow6432Node copy, and returns that key's
        /// Path value. It returns an empty string when neither key exists.
        /// </summary>
        public static string PathTVSU()
        {
            //Software\Microsoft\Windows\
            //CurrentVersion\App Paths\tvsu.exe.
            //*** x64 USA PATH Wow6432Node ***
            string tvsuPresentaion = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\tvsu.exe\";
            if (WindowsRegistry.RegistryClass.GetRegistry(tvsuPresentaion) == null)
            {
                tvsuPresentaion = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\App Paths\tvsu.exe\";
                if (WindowsRegistry.RegistryClass.GetRegistry(tvsuPresentaion) == null)
                {
                    return "";
                }
            }
            string tvsuRegKey = Util.GetValue(WindowsRegistry.RegistryClass.GetRegistry(tvsuPresentaion).GetValue("Path").ToString());
            if (tvsuRegKey!=null)
            {
                return tvsuRegKey;
            }

            return "";
        }

        public const string PathPreLoadTVSU = @"C:\swtools\readyapps\tvsu\";

        /// <summary>
        /// The flag is the text "True" or "False", capitalised unlike the other boolean strings in
        /// these dictionaries.
        /// </summary>
        private static void GetPathPreloadTVSU(Dictionary<string, string> properties)
        {
            if (System.IO.Directory.Exists(PathPreLoadTVSU))
            {
                properties["PreLoad"] = "True";
            }
            else
            {
                properties["PreLoad"] = "False";
            }
        }

        /// <summary>
        /// TimeFromPresentDay holds the milliseconds since local midnight when the class is first
        /// used, as text. For example, 01:02:03.004 gives 3600000 + 120000 + 3000 + 4 = 3723004.
        /// </summary>
        static SoftwareUpdateBusiness()
        {
            DateTime today = DateTime.Now;
            TimeFromPresentDay = (((today.Hour * 60) * 60) * 1000 + (DateTime.Now.Minute * 60) * 1000 + (DateTime.Now.Second * 1000) + (DateTime.Now.Millisecond)).ToString();
        }

    }
}
