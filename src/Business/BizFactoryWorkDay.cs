/*
 * Maintains factory work-day entries and demand records: it creates and changes work days for a
 * month, department, process, team and shift, marks a demand as dispatched, and pulls in or
 * deletes order data. Every method calls through the DATran given to the constructor.
 */
using System;
using System.Globalization;

using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using AutoDA;

namespace Business
{
    public class BizFactoryWorkDay
    {
        DATran Tran;
        public BizFactoryWorkDay(DATran tran)
        {
            Tran = tran;
        } 

        /// <summary>
        /// Leaves Tran unset, and every method here calls through Tran, so an instance built this
        /// way throws NullReferenceException on any call.
        /// </summary>
        public BizFactoryWorkDay()
        {
        }

        /// <summary>
        /// 根据正常工作日创建归一化工作日
        /// </summary>
        public void CreateFactoryWorkDay(string strYYYYMM, string strDepartment, string strProcess, string strTeam, string strShift)
        {
            SqlParameter[] parameters = 
			{	
				new SqlParameter("@Date", SqlDbType.DateTime), 
				new SqlParameter("@DepartmentID", SqlDbType.Int),
				new SqlParameter("@ProcessID", SqlDbType.Int),
				new SqlParameter("@TeamID", SqlDbType.Int),
				new SqlParameter("@ShiftID", SqlDbType.Int),
			};
            // These parameters are typed DateTime and Int but may get strings; the provider converts
            // them when the command runs, so text that cannot convert throws then, not here.
            DateTime dtMonth;
            // A six-digit year-month string becomes a DateTime on the first day of that month at
            // midnight. Any other text is passed on unchanged for the provider to convert.
            parameters[0].Value = DateTime.TryParseExact(strYYYYMM, "yyyyMM", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtMonth) ? (object)dtMonth : strYYYYMM;
            parameters[1].Value = strDepartment;
            parameters[2].Value = strProcess;
            parameters[3].Value = strTeam;
            parameters[4].Value = strShift;
            Tran.ExcuteSPNonQuery("dbo.spGUICreate_Factory_WorkDay", parameters);
        }

        /// <summary>
        /// 修改归一化工作日状态
        /// </summary>
        public void UpdateFactoryWorkDay(string strYYYYMM, string strDay, string strDepartment, string strProcess, string strTeam, string strShift)
        {
            SqlParameter[] parameters = 
			{	
				new SqlParameter("@YYYYMM", SqlDbType.VarChar), 
				new SqlParameter("@Day", SqlDbType.Int), 
				new SqlParameter("@DepartmentID", SqlDbType.Int),
				new SqlParameter("@ProcessID", SqlDbType.Int),
				new SqlParameter("@TeamID", SqlDbType.Int),
				new SqlParameter("@ShiftID", SqlDbType.Int),
			};
            // Unlike the create call, the month is sent as VarChar text with no parsing, and the
            // day string is converted to int only when the procedure runs.
            parameters[0].Value = strYYYYMM;
            parameters[1].Value = strDay;
            parameters[2].Value = strDepartment;
            parameters[3].Value = strProcess;
            parameters[4].Value = strTeam;
            parameters[5].Value = strShift;
            Tran.ExcuteSPNonQuery("dbo.spGUI_Update_Factory_WorkDay", parameters);
        }



        /// <summary>
        /// 发布要货量
        /// </summary>
        public void ReleaseDemand(string DEMAND_ID, string MATERIAL_ID, string QUANTITY, string DELIVERY_START_MIN, string DELIVERY_END_MAX, string NON_DELIVERY_COST)         
        {
            string strSql = "update UDT_PPO_DEMAND set Statusid={1} where Name=N'{0}'";
            // The status value comes from SysFW.DemandStatus.Dispatch, formatted into the text.
            // The demand id goes into a Unicode literal with single quotes doubled, a null id
            // matches an empty Name, and every row with that Name is updated.
            strSql = string.Format(strSql,(DEMAND_ID ?? "").Replace("'", "''"),SysFW.DemandStatus.Dispatch);
            Tran.ExcuteSqlNonQuery(strSql);
        }

        //获取ILOG要货量数据：利用数据库中ILOG数据的视图
        public void GetOrder()
        {
            Tran.ExcuteSPNonQuery("dbo.spGUIGetILogOrder", new DbParameter[0]);
        }

        //删除要货量
        public void DeleteDemand()
        {
            Tran.ExcuteSPNonQuery("dbo.spGUIDeleteILogOrder", new DbParameter[0]);
        }

    
    }
}
