/*
 * Builds and maintains two XML documents for a device test run. The first is a summary with
 * device, location, request, permission, application and run sections. The second is a record with
 * one entry per image. CreateSummary and CreateRecord fill an empty XmlDocument from a DeviceInfo
 * and from values in GlobalVars. UpdateSummary rewrites device and location values in an existing
 * summary, then copies test and application fields back into the DeviceInfo. Node lookups match
 * element names exactly and search depth-first in document order; CreateNewNode and SetNodeValue
 * catch their own exceptions, so a failure while writing one node does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;
using Valnotix.Business.Entitys;
using Valnotix.Business.Global;

namespace Valnotix.Business.FileHelper
{
    /// <summary>
    /// Holds only static methods and no fields; the only shared state is read from GlobalVars (PC
    /// address, position, user e-mail), so results depend on what those held at call time.
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        ///     设置xml节点的值
        /// </summary>
        /// <param name="xmlDocument">xml文档</param>
        /// <param name="pNode">上级节点</param>
        /// <param name="nodeName">节点名称</param>
        /// <param name="value">节点值</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetNodeValue(XmlDocument xmlDocument, XmlNode pNode, string nodeName, object value)
        {
            // Any exception is swallowed, so the caller sees no outcome on failure: a null pNode,
            // or a null value when the node already exists (value.ToString() throws), leaves the
            // document unchanged.
            try
            {
                // Only direct children of pNode are checked, so a node of the same name deeper
                // down is not reused and a new child is appended instead.
                XmlNode node = GetChildNodeByName(pNode, nodeName);

                if (node == null)
                {
                    // A missing child is created on demand, which lets UpdateSummary fill a
                    // summary that lacks some of its fields.
                    CreateNewNode(xmlDocument, pNode, nodeName, value);
                }
                else
                {
                    // Setting InnerText replaces any existing children of the node with a single
                    // text node; an int value 42 is stored as "42".
                    node.InnerText = value.ToString();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///     设置同名节点的值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetNodeVlaue(XmlNodeList nodeList, string nodeName, object value)
        {
            // An exception at any depth ends the whole walk silently, and nodes already set stay
            // set.
            try
            {
                // Walks depth-first; at each level it stops at the first sibling whose name
                // matches, but matches already set inside earlier siblings' subtrees stay set, so
                // in <a><x/></a><x/> a search for x changes both x elements.
                foreach (XmlNode node in nodeList)
                    if (node.Name.Equals(nodeName))
                    {
                        node.InnerText = value.ToString();
                        break;
                    }
                    else if (node.ChildNodes.Count > 0)
                    {
                        SetNodeVlaue(node.ChildNodes, nodeName, value);
                    }
            }
            catch
            {
            }
        }

        /// <summary>
        ///     获取当前节点的子节点
        /// </summary>
        /// <param name="pNode">上级节点</param>
        /// <param name="nodeName">子节点名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlNode GetChildNodeByName(XmlNode pNode, string nodeName)
        {
            // Returns the first direct child whose Name equals nodeName by ordinal, case-sensitive
            // comparison, or null if none; a null pNode throws here, since this method has no
            // catch.
            XmlNode childNode = null;
            foreach (XmlNode node in pNode.ChildNodes)
                if (node.Name.Equals(nodeName))
                {
                    childNode = node;
                    break;
                }

            return childNode;
        }


        /// <summary>
        ///     通过名称查找节点
        /// </summary>
        /// <param name="xmlDocument">xml</param>
        /// <param name="nodeName">节点名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlNode GetNodeByName(XmlDocument xmlDocument, string nodeName)
        {
            XmlNode currentNode = null;
            // For each top-level child of the document, a name match ends the loop; otherwise a
            // child with children is searched through the list overload and its result overwrites
            // currentNode, so the result from the last such child is the one returned.
            foreach (XmlNode node in xmlDocument.ChildNodes)
            {
                if (node.Name == nodeName)
                {
                    currentNode = node;
                    break;
                }
                // Childless top-level nodes such as the XML declaration or a comment are skipped
                // without touching currentNode, so for documents built here the result is the
                // first match inside the root, or null.
                if (node.ChildNodes.Count > 0)
                    currentNode = GetNodeByName(node.ChildNodes, nodeName);
            }

            return currentNode;
        }

        /// <summary>
        ///     查找当前节点下指定名称节点
        /// </summary>
        /// <param name="nodeList">节点列表</param>
        /// <param name="nodeName">查找</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XmlNode GetNodeByName(XmlNodeList nodeList, string nodeName)
        {
            // Pre-order depth-first search: a node is tested before its descendants, and the first
            // match in document order ends the search at every level; in a summary, "appName"
            // under LocalRequire is found before the one under Application.
            XmlNode currentNode = null;
            foreach (XmlNode node in nodeList)
            {
                if (node.Name.Equals(nodeName))
                {
                    currentNode = node;
                    break;
                }
                if (node.ChildNodes.Count > 0)
                {
                    currentNode = GetNodeByName(node.ChildNodes, nodeName);
                    // Breaking only on a non-null result lets the search continue into later
                    // siblings when a subtree has no match.
                    if (currentNode != null)
                        break;
                }
            }

            return currentNode;
        }

        /// <summary>
        ///     获取节点上的值
        /// </summary>
        /// <param name="xmlDocument">xml文档</param>
        /// <param name="nodeName">节点名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNodeValue(XmlDocument xmlDocument, string nodeName)
        {
            // An absent node yields an empty string rather than null, so int.Parse callers in
            // UpdateSummary get a FormatException, which their catch blocks absorb.
            var nodeValue = string.Empty;
            XmlNode node = GetNodeByName(xmlDocument, nodeName);
            // InnerText concatenates all descendant text, so asking for a container such as
            // DeviceInfo returns its child values run together.
            if (node != null)
                nodeValue = node.InnerText;
            return nodeValue;
        }

        /// <summary>
        ///     创建新节点
        /// </summary>
        /// <param name="xml">XML文件</param>
        /// <param name="pNode">上级节点</param>
        /// <param name="name">节点名称</param>
        /// <param name="value">节点值</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlNode CreateNewNode(XmlDocument xml, XmlNode pNode, string name, object value)
        {
            // Returns null on failure, for example when name is not a valid XML name or pNode is
            // null; callers in this class ignore the return value, so a failed field is simply
            // absent.
            try
            {
                // AppendChild places the new element after existing children and does not check
                // for a same-named sibling, so repeated calls give duplicate elements.
                XmlNode node = pNode.AppendChild(xml.CreateElement(name));
                // A null value leaves an empty element, as with returnValues below.
                if (value != null)
                    node.InnerText = value.ToString();

                return node;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        ///     生成Summary.xml文件
        /// </summary>
        /// <param name="xmlSummary">xml文件</param>
        /// <param name="deviceInfo">DeviceInfo</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateSummary(XmlDocument xmlSummary, DeviceInfo deviceInfo)
        {
            // Expects an empty XmlDocument: if it already holds a declaration or a root,
            // AppendChild throws, the error is logged and nothing further is added.
            try
            {
                //创建xml文件
                XmlNode xmlnode = xmlSummary.CreateXmlDeclaration("1.0", "UTF-8", null);
                // The declaration is appended before the root because XmlDocument accepts a
                // declaration only as the first node.
                xmlSummary.AppendChild(xmlnode);
                XmlNode root = xmlSummary.CreateElement("ValnotixXml");
                xmlSummary.AppendChild(root);


                //生成DeviceInfo数据节点
                XmlNode deviceInfoNode = xmlSummary.CreateElement("DeviceInfo");
                // Each section is attached to root before its children are written, so if a
                // property read later throws, the sections already attached remain in a partly
                // built document.
                root.AppendChild(deviceInfoNode);
                // If deviceInfo.SummaryDevice is null, the NullReferenceException reaches the
                // catch after an empty DeviceInfo element is already attached.
                CreateNewNode(xmlSummary, deviceInfoNode, "serialnumber", deviceInfo.SummaryDevice.SerialNumber); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "imei", deviceInfo.SummaryDevice.Imei); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "syspfname", deviceInfo.SummaryDevice.SyspfName); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "fingermark", deviceInfo.SummaryDevice.FingerMark); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "devicemark", deviceInfo.SummaryDevice.DeviceMark); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "sdkver", deviceInfo.SummaryDevice.SdkVer); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "releaseVer", deviceInfo.SummaryDevice.ReleaseVer); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "brandname", deviceInfo.SummaryDevice.BrandName); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "modelname", deviceInfo.SummaryDevice.ModelName); //xml 描述文件 用
                // pcname takes GlobalVars.m_pc_ipaddress rather than a DeviceInfo value.
                CreateNewNode(xmlSummary, deviceInfoNode, "pcname", GlobalVars.m_pc_ipaddress); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "logicdpiwitdh", deviceInfo.SummaryDevice.DpiWidth); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "logicdpiheight", deviceInfo.SummaryDevice.DpiHeight); //xml 描述文件 用
                // network and netType are both written from NetType, so they carry the same text.
                CreateNewNode(xmlSummary, deviceInfoNode, "network", deviceInfo.SummaryDevice.NetType); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "operator", deviceInfo.SummaryDevice.OperatorCode); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "memtotal", deviceInfo.SummaryDevice.MemTotal); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "memfree", deviceInfo.SummaryDevice.MemFree); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "ramtotal", deviceInfo.SummaryDevice.RamTotal); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "ramavail", deviceInfo.SummaryDevice.RamAvail); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "romtotal", deviceInfo.SummaryDevice.RomTotal); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "romeavail", deviceInfo.SummaryDevice.RomAvail); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "sdcardtotal", deviceInfo.SummaryDevice.sdCardTotal); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "sdcardavail", deviceInfo.SummaryDevice.SdCardAvail); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "cpuinfo", deviceInfo.SummaryDevice.CpuInfo); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "cpufreqency", deviceInfo.SummaryDevice.CpuFreq); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "cpunumbers", deviceInfo.SummaryDevice.CpuNumbers); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "physicalmac", deviceInfo.SummaryDevice.MacAddress); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "localtime", deviceInfo.SummaryDevice.DeviceUserTime); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "netType", deviceInfo.SummaryDevice.NetType); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "phoneType", deviceInfo.SummaryDevice.PhoneType); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "simcountryiso", deviceInfo.SummaryDevice.SimCountryIso); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "networkcountryiso", deviceInfo.SummaryDevice.NetworkCountryIso); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "simoperator", deviceInfo.SummaryDevice.SimOperator); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "networkoperator", deviceInfo.SummaryDevice.NetworkOperator); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "simoperatorname", deviceInfo.SummaryDevice.SimOperatorName); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "networkoperatorname", deviceInfo.SummaryDevice.NetworkOperatorName); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "subscriberid", deviceInfo.SummaryDevice.SubscriberId); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "simserialnumber", deviceInfo.SummaryDevice.SimSerialNumber);
                //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "line1number", deviceInfo.SummaryDevice.Line1Number); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "networkroaming", deviceInfo.SummaryDevice.NetworkRoaming);
                //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "netspeedDown", deviceInfo.SummaryDevice.NetSpeedDown);
                //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "netspeedUp", deviceInfo.SummaryDevice.NetSpeedUp); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "netflow", deviceInfo.SummaryDevice.NetFlow); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "netflowup", deviceInfo.SummaryDevice.NetFlowUp); //xml 描述文件 用
                CreateNewNode(xmlSummary, deviceInfoNode, "netflowdown", deviceInfo.SummaryDevice.NetFlowDown); //xml 描述文件 用

                //生成Location数据节点
                XmlNode locationNode = xmlSummary.CreateElement("Location");
                root.AppendChild(locationNode);
                // Location values come from GlobalVars.m_Position, not from deviceInfo.
                CreateNewNode(xmlSummary, locationNode, "countryCode", GlobalVars.m_Position.CountryCode);
                CreateNewNode(xmlSummary, locationNode, "countryName", GlobalVars.m_Position.CountryName);
                CreateNewNode(xmlSummary, locationNode, "region", GlobalVars.m_Position.Region);
                CreateNewNode(xmlSummary, locationNode, "regionName", GlobalVars.m_Position.RegionName);
                CreateNewNode(xmlSummary, locationNode, "city", GlobalVars.m_Position.City);
                CreateNewNode(xmlSummary, locationNode, "longitude", GlobalVars.m_Position.Longitude);
                CreateNewNode(xmlSummary, locationNode, "latitude", GlobalVars.m_Position.Latitude);
                //生成LocalRequire数据节点
                XmlNode localRequireNode = xmlSummary.CreateElement("LocalRequire");
                root.AppendChild(localRequireNode);
                // Setting TestType to 2 on the caller's object before writing means testType is
                // "2" in every new summary, and the caller's DeviceInfo still holds 2 afterwards.
                deviceInfo.SummaryRequire.TestType = 2;
                CreateNewNode(xmlSummary, localRequireNode, "testType", deviceInfo.SummaryRequire.TestType);
                // networkType and securityKey are fixed values; appName here carries the user
                // e-mail under the same element name that Application uses for the application's
                // name.
                CreateNewNode(xmlSummary, localRequireNode, "networkType", 1);
                CreateNewNode(xmlSummary, localRequireNode, "securityKey", "");
                CreateNewNode(xmlSummary, localRequireNode, "appName", GlobalVars.m_user_email);

                //生成LocalPermission数据节点
                XmlNode localPermissionNode = xmlSummary.CreateElement("LocalPermission");
                root.AppendChild(localPermissionNode);
                // permission and shellIterval are written as empty elements.
                CreateNewNode(xmlSummary, localPermissionNode, "permission", "");
                CreateNewNode(xmlSummary, localPermissionNode, "shellIterval", "");
                // The Application and Runlnfo sections are written only when their DeviceInfo
                // parts are non-null, so a summary can end at LocalPermission.
                if (deviceInfo.SummaryApplication != null)
                {
                    //生成Application数据节点
                    XmlNode applicationNode = xmlSummary.CreateElement("Application");
                    root.AppendChild(applicationNode);
                    CreateNewNode(xmlSummary, applicationNode, "installAlways", deviceInfo.SummaryApplication.InstallAlways);
                    CreateNewNode(xmlSummary, applicationNode, "packageName", deviceInfo.SummaryApplication.PackageName);
                    CreateNewNode(xmlSummary, applicationNode, "startPath", deviceInfo.SummaryApplication.StartPath);
                    CreateNewNode(xmlSummary, applicationNode, "appLocalPath", deviceInfo.SummaryApplication.AppLocalPath);
                    CreateNewNode(xmlSummary, applicationNode, "appRemoteUrl", deviceInfo.SummaryApplication.AppRemoteUrl);
                    CreateNewNode(xmlSummary, applicationNode, "fileMd5Value", deviceInfo.SummaryApplication.FileMd5Value);
                    CreateNewNode(xmlSummary, applicationNode, "appName", deviceInfo.SummaryApplication.AppName);
                    CreateNewNode(xmlSummary, applicationNode, "iosBundleName", deviceInfo.SummaryApplication.IosBundleName);
                    CreateNewNode(xmlSummary, applicationNode, "appVersion", deviceInfo.SummaryApplication.AppVersion);
                    CreateNewNode(xmlSummary, applicationNode, "appFileSize", deviceInfo.SummaryApplication.AppFileSize);
                    CreateNewNode(xmlSummary, applicationNode, "appMinSdkVer", deviceInfo.SummaryApplication.AppMinSdkVer);
                    // textType is derived: a null or empty StartPath gives 2, any other StartPath
                    // gives 1.
                    CreateNewNode(xmlSummary, applicationNode, "textType",
                        string.IsNullOrEmpty(deviceInfo.SummaryApplication.StartPath) ? 2 : 1);
                    CreateNewNode(xmlSummary, applicationNode, "returnValues",null);
                }

                if (deviceInfo.SummaryRunInfo != null)
                {
                    //生成Runlnfo数据节点
                    XmlNode runlnfoNode = xmlSummary.CreateElement("Runlnfo");
                    root.AppendChild(runlnfoNode);
                    CreateNewNode(xmlSummary, runlnfoNode, "appDownloadTimeLen", deviceInfo.SummaryRunInfo.AppDownloadTimeLen);
                    CreateNewNode(xmlSummary, runlnfoNode, "binaryFileDownloadTimeLen",
                        deviceInfo.SummaryRunInfo.BinaryFileDownloadTimeLen);
                    CreateNewNode(xmlSummary, runlnfoNode, "appInstallTimeLen", deviceInfo.SummaryRunInfo.AppInstallTimeLen);
                    CreateNewNode(xmlSummary, runlnfoNode, "startTimeLen", deviceInfo.SummaryRunInfo.StartTimeLen);
                    CreateNewNode(xmlSummary, runlnfoNode, "runCountTimeLen", deviceInfo.SummaryRunInfo.RunCountTimeLen);
                    CreateNewNode(xmlSummary, runlnfoNode, "appUninstallTimeLen", deviceInfo.SummaryRunInfo.AppUninstallTimeLen);
                    CreateNewNode(xmlSummary, runlnfoNode, "binaryFileUploadTimeLen",
                        deviceInfo.SummaryRunInfo.BinaryFileUploadTimeLen);
                    CreateNewNode(xmlSummary, runlnfoNode, "errorCode", deviceInfo.SummaryRunInfo.ErrorCode);
                    CreateNewNode(xmlSummary, runlnfoNode, "error_msg", deviceInfo.SummaryRunInfo.ErrorMsg);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the caller gets no failure signal and the document
                // may be partly built.
                Log4.LogError(typeof (XmlHelper), ex.Message);
            }
        }

        /// <summary>
        ///     修改Summary.xml文件
        /// </summary>
        /// <param name="xmlSummary">xml文件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateSummary(XmlDocument xmlSummary, DeviceInfo di)
        {
            // The outer catch swallows everything, so a failure part-way leaves earlier node
            // writes and changes to di in place.
            try
            {
                //修改DeviceInfo
                var tmpNode = GetNodeByName(xmlSummary, "DeviceInfo");
                // syspfname and the netspeed and netflow elements are not set here, so they keep
                // the text CreateSummary wrote.
                SetNodeValue(xmlSummary, tmpNode, "serialnumber", di.SummaryDevice.SerialNumber);
                SetNodeValue(xmlSummary, tmpNode, "imei", di.SummaryDevice.Imei);
                SetNodeValue(xmlSummary, tmpNode, "fingermark", di.SummaryDevice.FingerMark);
                SetNodeValue(xmlSummary, tmpNode, "devicemark", di.SummaryDevice.DeviceMark);
                SetNodeValue(xmlSummary, tmpNode, "sdkver", di.SummaryDevice.SdkVer);
                SetNodeValue(xmlSummary, tmpNode, "releaseVer", di.SummaryDevice.ReleaseVer);
                SetNodeValue(xmlSummary, tmpNode, "brandname", di.SummaryDevice.BrandName);
                SetNodeValue(xmlSummary, tmpNode, "modelname", di.SummaryDevice.ModelName);
                SetNodeValue(xmlSummary, tmpNode, "pcname", GlobalVars.m_pc_ipaddress);
                SetNodeValue(xmlSummary, tmpNode, "pcname", GlobalVars.m_pc_ipaddress);
                SetNodeValue(xmlSummary, tmpNode, "logicdpiwitdh", di.SummaryDevice.DpiWidth);
                SetNodeValue(xmlSummary, tmpNode, "logicdpiheight", di.SummaryDevice.DpiHeight);
                SetNodeValue(xmlSummary, tmpNode, "network", di.SummaryDevice.NetType);
                SetNodeValue(xmlSummary, tmpNode, "operator", di.SummaryDevice.OperatorCode);
                SetNodeValue(xmlSummary, tmpNode, "memtotal", di.SummaryDevice.MemTotal);
                SetNodeValue(xmlSummary, tmpNode, "memfree", di.SummaryDevice.MemFree);
                SetNodeValue(xmlSummary, tmpNode, "ramtotal", di.SummaryDevice.RamTotal);
                SetNodeValue(xmlSummary, tmpNode, "ramavail", di.SummaryDevice.RamAvail);
                SetNodeValue(xmlSummary, tmpNode, "romtotal", di.SummaryDevice.RomTotal);
                SetNodeValue(xmlSummary, tmpNode, "romeavail", di.SummaryDevice.RomAvail);
                SetNodeValue(xmlSummary, tmpNode, "sdcardtotal", di.SummaryDevice.sdCardTotal);
                SetNodeValue(xmlSummary, tmpNode, "sdcardavail", di.SummaryDevice.SdCardAvail);
                SetNodeValue(xmlSummary, tmpNode, "cpuinfo", di.SummaryDevice.CpuInfo);
                SetNodeValue(xmlSummary, tmpNode, "cpufreqency", di.SummaryDevice.CpuFreq);
                SetNodeValue(xmlSummary, tmpNode, "cpunumbers", di.SummaryDevice.CpuNumbers);
                SetNodeValue(xmlSummary, tmpNode, "physicalmac", di.SummaryDevice.MacAddress);
                SetNodeValue(xmlSummary, tmpNode, "localtime", di.SummaryDevice.DeviceUserTime);
                SetNodeValue(xmlSummary, tmpNode, "netType", di.SummaryDevice.NetType);
                SetNodeValue(xmlSummary, tmpNode, "phoneType", di.SummaryDevice.PhoneType);
                SetNodeValue(xmlSummary, tmpNode, "simcountryiso", di.SummaryDevice.SimCountryIso);
                SetNodeValue(xmlSummary, tmpNode, "networkcountryiso", di.SummaryDevice.NetworkCountryIso);
                SetNodeValue(xmlSummary, tmpNode, "simoperator", di.SummaryDevice.SimOperator);
                SetNodeValue(xmlSummary, tmpNode, "networkoperator", di.SummaryDevice.NetworkOperator);
                SetNodeValue(xmlSummary, tmpNode, "simoperatorname", di.SummaryDevice.SimOperatorName);
                SetNodeValue(xmlSummary, tmpNode, "networkoperatorname", di.SummaryDevice.NetworkOperatorName);
                SetNodeValue(xmlSummary, tmpNode, "subscriberid", di.SummaryDevice.SubscriberId);
                SetNodeValue(xmlSummary, tmpNode, "simserialnumber", di.SummaryDevice.SimSerialNumber);
                SetNodeValue(xmlSummary, tmpNode, "line1number", di.SummaryDevice.Line1Number);
                SetNodeValue(xmlSummary, tmpNode, "networkroaming", di.SummaryDevice.NetworkRoaming);

                //修改Location
                tmpNode = GetNodeByName(xmlSummary, "Location");
                SetNodeValue(xmlSummary, tmpNode, "countryCode", GlobalVars.m_Position.CountryCode);
                SetNodeValue(xmlSummary, tmpNode, "countryName", GlobalVars.m_Position.CountryName);
                SetNodeValue(xmlSummary, tmpNode, "region", GlobalVars.m_Position.Region);
                SetNodeValue(xmlSummary, tmpNode, "regionName", GlobalVars.m_Position.RegionName);
                SetNodeValue(xmlSummary, tmpNode, "city", GlobalVars.m_Position.City);
                SetNodeValue(xmlSummary, tmpNode, "longitude", GlobalVars.m_Position.Longitude);
                SetNodeValue(xmlSummary, tmpNode, "latitude", GlobalVars.m_Position.Latitude);

                //修改SroceJsInfo
                di.SummaryRequire.TestId = GetNodeValue(xmlSummary, "testId");
                di.SummaryRequire.TestName = GetNodeValue(xmlSummary, "testName");
                tmpNode = GetNodeByName(xmlSummary, "LocalRequire");
                if (tmpNode != null)
                    CreateNewNode(xmlSummary, tmpNode, "appName", GlobalVars.m_user_email);
                try
                {
                    // The testType text is parsed: "3" gives 3, while a missing node ("") or
                    // non-numeric text throws and falls back to 2.
                    di.SummaryRequire.TestType = int.Parse(GetNodeValue(xmlSummary, "testType"));
                }
                catch
                {
                    di.SummaryRequire.TestType = 2;
                }

                //修改CptInfo
                tmpNode = GetNodeByName(xmlSummary, "Application");
                // The presence of an Application element decides the shape of di: if present, a
                // fresh SummaryApplication is filled from the document; if absent, the value is
                // null, which makes a later CreateSummary skip that section.
                if (tmpNode != null)
                {
                    // A new object replaces any previous one, so any value on the old object that
                    // is not read back below is lost.
                    di.SummaryApplication = new SummaryApplication();
                    try
                    {
                        // A failed parse leaves InstallAlways at whatever the new object starts
                        // with.
                        di.SummaryApplication.InstallAlways = int.Parse(GetNodeValue(xmlSummary, "installAlways"));
                    }
                    catch
                    {
                    }
                    // These reads search the whole document and take the first element of each
                    // name, not only children of the Application node.
                    di.SummaryApplication.PackageName = GetNodeValue(xmlSummary, "packageName");
                    di.SummaryApplication.StartPath = GetNodeValue(xmlSummary, "startPath");
                    di.SummaryApplication.AppLocalPath = GetNodeValue(xmlSummary, "appLocalPath");
                    di.SummaryApplication.AppRemoteUrl = GetNodeValue(xmlSummary, "appRemoteUrl");
                    di.SummaryApplication.FileMd5Value = GetNodeValue(xmlSummary, "fileMd5Value");
                    // appName is read from the Application node, not LocalRequire's (the user e-mail).
                    di.SummaryApplication.AppName = GetChildNodeByName(tmpNode, "appName")?.InnerText;
                    di.SummaryApplication.IosBundleName = GetNodeValue(xmlSummary, "iosBundleName");
                    di.SummaryApplication.AppVersion = GetNodeValue(xmlSummary, "appVersion");
                    try
                    {
                        // AppFileSize and AppMinSdkVer parse the same way, and each falls back
                        // silently to the new object's initial value.
                        di.SummaryApplication.AppFileSize = int.Parse(GetNodeValue(xmlSummary, "appFileSize"));
                    }
                    catch
                    {
                    }
                    try
                    {
                        di.SummaryApplication.AppMinSdkVer = int.Parse(GetNodeValue(xmlSummary, "appMinSdkVer"));
                    }
                    catch
                    {
                    }
                }
                else
                {
                    di.SummaryApplication = null;
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        ///     生成record.xml文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CreateRecord(XmlDocument xmlRecord, DeviceInfo deviceInfo, List<ScriptImageInfo> imageList)
        {
            // success stays true unless an exception reaches this method's catch; failures inside
            // CreateNewNode are swallowed there and do not clear it.
            var success = true;
            try
            {
                //创建xml文件
                XmlNode xmlnode = xmlRecord.CreateXmlDeclaration("1.0", "UTF-8", null);
                // As in CreateSummary, the declaration goes first and the document must be empty,
                // or AppendChild throws and the method returns false.
                xmlRecord.AppendChild(xmlnode);
                XmlNode root = xmlRecord.CreateElement("record");
                xmlRecord.AppendChild(root);
                //基础数据

                CreateNewNode(xmlRecord, root, "testId", deviceInfo.SummaryRequire.TestId); //xml 描述文件 用
                // The record root holds testId and the DPI sizes directly, ahead of the images
                // list; testId comes from SummaryRequire, which UpdateSummary fills from the
                // summary.
                CreateNewNode(xmlRecord, root, "dpiwitdh", deviceInfo.SummaryDevice.DpiWidth); //xml 描述文件 用
                CreateNewNode(xmlRecord, root, "dpiheight", deviceInfo.SummaryDevice.DpiHeight); //xml 描述文件 用
                //生成Images数据节点
                XmlNode imagesNode = xmlRecord.CreateElement("images");
                root.AppendChild(imagesNode);

                // Images are numbered from 1 in list order, and only the number of entries is
                // used, not the ScriptImageInfo contents; three entries give uploadId 1, 2, 3 and
                // imageName 1.png, 2.png, 3.png.
                int tmpIndex = 1;
                // A null imageList throws here, so the method returns false with the header nodes
                // already added.
                foreach (ScriptImageInfo sii in imageList)
                {
                    XmlNode imageNode = xmlRecord.CreateElement("image");
                    imagesNode.AppendChild(imageNode);
                    CreateNewNode(xmlRecord, imageNode, "uploadId", tmpIndex);
                    CreateNewNode(xmlRecord, imageNode, "imageName", tmpIndex + ".png");
                    // Every image starts with its judgement and location fields at 0 or empty
                    // text.
                    CreateNewNode(xmlRecord, imageNode, "judgeMainResult", 0);
                    CreateNewNode(xmlRecord, imageNode, "judgeDownLoadResult", 0);
                    CreateNewNode(xmlRecord, imageNode, "judgeInstallResult", 0);
                    CreateNewNode(xmlRecord, imageNode, "judgeStartResult", 0);
                    CreateNewNode(xmlRecord, imageNode, "judgeErrorJumpResult", "");
                    CreateNewNode(xmlRecord, imageNode, "error_point", "");
                    CreateNewNode(xmlRecord, imageNode, "error_line", "");
                    CreateNewNode(xmlRecord, imageNode, "location_point", "");
                    CreateNewNode(xmlRecord, imageNode, "located", 0);
                    CreateNewNode(xmlRecord, imageNode, "locationPoint", 0);
                    CreateNewNode(xmlRecord, imageNode, "loadRecordPoint", 0);
                    CreateNewNode(xmlRecord, imageNode, "jumpFocusWindow", "0");
                    tmpIndex++;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }
    }
}
