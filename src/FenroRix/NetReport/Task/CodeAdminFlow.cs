/*
 * Dispatches code-table editing requests for trades and for districts from a numeric method code
 * to the matching CodeEditCtrl operation. Execute calls base.Execute and then switches on
 * base.MethodID. Each private handler creates a fresh CodeEditCtrl, passes it the whole data
 * parameter from Execute, and returns its integer result unchanged. Trade operations use codes
 * 1001 to 1008 and district operations use 1010 to 1017. No state is kept between calls.
 */
using System.Windows.Forms;
using FenroRix.NetReport;
using System.Data.SqlClient;
using System.Collections;
using Common.Business;
using Common.Task;
using Common.Task.Context;

namespace FenroRix.NetReport.Task {
    /// <summary>
    /// 编码管理相关业务流程
    /// </summary>
    public class CodeAdminFlow : BaseAdminFlow {

        /// <summary>
        /// 根据方法编码进行操作
        /// </summary>
        /// <param name="methodID">方法编码</param>
        /// <param name="data">数据</param>
        /// <returns>0 操作成功 1 操作失败</returns>
        public override int Execute(int methodID, Hashtable data) {
            int result = 0;
            // The base result is kept only until the switch, because every path below, including
            // default, assigns result.
            result = base.Execute(methodID,data);
            // Dispatch uses base.MethodID as read after the base call, not the methodID parameter.
            switch (base.MethodID)
            {
                // Trade codes are add 1001, add child 1002, edit 1003, delete 1004, copy 1005,
                // paste 1006, export 1007 and import 1008. The cases are listed out of numeric
                // order, which has no effect.
                case 1001:
                    result = AddNewTrade(data);
                    break;
                case 1002:
                    result = AddSubTrade(data);
                    break;
                case 1005:
                    result = CopyTrade(data);
                    break;
                case 1004:
                    result = DeleteTrade(data);
                    break;
                case 1003:
                    result = EditTrade(data);
                    break;
                case 1006:
                    result = PasteTrade(data);
                    break;
                case 1007:
                    result = ExportTradeData(data);
                    break;
                case 1008:
                    result = ImportTradeData(data);
                    break;
                // District codes cover the same operations as trades. New district is 1015, add
                // child is 1010, and edit, delete, copy, paste, export and import run 1011 to
                // 1017. Code 1009 has no case.
                case 1015:
                    result = AddNewDistrict(data);
                    break;
                case 1010:
                    result = AddSubDistrict(data);
                    break;
                case 1013:
                    result = CopyDistrict(data);
                    break;
                case 1012:
                    result = DeleteDistrict(data);
                    break;
                case 1011:
                    result = EditDistrict(data);
                    break;
                case 1014:
                    result = PasteDistrict(data);
                    break;
                case 1016:
                    result = ExportDistrictData(data);
                    break;
                case 1017:
                    result = ImportDistrictData(data);
                    break;
                // Unmatched codes, such as 1009, return 0 and drop the value from base.Execute.
                default:
                    result = 0;
                    break;
            }
            return result;
        }
        /// <summary>
        /// 新增行业
        /// </summary>
        private int AddNewTrade(Hashtable data) {
            // Each handler builds a new CodeEditCtrl per call, so nothing carries over between
            // requests. The whole Hashtable is passed through and the controller picks out the
            // keys it needs.
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.AddNewTrade(data);
            return result;
        }
        /// <summary>
        /// 增加子节点行业
        /// </summary>
        private int AddSubTrade(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.AddSubTrade(data);
            return result;
        }
        /// <summary>
        /// 修改行业
        /// </summary>
        private int EditTrade(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.EditTrade(data);
            return result;
        }
        /// <summary>
        /// 复制行业
        /// </summary>
        private int CopyTrade(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.CopyTrade(data);
            return result;
        }
        /// <summary>
        /// 删除行业
        /// </summary>
        private int DeleteTrade(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.DeleteTrade(data);
            return result;
        }
        /// <summary>
        /// 粘贴行业
        /// </summary>
        private int PasteTrade(Hashtable data) {
            // Paste is a separate request from copy. This flow keeps nothing between the two
            // calls, so anything that links them lies outside this class.
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.PasteTrade(data);
            return result;
        }
        /// <summary>
        /// 导出行业数据
        /// </summary>
        private int ExportTradeData(Hashtable data) {
            // Export and import return the controller's int unchanged. Its codes are not
            // translated here.
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.ExportTradeData(data);
            return result;
        }

        /// <summary>
        /// 导入行业数据
        /// </summary>
        private int ImportTradeData(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.ImportTradeData(data);
            return result;
        }

        /// <summary>
        /// 新增地区
        /// </summary>
        private int AddNewDistrict(Hashtable data) {
            // The district handlers mirror the trade handlers one for one and differ only in the
            // CodeEditCtrl method they call.
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.AddNewDistrict(data);
            return result;
        }
        /// <summary>
        /// 增加子节点地区
        /// </summary>
        private int AddSubDistrict(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.AddSubDistrict(data);
            return result;
        }
        /// <summary>
        /// 编辑地区
        /// </summary>
        private int EditDistrict(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.EditDistrict(data);
            return result;
        }
        /// <summary>
        /// 复制地区
        /// </summary>
        private int CopyDistrict(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.CopyDistrict(data);
            return result;
        }
        /// <summary>
        /// 删除地区
        /// </summary>
        private int DeleteDistrict(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.DeleteDistrict(data);
            return result;
        }

        /// <summary>
        /// 粘贴地区
        /// </summary>
        private int PasteDistrict(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.PasteDistrict(data);
            return result;
        }

        /// <summary>
        /// 导出地区数据
        /// </summary>
        private int ExportDistrictData(Hashtable data) {
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.ExportDistrictData(data);
            return result;
        }
        /// <summary>
        /// 导入地区数据
        /// </summary>
        private int ImportDistrictData(Hashtable data) {
            // As with every handler here, a failure inside CodeEditCtrl is not caught, so it
            // passes back through Execute to the caller.
            CodeEditCtrl codeEdit = new CodeEditCtrl();
            int result = codeEdit.ImportDistrictData(data);
            return result;
        }
    }
}
