/*
 * Reads and saves three kinds of plans (month, week and temp) through stored procedures, each with
 * header fields and a table of detail lines. Every call goes through the one DATran object given
 * to the constructor, and each read hands back only the first table of the DataSet it returns.
 * Each save runs three steps in order: it updates the header and takes a PlanID from its result,
 * deletes that plan's detail rows, then inserts one row per line of the caller's DataTable. The
 * PlanID from the first step is used by the other two and is also the method's return value.
 */
using AutoDA;
using System.Data.SqlClient;
using System.Data;

namespace Business
{
    public class BizSale
    {
        /// <summary>
        /// Shared by every method and never replaced after construction; a null value passed in
        /// only fails at the first call, with a NullReferenceException.
        /// </summary>
        private DATran Tran;

        public BizSale(DATran tran)
        {
            Tran = tran;
        }

        public DataTable GetSaleMonthPlan(System.DateTime startTime)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@startTime", startTime);

            DataSet ds = Tran.ExcuteSP("spLocal_B_AfterSaleMonthPlan_Main_Select", sqlParams);

            return ds.Tables[0];
        }

        public DataTable GetSaleWeekPlan(System.DateTime startTime)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@startTime", startTime);

            DataSet ds = Tran.ExcuteSP("spLocal_B_AfterSaleWeekPlan_Main_Select", sqlParams);

