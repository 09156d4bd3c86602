/*
 * Wraps stored-procedure calls for stamping-line planning, materials, repair schedules,
 * optimisation parameters and daily per-part stock figures. Each instance method packs its
 * arguments into SqlParameter arrays and runs a named procedure through the DATran held in Tran,
 * then returns the first result table or a row count. The Set* and UpdatePunchPlan methods run one
 * delete-style procedure and then one insert or update per row of the caller's DataTable. The
 * Get_Stock_* methods total quantities per part code and write them back only for codes in the
 * caller's list. Update_Stock_ExpectStock carries the previous day's expected stock forward
 * through the current day's production and consumption.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using AutoDA;

namespace Business
{
	/// <summary>
	/// Instances built without a DATran cannot run any query; only the static helpers work without
	/// one.
	/// </summary>
	public class BizPunch
    {
        #region variable
        /// <summary>
		/// 事务操作实例
		/// </summary>
        private DATran Tran;
        #endregion

        #region Constructor Function
        /// <summary>
		/// 实例化事务操作类
		/// </summary>
        /// <param name="tran">
		/// 事务操作实例
		/// </param>
        public BizPunch(DATran tran)
        {
            // The DATran passed here is used by every instance method, so all calls on one
            // BizPunch share it and whatever transaction it holds.
            this.Tran = tran;
        }

        /// <summary>
        /// This constructor leaves Tran null, so any instance method called on such an object
        /// throws NullReferenceException when it reaches Tran.
        /// </summary>
        public BizPunch()
        {
        }
#endregion

        /// <summary>
        /// Converts a stored shift code to its display name: "0" gives "白班", "1" gives "中班", "2"
        /// gives "晚班". GetShiftCode performs the reverse mapping.
        /// </summary>
        public static string GetShiftName(string code)
        {
            // code.Equals is called on the argument itself, so a null code throws
            // NullReferenceException instead of falling through to the last branch.
            if (code.Equals("0"))
            {
                return "白班";
            }
            else if (code.Equals("1"))
            {
                return "中班";
            }
            else if (code.Equals("2"))
            {
                return "晚班";
            }
            else
            {
                // Any unknown code is returned unchanged. For example, "3" comes back as "3", so
                // callers cannot tell a mapped name from an unmapped code.
                return code;
            }
        }

        /// <summary>
        /// Inverse of GetShiftName, so a round trip keeps known values: "1" becomes "中班" and then
        /// "1" again. Unknown names are returned unchanged, and a null name throws.
        /// </summary>
        public static string GetShiftCode(string name)
        {
            if (name.Equals("白班"))
            {
                return "0";
            }
            else if (name.Equals("中班"))
            {
                return "1";
            }
            else if (name.Equals("晚班"))
            {
                return "2";
            }
            else
            {
                // Unmapped names such as "夜班" pass through unchanged. UpdatePunchPlan then stores
                // that text directly as the shift code.
                return name;
            }
        }

        /// <summary>
        /// Returns the first result table of the procedure for the given line name. No other table
        /// the procedure may return is exposed.
        /// </summary>
        public DataTable Get_MatName_By_Line(string LineName)
        {
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@LineName", LineName) };
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_Get_MatName_By_Line", parameters);
            // Every query method reads Tables[0], so it expects the procedure to return at least
            // one result set, even an empty one.
            return result.Tables[0];
        }

        /// <summary>
        /// 获取所有的制件名称、代码、定额
        /// </summary>
        /// <returns>包含制件名称、代码、定额的表</returns>
        public DataTable GetAllMatData()
        {
            // The procedure takes no arguments, but an empty array is still passed to ExcuteSP.
            SqlParameter[] parameters = new SqlParameter[]
			{

			};
            DataSet result = Tran.ExcuteSP("spLocal_B_MatData_SelectAll", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// 通过制件代码获取制件名称
        /// </summary>
        /// <returns>制件名称</returns>
        public string GetMatData(string MatID)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@MatCode", MatID)
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_MatData_Select", parameters);
            DataTable table = result.Tables[0];
            // Reads only the first column of the first row. Extra rows are ignored, and "" signals
            // that nothing matched.
            if (table.Rows.Count > 0)
            {
                // The cast requires a non-null string. A DBNull in that cell throws
                // InvalidCastException.
                return (string)table.Rows[0][0];
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 通过起始时间获取冲压计划
        /// </summary>
        /// <returns>包含冲压计划的表</returns>
        public DataTable GetPunchPlan(DateTime startTime)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@startTime", startTime)
			};
            // Overload chosen by argument type. This DateTime version queries plans by start time,
            // and the int version below queries a single plan by ID.
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_SelectAll", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// 通过ID获取冲压计划
        /// </summary>
        /// <returns>包含冲压计划的表</returns>
        public DataTable GetPunchPlan(int id)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@PlanID", id)
			};
            // Uses the daily-plan select procedure rather than the one used by the DateTime
            // overload.
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchDailyPlan_Select", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// Maps a plan status byte to its text by array index. For example, status 2 gives "已下发"
        /// and status 6 gives "待经理审核" replaced by the seventh entry.
        /// </summary>
        public static string GetPlanStatusName(byte status)
        {

            // The array order defines the status codes: index 0 is the first text and index 6 is
            // the last, so inserting or reordering entries changes the meaning of stored statuses.
            string[] status_strs = { "在编制", "待批准", "已下发", "被否决", "待科长审核", "待经理审核", "待总经理审核" };
            // Any status from 7 to 255 returns "出错". Because status is a byte, it can never be
            // negative.
            if (status >= status_strs.Length)
            {
                return "出错";
            }
            else
                return status_strs[status];

        }

        /// <summary>
        /// 更新冲压计划
        /// </summary>
        /// <param name="dt">冲压计划表</param>
        /// <param name="PlanId">计划编号</param>
        /// <returns>成功更新的行数</returns>
        public int UpdatePunchPlan(DataTable dt, int PlanId, string LineName)
        {
            // result counts one for each row sent to the update procedure. It is not the
            // affected-row count reported by the database.
            int result = 0;

            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@PlanID", PlanId),
                new SqlParameter("@LineName", LineName)
			};

            // The delete runs with the plan ID and line name before any row is written. This makes
            // the rows in dt the new content for that plan and line, and an empty dt still
            // performs the delete and returns 0.
            Tran.ExcuteSPNonQuery("spLocal_B_PunchPlan_Delete_Line", parameters);
            
            // Each row must provide non-null values of the exact types cast below. 日期, 生产起始时间 and
            // 生产结束时间 must be DateTime, and 序号 and 计划数量 must be int, or an InvalidCastException
            // stops the loop partway.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // 班次 holds the display name, which GetShiftCode turns back into "0", "1" or "2".
                // 换模开始时间 is sent as text through ToString, unlike the other time columns, which
                // are sent as DateTime.
                parameters = new SqlParameter[]
			    {
				    new SqlParameter("@PlanID", PlanId),
                    new SqlParameter("@ProductDate", (DateTime)dt.Rows[i]["日期"]),
                    new SqlParameter("@ShiftCode", GetShiftCode(dt.Rows[i]["班次"].ToString())),
                    new SqlParameter("@Sequence", (int)dt.Rows[i]["序号"]),
                    new SqlParameter("@StartTime", (DateTime)dt.Rows[i]["生产起始时间"]),
                    new SqlParameter("@EndTime", (DateTime)dt.Rows[i]["生产结束时间"]),
                    new SqlParameter("@MatName", dt.Rows[i]["制件名称"].ToString()),
                    new SqlParameter("@Amount", (int)dt.Rows[i]["计划数量"]),
                    new SqlParameter("@Comment", dt.Rows[i]["备注"].ToString()),
                    new SqlParameter("@LineName", LineName),
                    new SqlParameter("@Cont_Name", dt.Rows[i]["工装"].ToString()),
                    new SqlParameter("@ChangeMoldTime", dt.Rows[i]["换模开始时间"].ToString())
                    
			    };

                // One procedure call per row, so a table of 20 rows makes 21 calls in total,
                // including the delete.
                Tran.ExcuteSPNonQuery("spLocal_B_PunchPlan_Update", parameters);

                // Incremented after the call returns, so an exception on row 5 leaves the earlier
                // four rows written and never returns a count.
                result += 1;
            }

            return result;
        }

        /// <summary>
        /// 获取所有制件名称
        /// </summary>
        /// <returns>制件名称表</returns>
        public DataTable GetAllMaterialName()
        {
            SqlParameter[] parameters = new SqlParameter[]
			{

			};
            DataSet result = Tran.ExcuteSP("spLocal_B_BOM_MatData_SelectAllName", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// 获取库存中制件的约束
        /// </summary>
        /// <returns>库存中制件的时间表</returns>
        public DataTable GetMaterialCons()
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_MatCons_Select", parameters);
            return result.Tables[0];
        }
        /// <summary>
        /// Replaces the material constraint rows with the rows of dtSetMaterialCons. It returns the
        /// sum of the counts reported by each insert call.
        /// </summary>
        public int SetMaterialCons(DataTable dtSetMaterialCons)
        {
            int result = 0;

            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            // Runs before the inserts, even when dtSetMaterialCons is empty, so an empty table
            // still performs the delete and returns 0.
            Tran.ExcuteSPNonQuery("spLocal_B_MatCons_DeleteAll", parameters);

            // 制件名称 must be a non-null string, 开始时间 and 结束时间 must be DateTime, and 最大供应量 must be
            // int for each row.
            for (int i = 0; i < dtSetMaterialCons.Rows.Count; i++)
            {
                parameters = new SqlParameter[]
			    {
				    new SqlParameter("@MatName", (string)dtSetMaterialCons.Rows[i]["制件名称"]),
                    new SqlParameter("@StartTime", (DateTime)dtSetMaterialCons.Rows[i]["开始时间"]),
				    new SqlParameter("@EndTime", (DateTime)dtSetMaterialCons.Rows[i]["结束时间"]),				    
				    new SqlParameter("@MaxNum", (int)dtSetMaterialCons.Rows[i]["最大供应量"])
			    };
                // Unlike UpdatePunchPlan, this adds the value returned by ExcuteSPNonQuery rather
                // than 1 per row.
                result += Tran.ExcuteSPNonQuery("spLocal_B_MatCons_Insert", parameters);
            }

            return result;
        }


        /// <summary>
        /// Returns the first table of the mold listing procedure. It takes no parameters.
        /// </summary>
        public DataTable GetAllMold()
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_MatData_GetAllMold", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// 获取模具维修计划
        /// </summary>
        /// <returns>模具维修计划表</returns>
        public DataTable GetMoldRepairPlan()
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_MoldRepairPlan_SelectAll", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// 设置模具维护计划
        /// </summary>
        /// <param name="dt">模具维护计划表</param>
        /// <returns>更新行数</returns>
        public int SetMoldRepairPlan(DataTable dt)
        {
            int result = 0;

            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            // Same replace pattern as SetMaterialCons: one delete call, then one insert per row,
            // and the return value sums the insert counts.
            Tran.ExcuteSPNonQuery("spLocal_B_MoldRepairPlan_DeleteAll", parameters);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                parameters = new SqlParameter[]
			    {
                    new SqlParameter("@MatName", (string)dt.Rows[i]["制件名称"]),				    
                    new SqlParameter("@StartTime", (DateTime)dt.Rows[i]["修复开始时间"]),
				    new SqlParameter("@EndTime", (DateTime)dt.Rows[i]["修复结束时间"])
			    };
                // 制件名称 must be a string, and 修复开始时间 and 修复结束时间 must be DateTime in every row.
                result += Tran.ExcuteSPNonQuery("spLocal_B_MoldRepairPlan_insert", parameters);
            }

            return result;
        }


        /// <summary>
        /// 获取设备维修计划
        /// </summary>
        /// <returns>设备维修计划表</returns>
        public DataTable GetLineRepairPlan()
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_LineRepairPlan_SelectAll", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// 设置设备维护计划
        /// </summary>
        /// <param name="dt">设备维护计划表</param>
        /// <returns>更新行数</returns>
        public int SetLineRepairPlan(DataTable dt)
        {
            int result = 0;

            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            // Same delete-then-insert pattern, keyed by line name (线体名称) instead of part name.
            Tran.ExcuteSPNonQuery("spLocal_B_LineRepairPlan_DeleteAll", parameters);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                parameters = new SqlParameter[]
			    {
                    new SqlParameter("@LineName", (string)dt.Rows[i]["线体名称"]),				    
                    new SqlParameter("@StartTime", (DateTime)dt.Rows[i]["修复开始时间"]),
				    new SqlParameter("@EndTime", (DateTime)dt.Rows[i]["修复结束时间"])
			    };
                // The summed count covers only the inserts; the delete's count is discarded.
                result += Tran.ExcuteSPNonQuery("spLocal_B_LineRepairPlan_insert", parameters);
            }

            return result;
        }


        /// <summary>
        /// 获取所有冲压线体名称
        /// </summary>
        /// <returns>所有冲压线体名称</returns>
        public DataTable GetAllLineName()
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_LineInfo_GetAllPunchName", parameters);
            return result.Tables[0];
        }


        /// <summary>
        /// 获取冲压优化参数
        /// </summary>
        /// <param name="name">参数名称</param>
        /// <returns>包含冲压优化参数的表</returns>
        public DataTable GetPunchOptimizationParam(string name)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@ParamName", name)
			};
            // The only query here that uses the SP_B_ prefix instead of spLocal_B_. The parameter
            // name filters the rows.
            DataSet result = Tran.ExcuteSP("SP_B_OptimizationParam_C_SelectAll", parameters);
            return result.Tables[0];
        }


        /// <summary>
        /// 设置优化参数的值
        /// </summary>
        /// <param name="name">参数名称</param>
        /// <param name="value">参数值</param>
        /// <returns>成功设置的行数</returns>
        public int InitPunchOptimizationParam(string name, string value)
        {
            // result is never assigned after this, so the method returns 0. The procedure's own
            // count is not passed back.
            int result = 0;
            SqlParameter[] parameters = new SqlParameter[]
			{
			};


            parameters = new SqlParameter[]
			{
				new SqlParameter("@ParamName", name),
                new SqlParameter("@ParamValue", value),
			};
            // Passes both the name and the value as strings, whatever type the parameter
            // represents.
            Tran.ExcuteSPNonQuery("SP_B_OptimizationParam_C_insert", parameters);

            // Always returns 0, whether the insert call affected a row or not.
            return result;
        }

        /// <summary>
        /// Same shape as InitPunchOptimizationParam but calls the update procedure. It also returns
        /// 0 no matter what the update reports.
        /// </summary>
        public int SetPunchOptimizationParam(string name, string value)
        {
            int result = 0;
            SqlParameter[] parameters = new SqlParameter[]
			{
			};


            parameters = new SqlParameter[]
			{
				new SqlParameter("@ParamName", name),
                new SqlParameter("@ParamValue", value),
			};
            Tran.ExcuteSPNonQuery("spLocal_B_OptimizationParam_C_Update_Value", parameters);

            return result;
        }

        /// <summary>
        /// Copies the planned amount of each listed part code from the latest plan for the given
        /// day into that day's expected-production figure.
        /// </summary>
        public DataTable Get_Stock_ExpectProduction(DateTime day, System.Collections.Generic.List<string> ListStampingCode)
        {
            // An empty code list returns null before any database call. Callers must handle null
            // as well as a table.
            if (ListStampingCode.Count == 0)
                return null;

            SqlParameter[] parameters = new SqlParameter[]
			{
			    new SqlParameter("@DayTime", day)
			};
            // Only the first row of this result is used. Its PlanID selects the plan whose amounts
            // are copied.
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_Get_Lasted_By_Day", parameters);
            DataTable ResultTable = result.Tables[0];


            // If no plan is found, the empty lookup table is returned and nothing is written.
            if (ResultTable.Rows.Count != 0)
            {
                // PlanID must be a non-null int in the first row, or the cast throws.
                int PlanID = (int)ResultTable.Rows[0]["PlanID"];

                parameters = new SqlParameter[]
			    {
				    new SqlParameter("@PlanID", PlanID),
				    new SqlParameter("@DayTime", day)
			    };

                // ResultTable is replaced here, so when a plan exists, the method returns this
                // expected-production table instead of the plan lookup.
                result = Tran.ExcuteSP("spLocal_B_PunchPlan_Get_ExpectProduction", parameters);
                ResultTable = result.Tables[0];
                // Rows are not summed by code. If a code appears in two rows with amounts 30 and
                // 50, two separate update calls are made with 30 and then 50.
                for (int i = 0; i < ResultTable.Rows.Count; i++)
                {
                    string StampingCode = (string)ResultTable.Rows[i]["StampingCode"];
                    bool isFind = false;
                    // Linear membership test against ListStampingCode with case-sensitive, ordinal
                    // string equality. Codes absent from the list are skipped.
                    foreach (string TempStampingCode in ListStampingCode)
                    {
                        if (TempStampingCode.Equals(StampingCode))
                        {
                            isFind = true;
                            break;
                        }
                    }
                    // Only rows whose StampingCode is in the caller's list are written. The
                    // returned table still holds every row.
                    if (isFind)
                    {
                        // Amount must be a non-null int. A DBNull throws InvalidCastException
                        // after earlier rows have already been updated.
                        int ExpectProduction = (int)ResultTable.Rows[i]["Amount"];

                        parameters = new SqlParameter[]
			            {
				            new SqlParameter("@StampingCode", StampingCode),
                            new SqlParameter("@DayTime", day),
                            new SqlParameter("@ExpectProduction", ExpectProduction)
			            };

                        // ExcuteSP is used for this write and its returned DataSet is ignored. No
                        // count is reported back.
                        Tran.ExcuteSP("spLocal_B_PunchPlan_ExpectProduction_Update", parameters);
                    }
                }
            }

            // Returns either the empty plan lookup or the full expected-production table,
            // depending on whether a plan was found.
            return ResultTable;
        }

        /// <summary>
        /// Computes each part's expected stock for day as the previous day's expected stock plus
        /// production minus consumption. It then writes the result per part code and returns the
        /// day's stock rows.
        /// </summary>
        public DataTable Update_Stock_ExpectStock(DateTime day)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
			    new SqlParameter("@ProductDate", day),
			};
            // Runs before the day's rows are read back below, so the values read later reflect
            // whatever this clear procedure changed.
            Tran.ExcuteSPNonQuery("spLocal_B_PunchStock_Clear_Actual", parameters);

            // The opening stock comes from the previous calendar day. AddDays(-1) keeps the time
            // of day of the argument.
            DateTime preDay = day.AddDays(-1);
            // Maps part code to a running stock total. It first holds the previous day's values
            // and is then adjusted in place by the current day's figures.
            System.Collections.Hashtable SimulationStock = new System.Collections.Hashtable();

            parameters = new SqlParameter[]
			{
			    new SqlParameter("@ProductDate", preDay),
			};
            // The same SelectAll procedure is called twice, first for preDay and then for day.
            // Only ExpectStock is read from this first result.
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchStock_SelectAll", parameters);
            DataTable ResultTable = result.Tables[0];
            for (int i = 0; i < ResultTable.Rows.Count; i++)
            {
                int ExpectStock = (int)ResultTable.Rows[i]["ExpectStock"];
                string StampingCode = (string)ResultTable.Rows[i]["StampingCode"];
                // Assignment by key rather than Add, so a code that repeats keeps the last
                // ExpectStock seen instead of throwing.
                SimulationStock[StampingCode] = ExpectStock;
            }

            parameters = new SqlParameter[]
			{
			    new SqlParameter("@ProductDate", day),
			};
            // result now holds the current day's rows, and this table is what the method returns
            // at the end.
            result = Tran.ExcuteSP("spLocal_B_PunchStock_SelectAll", parameters);
            ResultTable = result.Tables[0];
            for (int i = 0; i < ResultTable.Rows.Count; i++)
            {
                int ActualProduction = (int)ResultTable.Rows[i]["ActualProduction"];
                int ActualConsume = (int)ResultTable.Rows[i]["ActualConsume"];                
                int ExpectProduction = (int)ResultTable.Rows[i]["ExpectProduction"];
                int ExpectConsume = (int)ResultTable.Rows[i]["ExpectConsume"];                
                string StampingCode = (string)ResultTable.Rows[i]["StampingCode"];
                // A code with no row for the previous day starts from 0.
                int temp = 0;
                // A code that appears in several of today's rows has its changes applied once per
                // row, because temp is reloaded from the running total each time.
                if (SimulationStock.ContainsKey(StampingCode))
                {
                    temp = (int)SimulationStock[StampingCode];                    
                }
                // An actual figure of 0 counts as missing and falls back to the expected figure.
                // For example, previous stock 100, ActualProduction 0 and ExpectProduction 50
                // gives 150.
                temp += (ActualProduction == 0) ? ExpectProduction : ActualProduction;
                // Same fallback for consumption. Continuing the example, ActualConsume 30
                // (non-zero, so ExpectConsume is ignored) gives 150 - 30 = 120.
                temp -= (ActualConsume == 0) ? ExpectConsume : ActualConsume;
                SimulationStock[StampingCode] = temp;
            }

            // Codes found only on the previous day are also written for day, carrying their old
            // expected stock unchanged. Hashtable key order is unspecified, so the update order is
            // not fixed.
            foreach (Object key in SimulationStock.Keys)
            {
                int temp = (int)SimulationStock[key];
                parameters = new SqlParameter[]
			    {
				    new SqlParameter("@StampingCode", (string)key),
                    new SqlParameter("@DayTime", day),
                    new SqlParameter("@ExpectStock", temp)
			    };

                Tran.ExcuteSP("spLocal_B_PunchPlan_ExpectStock_Update", parameters);
            }

            // Returns the day's rows as read before the expected stock updates. The ExpectStock
            // values in this table are therefore those from before this run.
            return result.Tables[0];
        }

        /// <summary>
        /// Returns the first table of the process-sequence procedure for the given part name.
        /// </summary>
        public DataTable getProcessSequence(string MatName)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
                new SqlParameter("@MatName", MatName)
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_ProcessSequence", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// Returns the tool names linked to a part name, as the first result table.
        /// </summary>
        public DataTable Get_PunchPlan_Get_ToolNames(string MatName)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
                new SqlParameter("@MatName", MatName)
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_Select_ToolNames", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// Reads a container's capacity, which is stored as text, and converts it to int. It
        /// returns 0 when no row matches.
        /// </summary>
        public int Get_Cont_Capacity(string Cont_Name)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
                new SqlParameter("@Cont_Name", Cont_Name)
			};

            DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_Get_Cont_Capacity", parameters);
            DataTable table = result.Tables[0];


            if (table.Rows.Count > 0)
            {
                // The first cell must be a non-null string. A numeric column type or a DBNull
                // makes this cast throw.
                string Cont_Capacity = (string)table.Rows[0][0];

                // int.Parse uses the current culture and throws FormatException on text such as ""
                // or "12 pcs". For example, "12" returns 12.
                return int.Parse(Cont_Capacity);
            }
            else
            {
                // 0 means both "no such container" and a stored capacity of "0".
                return 0;
            }

        }

        /// <summary>
        /// Returns tool information keyed by part code, not part name.
        /// </summary>
        public DataTable Get_PunchPlan_ToolInfo(string MatCode)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@MatCode", MatCode)
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_ToolInfo", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// Takes no parameters and returns the procedure's table as is. The caller reads the value
        /// out of it.
        /// </summary>
        public DataTable Get_PunchPlan_MaxSequence()
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_Get_MaxSequence", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// Returns the table holding the highest plan ID, for the caller to read.
        /// </summary>
        public DataTable Get_Plan_MaxID()
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_Plan_Select_MAX_PlanID", parameters);
            return result.Tables[0];
        }


        /// <summary>
        /// Returns the plan header rows for one plan ID.
        /// </summary>
        public DataTable Get_Plan_Get(int PlanID)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@PlanID",PlanID)
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_Plan_Select", parameters);
            return result.Tables[0];
        }


        /// <summary>
        /// Totals actual part consumption for the period from day to day + 1 by expanding each
        /// returned UUID through spLocal_QueryWBOM. It writes the total for each listed code.
        /// </summary>
        public DataTable Get_Stock_ActualConsume(DateTime day, System.Collections.Generic.List<string> ListStampingCode)
        {
            // An empty code list returns null with no database work, as in the other Get_Stock_*
            // methods.
            if (ListStampingCode.Count == 0)
                return null;

            {
                SqlParameter[] parameters = new SqlParameter[]
			    {
			    new SqlParameter("@DayTime", day),
			    new SqlParameter("@DayTime2", day.AddDays(1))
			    };
                // @DayTime2 is exactly one day later, with the same time of day as day.
                DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_Get_ActualConsume", parameters);
                DataTable ResultTable = result.Tables[0];


                // Maps part code to total quantity consumed across all UUIDs of the period.
                System.Collections.Hashtable SimulationConsume = new System.Collections.Hashtable();
                System.Collections.Generic.List<int> series = new System.Collections.Generic.List<int>();
                // UUID must be a non-null int in every row. A UUID that appears twice is expanded
                // and counted twice.
                for (int i = 0; i < ResultTable.Rows.Count; i++)
                {
                    int UUID = (int)ResultTable.Rows[i]["UUID"];//得到满足条件的发动机的编码                    
                    series.Add(UUID);
                }

                // One spLocal_QueryWBOM call per UUID, so 50 rows mean 50 further queries before
                // any update.
                foreach (int UUID in series)
                {
                    parameters = new SqlParameter[]
			        {
                        new SqlParameter("@VehicleSeries", UUID)
			        };

                    // result is reused here, but the method returns ResultTable, the UUID table,
                    // not these BOM results.
                    result = Tran.ExcuteSP("spLocal_QueryWBOM", parameters);
                    DataTable STable = result.Tables[0];
                    for (int i = 0; i < STable.Rows.Count; i++)
                    {
                        string MatCode = (string)STable.Rows[i]["MatCode"];
                        int MatQty = (int)STable.Rows[i]["MatQty"];
                        int temp = 0;
                        // Sums MatQty per MatCode. For example, two UUIDs that each list code A
                        // with quantity 2 give A a total of 4.
                        if (SimulationConsume.ContainsKey(MatCode))
                        {
                            temp = (int)SimulationConsume[MatCode];
                        }
                        temp += MatQty;
                        SimulationConsume[MatCode] = temp;
                    }
                }

                // Only codes present in ListStampingCode are written. Totals for other codes are
                // computed and then discarded.
                foreach (Object key in SimulationConsume.Keys)
                {
                    string StampingCode = (string)key;
                    bool isFind = false;
                    foreach (string TempStampingCode in ListStampingCode)
                    {
                        if (TempStampingCode.Equals(StampingCode))
                        {
                            isFind = true;
                            break;
                        }
                    }
                    // Each matching code gets one update with its summed total for day.
                    if (isFind)
                    {
                        int temp = (int)SimulationConsume[key];
                        parameters = new SqlParameter[]
			            {
				            new SqlParameter("@StampingCode",StampingCode),
                            new SqlParameter("@DayTime", day),
                            new SqlParameter("@ActualConsume", temp)
			            };
                        Tran.ExcuteSP("spLocal_B_PunchPlan_ActualConsume_Update", parameters);
                    }
                }

                // Returns the UUID list for the period, not the per-code totals.
                return ResultTable;
            }
        }

        /// <summary>
        /// Totals the stock-in quantities recorded for day per Material_Code and writes them as
        /// actual production for the listed codes.
        /// </summary>
        public DataTable Get_Stock_ActualProduction(DateTime day, System.Collections.Generic.List<string> ListStampingCode)
        {
            // Returns null for an empty code list, before any query.
            if (ListStampingCode.Count == 0)
                return null;

            {
                SqlParameter[] parameters = new SqlParameter[]
			    {
                    new SqlParameter("@queryDate", day)
			    };
                // Only @queryDate is passed, so the date range is decided by the procedure. This
                // differs from Get_Stock_ActualConsume, which passes two bounds.
                DataSet result = Tran.ExcuteSP("spLocal_QueryCStockIO", parameters);
                DataTable ResultTable = result.Tables[0];


                System.Collections.Hashtable SimulationProduction = new System.Collections.Hashtable();
                // Rows for the same Material_Code are summed. For example, receipts of 40 and 60
                // give 100.
                for (int i = 0; i < ResultTable.Rows.Count; i++)
                {
                    string MatCode = (string)ResultTable.Rows[i]["Material_Code"];
                    int MatQty = (int)ResultTable.Rows[i]["Mat_Qty"];
                    int temp = 0;
                    if (SimulationProduction.ContainsKey(MatCode))
                    {
                        temp = (int)SimulationProduction[MatCode];
                    }
                    temp += MatQty;
                    SimulationProduction[MatCode] = temp;
                }

                // Membership test against the caller's list, as in the other stock methods.
                // Unlisted codes are not written.
                foreach (Object key in SimulationProduction.Keys)
                {
                    string StampingCode = (string)key;
                    bool isFind = false;
                    foreach (string TempStampingCode in ListStampingCode)
                    {
                        if (TempStampingCode.Equals(StampingCode))
                        {
                            isFind = true;
                            break;
                        }
                    }
                    if (isFind)
                    {

                        int temp = (int)SimulationProduction[key];
                        parameters = new SqlParameter[]
			            {
				            new SqlParameter("@StampingCode",StampingCode),
                            new SqlParameter("@DayTime", day),
                            new SqlParameter("@ActualProduction", temp)
			            };
                        Tran.ExcuteSP("spLocal_B_PunchPlan_ActualProduction_Update", parameters);
                    }
                }

                // Returns the raw stock-in rows, not the summed figures.
                return ResultTable;
            }
        }

        /// <summary>
        /// 获取满足日期要求的时间最近的上岗计划的ExpectConsume，为了进行检查
        /// </summary>
        public DataTable Get_Stock_ExpectConsume(DateTime day, System.Collections.Generic.List<string> ListStampingCode)
        {
            // Returns null immediately for an empty code list.
            if (ListStampingCode.Count == 0)
                return null;

            {
                SqlParameter[] parameters = new SqlParameter[]
			    {
				    new SqlParameter("@DayTime", day)
			    };

                // Finds the most recent plan for day. Only its first row's PlanID and PlanCode
                // decide which expansion query follows.
                DataSet result = Tran.ExcuteSP("spLocal_B_PunchPlan_Get_Lasted_ExpectConsume", parameters);
                DataTable ResultTable = result.Tables[0];
                if (ResultTable.Rows.Count != 0)
                {
                    // PlanID must be an int and PlanCode must be a byte exactly. The casts unbox,
                    // so a value stored as another numeric type throws InvalidCastException.
                    int PlanID = (int)ResultTable.Rows[0]["PlanID"];
                    // PlanCode selects between the weekly and daily expansion procedures below.
                    byte PlanCode = (byte)ResultTable.Rows[0]["PlanCode"];

                    System.Collections.Generic.List<int> series = new System.Collections.Generic.List<int>();

                    // Compares against PlanType.WeekPlan converted to byte. The other accepted
                    // code is the literal 3; any other code leaves series empty, so nothing is
                    // written.
                    if (PlanCode == (byte)PlanType.WeekPlan)
                    {
                        parameters = new SqlParameter[]
			        {
				        new SqlParameter("@PlanID", PlanID),
                                               new SqlParameter("@ProductDate", day)
			        };

                        result = Tran.ExcuteSP("spLocal_B_PunchPlan_Get_ExpectConsume_Week", parameters);
                        ResultTable = result.Tables[0];
                        for (int i = 0; i < ResultTable.Rows.Count; i++)
                        {
                            int UUID = (int)ResultTable.Rows[i]["UUID"];//得到满足条件的发动机的编码
                            series.Add(UUID);
                        }
                    }
                    else if (PlanCode == 3)
                    {
                        // The daily branch takes the same parameters as the weekly one and differs
                        // only in the procedure called.
                        parameters = new SqlParameter[]
			        {
				        new SqlParameter("@PlanID", PlanID),
                                                new SqlParameter("@ProductDate", day)
			        };

                        result = Tran.ExcuteSP("spLocal_B_PunchPlan_Get_ExpectConsume_Daily", parameters);
                        ResultTable = result.Tables[0];
                        for (int i = 0; i < ResultTable.Rows.Count; i++)
                        {
                            int UUID = (int)ResultTable.Rows[i]["UUID"];//得到满足条件的发动机的编码                    
                            series.Add(UUID);
                        }
                    }

                    // From here on, the totalling and filtering match Get_Stock_ActualConsume, but
                    // the results are written as expected consumption.
                    System.Collections.Hashtable SimulationConsume = new System.Collections.Hashtable();
                    foreach (int UUID in series)
                    {
                        parameters = new SqlParameter[]
			        {
                        new SqlParameter("@VehicleSeries", UUID)
			        };

                        result = Tran.ExcuteSP("spLocal_QueryWBOM", parameters);
                        DataTable STable = result.Tables[0];
                        for (int i = 0; i < STable.Rows.Count; i++)
                        {
                            string MatCode = (string)STable.Rows[i]["MatCode"];
                            int MatQty = (int)STable.Rows[i]["MatQty"];
                            int temp = 0;
                            if (SimulationConsume.ContainsKey(MatCode))
                            {
                                temp = (int)SimulationConsume[MatCode];
                            }
                            temp += MatQty;
                            SimulationConsume[MatCode] = temp;
                        }
                    }

                    // With an empty series, this loop has no keys and no updates are made.
                    foreach (Object key in SimulationConsume.Keys)
                    {
                        string StampingCode = (string)key;
                        bool isFind = false;
                        foreach (string TempStampingCode in ListStampingCode)
                        {
                            if (TempStampingCode.Equals(StampingCode))
                            {
                                isFind = true;
                                break;
                            }
                        }
                        if (isFind)
                        {
                            int temp = (int)SimulationConsume[key];
                            parameters = new SqlParameter[]
			            {
				            new SqlParameter("@StampingCode", StampingCode),
                            new SqlParameter("@DayTime", day),
                            new SqlParameter("@ExpectConsume", temp)
			            };
                            Tran.ExcuteSP("spLocal_B_PunchPlan_ExpectConsume_Update", parameters);
                        }
                    }
                }

                // Returns the weekly or daily UUID table when a branch ran. Otherwise it returns
                // the plan lookup table, which is empty when no plan was found.
                return ResultTable;
            }
        }

        public DataTable GetStampCheckStock(string MatCode)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@Material_Code", MatCode)
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_StockInfo_Get_MatQty", parameters);
            return result.Tables[0];
        }


        /// <summary>
        /// Returns the day's per-part stock rows from the same procedure that
        /// Update_Stock_ExpectStock reads.
        /// </summary>
        public DataTable GetPartsDetail(DateTime day)
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@ProductDate", day)
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_PunchStock_SelectAll", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// Returns all part codes marked for stamping, as the first result table.
        /// </summary>
        public DataTable GetPunchPlanAllMatCode()
        {
            SqlParameter[] parameters = new SqlParameter[]
			{
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_BOM_MatData_SelectAll_Punch", parameters);
            return result.Tables[0];
        }

        /// <summary>
        /// Adds a stock row for one part code and day. It returns the count reported by the
        /// procedure.
        /// </summary>
        public int Insert_Stock_MatCode(string MatCode, DateTime day)
        {
            int result = 0;


            SqlParameter[] parameters = new SqlParameter[]
			{
                new SqlParameter("@ProductDate",day),
				new SqlParameter("@MatCode", MatCode)			    
			};
            // A single call. The += on a local that starts at 0 just yields the procedure's count.
            result += Tran.ExcuteSPNonQuery("spLocal_B_PunchStock_Insert_MatCode", parameters);
    

            return result;
        }

        /// <summary>
        /// Resolves a part name to its code and then writes all five daily stock figures for that
        /// code and day in one call.
        /// </summary>
        public int Update_Stock_MatCode(string MatName, DateTime day, int ActualProduction, int ActualConsume, int ExpectProduction, int ExpectConsume, int ExpectStock)
        {

            SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@MatName", MatName)
			};
            DataSet result = Tran.ExcuteSP("spLocal_B_MatCode_Select", parameters);
            DataTable table = result.Tables[0];

            // An unknown name returns 0 without attempting the update, the same value as an update
            // that matched no row.
            if (table.Rows.Count == 0)
            {
                return 0;
            }
            else
            {

                int result2 = 0;
                // Takes the first column of the first row only. If the name maps to several codes,
                // only the first code is updated.
                string MatCode = (string)table.Rows[0][0];

                 parameters = new SqlParameter[]
			    {
                    new SqlParameter("@MatCode",MatCode),
                    new SqlParameter("@ProductDate",day),
                    new SqlParameter("@ActualProduction",ActualProduction),
				    new SqlParameter("@ActualConsume",ActualConsume),
                    new SqlParameter("@ExpectProduction",ExpectProduction),
				    new SqlParameter("@ExpectConsume", ExpectConsume),				    
				    new SqlParameter("@ExpectStock", ExpectStock)
			    };

                 // Returns the count reported by the update procedure.
                 result2 += Tran.ExcuteSPNonQuery("spLocal_B_PunchStock_Update", parameters);

                 return result2;
            }
        }


    }
}
