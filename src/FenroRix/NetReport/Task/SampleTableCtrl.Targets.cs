/*
 * Writes and deletes target data through the dbAccess helper using OLE DB parameters. The delete
 * methods build SQL text with positional ? marks for the string keys and write nSampleLevel into
 * the text as a number. The ModifyTarget family and the class and enum methods fill fixed-order
 * parameter arrays and run stored procedures. Many operations come in two overloads: one passes
 * the caller's connection and transaction to dbAccess, and the other calls dbAccess without them.
 * CreateTextParameter turns every string, null included, into a positional text parameter.
 * ModifyTargetInAccess stores an empty string for a null parent code, and
 * ModifyParentCodeNullInAccess turns a class's empty parent codes into NULL.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using FenroRix.NetReport.Task.Data;
using FenroRix.NetReport.Task.DataMapping;

using Common.DatabaseAccess;
using Common.Business;
using Common.Utility;

namespace FenroRix.NetReport.Task
{
    public partial class SampleTableCtrl
    {
        /// <summary>
        /// 创建文本参数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static OleDbParameter CreateTextParameter(string value)
        {
            // Every parameter is named "?" because OLE DB binds text-command parameters by
            // position, not by name. Callers must list parameters in the same order as the ? marks
            // in their SQL. VarWChar sends the value as Unicode text.
            OleDbParameter parameter = new OleDbParameter("?", OleDbType.VarWChar);
            // A null string is sent as an empty string, so a command built only from this helper
            // cannot write a database NULL. For example, a null sParentCode reaches the insert in
            // ModifyTargetInAccess as ''.
            parameter.Value = value == null ? String.Empty : value;
            return parameter;
        }

        /// <summary>
        /// 通过样本表删除目标表数据
        /// </summary>
        /// <param name="sSampleCode"></param>
        /// <param name="nSampleLevel"></param>
        /// <param name="oleCon"></param>
        /// <param name="oleTs"></param>
        /// <returns></returns>
        public int DeleteTargetTableBySampleTable(string sPeriodID, string sTaskCode, string sSampleCode, int nSampleLevel
            , OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            // Deletes every TargetTable row that matches all four keys, on the caller's connection
            // and transaction, and returns what dbAccess.ExecuteNonQuery returns.
            StringBuilder SQLBuilder = new StringBuilder();
            SQLBuilder.Append("Delete From TargetTable ");
            SQLBuilder.Append("Where sPeriodID=?");
            SQLBuilder.Append(" And sSampleCode=?");
            SQLBuilder.Append(" And sTaskCode=?");
            // nSampleLevel goes into the SQL text as a decimal literal, not as a parameter. For
            // nSampleLevel = 2 the clause ends with " And nSampleLevel=2", and for -1 it ends with
            // "=-1".
            SQLBuilder.Append(" And nSampleLevel=");
            SQLBuilder.Append(nSampleLevel);
            // The order here is period, sample, task, matching the ? marks above. This differs
            // from the method's argument order, where sTaskCode comes before sSampleCode, and
            // swapping entries would silently compare values against the wrong columns.
            OleDbParameter[] parameterArray = { CreateTextParameter(sPeriodID), CreateTextParameter(sSampleCode), CreateTextParameter(sTaskCode) };
            return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, oleCon, oleTs, CommandType.Text, SQLBuilder.ToString(), parameterArray);
        }
        /// <summary>
        /// 针对自定义表添加功能
        /// </summary>
        /// <param name="sPeriodID"></param>
        /// <param name="sTaskCode"></param>
        /// <param name="nSampleLevel"></param>
        /// <param name="oleCon"></param>
        /// <param name="oleTs"></param>
        /// <returns></returns>
        public int DeleteTargetTableByTaskCode(string sPeriodID, string sTaskCode, int nSampleLevel
            , OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            // Deletes only TargetTable rows for the given period, task and level whose PeriodTable
            // row (same period, task, sample code and level) has bIsSuper = 0. Because of the
            // inner join, a target row with no matching PeriodTable row is kept, and so is one
            // whose match has any other bIsSuper value.
            StringBuilder SQLBuilder = new StringBuilder();
            SQLBuilder.Append("Delete TargetTable From TargetTable A inner join PeriodTable B on A.sPeriodID=B.sPeriodID and A.sTaskCode=B.sTaskCode and A.sSampleCode=B.sSampleCode and A.nSampleLevel=B.nSampleLevel ");
            SQLBuilder.Append("Where A.sPeriodID=?");
            SQLBuilder.Append(" And A.sTaskCode=?");
            SQLBuilder.Append(" And A.nSampleLevel=");
            SQLBuilder.Append(nSampleLevel);
            SQLBuilder.Append(" And B.bIsSuper=0");
            // There are only two ? marks here, period then task, so the array holds two parameters
            // in that order. The level and the bIsSuper filter are literal text.
            OleDbParameter[] parameterArray = { CreateTextParameter(sPeriodID), CreateTextParameter(sTaskCode) };
            // The delete runs on the caller's connection and inside its transaction, so it commits
            // or rolls back with the caller's other writes.
            return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, oleCon, oleTs, CommandType.Text, SQLBuilder.ToString(), parameterArray);
        }

        /// <summary>
        /// Same delete and same PeriodTable filter as the overload above, without a caller
        /// connection or transaction, so dbAccess is called with its shorter argument list.
        /// </summary>
        public int DeleteTargetTableByTaskCode(string sPeriodID, string sTaskCode, int nSampleLevel)
        {
            StringBuilder SQLBuilder = new StringBuilder();
            SQLBuilder.Append("Delete TargetTable From TargetTable A inner join PeriodTable B on A.sPeriodID=B.sPeriodID and A.sTaskCode=B.sTaskCode and A.sSampleCode=B.sSampleCode and A.nSampleLevel=B.nSampleLevel ");
            SQLBuilder.Append("Where A.sPeriodID=?");
            SQLBuilder.Append(" And A.sTaskCode=?");
            SQLBuilder.Append(" And A.nSampleLevel=");
            SQLBuilder.Append(nSampleLevel);
            SQLBuilder.Append(" And B.bIsSuper=0");
            OleDbParameter[] parameterArray = { CreateTextParameter(sPeriodID), CreateTextParameter(sTaskCode) };
            return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, CommandType.Text, SQLBuilder.ToString(), parameterArray);
        }



        /// <summary>
        /// 针对自定义表添加功能
        /// </summary>
        /// <param name="sPeriodID"></param>
        /// <param name="sTaskCode"></param>
        /// <param name="sSampleCode"></param>
        /// <param name="nSampleLevel"></param>
        /// <returns></returns>
        public int DeleteTargetTableBySampleTable(string sPeriodID, string sTaskCode, string sSampleCode, int nSampleLevel)
        {
            // Selects the same rows as the transactional DeleteTargetTableBySampleTable. The
            // "Delete TargetTable From TargetTable" form here and the "Delete From TargetTable"
            // form there use the identical four-key filter. This overload passes no connection or
            // transaction.
            StringBuilder SQLBuilder = new StringBuilder();
            SQLBuilder.Append("Delete TargetTable From TargetTable ");
            SQLBuilder.Append("Where sPeriodID=?");
            SQLBuilder.Append(" And sSampleCode=?");
            SQLBuilder.Append(" And sTaskCode=?");
            SQLBuilder.Append(" And nSampleLevel=");
            SQLBuilder.Append(nSampleLevel);
            // Same period, sample, task order as the ? marks, as in the other overload.
            OleDbParameter[] parameterArray = { CreateTextParameter(sPeriodID), CreateTextParameter(sSampleCode), CreateTextParameter(sTaskCode) };
            return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, CommandType.Text, SQLBuilder.ToString(), parameterArray);
        }

        /// <summary>
        /// 修改指标
        /// </summary>
        /// <param name="data"></param>
        /// <param name="con"></param>
        /// <param name="ts"></param>
        /// <returns></returns>
        public int ModifyTarget(Hashtable data, OleDbConnection con, OleDbTransaction ts)
        {
            // Eighteen parameters for spModifyTarget. OLE DB passes stored procedure parameters by
            // position, so this order must follow the procedure's parameter list, and the @ names
            // do not decide the binding.
            OleDbParameter[] parameterArray = {
				new OleDbParameter("@sTargetClsCode", OleDbType.VarChar,50),
				new OleDbParameter("@sTargetCode", OleDbType.VarChar,50),
				new OleDbParameter("@nBrotherID", OleDbType.Integer),
				new OleDbParameter("@nLevel", OleDbType.Integer),
				new OleDbParameter("@sParentCode", OleDbType.VarChar,50),
				new OleDbParameter("@bIsTarget", OleDbType.SmallInt),
				new OleDbParameter("@sTargetName", OleDbType.VarChar,255),
				new OleDbParameter("@sTargetRemark", OleDbType.VarChar, 255),
				new OleDbParameter("@nDataType", OleDbType.SmallInt),
				new OleDbParameter("@nDataLength", OleDbType.SmallInt),
				new OleDbParameter("@bIsEnum", OleDbType.SmallInt),
				new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar, 50),
				new OleDbParameter("@sEnumClsCode", OleDbType.VarChar, 50),
				new OleDbParameter("@bIsSuper", OleDbType.SmallInt),
				new OleDbParameter("@sRemark", OleDbType.VarChar, 255),
				new OleDbParameter("@sAssistant", OleDbType.VarChar, 50),
				new OleDbParameter("@bIsStop", OleDbType.SmallInt),
				new OleDbParameter("@sTargetYear", OleDbType.VarChar, 10) ,
				
			};
            // A Hashtable returns null for a missing key, and Convert.ToString(null) gives "".
            // Absent string entries therefore reach the procedure as empty strings, not NULL.
            parameterArray[0].Value = Convert.ToString(data["sTargetClsCode"]);
            parameterArray[1].Value = Convert.ToString(data["sTargetCode"]);
            // Convert.ToInt32 maps a missing key (null) to 0, true to 1 and false to 0. A value
            // such as "abc" throws FormatException before the procedure runs.
            parameterArray[2].Value = Convert.ToInt32(data["nBrotherID"]);
            parameterArray[3].Value = Convert.ToInt32(data["nLevel"]);
            // sParentCode is the only value sent as NULL when it is missing, null, DBNull or
            // empty, because Convert.ToString also turns DBNull into "". Any other value, such as
            // "A01", is sent as text.
            if (data["sParentCode"] == null || Convert.ToString(data["sParentCode"]) == String.Empty)
            {
                parameterArray[4].Value = DBNull.Value;
            }
            else
            {
                parameterArray[4].Value = Convert.ToString(data["sParentCode"]);
            }
            // The b-prefixed flags are sent as 0/1 SmallInt values; for example, data["bIsTarget"]
            // = true becomes 1.
            parameterArray[5].Value = Convert.ToInt32(data["bIsTarget"]);
            parameterArray[6].Value = Convert.ToString(data["sTargetName"]);
            parameterArray[7].Value = Convert.ToString(data["sTargetRemark"]);
            parameterArray[8].Value = Convert.ToInt32(data["nDataType"]);
            parameterArray[9].Value = Convert.ToInt32(data["nDataLength"]);
            parameterArray[10].Value = Convert.ToInt32(data["bIsEnum"]);
            parameterArray[11].Value = Convert.ToString(data["sEnumBigClsCode"]);
            parameterArray[12].Value = Convert.ToString(data["sEnumClsCode"]);
            parameterArray[13].Value = Convert.ToInt32(data["bIsSuper"]);
            parameterArray[14].Value = Convert.ToString(data["sRemark"]);
            parameterArray[15].Value = Convert.ToString(data["sAssistant"]);
            parameterArray[16].Value = Convert.ToInt32(data["bIsStop"]);
            parameterArray[17].Value = Convert.ToString(data["sTargetYear"]);
            try
            {
                // Runs on the caller's connection and transaction. The result is whatever
                // dbAccess.ExecuteNonQuery returns, and any exception reaches the caller.
                return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, con, ts, CommandType.StoredProcedure, "spModifyTarget", parameterArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改指标
        /// </summary>
        /// <param name="oleCon"></param>
        /// <param name="oleTs"></param>
        /// <param name="sTargetClsCode"></param>
        /// <param name="sTargetCode"></param>
        /// <param name="nBrotherID"></param>
        /// <param name="nLevel"></param>
        /// <param name="sParentCode"></param>
        /// <param name="bIsTarget"></param>
        /// <param name="sTargetName"></param>
        /// <param name="sTargetRemark"></param>
        /// <param name="nDataType"></param>
        /// <param name="nDataLength"></param>
        /// <param name="bIsEnum"></param>
        /// <param name="sEnumBigClsCode"></param>
        /// <param name="sEnumClsCode"></param>
        /// <param name="bIsSuper"></param>
        /// <param name="sRemark"></param>
        /// <param name="sAssistant"></param>
        /// <param name="bIsStop"></param>
        /// <param name="sTargetYear"></param>
        /// <returns></returns>
        public int ModifyTarget(OleDbConnection oleCon, OleDbTransaction oleTs, string sTargetClsCode, string sTargetCode, int nBrotherID, int nLevel, string sParentCode, bool bIsTarget,
            string sTargetName, string sTargetRemark, int nDataType, int nDataLength, bool bIsEnum, string sEnumBigClsCode, string sEnumClsCode, bool bIsSuper,
            string sRemark, string sAssistant, bool bIsStop, string sTargetYear)
        {
            // Same eighteen parameters in the same order as the Hashtable overload, filled
            // directly from typed arguments instead of converted table entries.
            OleDbParameter[] parameterArray = {
				new OleDbParameter("@sTargetClsCode", OleDbType.VarChar,50),
				new OleDbParameter("@sTargetCode", OleDbType.VarChar,50),
				new OleDbParameter("@nBrotherID", OleDbType.Integer),
				new OleDbParameter("@nLevel", OleDbType.Integer),
				new OleDbParameter("@sParentCode", OleDbType.VarChar,50),
				new OleDbParameter("@bIsTarget", OleDbType.SmallInt),
				new OleDbParameter("@sTargetName", OleDbType.VarChar,255),
				new OleDbParameter("@sTargetRemark", OleDbType.VarChar, 255),
				new OleDbParameter("@nDataType", OleDbType.SmallInt),
				new OleDbParameter("@nDataLength", OleDbType.SmallInt),
				new OleDbParameter("@bIsEnum", OleDbType.SmallInt),
				new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar, 50),
				new OleDbParameter("@sEnumClsCode", OleDbType.VarChar, 50),
				new OleDbParameter("@bIsSuper", OleDbType.SmallInt),
				new OleDbParameter("@sRemark", OleDbType.VarChar, 255),
				new OleDbParameter("@sAssistant", OleDbType.VarChar, 50),
				new OleDbParameter("@bIsStop", OleDbType.SmallInt),
				new OleDbParameter("@sTargetYear", OleDbType.VarChar, 10) ,
				
			};
            parameterArray[0].Value = sTargetClsCode;
            parameterArray[1].Value = sTargetCode;
            parameterArray[2].Value = nBrotherID;
            parameterArray[3].Value = nLevel;
            // NULL is sent for the parent code whenever SysUtil.IsValidString rejects sParentCode.
            // What counts as valid is decided by that helper.
            if (!SysUtil.IsValidString(sParentCode))
            {
                parameterArray[4].Value = DBNull.Value;
            }
            else
            {
                parameterArray[4].Value = sParentCode;
            }
            // Bool arguments are assigned unchanged to parameters declared SmallInt, whereas the
            // Hashtable overloads convert the flags to 0/1 integers first.
            parameterArray[5].Value = bIsTarget;
            // String arguments are not converted here, so a null string leaves the parameter's
            // Value null instead of "" as in the Hashtable overloads.
            parameterArray[6].Value = sTargetName;
            parameterArray[7].Value = sTargetRemark;
            parameterArray[8].Value = nDataType;
            parameterArray[9].Value = nDataLength;
            parameterArray[10].Value = bIsEnum;
            parameterArray[11].Value = sEnumBigClsCode;
            parameterArray[12].Value = sEnumClsCode;
            parameterArray[13].Value = bIsSuper;
            parameterArray[14].Value = sRemark;
            parameterArray[15].Value = sAssistant;
            parameterArray[16].Value = bIsStop;
            parameterArray[17].Value = sTargetYear;
            try
            {
                // Runs spModifyTarget on the caller's connection and transaction.
                return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, oleCon, oleTs, CommandType.StoredProcedure, "spModifyTarget", parameterArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 修改指标
        /// </summary>
        /// <param name="sTargetClsCode"></param>
        /// <param name="sTargetCode"></param>
        /// <param name="nBrotherID"></param>
        /// <param name="nLevel"></param>
        /// <param name="sParentCode"></param>
        /// <param name="bIsTarget"></param>
        /// <param name="sTargetName"></param>
        /// <param name="sTargetRemark"></param>
        /// <param name="nDataType"></param>
        /// <param name="nDataLength"></param>
        /// <param name="bIsEnum"></param>
        /// <param name="sEnumBigClsCode"></param>
        /// <param name="sEnumClsCode"></param>
        /// <param name="bIsSuper"></param>
        /// <param name="sRemark"></param>
        /// <param name="sAssistant"></param>
        /// <param name="bIsStop"></param>
        /// <param name="sTargetYear"></param>
        /// <returns></returns>
        public int ModifyTarget(string sTargetClsCode, string sTargetCode, int nBrotherID, int nLevel, string sParentCode, bool bIsTarget,
            string sTargetName, string sTargetRemark, int nDataType, int nDataLength, bool bIsEnum, string sEnumBigClsCode, string sEnumClsCode, bool bIsSuper,
            string sRemark, string sAssistant, bool bIsStop, string sTargetYear)
        {
            // Builds the same parameter list as the transactional typed overload, but the
            // procedure then runs without a caller connection or transaction.
            OleDbParameter[] parameterArray = {
				new OleDbParameter("@sTargetClsCode", OleDbType.VarChar,50),
				new OleDbParameter("@sTargetCode", OleDbType.VarChar,50),
				new OleDbParameter("@nBrotherID", OleDbType.Integer),
				new OleDbParameter("@nLevel", OleDbType.Integer),
				new OleDbParameter("@sParentCode", OleDbType.VarChar,50),
				new OleDbParameter("@bIsTarget", OleDbType.SmallInt),
				new OleDbParameter("@sTargetName", OleDbType.VarChar,255),
				new OleDbParameter("@sTargetRemark", OleDbType.VarChar, 255),
				new OleDbParameter("@nDataType", OleDbType.SmallInt),
				new OleDbParameter("@nDataLength", OleDbType.SmallInt),
				new OleDbParameter("@bIsEnum", OleDbType.SmallInt),
				new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar, 50),
				new OleDbParameter("@sEnumClsCode", OleDbType.VarChar, 50),
				new OleDbParameter("@bIsSuper", OleDbType.SmallInt),
				new OleDbParameter("@sRemark", OleDbType.VarChar, 255),
				new OleDbParameter("@sAssistant", OleDbType.VarChar, 50),
				new OleDbParameter("@bIsStop", OleDbType.SmallInt),
				new OleDbParameter("@sTargetYear", OleDbType.VarChar, 10) ,
				
			};
            parameterArray[0].Value = sTargetClsCode;
            parameterArray[1].Value = sTargetCode;
            parameterArray[2].Value = nBrotherID;
            parameterArray[3].Value = nLevel;
            // Same parent-code rule: NULL whenever SysUtil.IsValidString rejects the value.
            if (!SysUtil.IsValidString(sParentCode))
            {
                parameterArray[4].Value = DBNull.Value;
            }
            else
            {
                parameterArray[4].Value = sParentCode;
            }
            parameterArray[5].Value = bIsTarget;
            parameterArray[6].Value = sTargetName;
            parameterArray[7].Value = sTargetRemark;
            parameterArray[8].Value = nDataType;
            parameterArray[9].Value = nDataLength;
            parameterArray[10].Value = bIsEnum;
            parameterArray[11].Value = sEnumBigClsCode;
            parameterArray[12].Value = sEnumClsCode;
            parameterArray[13].Value = bIsSuper;
            parameterArray[14].Value = sRemark;
            parameterArray[15].Value = sAssistant;
            parameterArray[16].Value = bIsStop;
            parameterArray[17].Value = sTargetYear;
            try
            {
                // No connection or transaction is passed, so this call is not part of any caller's
                // transaction.
                return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, CommandType.StoredProcedure, "spModifyTarget", parameterArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改指标（防止stopcode）
        /// </summary>
        /// <param name="sTargetClsCode"></param>
        /// <returns></returns>
        public int ModifyParentCodeNullInAccess(OleDbConnection oleCon, OleDbTransaction oleTs, string sTargetClsCode)
        {
            try
            {
                // Sets empty-string parent codes to NULL for one class. Rows that are already NULL
                // or have a non-empty code are untouched, so a second run changes nothing. Rows
                // inserted by ModifyTargetInAccess with a null sParentCode hold '' and are the
                // ones this update converts.
                OleDbParameter[] parameterArray = { CreateTextParameter(sTargetClsCode) };
                // The only ? is sTargetClsCode; the '' and Null are literal SQL.
                return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, oleCon, oleTs, CommandType.Text, "update Target set sParentCode=Null where sTargetClsCode=? and sParentCode=''", parameterArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改指标（InAccess）
        /// </summary>
        /// <param name="oleCon"></param>
        /// <param name="oleTs"></param>
        /// <returns></returns>
        public int ModifyTargetInAccess(OleDbConnection oleCon, OleDbTransaction oleTs, string sTargetClsCode, string sTargetCode, int nBrotherID, int nLevel, string sParentCode, bool bIsTarget,
            string sTargetName, string sTargetRemark, int nDataType, int nDataLength, bool bIsEnum, string sEnumBigClsCode, string sEnumClsCode, bool bIsSuper,
            string sRemark, string sAssistant, bool bIsStop)
        {
            // Assigns the instance member SQLBuilder rather than a local variable, as the other
            // methods use. The built text therefore stays on the object until the next call that
            // reassigns it.
            SQLBuilder = new StringBuilder(1024);
            // The command inserts one new Target row and never updates, and it has no sTargetYear
            // column. Nine text values use ? marks, while numbers and flags are written into the
            // text, with StringBuilder.Append(bool) writing "True" or "False". With nBrotherID 3,
            // nLevel 2 and bIsTarget true, the text starts with "values (?,?,3,2,?,True,?,?,".
            SQLBuilder.Append("insert into Target (sTargetClsCode,sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,nDataType,nDataLength,")
                .Append("bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sRemark,sAssistant,bIsStop) ")
                .Append("values	(?,?,")
                .Append(nBrotherID).Append(",")
                .Append(nLevel).Append(",?,")
                .Append(bIsTarget).Append(",?,?,")
                .Append(nDataType).Append(",")
                .Append(nDataLength).Append(",")
                .Append(bIsEnum).Append(",?,?,")
                .Append(bIsSuper).Append(",?,?,")
                .Append(bIsStop).Append(")");
            // Nine parameters, in the order of the ? marks: class code, target code, parent code,
            // name, target remark, enum big class, enum class, remark, assistant. Null strings
            // become '' through CreateTextParameter.
            OleDbParameter[] parameterArray = {
                CreateTextParameter(sTargetClsCode),
                CreateTextParameter(sTargetCode),
                CreateTextParameter(sParentCode),
                CreateTextParameter(sTargetName),
                CreateTextParameter(sTargetRemark),
                CreateTextParameter(sEnumBigClsCode),
                CreateTextParameter(sEnumClsCode),
                CreateTextParameter(sRemark),
                CreateTextParameter(sAssistant)
            };
            try
            {
                // Runs inside the caller's transaction, so a failed insert can be rolled back with
                // the caller's other writes. Any error from dbAccess is passed on to the caller.
                return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, oleCon, oleTs, CommandType.Text, SQLBuilder.ToString(), parameterArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改指标
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int ModifyTarget(Hashtable data)
        {
            // Same conversions as the transactional Hashtable overload: missing strings become "",
            // missing numbers and flags become 0, and an empty parent code becomes NULL. dbAccess
            // then runs spModifyTarget without a caller connection or transaction.
            OleDbParameter[] parameterArray = {
				new OleDbParameter("@sTargetClsCode", OleDbType.VarChar,50),
				new OleDbParameter("@sTargetCode", OleDbType.VarChar,50),
				new OleDbParameter("@nBrotherID", OleDbType.Integer),
				new OleDbParameter("@nLevel", OleDbType.Integer),
				new OleDbParameter("@sParentCode", OleDbType.VarChar,50),
				new OleDbParameter("@bIsTarget", OleDbType.SmallInt),
				new OleDbParameter("@sTargetName", OleDbType.VarChar,255),
				new OleDbParameter("@sTargetRemark", OleDbType.VarChar, 255),
				new OleDbParameter("@nDataType", OleDbType.SmallInt),
				new OleDbParameter("@nDataLength", OleDbType.SmallInt),
				new OleDbParameter("@bIsEnum", OleDbType.SmallInt),
				new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar, 50),
				new OleDbParameter("@sEnumClsCode", OleDbType.VarChar, 50),
				new OleDbParameter("@bIsSuper", OleDbType.SmallInt),
				new OleDbParameter("@sRemark", OleDbType.VarChar, 255),
				new OleDbParameter("@sAssistant", OleDbType.VarChar, 50),
				new OleDbParameter("@bIsStop", OleDbType.SmallInt),
				new OleDbParameter("@sTargetYear", OleDbType.VarChar, 10) ,
				
			};
            parameterArray[0].Value = Convert.ToString(data["sTargetClsCode"]);
            parameterArray[1].Value = Convert.ToString(data["sTargetCode"]);
            parameterArray[2].Value = Convert.ToInt32(data["nBrotherID"]);
            parameterArray[3].Value = Convert.ToInt32(data["nLevel"]);
            // Missing, null, DBNull and empty parent codes all become NULL.
            if (data["sParentCode"] == null || Convert.ToString(data["sParentCode"]) == String.Empty)
            {
                parameterArray[4].Value = DBNull.Value;
            }
            else
            {
                parameterArray[4].Value = Convert.ToString(data["sParentCode"]);
            }
            parameterArray[5].Value = Convert.ToInt32(data["bIsTarget"]);
            parameterArray[6].Value = Convert.ToString(data["sTargetName"]);
            parameterArray[7].Value = Convert.ToString(data["sTargetRemark"]);
            parameterArray[8].Value = Convert.ToInt32(data["nDataType"]);
            parameterArray[9].Value = Convert.ToInt32(data["nDataLength"]);
            parameterArray[10].Value = Convert.ToInt32(data["bIsEnum"]);
            parameterArray[11].Value = Convert.ToString(data["sEnumBigClsCode"]);
            parameterArray[12].Value = Convert.ToString(data["sEnumClsCode"]);
            parameterArray[13].Value = Convert.ToInt32(data["bIsSuper"]);
            parameterArray[14].Value = Convert.ToString(data["sRemark"]);
            parameterArray[15].Value = Convert.ToString(data["sAssistant"]);
            parameterArray[16].Value = Convert.ToInt32(data["bIsStop"]);
            parameterArray[17].Value = Convert.ToString(data["sTargetYear"]);
            try
            {
                // Uses the dbAccess overload without a connection or transaction, so this call is
                // not part of any caller's transaction.
                return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, CommandType.StoredProcedure, "spModifyTarget", parameterArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改目标数据项类别
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int ModifyTargetCls(Hashtable data, OleDbConnection con, OleDbTransaction ts)
        {
            // Five positional parameters for spModifyTargetCls, in this order: class code, class
            // name, code format, flag, enum big class code.
            OleDbParameter[] parameterArray = {
				new OleDbParameter("@sTargetClsCode", OleDbType.VarChar,50),
				new OleDbParameter("@sTargetClsName", OleDbType.VarChar,100),
				new OleDbParameter("@sCodeFormat", OleDbType.VarChar,80),
				new OleDbParameter("@bIsSuper", OleDbType.SmallInt),
				new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar, 50)
			};
            // Missing string keys become "" through Convert.ToString, because the Hashtable
            // returns null for them.
            parameterArray[0].Value = Convert.ToString(data["sTargetClsCode"]);
            parameterArray[1].Value = Convert.ToString(data["sTargetClsName"]);
            parameterArray[2].Value = Convert.ToString(data["sCodeFormat"]);
            // A missing bIsSuper becomes 0 and true becomes 1.
            parameterArray[3].Value = Convert.ToInt32(data["bIsSuper"]);
            parameterArray[4].Value = Convert.ToString(data["sEnumBigClsCode"]); ;
            try
            {
                // Runs on the caller's connection and transaction.
                return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, con, ts, CommandType.StoredProcedure, "spModifyTargetCls", parameterArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改指标枚举大类
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int ModifyEnumBigCls(Hashtable data, OleDbConnection con, OleDbTransaction ts)
        {
            // Three positional parameters for spModifyEnumBigCls: big class code, name, flag.
            OleDbParameter[] parameterArray = {
				new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar,50),
				new OleDbParameter("@sName", OleDbType.VarChar,255),
				new OleDbParameter("@bIsSuper", OleDbType.SmallInt)};
            // A missing key gives "" for the strings and 0 for bIsSuper. A value that
            // Convert.ToInt32 cannot parse throws before the procedure runs.
            parameterArray[0].Value = Convert.ToString(data["sEnumBigClsCode"]);
            parameterArray[1].Value = Convert.ToString(data["sName"]);
            parameterArray[2].Value = Convert.ToInt32(data["bIsSuper"]);

            try
            {
                // Runs on the caller's connection and transaction.
                return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, con, ts, CommandType.StoredProcedure, "spModifyEnumBigCls", parameterArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改指标枚举值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int ModifyEnumCls(Hashtable data, OleDbConnection con, OleDbTransaction ts)
        {
            // Six positional parameters for spModifyEnumCls. The big class code comes before the
            // enum class code, and the flag comes last.
            OleDbParameter[] parameterArray = {
				new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar,50),
				new OleDbParameter("@sEnumClsCode", OleDbType.VarChar,50),
				new OleDbParameter("@sEnumClsValue", OleDbType.VarChar,100),
				new OleDbParameter("@sCodeFormat", OleDbType.VarChar,80),
				new OleDbParameter("@sDescription", OleDbType.VarChar,255),
				new OleDbParameter("@bIsSuper", OleDbType.SmallInt)};
            // Every string entry goes through Convert.ToString, so absent keys are sent as "" and
            // never as NULL.
            parameterArray[0].Value = Convert.ToString(data["sEnumBigClsCode"]);
            parameterArray[1].Value = Convert.ToString(data["sEnumClsCode"]);
            parameterArray[2].Value = Convert.ToString(data["sEnumClsValue"]);
            parameterArray[3].Value = Convert.ToString(data["sCodeFormat"]);
            parameterArray[4].Value = Convert.ToString(data["sDescription"]);
            // bIsSuper is converted with Convert.ToInt32, so true becomes 1 and a missing entry
            // becomes 0.
            parameterArray[5].Value = Convert.ToInt32(data["bIsSuper"]);

            try
            {
                // Runs on the caller's connection and transaction.
                return this.dbAccess.ExecuteNonQuery(true, OrganizeUnitType.NoUnit, con, ts, CommandType.StoredProcedure, "spModifyEnumCls", parameterArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
