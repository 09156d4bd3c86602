/*
 * Backs the monthly planning screens by reading and saving plan data through stored procedures on
 * a shared DATran. Most readers pass their arguments and return the first result table. The savers
 * walk a DataTable filled by the UI, look up columns by fixed Chinese header names, call a
 * procedure for each row (or each row and day), and sum the affected-row counts. SetRequirement
 * and SetMonthPlan first delete the existing rows for their scope and then insert, so the table
 * must hold the full replacement set. Two queries build an exec statement as text with the date
 * embedded instead of parameters.
 */
using System;
using System.Data;
using System.Globalization;
using AutoDA;
using System.Data.SqlClient;

namespace Business
{
    public class BizMonthPlan
    {
        /// <summary>
        /// Supplied by the constructor and shared by all methods; nothing in this class opens,
        /// closes or disposes it.
        /// </summary>
        private AutoDA.DATran Tran;
        public BizMonthPlan(AutoDA.DATran tran)
        {
            Tran = tran;
        }

        //初始化下拉框，计划名称，根据计划月份查询该月份计划
        public DataTable GetVersions(DateTime tPlan)
        {
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@tPlan", tPlan)};
            DataSet ds = Tran.ExcuteSP("spLocal_B_MonthPlan_GetVersions", aryParams);
            return ds.Tables[0];
        }
        //保存月计划总表
        public int SetVersion(DateTime tStart,DateTime tEnd,string strVersion, string strPlanner, string strComment)
        {
            // @tPlanDate records the local time of the machine running this code at save time,
            // independent of tStart and tEnd.
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@tStart", tStart),
                                                          new SqlParameter("@tEnd", tEnd),
                                                          new SqlParameter("@szPlanName", strVersion),
                                                          new SqlParameter("@szPlanner", strPlanner),
                                                          new SqlParameter("@tPlanDate", DateTime.Now),
                                                          new SqlParameter("@szComment", strComment)
                                                          };
            int nReffect = Tran.ExcuteSPNonQuery("spLocal_B_MonthPlan_InsertVersion", aryParams);
            return nReffect;
        }
        //根据计划月份，版本名称，获得该计划的ID
        public Int32 GetPlanID(Int32 nType, DateTime tPlan, string strVersion)
        {
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@tType", nType),
                                                          new SqlParameter("@tStart", tPlan),
                                                          new SqlParameter("@szPlanName", strVersion)
                                                          };
            DataSet ds = Tran.ExcuteSP("spLocal_B_MonthPlan_GetPlanID", aryParams);
            // -1 is the not-found result, returned when the procedure yields no rows, so callers
            // must test for it before using the ID.
            Int32 nPlanID = -1;
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is read, and the unboxing cast requires the PlanID cell to
                // hold an Int32; a DBNull or a wider integer type there throws
                // InvalidCastException.
                nPlanID = (Int32)(ds.Tables[0].Rows[0]["PlanID"]);
            }
            return nPlanID;
        }


        


        //车型
        //初始化主界面
        public DataTable GetVehTypes()
        {
            SqlParameter[] aryParams = new SqlParameter[]{};
            DataSet ds = Tran.ExcuteSP("SP_B_GetVehicleTypes", aryParams);
            return ds.Tables[0];
        }

        //根据月计划初始化车型界面中的“车型需求”(实际发生)
        public DataTable GetRequiredVeh(DateTime tBegin, DateTime tEnd)
        {
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@tBegin", tBegin),new SqlParameter("@tEnd", tEnd)};
            DataSet ds = Tran.ExcuteSP("SP_B_GetRequiredVehicleTypes", aryParams);
            return ds.Tables[0];
        }

        //根据“计划月份”初始化车型界面中的“车型周期”
        public DataTable GetVehPeriod(string strVehType,DateTime tBegin,DateTime tEnd)
        {
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@szVehType", strVehType), 
                                                          new SqlParameter("@tBegin", tBegin),
                                                          new SqlParameter("@tEnd", tEnd)
                                                          };
            DataSet ds = Tran.ExcuteSP("SP_B_GetProduceTime", aryParams);
            return ds.Tables[0];
        }

        //将车型界面的数据保存到数据库
        public Int32 SetVehPeriod(DateTime tDate, DataTable dtVehPeriod)
        {
            // Writes one flag per vehicle type per day of tDate's month; only tDate's year and
            // month are used. For a 30-day month and 4 rows, the loops make 120 procedure calls,
            // and the result is the sum of their affected-row counts.
            Int32 ct = 0;
            int nDayCount = DateTime.DaysInMonth(tDate.Year, tDate.Month);
            for (int i = 0; i < dtVehPeriod.Rows.Count; i++)//一行
            {
                for (int nDay = 1; nDay <= nDayCount; nDay++)//每一天     
                {
                    // Each row needs a string 车型 cell and a bool cell for every day column from 1日
                    // to the month's last day. A missing day column throws, and a DBNull cell
                    // fails the cast.
                    SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@szVehType",(string)dtVehPeriod.Rows[i]["车型"]),
                                                                  new SqlParameter("@tConstrained",new DateTime(tDate.Year, tDate.Month, nDay)),
                                                                  new SqlParameter("@bConstrained",(bool)dtVehPeriod.Rows[i][nDay.ToString()+"日"])
                                                                  };
                    ct += Tran.ExcuteSPNonQuery("SP_B_SetProduceTime", aryParams);
                }
            }
            return ct;
        }


        //日产能
        //初始化日产能界面
        public DataTable GetDayCapacity()
        {
            SqlParameter[] aryParams = new SqlParameter[]{};
            DataSet ds = Tran.ExcuteSP("spLocal_B_MonthPlan_GetDayCapacity", aryParams);
            return ds.Tables[0];
        }

        //将日产能界面的数据保存到数据库
        public int SetDayCapacity(DataTable dtDayCapacity)
        {
            int ct = 0;
            for (int i = 0; i < dtDayCapacity.Rows.Count; i++)//一行
            {
                // The casts demand exact types: 日产能 must hold a boxed Int32 and 选择 a bool, so a
                // DBNull or a cell of another integer size throws InvalidCastException before the
                // call.
                SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@szVehType", (string)dtDayCapacity.Rows[i]["车型"]),
                                                              new SqlParameter("@nDayCapacity", (Int32)dtDayCapacity.Rows[i]["日产能"]),
                                                              new SqlParameter("@bConstrained", (bool)dtDayCapacity.Rows[i]["选择"])
                                                              };
                ct += Tran.ExcuteSPNonQuery("spLocal_B_MonthPlan_SetDayCapacity", aryParams);
            }
            return ct;
        }

        //爬坡
        //初始化爬坡界面
        public DataTable GetClimbings()
        {
            SqlParameter[] aryParams = new SqlParameter[] { };
            DataSet ds = Tran.ExcuteSP("SP_B_GetClimbings", aryParams);
            return ds.Tables[0];
        }
        //将爬坡界面的数据保存到数据库
        public int SetClimbings(DataTable dtClimbings)
        {
            int ct = 0;
            for (int i = 0; i < dtClimbings.Rows.Count; i++)//一行
            {
                // All six cells must be filled for every row, each unboxed to its exact type.
                // Nothing here keeps 起始日期 before 结束日期 or the numbers positive.
                SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@szVehType",(string)dtClimbings.Rows[i]["车型"]),
                                                              new SqlParameter("@tStart",(DateTime)dtClimbings.Rows[i]["起始日期"]),
                                                              new SqlParameter("@tEnd",(DateTime)dtClimbings.Rows[i]["结束日期"]),
                                                              new SqlParameter("@nSlopeHeight",(Int32)dtClimbings.Rows[i]["爬坡高度"]),
                                                              new SqlParameter("@nStartDayProduction",(Int32)dtClimbings.Rows[i]["起始日产量"]),
                                                              new SqlParameter("@bConstrained",(bool)dtClimbings.Rows[i]["选择"])
                                                             };
                ct += Tran.ExcuteSPNonQuery("SP_B_SetClimbing", aryParams);
            }
            return ct;
        }

        //操作需求
        //根据生产日期和计划ID显示需求
        public DataTable GetRequirement(DateTime tPlan)
        {
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@tPlan", tPlan)};
            DataSet ds = Tran.ExcuteSP("spLocal_B_MonthPlan_GetRequirement", aryParams);
            return ds.Tables[0];
        }
        //将要货界面的数据保存到数据库
        public int SetRequirement(DateTime tPlan, DataTable dtReq)
        {
            //先将该计划日期下所有需求全部删除
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@PlanDate", tPlan)};
            // The delete's count is not added to ct, so the return value counts only inserts.
            // Because the delete runs before any row is read, a row that fails its cast leaves, as
            // far as this method goes, only the earlier rows reinserted.
            Tran.ExcuteSPNonQuery("spLocal_B_MonthPlan_DeleteRequirement", aryParams);

            int ct = 0;
            foreach (DataRow dr in dtReq.Rows)
            {
                // @PlanDate is the same tPlan for every row, while the other thirteen values come
                // from the row's cells; a DBNull in a string cell such as 备注 fails its (string)
                // cast.
                aryParams = new SqlParameter[]{new SqlParameter("@PlanDate", tPlan),
                                               new SqlParameter("@ProductDate", (DateTime)dr["生产月份"]),
                                               new SqlParameter("@VehicleBrand", (string)dr["车型"]),
                                               new SqlParameter("@VehicleModel", (string)dr["整车型号"]),
                                               new SqlParameter("@ConfigCode", (string)dr["配置编码"]),
                                               new SqlParameter("@Style", (string)dr["款式编码"]),
                                               new SqlParameter("@EngineCode", (string)dr["发动机编码"]),
                                               new SqlParameter("@ColorCode", (string)dr["颜色编码"]),
                                               new SqlParameter("@RudderCode", (string)dr["左右舵编码"]),
                                               new SqlParameter("@Amount", (int)dr["数量"]),
                                               new SqlParameter("@Source", (string)dr["来源"]),
                                               new SqlParameter("@OrderTypeCode", (string)dr["订单类型编码"]),
                                               new SqlParameter("@GalvanizationAmount", (int)dr["镀锌板车辆数"]),
                                               new SqlParameter("@Comment", (string)dr["备注"])};
                ct += Tran.ExcuteSPNonQuery("spLocal_B_MonthPlan_InsertRequirement", aryParams);
            }
            return ct;
        }
        //月总计划
        //查询总车型计划函数
        public DataTable QueryMonthTypePlan(DateTime indate)
        {
            // The date is written into the SQL text in the ISO 8601 form, which the server parses
            // the same way whatever its language or date format.
            string strSQL = "exec spLocal_B_QueryMonthTypePlan '" + indate.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            // ExcuteSql receives the whole statement as text, so the procedure gets the date as
            // its first positional argument; a value at 08:30 gives a literal ending in
            // T08:30:00.000.
            DataSet ds = Tran.ExcuteSql(strSQL);
            return ds.Tables[0];
        }

        //查询未来月各个分厂月产量计划
        public DataTable QueryMonthFuturePlan(DateTime indate)
        {
            // Uses the same date formatting as QueryMonthTypePlan.
            string strSQL = "exec spLocal_B_QueryMonthFuturePlan '" + indate.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            DataSet ds = Tran.ExcuteSql(strSQL);
            return ds.Tables[0];
        }

        //原有粗细拆分数据接口

        // get the plan sequence/produce planning,given planID,shop
        public DataTable GetMonthPlanPlan(Int32 nPlanID, string strShop)
        {
            SqlParameter[] aryParams = new SqlParameter[] { 
                new SqlParameter("@PlanID", nPlanID), 
                new SqlParameter("@WorkShop", strShop) };
            // Only the first result table is returned, matched on plan ID and workshop as passed.
            DataSet ds = Tran.ExcuteSP("spLocal_B_MonthPlan_GetPlans", aryParams);
            return ds.Tables[0];
        }

        // set  planning sequence/planned quantity, given planID,date,shop
        public Int32 SetMonthPlan(Int32 nPlanID, string strShop, DateTime tPlan, DataTable dtPlan)
        {
            //先从该PlanID下所有需求全部删除
            SqlParameter[] aryParams = new SqlParameter[]{new SqlParameter("@nPlanID", nPlanID),
                                                          new SqlParameter("@tProduct", tPlan),
                                                          new SqlParameter("@WorkShop", strShop)};
            // The delete is scoped to the plan, tPlan and shop, but each inserted row takes its
            // date from its own 生产日期 cell. Rows dated other than tPlan are therefore added without
            // that date's earlier rows being cleared first.
            Tran.ExcuteSPNonQuery("spLocal_B_MonthPlan_DeletePlan", aryParams);

            int ct = 0;
            foreach (DataRow dr in dtPlan.Rows)
            {
                // @WorkShop comes from strShop for every row, not from the table, and the delete's
                // count is again left out of the returned total.
                aryParams = new SqlParameter[]{new SqlParameter("@nPlanID", nPlanID),
                                               new SqlParameter("@szVehicleBrand", (string)dr["车型"]),
                                               new SqlParameter("@tProduct", (DateTime)dr["生产日期"]),
                                               new SqlParameter("@WorkShop", strShop),
                                               new SqlParameter("@nAmount", (int)dr["数量"]),
                                               new SqlParameter("@Comment", (string)dr["备注"])};
                ct += Tran.ExcuteSPNonQuery("spLocal_B_MonthPlan_InsertPlan", aryParams);
            }
            return ct;
        }


        // get the average daily planning.
        //获得的月平均日产数据
        public DataTable GetBrandPlan(Int32 nPlanID)
        {
            SqlParameter[] aryParams = { new SqlParameter("@PlanID", nPlanID) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_MonthPlan_GetBrandPlan", aryParams);
            return ds.Tables[0];
        }

        // init month plan window, two tabs, one tab: planning sequence/produce; one tab: on average, planned
        public DataTable GetShopPlan(string strShop, Int32 nPlanID)
        {
            SqlParameter[] aryParams = new SqlParameter[] { 
                new SqlParameter("@WorkShop", strShop), 
                new SqlParameter("@PlanID", nPlanID) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_MonthPlan_GetShopPlan", aryParams);
            return ds.Tables[0];
        }

        //获得的未来月计划量
        //init future would-be demand by 分厂
        public DataTable GetFuturePlan(Int32 nPlanID)
        {
            SqlParameter[] aryParams = { new SqlParameter("@PlanID", nPlanID) };
            DataSet ds = Tran.ExcuteSP("spLocal_B_MonthPlan_GetFuturePlan", aryParams);
            return ds.Tables[0];
        }
    }
}
