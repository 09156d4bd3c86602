/*
 * Reads antivirus products registered with Windows Security Center through WMI and reports them as
 * lists of string dictionaries. GetAll turns each AntivirusProduct instance into one dictionary,
 * with scanning and up-to-date flags derived from its productState. When no product is found,
 * GetAll returns a single entry marked not installed, whose PreLoaded flag comes from
 * DirectoryPreload. GetAntivirusesData calls GetAll and narrows the installed entries to one
 * preferred product. Dictionaries end with a "DIV" key set to "DIV", and a ManagementException is
 * reported as an entry with an "ERRO" message instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.IO;

namespace Business
{
    public static class AntiVirusBusiness
    {
        /// <summary>
        /// Walks GetAll's list in order and keeps the first installed entry. A later entry replaces
        /// it when the later one is both scanning and up to date, when the kept one is neither, or
        /// when the kept one is not scanning but the later one is. Example: an entry with scanning
        /// "false" and up to date "true", followed by one with scanning "true" and up to date
        /// "false", ends with the second, by the last rule. When nothing is installed, GetAll's own
        /// list is returned as is.
        /// </summary>
        public static List<Dictionary<string, string>> GetAntivirusesData()
        {
            //Referencia da lsita de retorno.
            List<Dictionary<string, string>> lstOutPut = new List<Dictionary<string, string>>();

            // Filled by copying from GetAll's entry, then replaced with a fresh instance after
            // each installed entry, so a dictionary already placed in the output is not filled
            // again on the next pass.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            try
            {
                var lstAntiv = GetAll();

                foreach (Dictionary<string, string> antiv in lstAntiv)
                {
                    // GetAll sets this key to "true" for every WMI product; "false" appears only
                    // in its placeholder for an empty result.
                    if (antiv["AntivirusInstalled"] == "true")
                    {
                        //Cria o Dicionário de dados do antivirus.
                        dic.Add("ProductState", antiv["ProductState"]);
                        dic.Add("AntivirusInstalled", "true");
                        dic.Add("PreLoaded", antiv["PreLoaded"]);
                        dic.Add("ProductName", antiv["ProductName"]);
                        dic.Add("ScanningStatusEnabled", antiv["ScanningStatusEnabled"]);
                        dic.Add("UpToDateStatus", antiv["UpToDateStatus"]);
                        dic.Add("DIV", antiv["DIV"]);

                        // Each Clear followed by Add keeps the output at one entry, so
                        // lstOutPut[0] below is the product kept so far.
                        if (lstOutPut.Count() == 0)
                            lstOutPut.Add(dic);
                        else if (dic["ScanningStatusEnabled"] == "true" && dic["UpToDateStatus"] == "true")
                        {
                            lstOutPut.Clear();
                            lstOutPut.Add(dic);
                        }
                        //There is not an antivirus active
                        else if (lstOutPut[0]["ScanningStatusEnabled"] == "false" && lstOutPut[0]["UpToDateStatus"] == "false")
                        {
                            lstOutPut.Clear();
                            lstOutPut.Add(dic);
                        }
                        //There is not an antivirus active
                        else if (lstOutPut[0]["ScanningStatusEnabled"] == "false" && dic["ScanningStatusEnabled"] == "true")
                        {
                            lstOutPut.Clear();
                            lstOutPut.Add(dic);
                        }
                        dic = new Dictionary<string, string>();
                    }
                    //NO ANTIVIRUS INSTALLED
                    else
                        lstOutPut = lstAntiv;
                }
            }
            catch (ManagementException ex)
            {
                // dic is whichever dictionary was being filled when the failure arose, so the
                // error entry can also carry product keys next to "ERRO".
                dic.Add("ERRO", ex.Message);
                lstOutPut.Add(dic);
            }

            return lstOutPut;
        }

        /// <summary>
        /// Builds one dictionary per AntivirusProduct instance in root\SecurityCenter2, with the
        /// keys AntivirusInstalled, PreLoaded, ProductName, ProductState, ScanningStatusEnabled,
        /// UpToDateStatus and DIV.
        /// </summary>
        public static List<Dictionary<string, string>> GetAll()
        {

            //Referencia da lista de retorno.
            List<Dictionary<string, string>> lstOutPut = new List<Dictionary<string, string>>();
            Dictionary<string, string> dic = new Dictionary<string, string>();

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\SecurityCenter2", "SELECT displayName, instanceGuid, pathToSignedProductExe, pathToSignedReportingExe, productState FROM AntivirusProduct");
                
                foreach (ManagementObject data in searcher.Get())
                {
                    // Each product needs its own dictionary because each one is stored in the
                    // list. PreLoaded is fixed to "false" for found products; only the
                    // empty-result placeholder checks the preload paths.
                    dic = new Dictionary<string, string>();
                    dic.Add("AntivirusInstalled", "true");
                    dic.Add("PreLoaded", "false");
                    dic.Add("ProductName", Util.GetValue(data["displayName"]));
                    dic.Add("ProductState", Util.GetValue(data["ProductState"]));

                    // Listed state strings are matched exactly to a fixed pair of flags; any other
                    // value falls through to the hex check in the final branch.
                    if (Util.GetValue(data["ProductState"]) == "262144")
                    {
                        dic.Add("ScanningStatusEnabled", "false");
                        dic.Add("UpToDateStatus", "true");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "262160")
                    {
                        dic.Add("ScanningStatusEnabled", "false");
                        dic.Add("UpToDateStatus", "false");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "266240")
                    {
                        dic.Add("ScanningStatusEnabled", "true");
                        dic.Add("UpToDateStatus", "true");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "266256")
                    {
                        dic.Add("ScanningStatusEnabled", "true");
                        dic.Add("UpToDateStatus", "false");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "393216")
                    {
                        dic.Add("ScanningStatusEnabled", "false");
                        dic.Add("UpToDateStatus", "true");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "393232")
                    {
                        dic.Add("ScanningStatusEnabled", "false");
                        dic.Add("UpToDateStatus", "false");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "393488")
                    {
                        dic.Add("ScanningStatusEnabled", "false");
                        dic.Add("UpToDateStatus", "false");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "397312")
                    {
                        dic.Add("ScanningStatusEnabled", "true");
                        dic.Add("UpToDateStatus", "true");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "397328")
                    {
                        dic.Add("ScanningStatusEnabled", "true");
                        dic.Add("UpToDateStatus", "false");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "397584")
                    {
                        dic.Add("ScanningStatusEnabled", "true");
                        dic.Add("UpToDateStatus", "false");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "327680")
                    {
                        dic.Add("ScanningStatusEnabled", "false");
                        dic.Add("UpToDateStatus", "true");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "331776")
                    {
                        dic.Add("ScanningStatusEnabled", "true");
                        dic.Add("UpToDateStatus", "true");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "327696")
                    {
                        dic.Add("ScanningStatusEnabled", "false");
                        dic.Add("UpToDateStatus", "false");
                    }
                    else if (Util.GetValue(data["ProductState"]) == "397568")
                    {
                        dic.Add("ScanningStatusEnabled", "true");
                        dic.Add("UpToDateStatus", "true");
                    }
                    else
                    {
                        // The state is written as hex, left-padded and cut to its last six digits.
                        // The middle digit pair must be "10" for scanning and the last pair "00"
                        // for up to date. Example: 4096 gives "1000", padded to "0000001000", last
                        // six "001000", so scanning is "true" and up to date is "true".
                        // Non-numeric text makes Convert.ToInt32 throw a FormatException, which
                        // the ManagementException handler does not catch.
                        int valor = Convert.ToInt32(Util.GetValue(data["ProductState"]));
                        string convertido = String.Format("{0:X}", valor);
                        convertido = "000000" + convertido;
                        convertido = convertido.Substring(convertido.Length - 6);
                        dic.Add("ScanningStatusEnabled", (convertido.Substring(2, 2) == "10" ? "true" : "false"));
                        dic.Add("UpToDateStatus", (convertido.Substring(4, 2) == "00" ? "true" : "false"));
                    }

                    dic.Add("DIV", "DIV");

                    if (dic != null)
                    {
                        lstOutPut.Add(dic);
                    }
                }

                // When the query yields nothing, the dictionary created before the loop is still
                // empty and becomes the single placeholder. It has no ProductName, ProductState,
                // ScanningStatusEnabled or UpToDateStatus keys, so callers must check
                // AntivirusInstalled before reading them.
                if (lstOutPut.Count() == 0)
                {
                    dic.Add("AntivirusInstalled", "false");
                    dic.Add("PreLoaded", DirectoryPreload() == null ? "false" : "true");
                    dic.Add("DIV", "DIV");
                    lstOutPut.Add(dic);
                }

            }
            catch (ManagementException ex)
            {
                dic.Add("ERRO", ex.Message);
                lstOutPut.Add(dic);
            }

            return lstOutPut;
        }

        /// <summary>
        /// Obtém o caminho de instalação do aplicativo de antivirus da maquina
        /// a partir do diretórido do precarregado de aplicativos.
        /// </summary>
        public static string DirectoryPreload()
        {
            try
            {
                string output = null;

                // Checks every path in order and keeps the last one that exists, so a later array
                // entry wins over an earlier one. The result is null when none exists or when an
                // exception is caught.
                foreach (string patch in PRELOAD_DEFAULT_DIRECTORY)
                {
                    if (File.Exists(patch))
                        output = patch;

                }

                return output;
            }
            catch
            { return null; }
        }

        /// <summary>
        /// Full paths of installer executables whose presence makes GetAll report PreLoaded "true"
        /// when no antivirus is registered.
        /// </summary>
        static string[] PRELOAD_DEFAULT_DIRECTORY =
        {
            @"C:\Program Files\MLPS\apps\antivirus\NORTONIS\ALL\Setup.exe",
            @"C:\SWTOOLS\antivirus\NORTONIS\ALL\Setup.exe",
            @"C:\application\mcafee\langsel.exe"
        };
    }

}
