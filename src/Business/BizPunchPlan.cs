/*
 * Wraps four punch-plan stored procedures behind calls on the DATran given to the constructor. The
 * two read methods pass their filters and return the first result table. Approve and deny send the
 * plan date, version, approver and the local time of the call, and return the count that
 * ExcuteSPNonQuery reports.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Business
{
    public class BizPunchPlan
    {
        private AutoDA.DATran Tran;

        public BizPunchPlan(AutoDA.DATran tran)
        {
            Tran = tran;
        }

        public DataTable GetKeyPlan(DateTime startTime)
        {
            SqlParameter[] para = { new SqlParameter("@StartTime", startTime) };
            System.Data.DataSet ds = Tran.ExcuteSP("SP_B_selectPunchPlan_Key", para);
            // Only the first table of the returned DataSet is used; any further result sets from
            // the procedure are dropped.
            return ds.Tables[0];
        }

        public DataTable GetPunchPlan(int planID, string LineCode)
        {
            SqlParameter[] para = { new SqlParameter("@PlanID", planID), new SqlParameter("@LineCode", LineCode) };
            System.Data.DataSet ds = Tran.ExcuteSP("SP_B_selectPunchPlan", para);
            return ds.Tables[0];
        }

        public int ApprovePunchPlan(DateTime tPlan, string strVersion, string strApprover)
        {
            // HandoutDate is not a parameter of this method: it is taken from DateTime.Now when
            // the call is made.
            SqlParameter[] para = { new SqlParameter("@PlanDate", tPlan), new SqlParameter("@Version", strVersion),
                                      new SqlParameter("@Approver",strApprover), new SqlParameter("@HandoutDate",DateTime.Now)  };
            int rtn = Tran.ExcuteSPNonQuery("spLocal_B_PunchPlan_Approve", para);
            return rtn;
        }

        public int DenyPunchPlan(DateTime tPlan, string strVersion, string strApprover)
        {
            // Sends the same four parameters as ApprovePunchPlan; only the procedure name differs.
            SqlParameter[] para = { new SqlParameter("@PlanDate", tPlan), new SqlParameter("@Version", strVersion),
                                      new SqlParameter("@Approver",strApprover), new SqlParameter("@HandoutDate",DateTime.Now)  };
            int rtn = Tran.ExcuteSPNonQuery("spLocal_B_PunchPlan_Deny", para);
            return rtn;
        }
    }
}
