/*
 * Routes permission-administration requests by numeric method code to one AuthorCtrl call each,
 * covering operator groups, operators, junior operators, permission-usage checks, system settings
 * and reporting-note records keyed by task code and period. Execute first passes the code and
 * Hashtable to base.Execute, then switches on base.MethodID. Each private handler reads its named
 * keys from the inherited Data table, converts some of them, and returns the controller's integer
 * unchanged. All handlers share the single authorCtrl instance held by the flow.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections;
using Common.Business;
using Common.Task;
using Common.Task.Context;
namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// 权限管理相关业务流程
    /// </summary>
    public class AuthorFlow : BaseAdminFlow
    {
        /// <summary>
        /// One controller per flow object, reused by every handler across all Execute calls on that
        /// instance.
        /// </summary>
        private AuthorCtrl authorCtrl = new AuthorCtrl();
        public AuthorFlow()
            : base()
        {
        }
        /// <summary>
        /// 根据方法编码进行操作
        /// </summary>
        /// <param name="methodID">方法编码</param>
        /// <param name="data">数据</param>
        /// <returns>0 操作成功 1 操作失败</returns>
        public override int Execute(int methodID, Hashtable data)
        {
            int result = 0;
            // The switch reads base.MethodID and the handlers read base.Data rather than the
            // methodID and data parameters, and both are read only after this call returns.
            result = base.Execute(methodID, data);
            // Codes 1001 to 1022 each map to one handler. The cases are not in numeric order (1011
            // and 1022 come after 1013), which has no effect on matching.
            switch (base.MethodID)
            {
                case 1001:
                    result = this.JustifyGrpName();
                    break;
                case 1002:
                    result = this.InsertGrp();
                    break;
                case 1003:
                    result = this.UpdateGrp();
                    break;
                case 1004:
                    result = this.DeleteGrp();
                    break;
                case 1005:
                    result = this.ChangePwd();
                    break;
                case 1006:
                    result = this.JustifyOperName();
                    break;
                case 1007:
                    result = this.InsertOper();
                    break;
                case 1008:
                    result = this.UpdateOper();
                    break;
                case 1009:
                    result = this.DeleteOper();
                    break;
                case 1010:
                    result = this.StopOper();
                    break;
                case 1012:
                    result = this.StopJuniorOper();
                    break;
                case 1013:
                    result = this.JustifyJuniorOperName();
                    break;
                case 1011:
                    result = this.HasPop();
                    break;
                case 1022:
                    result = this.HasPop_UnitCls();
                    break;
                case 1014:
                    result = this.InsertJuniorOper();
                    break;
                case 1015:
                    result = this.DeleteJuniorOper();
                    break;
                case 1016:
                    result = this.UpdateJuniorOper();
                    break;
                case 1017:
                    result = this.SysSetup();
                    break;
                case 1018:
                    result = this.DeleteDunDetail();
                    break;
                case 1019:
                    result = this.JustifyDunDetail();
                    break;
                case 1020:
                    result = this.InsertDunDetail();
                    break;
                case 1021:
                    result = this.ModifyDunDetail();
                    break;
                // An unknown code, such as 1023, leaves result as the value returned by
                // base.Execute.
                default:
                    break;
            }
            return result;
        }


        /// <summary>
        /// 重置用户密码
        /// </summary>
        private int ChangePwd()
        {
            // The old and new passwords are read from the keys oldName and newName. A missing key
            // makes ToString throw NullReferenceException.
            string oldPwd = base.Data["oldName"].ToString();
            string newPwd = base.Data["newName"].ToString();
            return authorCtrl.ChangePwd(oldPwd, newPwd);
        }
        /// <summary>
        /// 删除组
        /// </summary>
        private int DeleteGrp()
        {
            // Both ids go through ToString and then Convert.ToInt32, so a value such as "12"
            // becomes 12, while a non-numeric string throws FormatException.
            int opGroupId = Convert.ToInt32(base.Data["opGroupId"].ToString());
            int opId = Convert.ToInt32(base.Data["opId"].ToString());
            return authorCtrl.DeleteGrp(opGroupId, opId);
        }
        /// <summary>
        /// 操作员名称是否唯一
        /// </summary>
        private int JustifyOperName()
        {
            // Unlike most handlers, this one calls Convert on the raw object, so a missing mch
            // gives an empty string and a missing nUnitID gives 0 instead of an exception.
            string operName = Convert.ToString(base.Data["mch"]);
            int nUnitId = Convert.ToInt32(base.Data["nUnitID"]);
            return authorCtrl.JustifyOperName(operName, nUnitId);
        }
        /// <summary>
        /// 判断下级操作员名称
        /// </summary>
        private int JustifyJuniorOperName()
        {
            // Junior operator names are checked against a unit-class code string rather than the
            // numeric unit id that JustifyOperName uses.
            string operName = base.Data["mch"].ToString();
            string unitClsCode = base.Data["sUnitClsCode"].ToString();
            return authorCtrl.JustifyJuniorOperName(operName, unitClsCode);
        }

        /// <summary>
        /// 操作组名称的唯一性判断
        /// </summary>
        private int JustifyGrpName()
        {
            // Only the group name is sent. No unit or class key is read here.
            string operName = this.Data["mch"].ToString();
            return authorCtrl.JustifyGrpName(operName);
        }
        /// <summary>
        /// 判断该权限是否有用户使用
        /// </summary>
        private int HasPop()
        {
            // The permission id is read from the key nPopeID, spelled as shown.
            int nOperID = Convert.ToInt32(this.Data["nOperID"].ToString());
            int nPopID = Convert.ToInt32(Data["nPopeID"].ToString());
            // The task code comes from the global GlobalVariable.sTaskCode, whereas HasPop_UnitCls
            // takes it from Data["sTaskCode"]. The two controller methods also take their
            // arguments in a different order.
            string sTaskCode = GlobalVariable.sTaskCode;
            return authorCtrl.HasPop(nOperID, nPopID, sTaskCode);
        }

        /// <summary>
        /// 判断该权限是否有用户使用
        /// </summary>
        private int HasPop_UnitCls()
        {
            string sTaskCode = Data["sTaskCode"].ToString();
            int nOperID = Convert.ToInt32(this.Data["nOperID"].ToString());
            int nPopID = Convert.ToInt32(Data["nPopeID"].ToString());
            return authorCtrl.HasPop_UnitCls(sTaskCode, nOperID, nPopID);
        }


        /// <summary>
        /// 操作员停用与启用
        /// </summary>
        private int StopOper()
        {
            // isStopOrStart is converted to an int and passed first, ahead of the operator id.
            // What each value means is decided inside AuthorCtrl.StopOper.
            return authorCtrl.StopOper(Convert.ToInt32(Data["isStopOrStart"].ToString()), Convert.ToInt32(Data["OperID"].ToString()));
        }
        /// <summary>
        /// 下级操作员停用与启用
        /// </summary>
        private int StopJuniorOper()
        {
            // Arguments are handled the same way as in StopOper and sent to the junior-operator
            // variant.
            return authorCtrl.StopJuniorOper(Convert.ToInt32(Data["isStopOrStart"].ToString()), Convert.ToInt32(Data["OperID"].ToString()));
        }
        /// <summary>
        /// 操作员的插入
        /// </summary>
        private int InsertOper()
        {
            string pwd = this.Data["pwd"].ToString();
            string mch = this.Data["mch"].ToString();
            // Of the values read here, only nDwID is converted (to int, at the call). The group
            // id, popdome and unit-class code are passed as strings.
            string dwid = this.Data["nDwID"].ToString();
            string grpid = this.Data["grpID"].ToString();
            string popdome = this.Data["popdome"].ToString();
            string unitclscode = this.Data["sUnitClsCode"].ToString();//单位大类
            return authorCtrl.InsertOper(mch, Convert.ToInt32(dwid), grpid, popdome, unitclscode, pwd);
        }

        /// <summary>
        /// 下级操作员的插入
        /// </summary>
        private int InsertJuniorOper()
        {
            // All five values, including nUnitID and bIsValid, stay strings, so any parsing
            // happens in the controller.
            string mch = this.Data["mch"].ToString();
            string pwd = this.Data["pwd"].ToString();
            string nUnitID = this.Data["nUnitID"].ToString();
            string sUnitClsCode = this.Data["sUnitClsCode"].ToString();
            string bIsValid = this.Data["bIsValid"].ToString();
            return authorCtrl.InsertJuniorOper(mch, pwd, nUnitID, sUnitClsCode, bIsValid);
        }
        /// <summary>
        /// 删除操作员
        /// </summary>
        private int DeleteOper()
        {
            // Convert.ToInt32 on the raw object turns a missing op key into operator id 0 rather
            // than throwing.
            int nOperID = Convert.ToInt32(Data["op"]);
            return authorCtrl.DeleteOper(nOperID);
        }
        /// <summary>
        /// 删除下级操作员
        /// </summary>
        private int DeleteJuniorOper()
        {
            // Here op goes through ToString first, so a missing key throws NullReferenceException,
            // unlike in DeleteOper.
            return authorCtrl.DeleteJuniorOper(Convert.ToInt32(Data["op"].ToString()));

        }

        /// <summary>
        /// 删除上报说明表中的记录
        /// </summary>
        private int DeleteDunDetail()
        {
            // The controller method called is DeleteDumInfo. The record is identified by task code
            // plus period id.
            return authorCtrl.DeleteDumInfo(Data["sTaskCode"].ToString(), Data["sPeriodID"].ToString());
        }

        /// <summary>
        /// 判断单位来源说明中的时期是否存在
        /// </summary>
        private int JustifyDunDetail()
        {
            // Uses the same task code and period key pair as DeleteDunDetail.
            return authorCtrl.JustifyDunDetail(Data["sTaskCode"].ToString(), Data["sPeriodID"].ToString());
        }


        /// <summary>
        /// 插入上报容错说明表记录
        /// </summary>
        private int InsertDunDetail()
        {
            // The end date is passed on as the raw string from sEndDate, with no date parsing
            // here.
            return authorCtrl.InsertDunDetail(Data["sTaskCode"].ToString(), Data["sPeriodID"].ToString(),
                Data["sMessage"].ToString(), Data["sEndDate"].ToString());
        }

        /// <summary>
        /// 修改上报容错时间说明表记录
        /// </summary>
        private int ModifyDunDetail()
        {
            // Reads the same four keys as InsertDunDetail, so one table can be built for either
            // code 1020 or 1021.
            return authorCtrl.ModifyDunDetail(Data["sTaskCode"].ToString(), Data["sPeriodID"].ToString(),
                Data["sMessage"].ToString(), Data["sEndDate"].ToString());

        }

        /// <summary>
        /// 操作员修改
        /// </summary>
        private int UpdateOper()
        {
            string mch = this.Data["mch"].ToString();
            // nDwID and nOperID become ints here, while the password and group id stay strings.
            int nDwId = Convert.ToInt32(this.Data["nDwID"].ToString());
            string grpId = this.Data["grpID"].ToString();
            string popdome = this.Data["popdome"].ToString();
            int nOperId = Convert.ToInt32(this.Data["nOperID"].ToString());
            string pwd = Data["pwd"].ToString();
            string sUnitClsCode = this.Data["sUnitClsCode"].ToString();//单位大类
            return authorCtrl.UpdateOper(mch, nDwId, grpId, popdome, nOperId, pwd, sUnitClsCode);
        }
        /// <summary>
        /// 系统参数设置
        /// </summary>
        private int SysSetup()
        {
            string path = Data["path"].ToString();
            // Convert.ToBoolean on a string accepts "True" or "False" in any letter case. Anything
            // else, such as "1", throws FormatException.
            bool IsRe = Convert.ToBoolean(Data["IsRe"].ToString());
            string tpath = Data["tpath"].ToString();
            // The port is passed on as a string taken straight from Data.
            return authorCtrl.SysSetUp(path, IsRe, tpath,Data["port"].ToString());
        }

        /// <summary>
        /// 下级操作员修改
        /// </summary>
        private int UpdateJuniorOper()
        {
            string mch = this.Data["mch"].ToString();
            // Only nOperID is converted to int. nUnitID and bIsValid stay strings, as in
            // InsertJuniorOper.
            string nUnitID = this.Data["nUnitID"].ToString();
            string pwd = this.Data["pwd"].ToString();
            string sUnitClsCode = this.Data["sUnitClsCode"].ToString();//单位大类
            string bIsValid = this.Data["bIsValid"].ToString();
            int nOperId = Convert.ToInt32(this.Data["nOperID"].ToString());
            return authorCtrl.UpdateJuniorOper(mch, pwd, nUnitID, sUnitClsCode, nOperId, bIsValid);

        }
        /// <summary>
        /// 操作组插入
        /// </summary>
        private int InsertGrp()
        {
            // The permission ids arrive as one string under sPopID and are passed on unchanged.
            string mch = this.Data["mch"].ToString();
            string bz = this.Data["bz"].ToString();
            string popID = this.Data["sPopID"].ToString();
            string sUnitClsCode = this.Data["sUnitClsCode"].ToString();
            return authorCtrl.InsertGrp(mch, bz, popID, sUnitClsCode);
        }


        /// <summary>
        /// 操作组修改
        /// </summary>
        private int UpdateGrp()
        {
            string mch = this.Data["mch"].ToString();
            string bz = this.Data["bz"].ToString();
            string popID = this.Data["sPopID"].ToString();
            // The group id is parsed as a decimal, not an int, from its string form, so "7" gives
            // 7m.
            decimal nOperGrpID = Convert.ToDecimal(this.Data["nOperGrpID"].ToString());
            string sUnitClsCode = this.Data["sUnitClsCode"].ToString();
            return authorCtrl.UpdateGrp(mch, bz, popID, nOperGrpID, sUnitClsCode);

        }

    }
}
