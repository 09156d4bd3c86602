/*
 * Response shape for a device-info report: the HeadRes fields plus a data object holding an
 * integer result, which the constructor creates so data is non-null after construction.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    public class DeviceInfoReportRes : HeadRes
    {
        public DeviceInfoReportResData data { get; set; }

        public DeviceInfoReportRes()
        {
            this.data = new DeviceInfoReportResData();
        }
    }

    public class DeviceInfoReportResData : JsonObjectData
    {
        public int result { get; set; }
    }
}
