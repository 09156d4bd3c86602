/*
 * Device-info report request whose constructor fixes the inherited op name.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    public class DeviceInfoReportReq : HeadReq
    {
        public DeviceInfoReportReqData device { get; set; }

        public DeviceInfoReportReq()
        {
            op = @"Valnotix.Open.Services.DeviceService.device_info_report_req";
            // Starts non-null so callers can set device fields directly.
            device = new DeviceInfoReportReqData();
        }
    }
}
