// The planning files' own status codes of UDT_PPO_DEMAND.Statusid (formatted into SQL text, so plain ints).
namespace SysFW
{
    public static class DemandStatus
    {
        public const int Dispatch = 2;
    }
}
