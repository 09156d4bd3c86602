/*
 * Maintains week-plan inputs and approvals through stored procedures and one direct query on a
 * shared DATran. SetOrder clears the orders stored for a start time and then adds the rows of a
 * DataTable one by one. The read methods return the first result table, and approval or denial of
 * a plan version stamps the local time.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using AutoDA;

namespace Business
{
    public class BizWeekPlan
    {
        DATran Tran;
        public BizWeekPlan(DATran tran)
        {
            Tran = tran;
        }

        #region 生产计划--订单
        /// <summary>
        /// 获取订单
        /// </summary>
        /// <param name="tStart">订单起始时间</param>
        /// <param name="tEnd">订单结束时间</param>
        public DataTable GetOrder(DateTime tStart, DateTime tEnd)
        {
            SqlParameter[] parameters = 
            {			
                new SqlParameter("@StartTime",tStart),
                new SqlParameter("@EndTime",tEnd)
			};

            DataSet ds = Tran.ExcuteSP("spLocal_B_WeekPlan_GetRequirement", parameters);
            return ds.Tables[0];
        }

        /// <summary>
        /// 刷新订单
        /// </summary>
        /// <param name="tBegin">起始时间</param>
        /// <param name="tEnd">截至时间</param>
        /// <param name="dt">要导入的数据表</param>
        public int SetOrder(DateTime tBegin, DateTime tEnd, DataTable dt)
        {
            SqlParameter[] parametersDel =
			{			
				new SqlParameter("@StartTime",tBegin)
			};
            // Only the start time reaches the delete procedure, so tEnd has no say in what is
            // cleared before the inserts.
            Tran.ExcuteSPNonQuery("spLocal_B_WeekPlan_DelRequirement", parametersDel);

            int nRet = 0;
           
            foreach (DataRow dr in dt.Rows)            
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Rewrites nulls in the caller's table to empty strings so the string casts
                    // below succeed, which changes dt itself. A null 交付时间 or 数量 still throws,
                    // either at this assignment or at the DateTime or int cast.
                    if (dr[i] == System.DBNull.Value) dr[i] = "";
                }
                // Every row must hold all of these columns, with 交付时间 as DateTime and 数量 as int,
                // because the casts unbox exactly. @EngineNumber is always sent as an empty
                // string.
                SqlParameter[] parameters =
			    {			
				    new SqlParameter("@StartTime",tBegin),
				    new SqlParameter("@EndTime",tEnd),
				    new SqlParameter("@VehicleModel",(string)dr["整车型号"]),
				    new SqlParameter("@LineCode",(string)dr["线体编号"]),
				    new SqlParameter("@ColorCode",(string)dr["颜色编号"]),                   
                    new SqlParameter("@ConfigCode",(string)(dr["配置编号"])),   
                    new SqlParameter("@Style",(string)(dr["款式编号"])),      
                    new SqlParameter("@OrderNumber",(string)(dr["订单号"])),      
                    new SqlParameter("@OrderTypeCode",(string)dr["订单类型编号"]),   
                    new SqlParameter("@DeliverDate",(DateTime)dr["交付时间"]),      
                    new SqlParameter("@Amount",(int)dr["数量"]),      
                    new SqlParameter("@EngineCode",(string)dr["发动机编号"]),
                    new SqlParameter("@EngineNumber",""),
                    new SqlParameter("@VIN",(string)dr["VIN码"]),
                    new SqlParameter("@Comment",(string)dr["备注"])
			    };

                // Sums the counts reported for each insert, so the result is not the number of
                // rows in dt.
                nRet+=Tran.ExcuteSPNonQuery("spLocal_B_WeekPlan_AddRequirement", parameters);
            }
            return nRet;
        }
        #endregion

        #region 生产计划--车型种类
        public DataTable GetVehCategory()
        {
            SqlParameter[] parameters =
			{			
			};
            DataSet ds = Tran.ExcuteSP("SP_B_NmPlan_GetVehCategory", parameters);
            return ds.Tables[0]; 
        }
        #endregion

        #region 生产计划--焊装工厂
        public DataTable GetWeldShops()
        {
            // Matches shop names starting with 焊. The pattern is fixed text, so nothing from the
            // caller enters this query.
            string sqlCmd = "SELECT * FROM UDT_B_ShopInfo WHERE [ShopName] LIKE '焊%'";
            return Tran.ExcuteSqlForTable(sqlCmd);
        }
        #endregion

        #region 周计划获取
        public DataTable GetWeekPlan(int planID,string shopCode)
        {
             SqlParameter[] parameters =
			{			
				new SqlParameter("@PlanID",planID),
                new SqlParameter("@ShopCode",shopCode)
			};
            DataSet ds = Tran.ExcuteSP("spLocal_B_WeekPlan_GetPlan", parameters);
            return ds.Tables[0]; 
        }
        #endregion

        #region 周计划设置
        public int SetWeekPlan(int nPlanID, string strShopCode, DataTable dtWeekPlan)
        {
            SqlParameter[] parameters =
			{			
				new SqlParameter("@PlanID",nPlanID)
			};

            int nRet=0;
            return nRet;
        }
        #endregion

        #region 周计划关键账号获取
        public DataTable GetKeyBill(DateTime starttime)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@StartTime",starttime),
			};

            DataSet ds = Tran.ExcuteSP("SP_B_selectWeekPlan_Key", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 周计划审核
        public int ApproveWeekPlan(DateTime tPlan, string strVersion, String strApprover)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanDate",tPlan), 
                new SqlParameter("@Version",strVersion), 
                new SqlParameter("@Approver",strApprover), 
                new SqlParameter("@HandoutDate",DateTime.Now) 
            };

            return Tran.ExcuteSPNonQuery("SP_B_WeekPlan_Approve", parameters);
        }
        #endregion

        #region 周计划拒绝
        public int DenyWeekPlan(DateTime tPlan, string strVersion, String strApprover)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanDate",tPlan), 
                new SqlParameter("@Version",strVersion), 
                new SqlParameter("@Approver",strApprover), 
                new SqlParameter("@HandoutDate",DateTime.Now) 
            };

            // Sends the same parameters as approval, and only the procedure differs.
            return Tran.ExcuteSPNonQuery("SP_B_WeekPlan_Deny", parameters);
        }
        #endregion
    }
}
