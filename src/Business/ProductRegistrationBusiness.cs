/*
 * Asks a registration web server for this machine's registration date and wraps it in a one-entry
 * record list, and also starts a registration tool. GetProductRegistrationData calls
 * GetMachineRegistrationDate, which gets its response from GetOnlineRegisterResponse. That method
 * builds the request URL from the server address template in settings.xml under APPDATA (read by
 * GetWebAdress) and the machine serial number. Every failure on that path becomes null or an empty
 * string instead of an exception. RunRegistrationTool tries three launch targets in order: a
 * protocol-activated app, an installed executable under Program Files, and a registration web
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using System.Management;
using System.Diagnostics;
using System.ComponentModel;

namespace Business
{
    public static class ProductRegistrationBusiness
    {
        /// <summary>
        /// Monta list de strings com as informacoes de data de registro
        /// </summary>
        public static List<Dictionary<string, string>> GetProductRegistrationData()
        {
            List<Dictionary<string, string>> product = new List<Dictionary<string, string>>();
            Dictionary<string, string> prod = new Dictionary<string, string>();
            // The server's date text goes through Util.GetFormattedDate. When the lookup fails it
            // receives an empty string.
            prod.Add("RegistrationDate", Util.GetFormattedDate(GetMachineRegistrationDate()));
            prod.Add("DIV", "DIV");
            product.Add(prod);

            return product;
        }

        public static string GetRegistrationDateFromSettings()
        {
            string result = string.Empty;
            string xmlPath = Environment.GetEnvironmentVariable("APPDATA") + @"\LSC\Local Store\settings.xml";
            XmlDocument document = new XmlDocument();

            try
            {
                document.Load(xmlPath);
                
                // If the file is missing or malformed, Load throws. If config or
                // ProductRegistrationDate is absent, the XmlNode indexer returns null and the next
                // access throws. The empty catch turns all of these into the initial empty string.
                result = document["config"]["ProductRegistrationDate"].InnerText;
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// condicao para maquinas Evritra
        /// </summary>
        public static string GetMachineRegistrationDate()
        {
            string registrationDate = string.Empty;
            HttpStatusCode statusCode;                        
            StreamReader stream = null;

            System.Net.WebResponse response = null;

            // Null means reading the address, creating the request or getting the response threw.
            // The status is then never read.
            response = GetOnlineRegisterResponse();
            if (response == null)
            {
                return string.Empty;
            }
            else
            {
                statusCode = ((HttpWebResponse)response).StatusCode;
            }

            if (statusCode == HttpStatusCode.OK)
            {
                Stream reply = response.GetResponseStream();
                // The whole body, decoded as ISO-8859-1 and not trimmed, is taken as the
                // registration date.
                stream = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("ISO-8859-1"));
                registrationDate = stream.ReadToEnd();
            }
            else
            {
                // Reached for a status other than OK when no exception was thrown while getting
                // the response.
                registrationDate = string.Empty;
            }

            if (response != null)
            {
                response.Close();
            }

            return registrationDate;
        }

        /// <summary>
        /// Obtem o Serial Number da maquina
        /// </summary>
        public static string GetSerialNumber()
        {
            return InitialValuesBusiness.GetSerialNumber();
        }

        public static string GetWebAdress()
        {
            string adress = "";
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(Environment.GetEnvironmentVariable("APPDATA") + @"\LSC\Local Store\settings.xml");
                XmlNodeList nodes = document.GetElementsByTagName("ProductRegistrationServerAdress");
                // Takes the first ProductRegistrationServerAdress element at any depth. If there
                // is none, nodes[0] is null, InnerText throws, and the catch returns an empty
                // string.
                adress = nodes[0].InnerText;
            }
            catch (Exception)
            {
                return "";
            }
            return adress;
        }
        
        /// <summary>
        /// Obtem o WebResponse do servidor de registro
        /// </summary>
        public static WebResponse GetOnlineRegisterResponse()
        {
            string url = "";
            string serialNumber = "";
            WebResponse response;
            WebRequest request = null;
            try
            {
                url = GetWebAdress();
                serialNumber = GetSerialNumber();
                // The stored address is a composite format string, and the serial number fills its
                // {0} slot. For example, a template ending in "sn={0}" with serial ABC ends in
                // "sn=ABC". An empty address makes Create throw, which yields null.
                request = WebRequest.Create(String.Format(url, serialNumber));
                // 100000 ms, that is 100 seconds, applies to GetResponse.
                request.Timeout = 100000;
                response = request.GetResponse();
            }
            catch (Exception)
            {
                return null;
            }
            return response;
        }

        /// <summary>
        /// Chama o registration tool
        /// </summary>
        public static void RunRegistrationTool()
        {
            string environments;
            string registration = @"{0}\Lenovo Registration\EvritraReg.exe";
            string registrationSite = @"http://www.evritra.com/registration/index.html";     

            // The && short-circuits, so the PowerShell package check only runs when the OS check
            // passes. When both pass, the URI is started and the executable and web page fallbacks
            // are skipped.
            if (IsWindows8() && MetroAppInstaled())
            {
                Process.Start(new ProcessStartInfo(@"evritra-metro-support:PARAM?section=Sections.Registration"));
                return;
            }

            // On a 64-bit OS the tool is looked for under the 32-bit Program Files folder.
            if (InitialValuesBusiness.Is64BitOperatingSystem)
            {
                environments = "PROGRAMFILES(X86)";
            }
            else
            {
                environments = "PROGRAMFILES";
            }

            registration = String.Format(registration, Environment.GetEnvironmentVariable(environments));

            if (File.Exists(registration))
            {
                RunApplication(registration);
            }
            else
            {
                // When the executable is absent, the web page address is handed to Process.Start,
                // which opens it through the shell.
                RunApplication(registrationSite);
            }
        }

        /// <summary>
        /// Verifica se o SO é o Windows 8.
        /// </summary>
        private static bool IsWindows8()
        {
            return InitialValuesBusiness.IsWin8();
        }

        /// <summary>
        /// Verifica se o app metro da Evritra está instalado usando powershell para consultar o Appx.
        /// </summary>
        private static bool MetroAppInstaled()
        {
            bool athenticated = false;
            Process powerShell = new Process();
            powerShell.StartInfo.UseShellExecute = false;
            powerShell.StartInfo.RedirectStandardOutput = true;
            powerShell.StartInfo.FileName = "powershell";
            // Lists the installed Appx packages whose name matches the wildcard pattern.
            // out-string renders them as plain text so the output can be searched below.
            powerShell.StartInfo.Arguments = "get-appxpackage | where { $_.Name -like '*EvritraSupport*' } | select Name | out-string";
            powerShell.Start();
            powerShell.WaitForExit();
            string output = powerShell.StandardOutput.ReadToEnd();
            // Matching on the name text means any installed package whose name contains
            // EvritraSupport counts.
            if (!string.IsNullOrEmpty(output) && output.Contains(@"EvritraSupport"))
            {
                athenticated = true;
            }
            return athenticated;
        }

        /// <summary>
        /// Executa uma aplicação.
        /// </summary>
        /// <param name="fileName">nome da aplicação a ser executada</param>
        private static void RunApplication(string fileName)
        {
            ProcessStartInfo process = new ProcessStartInfo();

            process.FileName = fileName;

            try
            {
                Process.Start(process);
            }
            catch (Win32Exception)
            {
                // Only Win32Exception is swallowed, for example when no file or handler exists.
                // Other exceptions from Process.Start reach the caller.
                return;
            }
        }
    }
}
