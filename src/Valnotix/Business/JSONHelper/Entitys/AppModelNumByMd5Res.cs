/*
 * Response type that adds a data object holding one integer result to the fields inherited from
 * HeadRes.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    public class AppModelNumByMd5Res : HeadRes
    {
        public AppModelNumByMd5Data data { get; set; }

        public AppModelNumByMd5Res()
        {
            data = new AppModelNumByMd5Data();
        }
    }

    public class AppModelNumByMd5Data
    {
        public int result { get; set; }
        public AppModelNumByMd5Data()
        {
            // The result is -1 until something assigns it.
            result = -1;
        }
    }


}
