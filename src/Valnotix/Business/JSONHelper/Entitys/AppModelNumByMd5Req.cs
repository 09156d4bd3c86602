/*
 * Request body that carries an md5 string and sets its op code when constructed.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    public class AppModelNumByMd5Req : HeadReq
    {
        public string md5 { get; set; }
        public AppModelNumByMd5Req()
        {
            op = Valnotix.Business.QSSCode.QSSC.RR(120258);
        }
    }
}
