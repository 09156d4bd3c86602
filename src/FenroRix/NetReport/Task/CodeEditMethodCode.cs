/*
 * Numeric codes that name edit actions on trades and districts. Trade actions use 1001 to 1008 and
 * district actions use 1010 to 1017. Callers compare against these constants by value.
 */
namespace FenroRix.NetReport.Task
{
    public class CodeEditMethodCode
    {
        public const int AddNewTrade = 1001;
        public const int AddSubTrade = 1002;
        public const int EditTrade = 1003;
        public const int DeleteTrade = 1004;
        public const int CopyTrade = 1005;
        public const int PasteTrade = 1006;
        public const int ExportTradeData = 1007;
        public const int ImportTradeData = 1008;

        /// <summary>
        /// AddNewDistrict is 1015 and comes after the paste code, so district values do not follow
        /// the trade order; match on the constant name, never on an offset from another code.
        /// </summary>
        public const int AddSubDistrict = 1010;
        public const int EditDistrict = 1011;
        public const int DeleteDistrict = 1012;
        public const int CopyDistrict = 1013;
        public const int PasteDistrict = 1014;
        public const int AddNewDistrict = 1015;
        public const int ExportDistrictData = 1016;
        public const int ImportDistrictData = 1017;
    }
}
