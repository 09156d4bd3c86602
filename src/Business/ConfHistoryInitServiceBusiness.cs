/*
 * Tracks changes in Windows service start modes and states between runs and reports them as a
 * dated change log of string dictionaries. Called without dates, it reads Win32_Service through
 * WMI and compares it with the last XML snapshot under PathSaveFileData. It overwrites that
 * snapshot when anything differs, then appends Add or Remove entries to the log read from
 * PathSaveFileLog and writes the log back. Called with a day or month, it skips the comparison,
 * rewrites the stored log and returns only entries in that range. ProcessLOG flattens the log
 * entries into dictionaries for the caller.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.Mail;
using System.IO;
using System.Globalization;
using PerformanceMonitor;


namespace Business
{
    /// <summary>
    /// Classe para carregar e validar as configurações necessárias para o Requerimento
    /// </summary>
    public class ConfHistoryInitServiceBusiness
    {
        /// <summary>
        /// Propriedade que informa o Path para salvar o arquivo com os dados de Initial Servicesa
        /// </summary>
        public static string PathSaveFileData
        {
            // Combined with the local application data folder on every read. This folder holds the
            // service snapshot, and GetListInitServiceLast creates it when missing.
            get { return System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),"LSC/InitialServices/data"); }
        }
        public static string PathSaveFileLog
        {
            get { return System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "LSC/InitialServices/log"); }
        }
        private static CultureInfo ciDates = new CultureInfo("en-US", true);

        /// <summary>
        /// Covers one day as the half-open range from midnight to the next midnight. int.Parse
        /// throws on non-numeric text, and the DateTime constructor throws on an impossible day.
        /// </summary>
        public static List<Dictionary<string, string>> GetProgramInitServiceDataByDay(string day, string month, string year)
        {
            var startupPrograms = new List<Dictionary<string, string>>();
            var dic = new Dictionary<string, string>();

            DateTime dataParamI = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day));
            DateTime dataParamF = dataParamI.AddDays(1);

            startupPrograms = GetProgramInitServiceData(dataParamI, dataParamF);

            return startupPrograms;
        }

        /// <summary>
        /// Covers a whole month, from its first day up to but not including the first day of the
        /// next month; AddMonths rolls over into the next year after the twelfth month.
        /// </summary>
        public static List<Dictionary<string, string>> GetProgramInitServiceDataByMonth(string month, string year)
        {
            var startupPrograms = new List<Dictionary<string, string>>();
            var dic = new Dictionary<string, string>();

            DateTime dataParamI = new DateTime(int.Parse(year), int.Parse(month), 1);
            DateTime dataParamF = dataParamI.AddMonths(1);

            startupPrograms = GetProgramInitServiceData(dataParamI, dataParamF);

            return startupPrograms;
        }

        /// <summary>
        /// DateTime.MinValue for both bounds selects the full refresh: compare the live services,
        /// update the snapshot and return the whole log unfiltered.
        /// </summary>
        public static List<Dictionary<string, string>> GetProgramInitServiceData()
        {
            var startupPrograms = new List<Dictionary<string, string>>();
            var dic = new Dictionary<string, string>();

            startupPrograms = GetProgramInitServiceData(DateTime.MinValue, DateTime.MinValue);

            return startupPrograms;
        }

        /// <summary>
        /// Any other pair of bounds means a filtered read of the stored log. The searcher is built
        /// either way, but its results are enumerated only in the refresh case.
        /// </summary>
        public static List<Dictionary<string, string>> GetProgramInitServiceData(DateTime dataParamI, DateTime dataParamF)
        {
            var startupPrograms = new List<Dictionary<string, string>>();
            var dic = new Dictionary<string, string>();

            string query = "SELECT Name, Caption, State, StartMode FROM Win32_Service";
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("root\\CIMV2", query);

            bool forcedData = (dataParamI == DateTime.MinValue && dataParamF == DateTime.MinValue);

            startupPrograms = CompareListInitService(managementObjectSearcher.Get(), dataParamI, dataParamF, forcedData);
            

            return startupPrograms;
        }

        private static List<Dictionary<string, string>> CompareListInitService(ManagementObjectCollection managementObjectCollection, DateTime dataParamI, DateTime dataParamF, bool forcedData)
        {
            List<InitialServices> lstCurrentInitService = new List<InitialServices>();
            List<InitialServices> lstLastInitService = new List<InitialServices>();
            List<InitialServices> listDiff = new List<InitialServices>();
            List<InitialServicesLOG> listLog;

            if (forcedData == true)
            {
                lstCurrentInitService = GetListinitServiceCurrent(managementObjectCollection).OrderBy(o => o.Name).ToList();
                lstLastInitService = GetListInitServiceLast().OrderBy(o => o.Name).ToList();
                // Symmetric difference on Name, State and Command (the start mode), giving
                // services that are new, gone or changed. Union compares InitialServices
                // instances, which do not override Equals, so a changed service appears twice:
                // once as its current record and once as its previous one.
                listDiff = lstCurrentInitService.Where(x => !lstLastInitService.Any(x1 => x1.Name == x.Name && x1.State == x.State && 
                                                            x1.Command == x.Command))
                            .Union(lstLastInitService.Where(x => !lstCurrentInitService.Any(x1 => x1.Name == x.Name && x1.State == x.State && 
                                                            x1.Command == x.Command))).ToList();

                // The snapshot is written before the log is built. On a first run there is no
                // snapshot, so every current service counts as a difference and the snapshot is
                // saved. No log entries are added, because GetProgramInitService needs a non-empty
                // previous list.
                SaveNewList(lstCurrentInitService, lstLastInitService, listDiff);

                listLog = GetProgramInitService(lstCurrentInitService, lstLastInitService, listDiff.ToList());
                SaveListLog(listLog);

            }
            else
            {
                // With empty lists, GetProgramInitService returns the stored log sorted newest
                // first. That log is saved back, then cut to the half-open date range.
                listLog = GetProgramInitService(lstCurrentInitService, lstLastInitService, listDiff).ToList();
                SaveListLog(listLog);
                listLog = listLog.Where(o => o.Date >= dataParamI && o.Date < dataParamF).ToList();
            }

            return ProcessLOG(listLog);
        }

        /// <summary>
        /// Loads the stored log and appends one entry per difference, named by the service's
        /// description. Nothing is appended when the previous snapshot is empty.
        /// </summary>
        private static List<InitialServicesLOG> GetProgramInitService(List<InitialServices> lstCurrentInitService, List<InitialServices> lstLastInitService, List<InitialServices> DifferencesList)
        {
            //Obtém a lista do Log.
            List<InitialServicesLOG> lstOutPut = GetListStartLastLOG();

            if (DifferencesList != null && DifferencesList.Count > 0 && lstLastInitService.Count > 0)
            {
                ///Varre a lista de differenças para preenchimento do log.
                foreach (InitialServices item in DifferencesList)
                {
                    //Cria um objeto de Log.
                    InitialServicesLOG log = new InitialServicesLOG();

                    //Descrição do serviço
                    log.Name = item.Description;

                    // A name found in both lists means the service changed. It is logged as "Add"
                    // when its current start mode is Manual in any letter case, otherwise as
                    // "Remove". A name found only now is "Add", and one found only before is
                    // "Remove".
                    if (lstCurrentInitService.FirstOrDefault(c => c.Name.Equals(item.Name)) != null &&
                        lstLastInitService.FirstOrDefault(c => c.Name.Equals(item.Name)) != null &&
                        DifferencesList.FirstOrDefault(c => c.Name.Equals(item.Name)) != null)
                    {
                        if (lstCurrentInitService.FirstOrDefault(c => c.Name.Equals(item.Name)).Command.ToUpper() == "MANUAL")
                        {
                            log.Command = "Add";
                        }
                        else
                        {
                            log.Command = "Remove";
                        }
                    }
                    else if (lstCurrentInitService.FirstOrDefault(c => c.Name.Equals(item.Name)) != null)
                    {
                        log.Command = "Add";
                    }
                    else if (lstLastInitService.FirstOrDefault(c => c.Name.Equals(item.Name)) != null)
                    {
                        log.Command = "Remove";
                    }
                    else
                    {
                        log.Command = "None";
                    }

                    //Adiciona a data de captura da mudança.
                    log.Date = Convert.ToDateTime(DateTime.Now, ciDates);

                    //Verifica se a lista de log de retorno já possui o item, caso contrário ela o adiciona.
                    if (!lstOutPut.Exists((l) => (l.Name == log.Name && l.Command == log.Command && l.Date.ToString("ddMMyyyyHHmm") == log.Date.ToString("ddMMyyyyHHmm"))))
                        lstOutPut.Add(log);
                }
            }

            // An entry is added only if none with the same name and command is stamped in the same
            // minute. This merges the two records of a changed service whose description stayed
            // the same. The result is ordered newest first.
            return lstOutPut.OrderByDescending(l => l.Date).ToList();
        }

        /// <summary>
        /// Overwrites dataInitService.fit with the full current list, but only when there is a
        /// difference. The folder must already exist; GetListInitServiceLast ensures this by
        /// running first in CompareListInitService.
        /// </summary>
        private static void SaveNewList(List<InitialServices> lstCurrentInitService, List<InitialServices> lstLastInitService, List<InitialServices> listDiff)
        {
            var difList = new List<InitialServices>();

            if (listDiff.Count > 0)
            {
                difList = lstCurrentInitService.Except(lstLastInitService).ToList();

                XmlSerializer xmlSerializer = new XmlSerializer(lstCurrentInitService.GetType());

                StringBuilder builder = new StringBuilder();
                StringWriter writer = new StringWriter(builder);
                xmlSerializer.Serialize(writer, lstCurrentInitService);

                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(builder.ToString());
                xDoc.Save(System.IO.Path.Combine(PathSaveFileData, "dataInitService.fit"));
            }
        }

        /// <summary>
        /// Reads the newest file in the data folder, or in its subfolders, as the previous
        /// snapshot, and returns an empty list when there is none. The file must deserialize as a
        /// list of InitialServices, otherwise Deserialize throws.
        /// </summary>
        private static List<InitialServices> GetListInitServiceLast()
        {

            //Referencia da lista de retorno.
            List<InitialServices> lstOutPut = new List<InitialServices>();

            if(!Directory.Exists(PathSaveFileData))
            {
                Directory.CreateDirectory(PathSaveFileData);
            }

            DirectoryInfo directory = new DirectoryInfo(PathSaveFileData); // Get the directory    
            FileInfo newestFile = GetNewestFile(directory);

            if (newestFile != null)
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver keeps XmlDocument from fetching external resources referenced by
                // the file.
                doc.XmlResolver = null;
                doc.Load(newestFile.FullName);
                XmlNodeReader nodereader = new XmlNodeReader(doc.DocumentElement);
                XmlSerializer xmlserializer = new XmlSerializer(lstOutPut.GetType());
                object obj = xmlserializer.Deserialize(nodereader);
                return (List<InitialServices>)obj;
            }

            return lstOutPut;

        }

        /// <summary>
        /// Same newest-file read as GetListInitServiceLast, applied to the log folder. Creating the
        /// folder here is what lets SaveListLog write into it afterwards.
        /// </summary>
        private static List<InitialServicesLOG> GetListStartLastLOG()
        {
            //Referencia da lista de retorno.
            List<InitialServicesLOG> lstOutPut = new List<InitialServicesLOG>();

            if (!Directory.Exists(PathSaveFileLog))
            {
                Directory.CreateDirectory(PathSaveFileLog);
            }

            DirectoryInfo directory = new DirectoryInfo(PathSaveFileLog); // Get the directory    
           
            FileInfo newestFile = GetNewestFile(directory);

            if (newestFile != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(newestFile.FullName);
                XmlNodeReader nodereader = new XmlNodeReader(doc.DocumentElement);
                XmlSerializer xmlserializer = new XmlSerializer(lstOutPut.GetType());
                object obj = xmlserializer.Deserialize(nodereader);
                return (List<InitialServicesLOG>)obj;
            }

            return lstOutPut;
        }

        private static void SaveListLog(List<InitialServicesLOG> listlog)
        {
            // An empty log is not written, so an existing log file stays as it was.
            if (listlog.Count > 0)
            {
                XmlSerializer xmlSerializer = new XmlSerializer(listlog.GetType());

                StringBuilder builder = new StringBuilder();
                StringWriter writer = new StringWriter(builder);
                xmlSerializer.Serialize(writer, listlog);

                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(builder.ToString());
                xDoc.Save(System.IO.Path.Combine(PathSaveFileLog, "logInitService.fit"));
            }
        }

        /// <summary>
        /// Action is the command passed through RemoveSpecialCarac, which leaves "Add", "Remove"
        /// and "None" unchanged. The "/" in the date format is replaced by the current culture's
        /// date separator.
        /// </summary>
        private static List<Dictionary<string, string>> ProcessLOG(List<InitialServicesLOG> listlog)
        {
            var ret = new List<Dictionary<string, string>>();
            var dic = new Dictionary<string, string>();

            foreach (var item in listlog)
            {
                if (item != null)
                {
                    dic = new Dictionary<string, string>();
                    dic["Name"] = RemoveSpecialCarac(item.Name);
                    dic["Command"] = item.Command;
                    dic["Action"] = RemoveSpecialCarac(item.Command);
                    dic["Date"] = item.Date.ToString("MM/dd/yyyy");
                    dic["Type"] = "Services";
                    dic["Status"] = "information";
                    dic.Add("DIV", "DIV");
                    ret.Add(dic);
                }
            }
            return ret;
        }

        /// <summary>
        /// Replaces each character of the first string with the character at the same index in the
        /// second, then trims whitespace after every pass. Both strings must keep the same length,
        /// or the index lookup fails. Example: "Serviço: Ação" becomes "Servico_ Acao".
        /// </summary>
        public static string RemoveSpecialCarac(string texto)
        {
            string comAcentos = "!@#$%¨*?:{}][ÄÅÁÂÀÃäáâàãÉÊËÈéêëèÍÎÏÌíîïìÖÓÔÒÕöóôòõÜÚÛüúûùÇç";

            string semAcentos = "_____________AAAAAAaaaaaEEEEeeeeIIIIiiiiOOOOOoooooUUUuuuuCc";

            for (int i = 0; i < comAcentos.Length; i++)
            {
                texto = texto.Replace(comAcentos[i].ToString(), semAcentos[i].ToString()).Trim();
            }
            return texto;
        }

        /// <summary>
        /// Returns null when the folder itself holds no files, even if its subfolders do. Otherwise
        /// it merges the folder's files with the newest file of each subfolder and picks the latest
        /// LastWriteTime; null results sort last.
        /// </summary>
        public static FileInfo GetNewestFile(DirectoryInfo directory)
        {
            FileInfo[] files = directory.GetFiles();
            if (files.Length > 0)
            {
                return files.Union(directory.GetDirectories().Select(d => GetNewestFile(d))).OrderByDescending(f => (f == null ? DateTime.MinValue : f.LastWriteTime)).FirstOrDefault();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Maps each WMI service to a record: Name from Name, Description from Caption, Command
        /// from StartMode and State from State, each stamped with the current time.
        /// </summary>
        private static List<InitialServices> GetListinitServiceCurrent(ManagementObjectCollection managementObjectCollection)
        {
            List<InitialServices> lstOutPut = new List<InitialServices>();

            foreach (ManagementObject data in managementObjectCollection)
            {
                if (data != null)
                {
                    var intitServ = new InitialServices()
                    {
                        Name = Util.GetValue(data["Name"]),
                        Description = Util.GetValue(data["Caption"]),
                        Command = Util.GetValue(data["StartMode"]),
                        State = Util.GetValue(data["State"]),
                        Date = Convert.ToDateTime(DateTime.Now, ciDates)
                    };
                    lstOutPut.Add(intitServ);
                }
            }
            return lstOutPut;

        }
    }

    /// <summary>
    /// XML-serialized record of one service in the snapshot file; only Name, State and Command take
    /// part in change detection.
    /// </summary>
    [Serializable]
    public class InitialServices
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Command { get; set; }
        public string State { get; set; }
        public DateTime Date { get; set; }

        public override string ToString()
        {
            return Name + " - " + Description;
        }
    }

    /// <summary>
    /// XML-serialized log entry; Name holds the service's description, and Command is "Add",
    /// "Remove" or "None".
    /// </summary>
    [Serializable]
    public class InitialServicesLOG
    {
        public string Name { get; set; }
        public string Command { get; set; }
        public DateTime Date { get; set; }

        public override string ToString()
        {
            return Name + " - " + Command;
        }
    }
}
