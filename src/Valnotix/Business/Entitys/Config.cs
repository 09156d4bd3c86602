/*
 * Holds the application's settings in memory and moves them to and from an XML file in the config
 * directory. The constructor sets the defaults. ReadConfig fills the three folder paths from
 * Common and then, if the file exists, overrides values one by one. SetFirstUseCloud writes the
 * single cloud flag back to the file and copies it into the shared GlobalVars.m_sys_config. Each
 * numeric value is parsed on its own, so a bad value keeps the earlier one instead of stopping the
 * read.
 */
namespace Valnotix.Business.Entitys
{
    using System;
    using System.IO;
    using System.Xml;

    using log4net;

    using Valnotix.Business.Global;
    using Valnotix.Business.Log;
    using Valnotix.Business.FileHelper;
    

    public class Config
    {
        #region Fileld

        private int commonHide;
        private int commonExit;
        private int commonExitNotify;

        private string fileAppPath;
        private string fileScriptPath;
        private string fileRunPath;

        private int netUseProxy;
        private string netAddress;
        private int netPort;
        private string netUserName;
        private string netPassword;
        private string netDomain;

        private int isFirstUseCloud;
        private int freeFreque;

        private string did;
        private string token;

        #endregion

        #region Construction

        /// <summary>
        /// Defaults used when the file is missing or a value fails to parse: netUseProxy is -1,
        /// both exit settings and isFirstUseCloud are 1, and commonHide is 0. netPort and
        /// freeFreque stay 0.
        /// </summary>
        public Config()
        {
            this.netUseProxy = -1;
            this.commonExitNotify = 1;
            this.isFirstUseCloud = 1;
            this.commonExit = 1;
            this.commonHide = 0;
        }

        #endregion

        #region Common

        public int CommonHide
        {
            get { return commonHide; }
            set { commonHide = value; }
        }

        public int CommonExit
        {
            get { return commonExit; }
            set { commonExit = value; }
        }

        public int CommonExitNotify
        {
            get { return commonExitNotify; }
            set { commonExitNotify = value; }
        }

        #endregion

        #region Path

        public string FileAppPath
        {
            get { return fileAppPath; }
            set { fileAppPath = value; }
        }

        public string FileScriptPath
        {
            get { return fileScriptPath; }
            set { fileScriptPath = value; }
        }

        public string FileRunPath
        {
            get { return fileRunPath; }
            set { fileRunPath = value; }
        }

        #endregion

        #region Net

        public int NetUseProxy
        {
            get { return netUseProxy; }
            set { netUseProxy = value; }
        }

        public string NetAddress
        {
            get { return netAddress; }
            set { netAddress = value; }
        }

        public int NetPort
        {
            get { return netPort; }
            set { netPort = value; }
        }

        public string NetUserName
        {
            get { return netUserName; }
            set { netUserName = value; }
        }

        public string NetPassword
        {
            get { return netPassword; }
            set { netPassword = value; }
        }

        public string NetDomain
        {
            get { return netDomain; }
            set { netDomain = value; }
        }

        #endregion

        #region Cloud

        public int IsFirstUseCloud
        {
            get { return isFirstUseCloud; }
            set { isFirstUseCloud = value; }
        }

        public int FreeFreque
        {
            get { return freeFreque; }
            set { freeFreque = value; }
        }

        public string Did
        {
            get { return did; }
            set { did = value; }
        }

        public string Token
        {
            get { return token; }
            set { token = value; }
        }

        #endregion

        #region Public Method

