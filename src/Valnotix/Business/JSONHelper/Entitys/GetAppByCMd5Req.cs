/*
 * Request carrying an md5 value; its constructor sets the inherited op to a fixed operation name.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    public class GetAppByCMd5Req : HeadReq
    {
        public string md5 { get; set; }

        public GetAppByCMd5Req()
        {
            op = @"Valnotix.Open.Services.ScriptService.get_app_by_cert_md5_req";
        }
    }
}
