/*
 * Reads planning reference data (factory cells, model capacity, model proportions, production
 * intervals, optimization parameters and sequence points) and batch plans, returning the first
 * table of each result. CheckUnitThreshold compares a unit's stored throughput with a limit from
 * the caller. insertBatchPlan replaces one plan's stored rows with the rows of a DataTable. Every
 * call goes through the DATran passed to the constructor, so all of them share whatever connection
 * or transaction that object holds.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using AutoDA;

namespace Business
{
    public class BizBatchPlan
    {
        /// <summary>
        /// Set once by the constructor and used by every method, so a null here makes every call
        /// throw.
        /// </summary>
        DATran Tran;
        public BizBatchPlan(DATran tran)
        {
            Tran = tran;
        }
        #region 工厂信息
        /// <summary>
        /// 获取工厂信息
        /// </summary>
        public DataTable GetShopInfo()
        {
            SqlParameter[] parameters =
            {			
			};
            // Only the first result table is kept, and a call that returns no result set throws at
            // Tables[0].
            DataSet ds = Tran.ExcuteSP("SP_B_FactoryCell_SelectAll", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 车辆型号生产能力
        public DataTable GetModelCapacity()
        {
            SqlParameter[] parameters =
            {			
			};
            DataSet ds = Tran.ExcuteSP("SP_B_selectModelCapacity", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 车辆型号配比信息
        public DataTable GetModelProportion()
        {
            SqlParameter[] parameters =
            {			
			};
            DataSet ds = Tran.ExcuteSP("SP_B_ModelProportion", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 车辆型号生产间隔信息
        public DataTable GetProductInterval()
        {
            SqlParameter[] parameters =
            {			
			};
            DataSet ds = Tran.ExcuteSP("SP_B_ProductInterval", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 优化参数
        public DataTable GetOptimizationParam()
        {
            SqlParameter[] parameters =
            {			
			};
            DataSet ds = Tran.ExcuteSP("SP_B_OptimizationParam", parameters);
            return ds.Tables[0];
        }
        #endregion

        #region 生产单元选择
        public DataTable GetUnits()
        {
            string strSql = "select * from vw_seqpoint";
            DataSet ds = Tran.ExcuteSql(strSql);
            return ds.Tables[0];
        }
        #endregion

        #region 生产单元吞吐量
        public bool CheckUnitThreshold(string UnitId, int Threshold)
        {
            // The unit id is spliced into the statement text with each single quote doubled, so
            // the value stays inside its literal; a null id is sent as an empty string.
            string strSql = "exec spLocal_B_CheckUnitThreshold '" + (UnitId ?? "").Replace("'", "''") + "'";
            DataSet ds = Tran.ExcuteSql(strSql);
            if (ds.Tables[0].Rows.Count > 0)
            {;
                // The first cell is unboxed straight to int, so it must be a non-null int. The
                // method returns true only when that value is strictly above Threshold: a stored
                // 120 against 100 gives true, 100 against 100 gives false, and no rows gives
                // false.
                int nThreshold = (int)ds.Tables[0].Rows[0][0];
                if (nThreshold > Threshold)
                    return true;
            }
            return false;
       }
        #endregion

        #region 批量计划
        public DataTable GetBatchPlan(int planID, string planName)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@PlanID",planID),
                new SqlParameter("@PlanName",planName),
			};
            DataSet ds = Tran.ExcuteSP("SP_B_selectBatchPlan", parameters);
            return ds.Tables[0];
        }

        public DataTable GetVersions(DateTime starttime)
        {
            SqlParameter[] parameters =
			{			
                new SqlParameter("@StartTime",starttime),
			};
            DataSet ds = Tran.ExcuteSP("SP_B_selectBatchPlan_Key", parameters);
            return ds.Tables[0];
        }

        public int insertBatchPlan(DataTable batchPlan,int planID)
        {
            int result = 0;
            // The plan's existing rows are deleted before any insert, so the plan is replaced
            // rather than added to, and an empty DataTable leaves it with no rows.
            string strsql = "delete from UDT_B_BatchPlan where PlanID=" + planID.ToString();
            strsql = string.Format(strsql);
            Tran.ExcuteSqlNonQuery(strsql);

            for (int i = 0; i < batchPlan.Rows.Count; i++)
            {
                // Each row needs 计划ID, UUID and 序号 as int, 投产日期 as DateTime and 班次 as string,
                // because the casts unbox exactly. A null or differently typed cell throws here,
                // after the delete above has already run.
                SqlParameter[] parameters =
			    {			
                    new SqlParameter("@PlanID",(int)batchPlan.Rows[i]["计划ID"]),
                    new SqlParameter("@UUID",(int)batchPlan.Rows[i]["UUID"]),
                    new SqlParameter("@ProductDate",(DateTime)batchPlan.Rows[i]["投产日期"]),
                    new SqlParameter("@ShiftCode",(string)batchPlan.Rows[i]["班次"]),
                    new SqlParameter("@Sequence",(int)batchPlan.Rows[i]["序号"])
			    };

                // Sums the counts reported for each insert, so the result is not simply the number
                // of rows.
                result += Tran.ExcuteSPNonQuery("SP_B_insertBatchPlan", parameters);
           }
            return result;
        }
        #endregion
    }
}
