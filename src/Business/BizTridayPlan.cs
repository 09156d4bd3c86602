/*
 * Reads three-day plans, either their key list by start time or a plan's rows by plan id, and
 * records approval or denial of a plan version through stored procedures on the shared DATran.
 * Reads keep only the first result table, and approve and deny pass on what ExcuteSPNonQuery
 * reports.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using AutoDA;

namespace Business
{
    public class BizTridayPlan
    {
        DATran Tran;
        public BizTridayPlan(DATran tran)
        {
            Tran = tran;
        }

        #region 三日计划账号
        public DataTable GetKeyPlan(DateTime starttime)
        {
             SqlParameter[] parameters =
			{			
                new SqlParameter("@StartTime",starttime),
			};

            DataSet ds = Tran.ExcuteSP("SP_B_selectTridayKeyPlan", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 三日计划
        public DataTable GetTridayPlan(int planID)
        {
             SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanID",planID)
			};
            DataSet ds = Tran.ExcuteSP("SP_B_selectTridayPlan", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 三日计划审核
        public int ApproveTriDayPlan(DateTime tPlan, string strVersion, String strApprover)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanDate",tPlan), 
                new SqlParameter("@Version",strVersion), 
                new SqlParameter("@Approver",strApprover), 
                new SqlParameter("@HandoutDate",DateTime.Now) 
            };

            return Tran.ExcuteSPNonQuery("SP_B_TriDayPlan_Approve", parameters);
        }
        #endregion

        #region 三日计划拒绝
        public int DenyTriDayPlan(DateTime tPlan, string strVersion, String strApprover)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanDate",tPlan), 
                new SqlParameter("@Version",strVersion), 
                new SqlParameter("@Approver",strApprover), 
                new SqlParameter("@HandoutDate",DateTime.Now) 
            };

            // Carries the same parameters as approval, and only the procedure name differs.
            return Tran.ExcuteSPNonQuery("SP_B_TriDayPlan_Deny", parameters);
        }
        #endregion


        public DataTable GetTridayPlanDetail(int planID)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanID",planID)
			};

            // Uses the same plan id as GetTridayPlan, answered by a separate detail procedure.
            DataSet ds = Tran.ExcuteSP("spLocal_B_selectTridayPlanDetail", parameters);
            return ds.Tables[0];
        }
    }
}
