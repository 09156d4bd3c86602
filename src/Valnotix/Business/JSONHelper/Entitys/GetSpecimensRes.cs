/*
 * Extends HeadRes with a data payload.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    public class GetSpecimensRes : HeadRes
    {
        public GetSpecimensRes()
        {
            // A new instance never starts with null data, though the setter can still assign null.
            data = new DataRes();
        }
        /// <summary>
        /// 返回数据
        /// </summary>
        public DataRes data { get; set; }
    }
}
