/*
 * Wraps stored procedures for daily production planning. Each public method packs its arguments
 * into SqlParameter objects and runs one named procedure through the shared DATran. It returns
 * either the first table of the result set or the affected-row count. The methods keep no state
 * between calls apart from the DATran handed to the constructor, so they can be called in any
 * order. None of them builds SQL text or reshapes rows; filtering and column layout are left
 * entirely to the procedures.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using AutoDA;

namespace Business
{
    public class BizDayPlan
    {
        /// <summary>
        /// Set once by the constructor and used by every method; this class never opens, closes or
        /// disposes it, so connection and transaction lifetime belong to whoever created the
        /// DATran.
        /// </summary>
        private AutoDA.DATran Tran;
        public BizDayPlan(AutoDA.DATran tran)
        {
            Tran = tran;
        }
        public DataTable GetDayPlan(DateTime tPlan, int nPlanType)
        {
            // The window runs from tPlan exactly as passed to 23:59:59 of the same calendar day,
            // so a time of day on tPlan narrows it: a tPlan at 08:30 yields 08:30 to 23:59:59,
            // while a midnight value covers the whole day. The end bound carries no fractional
            // seconds.
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@nPlanType", nPlanType),
                                                          new SqlParameter("@tPlanB", tPlan),
                                                          new SqlParameter("@tPlanE", new DateTime(tPlan.Year, tPlan.Month, tPlan.Day, 23, 59, 59))                                                       
                                                          };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_Select", aryParams);
            // Only the first table of the returned DataSet is kept; any further result sets from
            // the procedure are dropped, and a procedure that returns no result set leaves nothing
            // at index 0. The same holds for every reader in this class.
            return ds.Tables[0];
        }
        public DataTable GetKeyPlan(DateTime startTime)
        {
            SqlParameter[] aryParams = new SqlParameter[]{
                new SqlParameter("@StartTime",startTime)     
            };

            DataSet ds = Tran.ExcuteSP("spLocal_B_selectDailyPlan_Key", aryParams);
            return ds.Tables[0];
        }
        public DataTable GetFloorPlan(int planID,string lineCode)
        {
            SqlParameter[] aryParams = new SqlParameter[]{
                new SqlParameter("@PlanID",planID),
                new SqlParameter("@LineCode",lineCode)
            
            };

            DataSet ds = Tran.ExcuteSP("spLocal_B_selectFloorPlan", aryParams);
            return ds.Tables[0];
        }
        public DataTable GetDailyPlan(int planID,string shopCode)
        {
            SqlParameter[] aryParams = new SqlParameter[]{
                new SqlParameter("@PlanID",planID),
                new SqlParameter("@ShopCode",shopCode)
            
            };

            DataSet ds = Tran.ExcuteSP("spLocal_B_selectDailyPlan", aryParams);
            return ds.Tables[0];
        }
        public int ApproveDayPlan(DateTime tPlan, string strVersion, string strApprover)
        {
            // @HandoutDate is taken from the local clock of the machine running this code at call
            // time, not from the database server; DenyDayPlan sends the same four parameters,
            // built the same way, to a different procedure.
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@PlanDate", tPlan),
                                                          new SqlParameter("@Version", strVersion),
                                                          new SqlParameter("@Approver", strApprover),
                                                          new SqlParameter("@HandoutDate", DateTime.Now)
                                                          };
            // The count is passed back exactly as ExcuteSPNonQuery reports it, with no check here
            // on its value.
            int nRowEffect = Tran.ExcuteSPNonQuery("spLocal_B_DayPlan_Approve", aryParams);
            return nRowEffect;
        }
        public int DenyDayPlan(DateTime tPlan, string strVersion, string strApprover)
        {
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@PlanDate", tPlan),
                                                          new SqlParameter("@Version", strVersion),
                                                          new SqlParameter("@Approver", strApprover),
                                                          new SqlParameter("@HandoutDate", DateTime.Now)
                                                          };
            int nRowEffect = Tran.ExcuteSPNonQuery("spLocal_B_DayPlan_Deny", aryParams);
            return nRowEffect;
        }
        public DataTable GetDayPlanDetail(Int32 nPlanID, string strShopCode)
        {
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@PlanID", nPlanID),
                                                          new SqlParameter("@ShopCode", strShopCode)
                                                          };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetDayPlanDetail", aryParams);
            return ds.Tables[0];
        }
        public DataTable GetShopInfo(string strShopCode)
        {
            SqlParameter[] aryParams = new SqlParameter[] { new SqlParameter("@ShopCode", strShopCode) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetShopInfo", aryParams);
            return ds.Tables[0];
        }
        public DataTable GetOptimizationParam_C(string strParamName)
        {
            SqlParameter[] aryParams = new SqlParameter[] { new SqlParameter("@ParamName", strParamName) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetOptimizationParam_C", aryParams);
            return ds.Tables[0];
        }
        public DataTable GetModelCapacityByShopCode(string ShopCode)
        {
            SqlParameter[] aryParams = new SqlParameter[] { new SqlParameter("@ShopCode", ShopCode) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetModelCapacityByShopCode", aryParams);
            return ds.Tables[0];
        }
        public DataTable GetMaxAmountPerPaintBatch_CByPlanType(string PlanType)
        {
            SqlParameter[] aryParams = new SqlParameter[] { new SqlParameter("@PlanType", PlanType) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetMaxAmountPerPaintBatch_CByPlanType", aryParams);
            return ds.Tables[0];
        }
        public DataTable GetAdjacentOfPaint_CBySPlanType(string PlanType)
        {
            SqlParameter[] aryParams = new SqlParameter[] { new SqlParameter("@PlanType", PlanType) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetAdjacentOfPaint_CByPlanType", aryParams);
            return ds.Tables[0];
        }

        public DataTable GetBodyNumber()
        {
            // An empty array rather than null is passed for procedures that take no arguments, as
            // here and in GetConfigRelation, GetGroundLineInfo and GetWieldLineModel.
            SqlParameter[] aryParams = new SqlParameter[] { };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetBodyNumber", aryParams);
            return ds.Tables[0];
        }

        public DataTable GetVehicleInfoByModel(string p)
        {
            SqlParameter[] aryParams = new SqlParameter[] { new SqlParameter("@VehicleModel", p) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetVehicleInfoByModel", aryParams);
            return ds.Tables[0];
        }

        public DataTable GetConfigRelation()
        {
            SqlParameter[] aryParams = new SqlParameter[] { };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetConfigRelation", aryParams);
            return ds.Tables[0];
        }

        public DataTable GetBrandAdnSeriesByModel(string p)
        {
            SqlParameter[] aryParams = new SqlParameter[] { new SqlParameter("@VehicleModel", p) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetBrdAndSersByModel", aryParams);
            return ds.Tables[0];
        }

        /// <summary>
        /// Both bounds go to the procedure as given, with no truncation to whole days and no check
        /// here that dtBegin precedes dtEnd.
        /// </summary>
        public DataTable GetProductCalender(DateTime dtBegin, DateTime dtEnd)
        {
            SqlParameter[] aryParams = new SqlParameter[] { 
                new SqlParameter("@BeginTime", dtBegin),
                new SqlParameter("@EndTime", dtEnd)
            };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetProductCalender", aryParams);
            return ds.Tables[0];
        }

        public DataTable GetGroundLineInfo()
        {
            SqlParameter[] aryParams = new SqlParameter[] { };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetGroundLineInfo", aryParams);
            return ds.Tables[0];
        }

        public DataTable GetWieldLineModel()
        {
            SqlParameter[] aryParams = new SqlParameter[] { };
            DataSet ds = Tran.ExcuteSP("spLocal_B_DayPlan_GetWieldLineModel", aryParams);
            return ds.Tables[0];
        }

        public DataTable CreateVinCode(string p)
        {
            // Passes p as @Material_Code to spLocal_VIN_Create and returns the procedure's first
            // result table; no row count or content is checked here.
            SqlParameter[] aryParams = new SqlParameter[] { new SqlParameter("@Material_Code", p) };
            DataSet ds = Tran.ExcuteSP("spLocal_VIN_Create", aryParams);
            return ds.Tables[0];
        }
    }
}
