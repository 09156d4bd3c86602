/*
 * Holds one ip string, and nothing checks its format.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    public class GetIpAddrRes
    {
        public string ip { get; set; }
    }
}
