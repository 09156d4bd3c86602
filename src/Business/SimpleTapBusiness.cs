/*
 * Writes a fresh lscStatus.xml under %APPDATA%\LSC\Local Store. It lists nine screens as item
 * elements with id, label and status "None", all under one items root. CreateSimpleTapXML sets up
 * the shared static document and items element that CreateNode appends to, so CreateNode works
 * only after that setup. The directory is created when missing, and any existing file is
 * overwritten.
 */
using System;

using System.Xml;
using System.IO;

namespace Business
{
    public static class SimpleTapBusiness
    {
        private static string APPDATA_LSC = @"\LSC\Local Store\";
        private static string LSC_STATUS_FILE = @"lscStatus.xml";

        private static XmlDocument xmlDocument;
        private static XmlElement itemElement;

        public static void CreateSimpleTapXML()
        {
            xmlDocument = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
            XmlElement root = xmlDocument.DocumentElement;
            xmlDocument.InsertBefore(xmldecl, root);
            itemElement = xmlDocument.CreateElement("items");

            CreateNode("hardDriveScreen", "Storage devices", "None");
            CreateNode("memoryScreen", "Memory", "None");
            CreateNode("backupScreen", "Backup", "None");
            CreateNode("latestUpdatesScreen", "Software updates", "None");
            CreateNode("virusScreen", "Virus protection", "None");
            CreateNode("firewallScreen", "Firewall", "None");
            CreateNode("hardwareCheckScreen", "Hardware scan", "None");
            CreateNode("deviceManagerScreen", "Device manager", "None");
            CreateNode("warrantyScreen", "Warranty", "None");

            var dirInfo = new DirectoryInfo(Environment.GetEnvironmentVariable("APPDATA") + APPDATA_LSC);
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            xmlDocument.Save(Environment.GetEnvironmentVariable("APPDATA") + APPDATA_LSC + LSC_STATUS_FILE);
        }

        private static void CreateNode(string id, string label, string status)
        {
            var xmlElement = xmlDocument.CreateElement("item");
            xmlElement.SetAttribute("id", id);
            xmlElement.SetAttribute("label", label);
            xmlElement.SetAttribute("status", status);
            itemElement.AppendChild(xmlElement);
            // Re-appending the same items element moves it rather than adding a second root, so
            // the document keeps a single root holding every item.
            xmlDocument.AppendChild(itemElement);
        }

    }
}
