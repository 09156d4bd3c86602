/*
 * Builds the product-registration alert for the alert framework through the Create override.
 * Create looks at the stored registration date, the network state, the machine's registration date
 * and the status of an online registration request. From these it adds at most one non-critical
 * alert through createNonCritalAlert, choosing its description. GetOnlineRegisterResponseStatus
 * reduces the web request to a single HTTP status and maps failures to NotFound or
 * ServiceUnavailable.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Business.Alert
{
    public sealed class ProductRegistrationAlertBusiness : AlertBusiness
    {
        [DllImport("wininet.dll",EntryPoint="InternetGetConnectedState")]  
        private extern static bool InternetGetConnectedState(out int desc,int reserved);

        private const string ALERT_TITLE = "ProductRegistrationAlertTitle";
        private const string NOT_REGISTERED_DESCRIPTION = "ProductRegistrationNotRegisteredAlert";
        private const string SERVER_OUT_DESCRIPTION = "ProductRegistrationServerOutAlert";
        private const string NOT_CONNECTED_DESCRIPTION = "ProductRegistrationNotConnectedAlert";

        protected override List<Entity.Alert> Create()
        {

            HttpStatusCode onlineRegisterHttpResponse;
            string machineRegistrationDate = string.Empty;
            string registrationDateFromSettings = string.Empty;

            // The online request is made first on every call, so Create can wait up to the
            // 100-second timeout whichever branch follows.
            onlineRegisterHttpResponse = GetOnlineRegisterResponseStatus();
            machineRegistrationDate = ProductRegistrationBusiness.GetMachineRegistrationDate();
            registrationDateFromSettings = ProductRegistrationBusiness.GetRegistrationDateFromSettings();
            
            // No alert is added when a registration date is stored. Otherwise being offline takes
            // priority, and only a connected machine with no machine date has its HTTP status
            // checked: 404 means not registered, 503 means the server is out, and any other status
            // such as 200 adds nothing.
            if (string.IsNullOrEmpty(registrationDateFromSettings))
            {
                if (!IsConnectedToInternet())
                {
                    createNonCritalAlert(NOT_CONNECTED_DESCRIPTION);
                }
                else
                {
                    if (machineRegistrationDate == string.Empty)
                    {
                        switch (onlineRegisterHttpResponse)
                        {
                            case HttpStatusCode.NotFound:
                                createNonCritalAlert(NOT_REGISTERED_DESCRIPTION);
                                break;
                            case HttpStatusCode.ServiceUnavailable:
                                createNonCritalAlert(SERVER_OUT_DESCRIPTION);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            
            // Returns null, not an empty list, when no alert was added.
            if (this.Alerts.Count != 0)
            {
                return this.Alerts;
            }
            else
            {
                return null;
            }  
        }
        /// <summary>
        ///用来获得登陆网站的返回信息
        /// </summary>
        /// <returns></returns>
        public static HttpStatusCode GetOnlineRegisterResponseStatus()
        {
            // Starts as ServiceUnavailable, so an exception whose message matches neither branch
            // below also reports ServiceUnavailable.
            HttpStatusCode responseStatusCode = HttpStatusCode.ServiceUnavailable;     
            string serialNumber = ProductRegistrationBusiness.GetSerialNumber();
            string webConfigAdress = ProductRegistrationBusiness.GetWebAdress();
            
            WebRequest request = null;
            WebResponse response = null;

            try
            {
                // The configured address is a format string whose {0} receives the serial number;
                // Timeout is in milliseconds, so 100000 is 100 seconds.
                request = WebRequest.Create(string.Format(webConfigAdress, serialNumber));
                request.Timeout = 100000;
                response = request.GetResponse();
                responseStatusCode = ((HttpWebResponse)response).StatusCode;
            }
            catch (Exception e)
            {
                // HTTP error statuses arrive as exceptions from GetResponse, so the status is
                // recovered from the message text; a message containing "(404) Not Found" yields
                // NotFound.
                if (e.Message.Contains("404"))
                {
                    responseStatusCode = HttpStatusCode.NotFound;
                }
                else if (e.Message.Contains("503") || e.Message.Contains("The operation has timed out"))
                {
                    responseStatusCode = HttpStatusCode.ServiceUnavailable;
                }
            }

            if (response != null)
                response.Close();

            return responseStatusCode;
        }

        /// <summary>
        /// Every description uses the same Id, Category and target module, so AlertFileWriter's
        /// GetAlert and RemoveAlert treat the three variants as one alert.
        /// </summary>
        private void createNonCritalAlert(string description)
        {
            Entity.Alert alert = new Entity.Alert();

            alert.Id = "ProductRegistrationPerformance";
            alert.Title = ALERT_TITLE;
            alert.Category = "ProductRegistrationPerformance";
            alert.Description = description;
            alert.Type = "NonCritical";
            alert.Module = "productRegistrationScreen";
            alert.Menu = "support";
            alert.Img = "productRegistrationAlert";
            alert.Ignored = false;
            alert.Visible = true;

            this.Alerts.Add(alert);
        }

        /// <summary>
        /// Returns the Win32 InternetGetConnectedState result; the connection-flags out value is
        /// discarded.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            int Desc;
            return InternetGetConnectedState(out Desc, 0);
        }
    }
}
