/*
 * Stores alerts in one XML file under the user's roaming application-data folder and reads them
 * back. CreateAlertFile rebuilds the whole file from a list. It uses CreateAlert to turn each
 * alert's public properties into child elements by reflection. GetAlertList, GetAlert and
 * RemoveAlert load that file and match on those element names. All methods share the static
 * xmlDocument, and each public entry point except CreateAlert replaces it with a fresh document,
 * so CreateAlert works only after one of them has set it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Reflection;

namespace Business.Alert
{
    public static class AlertFileWriter
    {
        /// <summary>
        /// Joined directly to the APPDATA value, so it supplies the leading backslash; the full
        /// path is APPDATA plus this plus LSC_ALERT_FILE.
        /// </summary>
        private static string APP_DATA_LSC = "\\LSC\\Local Store\\";
        private static string LSC_ALERT_FILE = "alerts.xml";
        private static string ROOT_NODE = "lstAlerts";
        private static string CHILD_NODE = "alert";
        
        /// <summary>
        /// Shared by every method and replaced on each load or rebuild; elements made by
        /// CreateAlert can only be appended to the document that created them, so creating and
        /// appending must use the same instance.
        /// </summary>
        private static XmlDocument xmlDocument;
        /// <summary>
        /// Holds the root lstAlerts element of the last document built by CreateAlertFile.
        /// </summary>
        private static XmlElement itemElement;

        /// <summary>
        /// Skips null entries, so the file may hold fewer alerts than the list; a null list itself
        /// makes the foreach throw NullReferenceException.
        /// </summary>
        private static List<XmlElement> ConvertToNodes(List<Entity.Alert> lstAlerts)
        {
            List<XmlElement> lstNodes = new List<XmlElement>();
            foreach (Entity.Alert alert in lstAlerts)
            {
                if (alert != null)
                {
                    lstNodes.Add(CreateAlert(alert));
                }
            }
            return lstNodes;
        }

        public static void CreateAlertFile(List<Entity.Alert> lstAlerts)
        {
            // The document is made first, so that CreateAlert builds the nodes in it.
            xmlDocument = new XmlDocument();
            List<XmlElement> lstNodes = ConvertToNodes(lstAlerts);

            XmlDeclaration xmldecl;
            xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
            // Nothing has been appended yet, so DocumentElement is null here; InsertBefore with a
            // null reference node appends at the end, which puts the declaration first, ahead of
            // the root added below.
            XmlElement root = xmlDocument.DocumentElement;

            xmlDocument.InsertBefore(xmldecl, root);

            itemElement = xmlDocument.CreateElement(ROOT_NODE);

            foreach (XmlElement node in lstNodes)
            {
                itemElement.AppendChild(node);
            }
            xmlDocument.AppendChild(itemElement);

            // Creates the folder chain when it is missing so Save has a directory to write into;
            // an existing file is overwritten, replacing all earlier alerts.
            DirectoryInfo directory = new DirectoryInfo(Environment.GetEnvironmentVariable("APPDATA") + APP_DATA_LSC);
            if (!directory.Exists)
            {
                directory.Create();
            }

            xmlDocument.Save(Environment.GetEnvironmentVariable("APPDATA") + APP_DATA_LSC + LSC_ALERT_FILE);
        }

        public static XmlElement CreateAlert(Entity.Alert alert)
        {
            XmlElement xmlElement = xmlDocument.CreateElement(CHILD_NODE);
            // Every public property becomes a child element named as GetAlertList reads it
            // (RemindDate as remindMeDate, booleans as 0/1); nulls are written as empty strings.
            PropertyInfo[] lsPropertyInfo = typeof(Entity.Alert).GetProperties();
            string result = string.Empty;

            foreach (PropertyInfo property in lsPropertyInfo)
            {
                // Checked first so that booleans, including a bool? that holds a value and so
                // boxes as bool, become 1 or 0 rather than True or False.
                if (property.GetValue(alert,null) is bool flag)
                {
                    result = flag ? "1" : "0";
                }
                else if (property.GetValue(alert,null)!=null)
                {
                    result = property.GetValue(alert, null).ToString();
                }
                else
                {
                    result = "";
                }
                // Lower-cases only the first letter, so TargetPipe becomes targetPipe and Id
                // becomes id; RemindDate is the only property that gets a different name.
                string name = property.Name == "RemindDate" ? "remindMeDate" : char.ToLower(property.Name[0]) + property.Name.Substring(1);
                xmlElement.AppendChild(xmlDocument.CreateElement(name)).InnerText = result;
            }
            return xmlElement;
        }

        //获取所有节点的静态方法
        public static List<Entity.Alert> GetAlertList()
        {
            // Load throws if CreateAlertFile has never written the file; with XmlResolver set to
            // null, no external resources referenced by the file are fetched while loading.
            xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(Environment.GetEnvironmentVariable("APPDATA") + APP_DATA_LSC + LSC_ALERT_FILE);
            List<Entity.Alert> lstAlerts = new List<Entity.Alert>();
            Entity.Alert temp;

            // Reads the child elements that CreateAlert writes. Any missing element throws
            // NullReferenceException.
            foreach (XmlLinkedNode xn in xmlDocument[ROOT_NODE])
            {
                temp = new Entity.Alert();
                temp.Category = xn["category"].InnerText;
                temp.Description = xn["description"].InnerText;
                temp.Id = xn["id"].InnerText;
                // Empty text keeps the Entity default; otherwise the text goes through
                // Convert.ToInt32 and then ToBoolean, so 0 gives false, any other integer such as
                // 1 or 2 gives true, and non-numeric text throws FormatException.
                if (xn["ignored"].InnerText != "")
                {
                    temp.Ignored = Convert.ToBoolean(Convert.ToInt32(xn["ignored"].InnerText));
                }
                temp.Menu = xn["menu"].InnerText;
                temp.Module = xn["module"].InnerText;
                if (xn["remindMeDate"].InnerText != "")
                {
                    temp.RemindDate = Convert.ToDateTime(xn["remindMeDate"].InnerText);
                }
                temp.TargetPipe = xn["targetPipe"].InnerText;
                temp.Title = xn["title"].InnerText;
                temp.Type = xn["type"].InnerText;
                if (xn["visible"].InnerText != "")
                {
                    temp.Visible = Convert.ToBoolean(Convert.ToInt32(xn["visible"].InnerText));
                }
                lstAlerts.Add(temp);
            }
            return lstAlerts;
        }

        /// <summary>
        /// Deletes only the first alert whose id equals the argument and then rewrites the file;
        /// when nothing matches, the file is left untouched.
        /// </summary>
        public static void RemoveAlert(string alertCategoryType)
        {
            xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(Environment.GetEnvironmentVariable("APPDATA") + APP_DATA_LSC + LSC_ALERT_FILE);
            XmlNode target = null;

            foreach (XmlNode xn in xmlDocument[ROOT_NODE])
            {
                if (xn["id"].InnerText == alertCategoryType)
                {
                    target = xn;
                    break;
                }
            }
            if (target != null)
            {
                xmlDocument[ROOT_NODE].RemoveChild(target);
                xmlDocument.Save(Environment.GetEnvironmentVariable("APPDATA") + APP_DATA_LSC + LSC_ALERT_FILE);
            }
        }

        /// <summary>
        /// Returns the first alert whose id matches, or a new default Alert when none does, never
        /// null, so a caller can tell a miss only by its default field values.
        /// </summary>
        public static Entity.Alert GetAlert(string alertCategoryType)
        {
            xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(Environment.GetEnvironmentVariable("APPDATA") + APP_DATA_LSC + LSC_ALERT_FILE);
            
            Entity.Alert alert = new Entity.Alert();

            foreach (XmlLinkedNode xn in xmlDocument[ROOT_NODE])
            {
                if (xn["id"].InnerText == alertCategoryType)
                {
                    alert.Category = xn["category"].InnerText;
                    alert.Description = xn["description"].InnerText;
                    alert.Id = xn["id"].InnerText;
                    if (xn["ignored"].InnerText != "")
                    {
                        alert.Ignored = Convert.ToBoolean(Convert.ToInt32(xn["ignored"].InnerText));
                    }
                    alert.Menu = xn["menu"].InnerText;
                    alert.Module = xn["module"].InnerText;
                    if (xn["remindMeDate"].InnerText != "")
                    {
                        alert.RemindDate = Convert.ToDateTime(xn["remindMeDate"].InnerText);
                    }
                    alert.TargetPipe = xn["targetPipe"].InnerText;
                    alert.Title = xn["title"].InnerText;
                    alert.Type = xn["type"].InnerText;
                    if (xn["visible"].InnerText != "")
                    {
                        alert.Visible = Convert.ToBoolean(Convert.ToInt32(xn["visible"].InnerText));
                    }
                    break;
                }
            }
            return alert;
        }
    }
}
