/*
 * Dispatches indicator administration requests by method code to TargetCtrl: indicator classes,
 * appended info, the indicators themselves, import and export, paste, editability checks, and
 * enabling or disabling. Execute calls base.Execute and then switches on base.MethodID. Each
 * handler creates a new TargetCtrl, passes it the whole data parameter from Execute, and returns
 * the controller's integer unchanged. No state is held between calls.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections;
using Common.Business;
using Common.Task;
using Common.Task.Context;

namespace FenroRix.NetReport.Task {
    /// <summary>
    /// 指标管理修改相关业务流程
    /// </summary>
    public class TargetAdminFlow : BaseAdminFlow {
        /// <summary>
        /// 根据方法编码进行操作
        /// </summary>
        /// <param name="methodID">方法编码</param>
        /// <param name="data">数据</param>
        /// <returns>0 操作成功 1 操作失败</returns>
        public override int Execute(int methodID, Hashtable data) {
            int result = 0;
            result = base.Execute(methodID, data);
            // Codes 1001 to 1015 are contiguous and each maps to one handler. Codes 1013 and 1014
            // are the editability checks for a class and for an indicator.
            switch (base.MethodID) {
                case 1001:
                    result = AddTargetCls(data);
                    break;
                case 1002:
                    result = EditTargetCls(data);
                    break;
                case 1003:
                    result = DeleteTargetCls(data);
                    break;
                case 1004:
                    result = AddAppendInfo(data);
                    break;
                case 1005:
                    result = DeleteAppendInfo(data);
                    break;
                case 1006:
                    result = EditAppendInfo(data);
                    break;
                case 1007:
                    result = AddTarget(data);
                    break;
                case 1008:
                    result = EditTarget(data);
                    break;
                case 1009:
                    result = DeleteTarget(data);
                    break;
                case 1010:
                    result = ExportTargetData(data);
                    break;
                case 1011:
                    result = ImportTargetData(data);
                    break;
                case 1012:
                    result = PasteTarget(data);
                    break;
                case 1013:
                    result = CanTargetClsBeEdit(data);
                    break;
                case 1014:
                    result = CanTargetBeEdit(data);
                    break;
                case 1015:
                    result = StopTarget(data);
                    break;
                // Any other code returns 0, which replaces the base.Execute value, so an unknown
                // code gives the same 0 as a successful operation.
                default:
                    result = 0;
                    break;
            }
            return result;
        }
        /// <summary>
        /// 指标是否被使用或有下级指标
        /// </summary>
        /// <param name="data">指标编码</param>
        /// <returns> 0 是指标可以修改或者删除  1 表示不可以修改  3 表明是父节点</returns>
        private int CanTargetBeEdit(Hashtable data) {
            // Per the doc comment, 0 means the indicator may be changed or deleted, 1 means it may
            // not be changed, and 3 means it is a parent node. The value is passed through
            // unchanged.
            TargetCtrl target = new TargetCtrl();
            int result = target.CanTargetBeEdit(data);
            return result;
        }
        /// <summary>
        /// 指标类别是否被使用
        /// </summary>
        private int CanTargetClsBeEdit(Hashtable data) {
            // Same pass-through as CanTargetBeEdit, applied to indicator classes.
            TargetCtrl target = new TargetCtrl();
            int result = target.CanTargetClsBeEdit(data);
            return result;
        }
        /// <summary>
        /// 新增指标类别
        /// </summary>
        private int AddTargetCls(Hashtable data) {
            TargetCtrl target = new TargetCtrl();
            int result = target.AddTargetCls(data);
            return result;
        }
        /// <summary>
        /// 修改指标类别
        /// </summary>
        private int EditTargetCls(Hashtable data) {
            TargetCtrl target = new TargetCtrl();
            int result = target.EditTargetCls(data);
            return result;
        }
        /// <summary>
        /// 删除指标类别
        /// </summary>
        private int DeleteTargetCls(Hashtable data) {
            TargetCtrl target = new TargetCtrl();
            int result = target.DeleteTargetCls(data);
            return result;
        }
        /// <summary>
        /// 指标停用启用
        /// </summary>
        private int StopTarget(Hashtable data) {
            // Whether to enable or disable is carried inside data and decided by
            // TargetCtrl.StopTarget.
            TargetCtrl target = new TargetCtrl();
            int result = target.StopTarget(data);
            return result;
        }
        /// <summary>
        /// 增加指标附加信息
        /// </summary>
        private int AddAppendInfo(Hashtable data) {
            // The appended-info operations (codes 1004 to 1006) follow the same pattern: a new
            // controller and the whole Hashtable.
            TargetCtrl target = new TargetCtrl();
            int result = target.AddAppendInfo(data);
            return result;
        }
        /// <summary>
        /// 修改指标附加信息
        /// </summary>
        private int EditAppendInfo(Hashtable data) {
            TargetCtrl target = new TargetCtrl();
            int result = target.EditAppendInfo(data);
            return result;
        }
        /// <summary>
        /// 删除指标附加信息
        /// </summary>
        private int DeleteAppendInfo(Hashtable data) {
            TargetCtrl target = new TargetCtrl();
            int result = target.DeleteAppendInfo(data);
            return result;
        }
        /// <summary>
        /// 新增指标
        /// </summary>
        private int AddTarget(Hashtable data) {
            TargetCtrl target = new TargetCtrl();
            int result = target.AddTarget(data);
            return result;
        }
        /// <summary>
        /// 修改指标
        /// </summary>
        private int EditTarget(Hashtable data) {
            TargetCtrl target = new TargetCtrl();
            int result = target.EditTarget(data);
            return result;
        }
        /// <summary>
        /// 删除指标
        /// </summary>
        private int DeleteTarget(Hashtable data) {
            TargetCtrl target = new TargetCtrl();
            int result = target.DeleteTarget(data);
            return result;
        }
        /// <summary>
        /// 导出指标数据
        /// </summary>
        private int ExportTargetData(Hashtable data) {
            // Export and import return TargetCtrl's int unchanged.
            TargetCtrl target = new TargetCtrl();
            int result = target.ExportTargetData(data);
            return result;
        }
        /// <summary>
        /// 导入指标数据
        /// </summary>
        private int ImportTargetData(Hashtable data) {
            TargetCtrl target = new TargetCtrl();
            int result = target.ImportTargetData(data);
            return result;
        }
        /// <summary>
        /// 粘贴指标
        /// </summary>
        private int PasteTarget(Hashtable data) {
            // Paste takes only data, so whatever it pastes has to be described by keys in that
            // table.
            TargetCtrl target = new TargetCtrl();
            int result = target.PasteTarget(data);
            return result;
        }
    }
}