        public void ReadConfig()
        {
            try
            {
                // Paths are set from Common first so they have values even without a config file.
                this.FileAppPath = Common.GetAppsDirPath();
                this.FileScriptPath = Common.GetLocalScriptsDirPath();
                this.FileRunPath = Common.GetRunResultDirPath();
                string filePath = Path.Combine(Common.GetConfigDirPath(), Xml.configFileName);
                XmlDocument doc = new System.Xml.XmlDocument();
                // Without a file, every other setting keeps its constructor default.
                if (File.Exists(filePath))
                {
                    doc.Load(filePath);
                    int value = -1;
                    // Example: if the commonHide value reads "abc", int.Parse throws and the empty
                    // catch swallows it, so CommonHide stays 0. The other values are still read.
                    try
                    {
                        value = int.Parse(XmlHelper.GetNodeValue(doc, Xml.commonHide));
                        this.CommonHide = value;
                    }
                    catch
                    {
                    }
                    try
                    {
                        value = int.Parse(XmlHelper.GetNodeValue(doc, Xml.commonExit));
                        this.CommonExit = value;
                    }
                    catch
                    {
                    }
                    try
                    {
                        value = int.Parse(XmlHelper.GetNodeValue(doc, Xml.commonExitNotify));
                        this.CommonExitNotify = value;
                    }
                    catch
                    {
                    }

                    // Path overrides go to GlobalVars.m_sys_config, and they reach this instance
                    // only if it is that object. They apply only when the node value is non-empty,
                    // so an empty node keeps the Common default.
                    string vs = XmlHelper.GetNodeValue(doc, Xml.fileAppPath);
                    if (!string.IsNullOrEmpty(vs))
                        GlobalVars.m_sys_config.FileAppPath = vs;

                    vs = XmlHelper.GetNodeValue(doc, Xml.fileScriptPath);
                    if (!string.IsNullOrEmpty(vs))
                        GlobalVars.m_sys_config.FileScriptPath = vs;

                    vs = XmlHelper.GetNodeValue(doc, Xml.fileRunPath);
                    if (!string.IsNullOrEmpty(vs))
                        GlobalVars.m_sys_config.FileRunPath = vs;



                    // String settings are taken as GetNodeValue returns them, with no empty check,
                    // so they always replace the earlier value.
                    this.NetAddress = XmlHelper.GetNodeValue(doc, Xml.netAddress);
                    try
                    {
                        string vs1 = XmlHelper.GetNodeValue(doc, Xml.netPort);
                        // An empty port value is skipped, and NetPort keeps its earlier value.
                        if (!string.IsNullOrEmpty(vs1))
                            this.NetPort = int.Parse(vs1);
                    }
                    catch
                    {
                    }
                    this.NetUserName = XmlHelper.GetNodeValue(doc, Xml.netUserName);
                    // The password is held encrypted in the file and decrypted with DesDecrypt
                    // under Encrypt.LOGIN_KEY as it is read.
                    this.NetPassword = Encrypt.DesDecrypt(Encrypt.LOGIN_KEY, XmlHelper.GetNodeValue(doc, Xml.netPassword));
                    this.NetDomain = XmlHelper.GetNodeValue(doc, Xml.netDomain);
                    try
                    {
                    
                        this.NetUseProxy = int.Parse(XmlHelper.GetNodeValue(doc, Xml.netUseProxy));
                    }
                    catch
                    {
                    }
                    vs = XmlHelper.GetNodeValue(doc, Xml.isFirstUseCloud);
                    // IsFirstUseCloud changes only for a non-empty value that parses. Otherwise
                    // the default of 1 remains.
                    if (!string.IsNullOrEmpty(vs))
                    {
                        try
                        {
                            this.IsFirstUseCloud = int.Parse(vs);
                        }
                        catch
                        {
                        }
                    }

                    try
                    {
                        this.FreeFreque = int.Parse(XmlHelper.GetNodeValue(doc, Xml.freeFreque));
                    }
                    catch
                    {
                    }

                    this.Did = XmlHelper.GetNodeValue(doc, Xml.did);
                    this.Token = XmlHelper.GetNodeValue(doc, Xml.token);
                }
            }
            catch (Exception ex)
            {
                // An error outside the per-value catches, such as a file that fails to load as
                // XML, ends the read. Values set before it stay in place.
                Log4.LogError(this, ex);
            }
        }

        /// <summary>
        /// Writes the current IsFirstUseCloud to the file, then mirrors it into
        /// GlobalVars.m_sys_config. A missing file is created with an XML declaration and a project
        /// root.
        /// </summary>
        public void SetFirstUseCloud()
        {
            try
            {
                string filePath = Path.Combine(Common.GetConfigDirPath(), Xml.configFileName);
                XmlDocument doc = new System.Xml.XmlDocument();
                XmlNode nodeRoot = null;
                if (File.Exists(filePath))
                {
                    doc.Load(filePath);
                    // An existing file gets the flag under its common node, while a new file uses
                    // the project node as root.
                    nodeRoot = XmlHelper.GetNodeByName(doc, Xml.commonNode);
                }
                else
                {
                    XmlDeclaration newXmlDeclaration = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                    doc.AppendChild(newXmlDeclaration);

                    nodeRoot = doc.CreateElement(Xml.projectNode);
                    doc.AppendChild(nodeRoot);
                }

                // An existing flag node is reused, so repeated calls update one node rather than
                // adding more.
                XmlNode subNode = XmlHelper.GetNodeByName(doc, Xml.isFirstUseCloud);
                if (subNode == null)
                    subNode = XmlHelper.CreateNewNode(doc, nodeRoot, Xml.isFirstUseCloud, null);
                XmlHelper.SetNodeValue(doc, subNode, Xml.value, this.IsFirstUseCloud);
                // The global copy changes only after the save succeeds. A failed load or save is
                // logged and leaves it as it was.
                doc.Save(filePath);
                GlobalVars.m_sys_config.IsFirstUseCloud = this.isFirstUseCloud;
            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex);
            }
        }

        #endregion

    }
}
