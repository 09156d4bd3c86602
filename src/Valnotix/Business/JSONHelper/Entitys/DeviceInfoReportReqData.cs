/*
 * Holds the request data for one device report, with location and network fields taken from the
 * PC's global state when the object is built.
 */
using Valnotix.Business.Global;

namespace Valnotix.Business.JSONHelper.Entitys
{
    public class DeviceInfoReportReqData : JsonObjectData
    {
        public string imei { get; set; }
        public string syspfName { get; set; }

        /// <summary>
        /// The int properties use explicit backing fields but behave like auto-properties and
        /// default to 0.
        /// </summary>
        int _sdkVer;
        public int sdkVer {
            get { return _sdkVer; }
            set { _sdkVer = value; }
        }

        public string releaseVer { get; set; }
        public string brandName { get; set; }
        public string modelName { get; set; }

        public string countryCode { get; set; }
        public string countryName { get; set; }

        public string regionCode { get; set; }
        public string regionName { get; set; }

        public string cityCode { get; set; }
        public string cityName { get; set; }

        public string longitude { get; set; }
        public string latitude { get; set; }
        public string operators { get; set; }
        public string netType { get; set; }
        public string ip { get; set; }
        int _dpiWidth;
        public int dpiWidth {
            get { return _dpiWidth; }
            set { _dpiWidth = value; }
        }
        int _dpiHeight;
        public int dpiHeight {
            get { return _dpiHeight; }
            set { _dpiHeight = value; }
        }
        int _status;
        public int status {
            get { return _status; }
            set { _status = value; }
        }
        public string errMsg { get; set; }

        /// <summary>
        /// Copies the current global position and PC IP address at construction, so later changes
        /// to GlobalVars do not reach an existing object. cityCode and cityName both take
        /// Position.City. The device fields, status and errMsg stay null or zero until the caller
        /// sets them.
        /// </summary>
        public DeviceInfoReportReqData() {
            this.cityCode = GlobalVars.m_Position.City;
            this.cityName = GlobalVars.m_Position.City;
            this.countryCode = GlobalVars.m_Position.CountryCode;
            this.countryName = GlobalVars.m_Position.CountryName;
            this.ip = GlobalVars.m_pc_ipaddress;
            this.latitude = GlobalVars.m_Position.Latitude;
            this.longitude = GlobalVars.m_Position.Longitude;
            this.regionCode = GlobalVars.m_Position.Region;
            this.regionName = GlobalVars.m_Position.RegionName;
        }
    }
}
