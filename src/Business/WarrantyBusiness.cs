/*
 * Fetches warranty details for this machine from a web service and returns them as a one-record
 * list. GetWarrantyData builds the request XML from the machine type, product and serial number
 * read through InitialValuesBusiness. It sends the request when InternetGetConnectedState reports
 * a connection and parses the reply with populateWarrantyProperties. convertToDictionary then
 * flattens the resulting Warranty into strings. The record always carries statusCode:
 * NotConnected, NotFound or NotAvailable on failure, or the HTTP status name next to the warranty
 * fields on success.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Net;
using System.IO;
using System.Xml;
using Entity;
using System.Reflection;
using System.Xml.Schema;
using System.Management;
using System.Runtime.InteropServices;

namespace Business
{
    public static class WarrantyBusiness
    {
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern Boolean InternetGetConnectedState(out int lpdwFlags, int dwReserved);

        private static string WEB_SERVICE = "https://warranty-service.example/ibapp/POIRequest.jsp?xml={0}";
        /// <summary>
        /// {0} receives an optional product element and {1} the serial number.
        /// </summary>
        private static string PARAMETER = "<wiInputForm source='ibase'>"
                                        + "<id>APP_ID_PLACEHOLDER</id>"
                                        + "<pw>PASSWORD_PLACEHOLDER</pw>"
                                        + "<language>English</language>"
                                        + "<type>1141</type>"
                                        + "{0}"
                                        + "<serial>{1}</serial>"
                                        + "<country>892</country>"
                                        + "<machine/><parts/><service/><upma/><entitle/><contract/>"
                                        + "</wiInputForm>";

        public static List<Dictionary<string, string>> GetWarrantyData()
        {
            List<Dictionary<string, string>> warrantyData = new List<Dictionary<string, string>>();
            Dictionary<string, string> properties = new Dictionary<string, string>();

            WebRequest webRequest = null;
            WebResponse webResponse = null;
            StreamReader streamReader = null;

            string response = string.Empty;
            string statusCode = string.Empty;
            Warranty warranty = null;

            // The product element is sent for every machine type except the two compared here in
            // upper case. Each comparison calls InitValues again.
            string maquinaProduct = (getMachineType() != "LENOVOCONSUMER" && getMachineType() != "IDEAPAD" ? @"<product>" + getProduct() + "</product>" : "");
            string serialNumber = getSerialNumber();
            string paramString = string.Format(PARAMETER, maquinaProduct, serialNumber);

            try
            {
                if(IsConnectedToInternet())
                {
                    webRequest = WebRequest.Create(string.Format(WEB_SERVICE, paramString));
                    // Timeout is in milliseconds, so the request waits up to 10 seconds. A timeout
                    // or an HTTP error status makes GetResponse throw, which ends in NotAvailable.
                    webRequest.Timeout = 10000;
                    webResponse = webRequest.GetResponse();
                    // statusCode holds the enum name, for example "OK" for status 200.
                    statusCode = ((HttpWebResponse)webResponse).StatusCode.ToString();
                    // The body is decoded as ISO-8859-1 whatever the response headers declare.
                    streamReader = new StreamReader(webResponse.GetResponseStream(), Encoding.GetEncoding("ISO-8859-1"));
                    response = streamReader.ReadToEnd();
                    warranty = populateWarrantyProperties(response);
                    if(warranty == null)
                    {
                        properties.Clear();
                        warrantyData.Clear();
                        
                        properties.Add("statusCode", "NotFound");
                        warrantyData.Add(properties);
                    }
                }
                else
                {
                    properties.Clear();
                    warrantyData.Clear();

                    properties.Add("statusCode", "NotConnected");
                    warrantyData.Add(properties);
                }
            }
            catch (Exception)
            {
                // Clearing first discards anything added before the failure, so the result holds
                // only this single statusCode record.
                properties.Clear();
                warrantyData.Clear();

                properties.Add("statusCode", "NotAvailable");
                warrantyData.Add(properties);
            }
            finally
            {
                // The properties map is still empty only when a warranty was parsed, because every
                // failure path has already added a statusCode. In that case the warranty fields
                // and the HTTP status fill the record. The reader and the response are closed on
                // every path.
                if (properties.Count == 0)
                {
                    foreach (KeyValuePair<string, string> property in convertToDictionary(warranty))
                    {
                        properties.Add(property.Key, property.Value);
                    }

                    properties.Add("statusCode", statusCode);
                    warrantyData.Add(properties);
                }
                if (streamReader != null)
                {
                    streamReader.Close();
                }
                if (webResponse != null)
                {
                    webResponse.Close();
                }
            }
            
            return warrantyData;
        }

        /// <summary>
        /// Reflects over Warranty's public properties, one key per property name. Boxing a
        /// DateTime? that has a value yields a plain DateTime, so nullable dates are also formatted
        /// by Util.GetFormattedDate. Null values become "", and for a null warranty every key keeps
        /// the initial empty string.
        /// </summary>
        private static Dictionary<string, string> convertToDictionary(Warranty warranty)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            PropertyInfo[] warrantyProperties = typeof(Warranty).GetProperties();
            string propertyValue = string.Empty;

            foreach (PropertyInfo property in warrantyProperties)
            {
                if (warranty != null)
                {
                    if (property.GetValue(warranty, null) != null)
                    {
                        if (property.GetValue(warranty, null).GetType().FullName == "System.DateTime")
                        {
                            propertyValue = Util.GetFormattedDate(Convert.ToDateTime(property.GetValue(warranty, null)));
                        }
                        else
                        {
                            propertyValue = property.GetValue(warranty, null).ToString();
                        }
                    }
                    else
                    {
                        propertyValue = "";
                    }
                }

                dictionary.Add(property.Name, propertyValue);
            }

            return dictionary;
        }

        private static Warranty populateWarrantyProperties(string response)
        {
            DateTime? maxDateSDF = null;
            DateTime? currentDate = null;
            string sdfDesc = string.Empty;
            string mSDF = string.Empty;
            Warranty warranty = null;

            XmlDocument wiXmlDocument = new XmlDocument();
            // With XmlResolver set to null, LoadXml fetches no external DTDs or entities.
            // Malformed XML throws, which the caller reports as NotAvailable.
            wiXmlDocument.XmlResolver = null;
            wiXmlDocument.LoadXml(response);

            // Returns null unless the root is wiOutputForm with a warrantyInfo child. The indexers
            // return the first child element of that name or null, so a missing machineInfo,
            // serviceInfo, upmaList or field element throws NullReferenceException and ends in
            // NotAvailable.
            if (wiXmlDocument["wiOutputForm"] != null && wiXmlDocument["wiOutputForm"]["warrantyInfo"] != null)
            {
                warranty = new Warranty();
                warranty.buildDate = getDateFromString(wiXmlDocument["wiOutputForm"]["warrantyInfo"]["machineInfo"]["buildDate"].InnerText);
                warranty.model = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["machineInfo"]["model"].InnerText;
                warranty.product = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["machineInfo"]["product"].InnerText;
                warranty.serial = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["machineInfo"]["serial"].InnerText;
                warranty.status = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["machineInfo"]["status"].InnerText;
                warranty.type = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["machineInfo"]["type"].InnerText;

                warranty.channelId = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["serviceInfo"]["channelid"].InnerText;
                warranty.countryCode = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["serviceInfo"]["countryCode"].InnerText;
                warranty.countryDesc = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["serviceInfo"]["countryDesc"].InnerText;
                warranty.geo = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["serviceInfo"]["geo"].InnerText;
                warranty.sdf = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["serviceInfo"]["sdf"].InnerText;
                warranty.sdfDesc = wiXmlDocument["wiOutputForm"]["warrantyInfo"]["serviceInfo"]["sdfDesc"].InnerText;
                warranty.shipDate = getDateFromString(wiXmlDocument["wiOutputForm"]["warrantyInfo"]["serviceInfo"]["shipDate"].InnerText);
                warranty.warStart = getDateFromString(wiXmlDocument["wiOutputForm"]["warrantyInfo"]["serviceInfo"]["warstart"].InnerText);
                warranty.wed = getDateFromString(wiXmlDocument["wiOutputForm"]["warrantyInfo"]["serviceInfo"]["wed"].InnerText);
                
                // Keeps the description of the upma entry with the latest mEndDate among those whose
                // mSDF has 1 to 3 characters. Once a dated entry is held, undated entries and
                // entries that are not later are skipped; a tie keeps the earlier one.
                if (wiXmlDocument["wiOutputForm"]["warrantyInfo"]["upmaList"]["upma"] != null)
                {
                    // Every child node of upmaList is visited. Each must have mSDF, plus mEndDate
                    // and mSDFDesc when its mSDF qualifies.
                    foreach (XmlLinkedNode node in wiXmlDocument["wiOutputForm"]["warrantyInfo"]["upmaList"])
                    {
                        mSDF = node["mSDF"].InnerText;
                        if (mSDF != null && mSDF != "" && mSDF.Length <= 3)
                        {
                            currentDate = getDateFromString(node["mEndDate"].InnerText);
                            // Example: entries ("ABC", 2020-01-01), ("AB", 2021-05-01) and
                            // ("ABCD", 2022-01-01) keep the second description. The third is
                            // skipped for its length, and the second is later than the first.
                            if (maxDateSDF != null && (currentDate == null || currentDate <= (DateTime)maxDateSDF))
                            {
                                continue;
                            }
                            maxDateSDF = currentDate;
                            sdfDesc = node["mSDFDesc"].InnerText;
                        }
                    }
                }
                warranty.msdfDate = maxDateSDF;
                warranty.msdfDesc = sdfDesc;

                if (wiXmlDocument["wiOutputForm"]["xmlMessages"] != null)
                {
                    foreach (XmlLinkedNode node in wiXmlDocument["wiOutputForm"]["xmlMessages"])
                    {
                        // Only the first message whose type attribute is "error" is kept, and
                        // messages of other types are ignored.
                        if (node.Attributes["type"].Value == "error")
                        {
                            warranty.error = node.InnerText;
                            break;
                        }
                    }
                }
            }
            
            return warranty;
        }

        /// <summary>
        /// Accepts exactly three dash-separated numbers in year-month-day order: "2021-05-01" gives
        /// 1 May 2021, while "" or "2021/05/01" gives null. Non-numeric or out-of-range parts
        /// throw.
        /// </summary>
        private static DateTime? getDateFromString(string strDate)
        {
            DateTime? dateTime = null;

            string[] formattedDate = strDate.Split(new char[] { '-' });
            if(formattedDate != null && formattedDate.Length.Equals(3))
            {
                dateTime = new DateTime(Convert.ToInt32(formattedDate[0]), Convert.ToInt32(formattedDate[1]), Convert.ToInt32(formattedDate[2]));
            }
            
            return dateTime;
        }

        /// <summary>
        /// Each of these getters calls InitValues anew and reads the named value from its first
        /// record.
        /// </summary>
        private static string getMachineType()
        {
            return InitialValuesBusiness.InitValues()[0]["MachineType"].ToUpper();
        }

        private static string getProduct()
        {
            return InitialValuesBusiness.InitValues()[0]["Product"];
        }
        
        private static string getSerialNumber()
        {
            return InitialValuesBusiness.InitValues()[0]["SerialNumber"];
        }

        /// <summary>
        /// Verifica se a máquina está conectada à internet.
        /// </summary>
        /// <returns>True caso a máquina esteja conectada. False caso contrário.</returns>
        public static bool IsConnectedToInternet()
        {
            // The connection-type flags are discarded and only the true/false result is used; the
            // reserved argument is passed as 0.
            int Desc;
            return InternetGetConnectedState(out Desc, 0);
        }
    }
}
