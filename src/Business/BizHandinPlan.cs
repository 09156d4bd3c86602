/*
 * Reads dispatch plans, either their key list by start time or a plan's rows by plan id, and
 * records approval or denial of a plan version, all through stored procedures on the DATran passed
 * in. Reads return the first result table, and approve and deny return what ExcuteSPNonQuery
 * reports.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using AutoDA;


namespace Business
{
    public class BizHandinPlan
    {
        DATran Tran;
        public BizHandinPlan(DATran tran)
        {
            Tran = tran;
        }

        #region 发车计划账号
        public DataTable GetKeyPlan(DateTime starttime)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@StartTime",starttime),
			};

            DataSet ds = Tran.ExcuteSP("SP_B_selectDeliverKeyPlan", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 发车计划
        public DataTable GetHandinPlan(int planID)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanID",planID)
			};
            DataSet ds = Tran.ExcuteSP("SP_B_selectDelieverPlan", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 发车计划审核
        public int ApproveHandinPlan(DateTime tPlan, string strVersion, String strApprover)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanDate",tPlan), 
                new SqlParameter("@Version",strVersion), 
                new SqlParameter("@Approver",strApprover), 
                new SqlParameter("@HandoutDate",DateTime.Now) 
            };

            return Tran.ExcuteSPNonQuery("SP_B_DeliverPlan_Approve", parameters);
        }
        #endregion

        #region 发车计划拒绝
        public int DenyHandinPlan(DateTime tPlan, string strVersion, String strApprover)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanDate",tPlan), 
                new SqlParameter("@Version",strVersion), 
                new SqlParameter("@Approver",strApprover), 
                new SqlParameter("@HandoutDate",DateTime.Now) 
            };

            // Sends the same four parameters as approval, so the two calls differ only in the
            // procedure they run.
            return Tran.ExcuteSPNonQuery("SP_B_DeliverPlan_Deny", parameters);
        }
        #endregion

        public DataTable GetHandinPlanDetail(int planID)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanID",planID)
			};

            // Takes the same plan id as GetHandinPlan but is answered by a different procedure.
            DataSet ds = Tran.ExcuteSP("spLocal_B_selectDelieverPlan", parameters);
            return ds.Tables[0];
        }
    }
}