            return ds.Tables[0];
        }

        public DataTable GetSaleTempPlan(System.DateTime startTime)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@startTime", startTime);

            DataSet ds = Tran.ExcuteSP("spLocal_B_AfterSaleTempPlan_Main_Select", sqlParams);

            return ds.Tables[0];
        }

        /// <summary>
        /// Loads a single plan by its PlanID; any further result sets the procedure returns are
        /// dropped, because only Tables[0] is read.
        /// </summary>
        public DataTable GetSaleMonthPlan(int id)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@PlanID", id);

            DataSet ds = Tran.ExcuteSP("spLocal_B_AfterSaleMonthPlan_Select", sqlParams);

            return ds.Tables[0];
        }

        public DataTable GetSaleWeekPlan(int id)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@PlanID", id);

            DataSet ds = Tran.ExcuteSP("spLocal_B_AfterSaleWeekPlan_Select", sqlParams);

            return ds.Tables[0];
        }

        public DataTable GetSaleTempPlan(int id)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@PlanID", id);

            DataSet ds = Tran.ExcuteSP("spLocal_B_AfterSaleTempPlan_Select", sqlParams);

            return ds.Tables[0];
        }

        /// <summary>
        /// Returns the PlanID that the detail rows were saved under. For example, if 0 is passed
        /// and the header procedure returns a row whose PlanID is 57, the delete and inserts use 57
        /// and 57 is returned. If it returns no row, the PlanID passed in is used unchanged.
        /// </summary>
        public int UpdateMonthSalePlan(int PlanID, System.DateTime PlanDate, string Version, string Code, string IdentifyNumber, string Planner, string ExecutingDepartment, string AfterSaleComment, string ManufacturerComment, DataTable dt)
        {
            SqlParameter[] sqlParams = new SqlParameter[9];
            sqlParams[0] = new SqlParameter("@PlanID",PlanID);
            sqlParams[1] = new SqlParameter("@PlanDate",PlanDate);
            sqlParams[2] = new SqlParameter("@Version",Version);
            sqlParams[3] = new SqlParameter("@Code",Code);
            sqlParams[4] = new SqlParameter("@IdentifyNumber",IdentifyNumber);
            sqlParams[5] = new SqlParameter("@Planner",Planner);
            sqlParams[6] = new SqlParameter("@ExecutingDepartment",ExecutingDepartment);
            sqlParams[7] = new SqlParameter("@AfterSaleComment", AfterSaleComment);
            sqlParams[8] = new SqlParameter("@ManufacturerComment", ManufacturerComment);

            DataSet ds = Tran.ExcuteSP("spLocal_B_AfterSaleMonthPlan_Main_Update", sqlParams);

            // Casting with (int) needs the PlanID column to hold an Int32; a DBNull or another
            // numeric type throws an InvalidCastException.
            if (ds.Tables[0].Rows.Count > 0)
                PlanID = (int)ds.Tables[0].Rows[0]["PlanID"];

            sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@PlanID",PlanID);

            // The delete has to run before the inserts. Otherwise the new lines would be added
            // next to the old ones, or deleted along with them. Together the two steps replace the
            // whole set of lines, so an empty dt leaves the plan with no detail rows. A null dt
            // throws only after the header update and the delete have already run.
            Tran.ExcuteSPNonQuery("spLocal_B_AfterSaleMonthPlan_Delete", sqlParams);

            for (int i=0; i<dt.Rows.Count; i++)
            {
                sqlParams = new SqlParameter[9];
                sqlParams[0] = new SqlParameter("@PlanID", PlanID);
                // The int, DateTime and bool casts unbox each cell as it stands, so a DBNull or a
                // cell of another type throws partway through the loop. Rows inserted before that
                // point stay in place. The ToString calls turn a DBNull into an empty string
                // instead of failing.
                sqlParams[1] = new SqlParameter("@Sequence",(int)dt.Rows[i]["序号"]);
                sqlParams[2] = new SqlParameter("@AccessoryNameStatus", dt.Rows[i]["配件名"].ToString());
                sqlParams[3] = new SqlParameter("@SpecificationModel", dt.Rows[i]["规格型号"].ToString());
                sqlParams[4] = new SqlParameter("@Amount",(int)dt.Rows[i]["数量"]);
                sqlParams[5] = new SqlParameter("@Unit", dt.Rows[i]["单位"].ToString());
                // Only month lines carry these two dates and the bool flag, so this insert takes
                // nine parameters where the week and temp inserts take eight.
                sqlParams[6] = new SqlParameter("@RequiredDate",(System.DateTime)dt.Rows[i]["需求时间"]);
                sqlParams[7] = new SqlParameter("@ArrivalDate", (System.DateTime)dt.Rows[i]["到货时间"]);
                sqlParams[8] = new SqlParameter("@IsInProduction", (bool)dt.Rows[i]["是否在产"]);
                Tran.ExcuteSPNonQuery("spLocal_B_AfterSaleMonthPlan_Insert", sqlParams);
            }

            return PlanID;
        }

        public int UpdateWeekSalePlan(int PlanID, System.DateTime PlanDate, string Version, string Code, string IdentifyNumber, string Planner, string ExecutingDepartment, string AfterSaleComment, string ManufacturerComment, DataTable dt)
        {
            SqlParameter[] sqlParams = new SqlParameter[9];
            sqlParams[0] = new SqlParameter("@PlanID",PlanID);
            sqlParams[1] = new SqlParameter("@PlanDate",PlanDate);
            sqlParams[2] = new SqlParameter("@Version",Version);
            sqlParams[3] = new SqlParameter("@Code",Code);
            sqlParams[4] = new SqlParameter("@IdentifyNumber",IdentifyNumber);
            sqlParams[5] = new SqlParameter("@Planner",Planner);
            sqlParams[6] = new SqlParameter("@ExecutingDepartment",ExecutingDepartment);
            sqlParams[7] = new SqlParameter("@AfterSaleComment", AfterSaleComment);
            sqlParams[8] = new SqlParameter("@ManufacturerComment", ManufacturerComment);

            DataSet ds = Tran.ExcuteSP("spLocal_B_AfterSaleWeekPlan_Main_Update", sqlParams);

            if (ds.Tables[0].Rows.Count > 0)
                PlanID = (int)ds.Tables[0].Rows[0]["PlanID"];

            sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@PlanID", PlanID);

            Tran.ExcuteSPNonQuery("spLocal_B_AfterSaleWeekPlan_Delete", sqlParams);

            for (int i=0; i<dt.Rows.Count; i++)
            {
                sqlParams = new SqlParameter[8];
                sqlParams[0] = new SqlParameter("@PlanID",PlanID);
                sqlParams[1] = new SqlParameter("@Sequence",(int)dt.Rows[i]["序号"]);
                sqlParams[2] = new SqlParameter("@AccessoryNameStatus", dt.Rows[i]["配件名"].ToString());
                sqlParams[3] = new SqlParameter("@SpecificationModel", dt.Rows[i]["规格型号"].ToString());
                sqlParams[4] = new SqlParameter("@Amount",(int)dt.Rows[i]["数量"]);
                sqlParams[5] = new SqlParameter("@Unit", dt.Rows[i]["单位"].ToString());
                sqlParams[6] = new SqlParameter("@ProductFinishDate",(System.DateTime)dt.Rows[i]["生产完成日期"]);
                sqlParams[7] = new SqlParameter("@MarkNumberDate", (System.DateTime)dt.Rows[i]["打号完成日期"]);
                Tran.ExcuteSPNonQuery("spLocal_B_AfterSaleWeekPlan_Insert", sqlParams);
            }

            return PlanID;
        }

        public int UpdateTempSalePlan(int PlanID, System.DateTime PlanDate, string Version, string Code, string IdentifyNumber, string Planner, string ExecutingDepartment, string AfterSaleComment, string ManufacturerComment, string TempOrder,DataTable dt)
        {
            SqlParameter[] sqlParams = new SqlParameter[10];
            sqlParams[0] = new SqlParameter("@PlanID", PlanID);
            sqlParams[1] = new SqlParameter("@PlanDate", PlanDate);
            sqlParams[2] = new SqlParameter("@Version", Version);
            sqlParams[3] = new SqlParameter("@Code", Code);
            sqlParams[4] = new SqlParameter("@IdentifyNumber", IdentifyNumber);
            sqlParams[5] = new SqlParameter("@Planner", Planner);
            sqlParams[6] = new SqlParameter("@ExecutingDepartment", ExecutingDepartment);
            sqlParams[7] = new SqlParameter("@AfterSaleComment1", AfterSaleComment);
            sqlParams[8] = new SqlParameter("@ManufacturerComment", ManufacturerComment);
            sqlParams[9] = new SqlParameter("@AfterSaleComment2", TempOrder);

            DataSet ds = Tran.ExcuteSP("spLocal_B_AfterSaleTempPlan_Main_Update", sqlParams);

            // When no row comes back, the PlanID passed in is kept. The delete and the inserts
            // below then run against that value.
            if (ds.Tables[0].Rows.Count > 0)
                PlanID = (int)ds.Tables[0].Rows[0]["PlanID"];

            sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@PlanID", PlanID);

            Tran.ExcuteSPNonQuery("spLocal_B_AfterSaleTempPlan_Delete", sqlParams);

            for (int i=0; i<dt.Rows.Count; i++)
            {
                // The detail lines have the same columns as week plan lines and go to the temp
                // insert procedure. Each row is sent in its own call, in the order of dt.Rows.
                sqlParams = new SqlParameter[8];
                sqlParams[0] = new SqlParameter("@PlanID",PlanID);
                sqlParams[1] = new SqlParameter("@Sequence",(int)dt.Rows[i]["序号"]);
                sqlParams[2] = new SqlParameter("@AccessoryNameStatus", dt.Rows[i]["配件名"].ToString());
                sqlParams[3] = new SqlParameter("@SpecificationModel", dt.Rows[i]["规格型号"].ToString());
                sqlParams[4] = new SqlParameter("@Amount",(int)dt.Rows[i]["数量"]);
                sqlParams[5] = new SqlParameter("@Unit", dt.Rows[i]["单位"].ToString());
                sqlParams[6] = new SqlParameter("@ProductFinishDate",(System.DateTime)dt.Rows[i]["生产完成日期"]);
                sqlParams[7] = new SqlParameter("@MarkNumberDate", (System.DateTime)dt.Rows[i]["打号完成日期"]);
                Tran.ExcuteSPNonQuery("spLocal_B_AfterSaleTempPlan_Insert", sqlParams);
            }

            return PlanID;
        }
    }
}
