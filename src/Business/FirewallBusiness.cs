/*
 * Reports firewall products as lists of string dictionaries. GetAll builds one record for the
 * built-in Windows Firewall from two EnableFirewall registry values, then one record for each
 * product returned by the WMI root\SecurityCenter2 FirewallProduct query. GetFireWallData reduces
 * that list to one record. FireWallEnabled and GetRegistry supply the built-in firewall's state by
 * reading HKEY_LOCAL_MACHINE. Booleans are stored as the strings "true" and "false", each record
 * carries a DIV entry, and WMI failures come back as an ERRO entry rather than an exception.
 */
using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace Business
{
    public static class FirewallBusiness
    {
        //Acessa o objeto no registry que contém informações sobre o Windows Firewall
        /// <summary>
        /// CLSID IID_INetFwMgr.
        /// </summary>
        private const string CLSID_FIREWALL_MANAGER = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";

        //Chave para verificar se o Firewall do Windows está habilitado
        private const string WINDOWS_FIREWALL_ENABLE_KEY = "EnableFirewall";

        //Estes caminhos no registro indicam se o firewall está habilitado para os perfis público e privado
        private const string WINDOWS_FIREWALL_PUBLIC_PROFILE = @"SYSTEM\CurrentControlSet\services\SharedAccess\Parameters\FirewallPolicy\StandardProfile";
        /// <summary>
        /// FireWallEnabled reads both paths: the first names the StandardProfile key and the second
        /// the PublicProfile key.
        /// </summary>
        private const string WINDOWS_FIREWALL_PRIVATE_PROFILE = @"SYSTEM\CurrentControlSet\services\SharedAccess\Parameters\FirewallPolicy\PublicProfile";


        

        /// <summary>
        /// Returns the last installed product whose Enabled is "true". When none is enabled, it
        /// returns the first installed one, which is the Windows Firewall record because GetAll
        /// adds it first. A record whose FireWallInstalled is not "true" makes fwData the whole
        /// list from GetAll.
        /// </summary>
        public static List<Dictionary<string, string>> GetFireWallData()
        {
            List<Dictionary<string, string>> fwData = new List<Dictionary<string, string>>();
             Dictionary<string, string> fwInfo = new Dictionary<string, string>();
            try
            {
                var data = GetAll();
                foreach (Dictionary<string, string> item in data)
                {
                    if (item["FireWallInstalled"] == "true")
                    {
                        fwInfo.Add("ProductName", item["ProductName"]);
                        fwInfo.Add("Enabled", item["Enabled"]);
                        fwInfo.Add("Native", item["Native"]);
                        fwInfo.Add("DIV", item["DIV"]);
                        // Example: for [Windows Firewall disabled, A enabled, B disabled], the
                        // empty-list check adds Windows Firewall. A then clears it and takes its
                        // place, and B is skipped because the list is no longer empty.
                        if (fwInfo["Enabled"] == "true")
                        {
                            fwData.Clear();
                            fwData.Add(fwInfo);                        
                        }
                        if (fwData.Count() == 0) 
                        {
                            fwData.Add(fwInfo);                        
                        }
                        // A new dictionary is needed because the current one may now be held in
                        // fwData, and the next item's Add calls would hit duplicate keys.
                        fwInfo = new Dictionary<string, string>();
                    }
                    else {
                        fwData = data;
                    }
                }

               return fwData;
            }
            catch (ManagementException exception)
            {
                fwInfo.Add("ERRO", exception.Message);
                fwData.Add(fwInfo);
                return fwData;
            }
        }


        private static List<Dictionary<string, string>> GetAll() {
            List<Dictionary<string, string>> fwData = new List<Dictionary<string, string>>();
            Dictionary<string, string> fwInfo = new Dictionary<string, string>();
            try
            {
                Boolean fwEnabled = FireWallEnabled();
                //Validation for Windows Firewall
                fwInfo.Add("FireWallInstalled", "true");
                fwInfo.Add("ProductName", "Windows Firewall");
                fwInfo.Add("Enabled", fwEnabled.ToString().ToLower());
                fwInfo.Add("Native", "true");
                fwInfo.Add("DIV", "DIV");
                fwData.Add(fwInfo);

                //Validation for OEM Firewall
                ManagementObjectSearcher objqryFirewall = new ManagementObjectSearcher(@"root\SecurityCenter2", "SELECT * FROM FirewallProduct");
                foreach (ManagementObject objFirewall in objqryFirewall.Get())
                {
                    fwInfo = new Dictionary<string, string>();
                    fwInfo.Add("FireWallInstalled", "true");
                    fwInfo.Add("ProductName", Util.GetValue(objFirewall["displayName"]));
                    int decValue = Convert.ToInt32(Util.GetValue(objFirewall["ProductState"]));
                    // The state is written in hex, left-padded with zeros and cut to its last six
                    // digits. The product counts as enabled when the middle pair is "10". Example:
                    // 266240 is 41000 in hex, padded to 041000, and its middle pair 10 gives
                    // "true". 262400 (40100) gives 01 and "false".
                    string _h_decValue = string.Format("{0:X}", decValue);
                    _h_decValue = "000000" + _h_decValue;
                    _h_decValue = _h_decValue.Substring(_h_decValue.Length - 6);
                    fwInfo.Add("Enabled", ((_h_decValue.Substring(2, 2)) == "10" ? "true" : "false"));
                    fwInfo.Add("Native", "false");
                    fwInfo.Add("DIV", "DIV");
                    if (fwInfo != null) { fwData.Add(fwInfo); }
				}

				if (fwData.Count() == 0)
				{
					fwInfo.Add("FireWallInstalled", "false");
					fwInfo.Add("DIV", "DIV");
					fwData.Add(fwInfo);
				}

				return fwData;
            }
            catch (ManagementException exception)
            {
                fwInfo.Add("ERRO", exception.Message);
                fwData.Add(fwInfo);
                return fwData;
            }
        }


        /// <summary>
        /// Both EnableFirewall values must read "1"; a "0" in either profile gives false. Registry
        /// errors, such as a missing key or value, are not handled here and reach the caller.
        /// </summary>
        public static Boolean FireWallEnabled()
        {           
            try
            {
                Boolean publicProfileEnabled = (GetRegistry(WINDOWS_FIREWALL_PUBLIC_PROFILE, WINDOWS_FIREWALL_ENABLE_KEY) == "1");
                Boolean privateProfileEnabled = (GetRegistry(WINDOWS_FIREWALL_PRIVATE_PROFILE, WINDOWS_FIREWALL_ENABLE_KEY) == "1");

                return privateProfileEnabled && publicProfileEnabled;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Método que retorna o objeto INetFwMgr através de referências.
        /// </summary>
        /// <param name="CLSID">O CLSID do objeto requerido</param>
        /// <returns>O objeto requerido através do CLSID, por referências.</returns>
        private static INetFwMgr GetFirewallManager(string CLSID)
        {
            Type objectType = Type.GetTypeFromCLSID(new Guid(CLSID));

            return Activator.CreateInstance(objectType) as INetFwMgr;
        }

        /// <summary>
        /// Método que retorna uma key do registro, através do path passado por parâmetro.
        /// </summary>
        /// <param name="path">Caminho no registro onde se encontra a key.</param>
        /// <param name="key">Key do registro que se deseja encontrar.</param>
        /// <returns>String representando o valor da key.</returns>
        private static string GetRegistry(string path, string key)
        {
            // Opens the key read-only and converts the value with ToString, so a DWORD 1 becomes
            // the "1" that FireWallEnabled compares against.
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path, false);
            return (registryKey.GetValue(key).ToString());
        }

    }
}
