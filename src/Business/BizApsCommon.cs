/*
 * Wraps stored-procedure calls and text queries for production planning. It covers plan versions
 * and their IDs, plan status, commit and approval, shop codes, configuration parameters, workdays,
 * capacity and sequencing constraints, and saving a whole plan of vehicles. Every method runs on
 * the single DATran handed to the constructor, and most read methods return the first table of the
 * resulting DataSet. The write methods return the sum of the counts that ExcuteSPNonQuery reports.
 * The Set methods for proportion, paint adjacency, max batch and product interval first call a
 * delete procedure and then insert one row at a time, so they replace the stored set for their
 * key. SavePlan chains several steps: it inserts a version, finds that version's ID through
 * GetPlanID, and then inserts each vehicle together with its plan row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using AutoDA;
using SysFW;

namespace Business
{
	/// <summary>
	/// Stateless apart from the shared DATran, so one instance can serve any sequence of calls that
	/// the caller wants to run on the same connection or transaction.
	/// </summary>
	public class BizApsCommon
	{
		/// <summary>
		/// Shared by every method. This class never opens, commits or disposes it, so the lifetime
		/// and commit decision belong to whoever constructs this object.
		/// </summary>
		private DATran Tran;
		public BizApsCommon(DATran tran)
		{
			// The reference is stored as given; a null here only surfaces later as an exception in
			// the first method that uses Tran.
			this.Tran=tran;
		}

		/// <summary>
		/// 按计划种类,日期获取一个计划的所有版本 
		/// </summary>
		/// <param name="ePlan">计划种类</param>
        /// <param name="tPlan">计划日期</param>
        /// <returns>计划版本表</returns>
		public DataTable GetVersions(PlanType ePlan, DateTime tPlan)
		{
			// The enum is cast to int because the procedure receives the plan kind as a numeric
			// code, not as the enum name.
			SqlParameter[] param=
				new SqlParameter[]{new SqlParameter("@PlanCode",(int)ePlan),
                                  new SqlParameter("@tPlan",tPlan)}; 
			//查询
			DataSet ds = Tran.ExcuteSP("SP_B_Common_GetVersions",param);  

            // Indexing Tables[0] throws if the procedure returns no result set at all, while an
            // empty result set yields an empty table.
            return ds.Tables[0];
		}
		/// <summary>
		/// 在计划表插入一版计划
		/// </summary>
		/// <param name="ePlan">计划种类</param>
		/// <returns>插入记录数</returns>
		public int SetVersion(PlanType ePlan,DateTime tStart,DateTime tEnd,string strVersion,string strPlanner,string strComment)
		{
			// @tPlanDate is stamped from the local clock at call time, not supplied by the caller,
			// so two calls with equal arguments still record different plan dates.
			SqlParameter[] param=
				new SqlParameter[]{new SqlParameter("@PlanCode",(int)ePlan),
								  new SqlParameter("@tStart",tStart),
								  new SqlParameter("@tEnd",tEnd),
								  new SqlParameter("@szPlanName",strVersion),
								  new SqlParameter("@szPlanner",strPlanner),
								  new SqlParameter("@tPlanDate",System.DateTime.Now),
								  new SqlParameter("@szComment",strComment)}; 
			//执行
			int nCount = Tran.ExcuteSPNonQuery("SP_B_Common_InsertVersion",param);
            // The count is whatever ExcuteSPNonQuery reports for the insert procedure; SavePlan
            // repeats the same insert inline rather than calling this method.
            return nCount;
		}
        /// <summary>
        /// 获取计划ID
        /// </summary>
        /// <param name="ePlan">计划类型</param>
        /// <param name="tPlan">计划日期</param>
        /// <param name="strVersion">计划版本</param>
        /// <returns>计划ID</returns>
        public int GetPlanID(PlanType ePlan, DateTime tPlan, string strVersion)
        {
            // Lookup key is plan code, start time and version name. SavePlan relies on this
            // matching the @tStart and @szPlanName values it has just inserted.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@PlanCode",(int)ePlan),
                                      new SqlParameter("@tStart",tPlan),
                                      new SqlParameter("@szPlanName",strVersion)};

            //执行
            DataSet ds = Tran.ExcuteSP("SP_B_Common_GetPlanID", param);

            // -1 is the "not found" result returned when the procedure yields no rows; callers
            // such as SavePlan pass it on unchanged.
            int nPlanID=-1;
            // Only the first row is used, so if several versions match the key, the first one the
            // procedure returns wins.
            if (ds.Tables[0].Rows.Count!=0)
            {
                // A direct unboxing cast, which throws if PlanID comes back as DBNull or as a type
                // other than int.
                nPlanID=(int)ds.Tables[0].Rows[0]["PlanID"];
            }

            // Example: no matching version gives -1, a match with PlanID 42 gives 42.
            return nPlanID;
        }
        /// <summary>
        /// 获取计划状态
        /// </summary>
        /// <param name="ePlan">计划类型</param>
        /// <param name="tPlan">计划日期</param>
        /// <param name="strVersion">计划版本</param>
        /// <param name="eStatus">计划状态</param>
        /// <returns>计划状态</returns>
        public bool GetPlanStatus(PlanType ePlan, DateTime tPlan, string strVersion, ref PlanStatus eStatus)
        {
            // Same three-part key as GetPlanID: plan code, start time and version name.
            SqlParameter[] param=
				new SqlParameter[]{new SqlParameter("@PlanCode",(int)ePlan),
								  new SqlParameter("@tStart",tPlan),
								  new SqlParameter("@szPlanName",strVersion)}; 
	
			//执行
            DataSet ds = Tran.ExcuteSP("SP_B_Common_GetPlanStatus",param);  
                
            // eStatus is a ref argument and is written only on a hit, so on a miss the caller's
            // value is left as it was.
            if (ds.Tables[0].Rows.Count!=0)
            {
                // The stored value is unboxed straight into the PlanStatus enum, so the column
                // must hold an int-compatible value.
                eStatus=(PlanStatus)ds.Tables[0].Rows[0]["Status"];
                // true means the plan was found and eStatus now holds its status.
                return true;
            }
            // false means no row matched; the returned bool, not eStatus, tells the caller whether
            // a status was read.
            return false;
        }
        /// <summary>
        /// 发布计划
        /// </summary>
        /// <param name="nPlanID">计划ID</param>
        /// <param name="strPlannerID">发布人</param>
        /// <returns>true:成功，false:失败</returns>
        public bool CommitPlan(int nPlanID, string strPlannerID)
        {
            // The plan ID is formatted as a bare number and the planner as a quoted literal.
            // Single quotes are doubled so the value stays one T-SQL string, and null becomes an
            // empty string.
            string strSQL="exec spLocal_B_Common_CommitPlan "+nPlanID.ToString()+",'"+(strPlannerID ?? "").Replace("'","''")+"'";
            // Runs as plain SQL text rather than through the parameterised ExcuteSPNonQuery path.
            int nCount=Tran.ExcuteSqlNonQuery(strSQL);
			// Success requires exactly one affected row; zero rows, or a count above one, both
			// return false.
			if(nCount==1)return true;
			// Reached for any count other than 1, including a negative count if the executor
			// reports one.
			return false;
        }
        /// <summary>
        /// 设置计划发布状态
        /// </summary>
        /// <param name="nPlanID">计划ID</param>
        /// <param name="strPlannerID">发布人</param>
        /// <param name="bApproved">发布状态</param>
        /// <returns>true:成功，false:失败</returns>
		public bool ApprovePlan(int nPlanID, string strPlannerID, bool bApproved)
		{
			// Same quoting as CommitPlan for the planner. bApproved is appended with
			// bool.ToString, which yields True or False.
			string strSQL="exec spLocal_B_Common_ApprovePlan "+nPlanID.ToString()+",'"+(strPlannerID ?? "").Replace("'","''")+"',"+bApproved.ToString();
			// The row count reported for the whole text batch decides the outcome below.
			int nCount=Tran.ExcuteSqlNonQuery(strSQL);
			// Like CommitPlan, this succeeds only when exactly one row was affected.
			if(nCount==1)return true;
			// Reached for any count other than 1.
			return false;
		}
        /// <summary>
        /// 发放计划
        /// </summary>
        /// <param name="ePlan">计划类型</param>
        /// <param name="tPlan">计划日期</param>
        /// <param name="strVersion">计划版本</param>
        /// <param name="strApprover">发放人</param>
        /// <param name="eStatus">计划状态</param>
        /// <returns>执行记录数</returns>
        public int ApprovePlan(PlanType ePlan, DateTime tPlan, string strVersion, string strApprover, PlanStatus eStatus)
        {
            // Overload that identifies the plan by code, date and version instead of by ID. It
            // records the approver, a handout time taken from the local clock, and the new status
            // as an int.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@PlanCode",(int)ePlan),
                                      new SqlParameter("@PlanDate",tPlan),
                                      new SqlParameter("@Version",strVersion),
                                      new SqlParameter("@Approver",strApprover),
                                      new SqlParameter("@HandoutDate",System.DateTime.Now),
                                      new SqlParameter("@Status",(int)eStatus)}; 
	
            //执行
            int nCount = Tran.ExcuteSPNonQuery("spLocal_B_Common_Approve",param);

            // Returns the raw affected-row count, unlike the ID overload, which reduces the count
            // to a bool.
            return nCount;
        }
        /// <summary>
        /// 取用户在那一个角色下
        /// </summary>
        /// <param name="UserId">用户ID</param>
        /// <returns>角色HashTable</returns>
        public Hashtable GetRoleInfo(string UserId)
        {
            // Finds rows in User_Role_Security whose User_Id equals the argument and returns the
            // matching Users.User_Id values as role_id. The argument is quoted with single quotes
            // doubled, and null becomes an empty string.
            string SQL = "select U.User_Id as role_id from User_Role_Security R,Users U where U.User_Id=R.Role_User_Id and R.User_Id='"+(UserId ?? "").Replace("'","''")+"'";
            
            // Text query through ExcuteSql; the result is read from its first table.
            DataSet ds = Tran.ExcuteSql(SQL);  
			
            // Used as a set: the keys carry the information, and every value is true.
            Hashtable roles=new Hashtable();
            // No rows gives an empty Hashtable, never null.
            foreach(DataRow row in ds.Tables[0].Rows)
            {
                // Duplicate role IDs collapse to one key because the indexer overwrites. ToString
                // turns a DBNull role_id into an empty-string key.
                roles[row["role_id"].ToString()] = true;
            }
            // Callers can test membership with ContainsKey or by indexing, since a missing key
            // reads as null.
            return roles;
        }

        /// <summary>
        /// 查询生产线信息
        /// </summary>
        /// <param name="strLineName">生产线名称</param>
        /// <returns></returns>
        public DataTable GetLineInfo(string strLineName)
        {
            // The line name is passed through unchanged; how a null or partial name is matched is
            // decided by the procedure.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@LineName",strLineName)}; 

            // One procedure call; only its first result set is used.
            DataSet ds = Tran.ExcuteSP("spLocal_B_Common_GetLineInfo",param);  

            // Returned table is whatever columns the procedure selects; this class reads none of
            // them.
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取焊装生产功能单元
        /// </summary>
        /// <returns></returns>
        public string GetWeldShopCode()
        {
            // Stays empty when no shop matches, so an empty string is the "not found" result
            // rather than null.
            string strResult = "";
            // The same procedure serves all four shop-code getters, which differ only in this
            // @ShopName pattern string.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@ShopName","焊%")}; 

            // Lookup of shop codes by the pattern above.
            DataSet ds = Tran.ExcuteSP("spLocal_B_Common_GetShopCode",param);  

            // Only the first matching row is taken if the pattern matches several shops.
            if (ds.Tables[0].Rows.Count!=0)
            {
                // A direct cast, which throws if ShopCode is DBNull or not a string.
                strResult = (string)ds.Tables[0].Rows[0]["ShopCode"];
            }
            // Either the first match's ShopCode or an empty string.
            return strResult;
        }

        /// <summary>
        /// 获取涂装生产功能单元
        /// </summary>
        /// <returns></returns>
        public string GetPaintShopCode()
        {
            // Same empty-string default as GetWeldShopCode.
            string strResult = "";
            // Same procedure as the other shop getters, with a different @ShopName pattern.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@ShopName","涂%")}; 

            // Shop lookup shared with the other three getters.
            DataSet ds = Tran.ExcuteSP("spLocal_B_Common_GetShopCode",param);  

            // First row wins when several shops match.
            if (ds.Tables[0].Rows.Count!=0)
            {
                // Throws if ShopCode is DBNull.
                strResult = (string)ds.Tables[0].Rows[0]["ShopCode"];
            }
            // Empty string when nothing matched.
            return strResult;
        }

        /// <summary>
        /// 获取总装生产功能单元
        /// </summary>
        /// <returns></returns>
        public string GetAsmShopCode()
        {
            // Empty-string default when nothing matches.
            string strResult = "";
            // Pattern for this getter; everything else matches the other shop-code methods.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@ShopName","总%")}; 

            // Same lookup procedure.
            DataSet ds = Tran.ExcuteSP("spLocal_B_Common_GetShopCode",param);  

            // Only the first row is considered.
            if (ds.Tables[0].Rows.Count!=0)
            {
                // Cast throws on DBNull.
                strResult = (string)ds.Tables[0].Rows[0]["ShopCode"];
            }
            // Returns the code or an empty string.
            return strResult;
        }

        /// <summary>
        /// 获取冲压生产功能单元
        /// </summary>
        /// <returns></returns>
        public string GetPunchShopCode()
        {
            // Empty-string default when nothing matches.
            string strResult = "";
            // Pattern for this getter.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@ShopName","冲%")}; 

            // Same lookup procedure as the other shop getters.
            DataSet ds = Tran.ExcuteSP("spLocal_B_Common_GetShopCode",param);  

            // First match only.
            if (ds.Tables[0].Rows.Count!=0)
            {
                // Cast throws on DBNull.
                strResult = (string)ds.Tables[0].Rows[0]["ShopCode"];
            }
            // Returns the code or an empty string.
            return strResult;
        }

        /// <summary>
        /// 从数据库取配置参数
        /// </summary>
        /// <returns>配置参数表</returns>
        public DataTable GetMiscParams()
        {
            // An empty array is passed because the procedure takes no arguments but the executor
            // expects a parameter array.
            SqlParameter[] param=new SqlParameter[]{};
            // Reads all configuration parameters in a single call.
            DataSet ds = Tran.ExcuteSP("SP_B_GetMiscParams",param);
            // The table SetMiscParams writes back to, one name/value pair per call.
            return ds.Tables[0];
        }

        /// <summary>
        /// 更新配置参数
        /// </summary>
        /// <param name="htParams">配置参数表</param>
        /// <returns>执行记录数</returns>
        public int SetMiscParams(Hashtable htParams)
        {
            // Stays 0 for an empty Hashtable, since then no procedure runs.
            int nRetCount = 0;
            // Hashtable enumeration order is unspecified, so the parameters are written in no
            // particular order.
            foreach (DictionaryEntry t in htParams)
            {
                // Both key and value are cast to string. A non-string key or value throws
                // InvalidCastException, while a null value passes through as null.
                SqlParameter[] param=
                    new SqlParameter[]{new SqlParameter("@ParamName",(string)t.Key),
                                          new SqlParameter("@ParamValue",(string)t.Value)};
                // One procedure call per entry. Example: three entries that each affect one row
                // return 3.
                nRetCount += Tran.ExcuteSPNonQuery("SP_B_SetMiscParam",param);
            }
            // Sum of the per-entry counts.
            return nRetCount;
        }

        /// <summary>
        /// 从数据库读取某种计划内容
        /// </summary>
        /// <param name="tPlan">计划日期</param>
        /// <param name="ePlan">计划大类</param>
        /// <returns>计划表</returns>
        public DataTable GetPlan(DateTime tPlan, PlanType ePlan)
        {
            // Date first, then plan code; the same pair is used by GetPlanRange.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@PlanDate",tPlan),
                                      new SqlParameter("@PlanCode",(int)ePlan)};

            // Reads the plan rows for that date and plan kind.
            DataSet ds = Tran.ExcuteSP("spLocal_B_Common_SelectPlans", param);  

            // First result set only.
            return ds.Tables[0];
        }

        /// <summary>
        /// 从数据库读取某种计划的开始结束时间
        /// </summary>
        /// <param name="tPlan">计划日期</param>
        /// <param name="ePlan">计划大类</param>
        /// <returns>计划表</returns>
        public DataTable GetPlanRange(DateTime tPlan, PlanType ePlan)
        {
            // Same arguments as GetPlan, sent to a different procedure.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@PlanDate",tPlan),
                                      new SqlParameter("@PlanCode",(int)ePlan)};

            // Reads the start and end times for the plan, rather than its rows.
            DataSet ds = Tran.ExcuteSP("spLocal_B_Common_SelectPlansRange", param);  

            // First result set only.
            return ds.Tables[0];
        }

        /// <summary>
        /// 取顺序点选择信息
        /// </summary>
        /// <returns>顺序点选择信息</returns>
        public DataTable GetSeqPoint()
        {
            // No arguments, so an empty parameter array is passed.
            SqlParameter[] param=new SqlParameter[]{};
            // Reads the sequence-point selection data.
            DataSet ds = Tran.ExcuteSP("spLocal_B_Common_SelectSeqPoint", param);
            // First result set only.
            return ds.Tables[0];
        }

        /// <summary>
        /// 取车辆状态类型编码
        /// </summary>
        /// <returns>车辆状态类型编码</returns>
        public DataTable GetWipstatus()
        {
            // No arguments, so an empty parameter array is passed.
            SqlParameter[] param=new SqlParameter[]{};
            // Reads the vehicle status type codes.
            DataSet ds = Tran.ExcuteSP("spLocal_B_Common_SelectWipstatus", param);
            // First result set only.
            return ds.Tables[0];
        }

        /// <summary>
        /// 查询车辆状态信息
        /// </summary>
        /// <returns>车辆状态信息</returns>
        public DataTable GetCheckinVehicle(bool bRel, int nUnitID1, int nUnitID2, bool bUnRel,
            bool bWeek, int nWeekPlanID, bool bDay, int nDayPlanID, bool bBatch, int nBatchPlanID, bool b3Day, int n3DayPlanID)
        {
            
            // Each b flag pairs with the ID that follows it, for example bWeek with nWeekPlanID.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@bRel",bRel),
                                      new SqlParameter("@UnitID1",nUnitID1),
                                      new SqlParameter("@UnitID2",nUnitID2),
                                      new SqlParameter("@bUnRel",bUnRel),
                                      new SqlParameter("@bWeek", bWeek),
                                      new SqlParameter("@WeekPlanID",nWeekPlanID),
                                      new SqlParameter("@bDay",bDay),
                                      new SqlParameter("@DayPlanID",nDayPlanID),
                                      new SqlParameter("@bBatch",bBatch),
                                      new SqlParameter("@BatchPlanID",nBatchPlanID),
                                      new SqlParameter("@b3Day",b3Day),
                                      new SqlParameter("@3DayPlanID",n3DayPlanID)};

            //执行
            DataSet ds = Tran.ExcuteSql("exec spLocal_B_Common_QueryVehicle "+bRel.ToString()+ ","+nUnitID1.ToString() +","+nUnitID2.ToString() +","
                +bUnRel.ToString()+ ","+bWeek.ToString()+ ","+nWeekPlanID.ToString()+ ","+bDay.ToString()+ ","+nDayPlanID.ToString()+ ","
                +bBatch.ToString()+ ","+nBatchPlanID.ToString()+ ","+b3Day.ToString()+ ","+n3DayPlanID.ToString());  
            // The text query passes the twelve values positionally in signature order, from bRel
            // and the two unit IDs through the flag/ID pairs for week, day, batch and three-day
            // plans. Reordering the method's arguments therefore changes which procedure argument
            // receives each value.
            return ds.Tables[0];
        }
        
        /// <summary>
        /// 查询某日期间的工作状态
        /// </summary>
        /// <param name="tBegin">查询的开始时间</param>
        /// <param name="tEnd">查询的结束时间</param>
        /// <returns>工作状态表</returns>
        public DataTable GetWorkdays(DateTime tBegin, DateTime tEnd)
        {
            // The begin and end times are passed as given; whether the range is inclusive is
            // decided by the procedure.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@tBegin",tBegin),
                                      new SqlParameter("@tEnd",tEnd)};

            // Reads the workday state for the range.
            DataSet ds = Tran.ExcuteSP("SP_B_GetWorkdays",param);  

            // The table SetWorkdays writes back to, keyed by date.
            return ds.Tables[0];
        }

        /// <summary>
        /// 更新日期工作状态
        /// </summary>
        /// <param name="htWorkday">工作日参数</param>
        /// <returns>执行记录数</returns>
        public int SetWorkdays(Hashtable htWorkday)
        {
            // Stays 0 for an empty Hashtable.
            int nRetCount = 0;
            // One call per date, in unspecified Hashtable order.
            foreach (DictionaryEntry t in htWorkday)
            {
                // The key must be a boxed DateTime and the value a boxed bool. Any other type
                // throws InvalidCastException, and so does a null value, because unboxing null to
                // bool throws.
                SqlParameter[] param=
                    new SqlParameter[]{new SqlParameter("@tWorkday",(DateTime)t.Key),
                                          new SqlParameter("@bWorkday",(bool)t.Value)};
                // Example: five dates each updating one row return 5.
                nRetCount += Tran.ExcuteSPNonQuery("SP_B_SetWorkdays",param);
            }
            // Sum of the per-date counts.
            return nRetCount;
        }

        /// <summary>
        /// 产能维护，取得当前产能
        /// </summary>
        /// <param name="strShopCode">车间代码</param>
        /// <returns>产能表</returns>
        public DataTable GetCapacity(string strShopCode)
        {
            // Capacity is read per shop code.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@ShopCode",strShopCode)}; 

            // Reads the current capacity rows for that shop.
            DataSet ds = Tran.ExcuteSP("SP_B_NmPlan_GetCapacity", param);  

            // Returned as is; SetCapacity expects a table with the columns 车型, 日产能 and 班次产能.
            return ds.Tables[0];
        }

        /// <summary>
        /// 产能维护，更新产能数据
        /// </summary>
        /// <param name="strShopCode">车间代码</param>
        /// <param name="dtWeldCapacity">产能表</param>
        /// <returns>执行SQL计数</returns>
        public int SetCapacity(string strShopCode, DataTable dtWeldCapacity)
        {
            // Stays 0 for a table with no rows.
            int nRetCount = 0;
            // Unlike the proportion and paint setters, this method runs no delete first, so
            // vehicle types missing from the table keep their stored capacity.
            for (int i=0; i<dtWeldCapacity.Rows.Count; i++)
            {
                // Every row is sent, whatever its RowState, including rows that were never
                // modified.
                DataRow dr = dtWeldCapacity.Rows[i];
                // Direct casts, so 车型 must hold a string and both capacity columns must hold ints.
                // A DBNull in any of them throws.
                SqlParameter[] param=
                    new SqlParameter[]{new SqlParameter("@ShopCode",strShopCode),
                                          new SqlParameter("@VehType",(string)dr["车型"]),
                                          new SqlParameter("@MaxDayCapacity",(int)dr["日产能"]),
                                          new SqlParameter("@MaxShiftCapacity",(int)dr["班次产能"])};

                // One call per row, with every row tagged with the same shop code.
                nRetCount += Tran.ExcuteSPNonQuery("SP_B_NmPlan_SetCapacity", param);  
            }
            // Sum of the per-row counts.
            return nRetCount;
        }

        /// <summary>
        /// 产能维护，取得比例配置
        /// </summary>
        /// <param name="strShopCode">车间代码</param>
        /// <returns>比例配置表</returns>
        public DataTable GetProportion(string strShopCode,PlanType ePlan)
        {
            // Proportions are keyed by shop code together with plan type.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@ShopCode",strShopCode),
                                      new SqlParameter("@PlanType",(int)ePlan)}; 

            // Reads the proportion rules for that shop and plan type.
            DataSet ds = Tran.ExcuteSP("SP_B_NmPlan_GetProportion", param);  

            // First result set only.
            return ds.Tables[0];
        }
       
        /// <summary>
        /// 产能维护，更新比例配置
        /// </summary>
        /// <param name="strShopCode">车间代码</param>
        /// <param name="dtWeldProportion">比例配置表</param>
        /// <returns>执行SQL计数</returns>
        public int SetProportion(string strShopCode, DataTable dtWeldProportion,PlanType ePlan)
        {
            // Counts only the per-row inserts, not the delete that precedes them.
            int nRetCount = 0;
            // Delete key: shop code and plan type.
            SqlParameter[] paramDel=
                                          new SqlParameter[]{new SqlParameter("@ShopCode",strShopCode),
                                                                new SqlParameter("@PlanType",(int)ePlan)};
            // Clears the stored rules for this key first, so after the loop the stored set mirrors
            // the table. An empty table leaves the key with no rules at all.
            Tran.ExcuteSPNonQuery("SP_B_NmPlan_DelProportion", paramDel);

            // Rows are sent in table order.
            for (int i=0; i<dtWeldProportion.Rows.Count; i++)
            {
                // Every row is sent, whatever its RowState.
                DataRow dr = dtWeldProportion.Rows[i];
                // The ID column must be an int and cannot be DBNull. The text columns 属性, 符号 and 值
                // are cast with (string), which throws on DBNull. The three amount columns must be
                // ints.
                SqlParameter[] param=
                    new SqlParameter[]{new SqlParameter("@ID", (int)dr["ID"]),
                                          new SqlParameter("@ShopCode",strShopCode),
                                          new SqlParameter("@PlanType",(int)ePlan),
                                          new SqlParameter("@VehicleProperty",(string)dr["属性"]),
                                          new SqlParameter("@Operator",(string)dr["符号"]),
                                          new SqlParameter("@PropertyValue",(string)dr["值"]),
                                          new SqlParameter("@TotalAmount",(int)dr["车辆数"]),
                                          new SqlParameter("@MaxAmount",(int)dr["最大值"]),
                                          new SqlParameter("@MinAmount",(int)dr["最小值"])};
                // Example: a table of four rules, each affecting one row, returns 4.
                nRetCount += Tran.ExcuteSPNonQuery("SP_B_NmPlan_SetProportion", param);  
            }
            // Sum of the insert counts only.
            return nRetCount;
        }

        /// <summary>
        /// 产能维护，取得不生产区间
        /// </summary>
        /// <param name="tBegin">开始时间</param>
        /// <param name="tEnd">结束时间</param>
        /// <returns>不生产区间表</returns>
        public DataTable GetProductInterval(string strShopCode, DateTime tBegin, DateTime tEnd,PlanType ePlan)
        {
            // Four-part filter: shop, time range and plan type.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@ShopCode",strShopCode),
                                      new SqlParameter("@Begin",tBegin),
                                      new SqlParameter("@End",tEnd),
                                      new SqlParameter("@PlanType",(int)ePlan)}; 

            // Reads the non-production intervals.
            DataSet ds = Tran.ExcuteSP("SP_B_NmPlan_GetProductInterval", param);  

            // First result set only; SetProductInterval expects one column per day and shift.
            return ds.Tables[0];
        }

        /// <summary>
        /// 产能维护，更新不生产区间
        /// </summary>
        /// <param name="strShopCode">车间代码</param>
        /// <param name="tBegin">开始时间</param>
        /// <param name="tEnd">结束时间</param>
        /// <param name="dtProdInterval">不生产区间表</param>
        /// <returns>执行SQL计数</returns>
        public int SetProductInterval(string strShopCode, DateTime tBegin, DateTime tEnd, DataTable dtProdInterval,PlanType ePlan)
        {
            // Counts only the per-shift writes, not the delete.
            int nRetCount = 0;
            // The delete uses the same four values as GetProductInterval, so exactly the range
            // being rewritten is cleared first.
            SqlParameter[] paramDel=
                                          new SqlParameter[]{new SqlParameter("@ShopCode",strShopCode),
                                                                new SqlParameter("@Begin",tBegin),
                                                                new SqlParameter("@End",tEnd),
                                                                new SqlParameter("@PlanType",(int)ePlan)};
            // Runs once before any row, so rows or days missing from the table end up with no
            // stored entry in the range.
            Tran.ExcuteSPNonQuery("SP_B_NmPlan_DelProductInterval", paramDel);
            
            // Outer loop over rule rows; the inner loop walks the days for each row.
            for (int i=0; i<dtProdInterval.Rows.Count; i++)
            {
                // A row provides GroupID, 属性, 符号 and 值, plus one bool column for each day and
                // shift.
                DataRow dr = dtProdInterval.Rows[i];
                // A step of exactly 24 hours, so any time of day in tBegin carries over to every
                // date.
                TimeSpan tOneDay= new TimeSpan(1,0,0,0); // 1 days, 0 hours, 0 minutes, 0 seconds
                // Restarts at tBegin for every row.
                DateTime tCurrent = tBegin;
                // Inclusive of tEnd. If tEnd is earlier than tBegin, the loop body never runs for
                // any row. Example: three calendar days with two rows gives 2 × 3 × 3 = 18 calls.
                while (tCurrent <= tEnd)
                {
                    // Built from the unpadded year, month and day, so the fifth day of the third
                    // month yields year-3-5, not a zero-padded form. The table's column names must
                    // follow exactly this format.
                    string strDate = ""+tCurrent.Year+"-"+tCurrent.Month+"-"+tCurrent.Day;
                    // 处理白班
                    SqlParameter[] param=
                        new SqlParameter[]{new SqlParameter("@GroupID",(int)dr["GroupID"]),
                                              new SqlParameter("@ShopCode",strShopCode),
                                              new SqlParameter("@PlanType",(int)ePlan),
                                              new SqlParameter("@VehicleProperty",(string)dr["属性"]),
                                              new SqlParameter("@Operator",(string)dr["符号"]),
                                              new SqlParameter("@PropertyValue",(string)dr["值"]),
                                              new SqlParameter("@ProductDate",tCurrent),
                                              new SqlParameter("@ShiftCode", "白班"),
                                              new SqlParameter("@IsProduct",(bool)dr[strDate+"白班"])};
                    // Writes the first of the three shifts, reading its flag from the date key
                    // plus 白班. A missing column or a DBNull value throws here.
                    nRetCount += Tran.ExcuteSPNonQuery("SP_B_NmPlan_SetProductInterval", param);  
                    // 处理中班
                    param=
                        new SqlParameter[]{new SqlParameter("@GroupID",(int)dr["GroupID"]),
                                              new SqlParameter("@ShopCode",strShopCode),
                                              new SqlParameter("@PlanType",(int)ePlan),
                                              new SqlParameter("@VehicleProperty",(string)dr["属性"]),
                                              new SqlParameter("@Operator",(string)dr["符号"]),
                                              new SqlParameter("@PropertyValue",(string)dr["值"]),
                                              new SqlParameter("@ProductDate",tCurrent),
                                              new SqlParameter("@ShiftCode", "中班"),
                                              new SqlParameter("@IsProduct",(bool)dr[strDate+"中班"])};
                    // Writes the second shift with the same fields, reading its flag from the date
                    // key plus 中班.
                    nRetCount += Tran.ExcuteSPNonQuery("SP_B_NmPlan_SetProductInterval", param);  
                    // 处理夜班
                    param=
                        new SqlParameter[]{new SqlParameter("@GroupID",(int)dr["GroupID"]),
                                              new SqlParameter("@ShopCode",strShopCode),
                                              new SqlParameter("@PlanType",(int)ePlan),
                                              new SqlParameter("@VehicleProperty",(string)dr["属性"]),
                                              new SqlParameter("@Operator",(string)dr["符号"]),
                                              new SqlParameter("@PropertyValue",(string)dr["值"]),
                                              new SqlParameter("@ProductDate",tCurrent),
                                              new SqlParameter("@ShiftCode", "夜班"),
                                              new SqlParameter("@IsProduct",(bool)dr[strDate+"夜班"])};
                    // Writes the third shift, reading its flag from the date key plus 夜班.
                    nRetCount += Tran.ExcuteSPNonQuery("SP_B_NmPlan_SetProductInterval", param);  
                    // Advances to the next day; the loop ends once the date passes tEnd.
                    tCurrent += tOneDay;
                }
            }
            // Sum of all per-shift counts across rows and days.
            return nRetCount;
        }

        /// <summary>
        /// 产能维护，取得涂装线相邻关系
        /// </summary>
        /// <returns>相邻关系表</returns>
        public DataTable GetPaintAdjacent(PlanType ePlan)
        {
            // Adjacency rules are keyed by plan type only.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@PlanType",(int)ePlan)};

            // Reads the paint adjacency rules.
            DataSet ds = Tran.ExcuteSP("SP_B_NmPlan_GetPaintAdjacent", param);  

            // First result set only.
            return ds.Tables[0];
        }

        /// <summary>
        /// 产能维护，更新涂装线相邻关系
        /// </summary>
        /// <param name="dtAdjacent">相邻关系表</param>
        /// <param name="ePlan">计划种类</param>
        /// <returns>执行SQL计数</returns>
        public int SetPaintAdjacent(DataTable dtAdjacent, PlanType ePlan)
        {
            // Counts only the inserts.
            int nRetCount = 0;
            // Delete key: plan type.
            SqlParameter[] paramDel=
                new SqlParameter[]{new SqlParameter("@PlanType",(int)ePlan)};
            // Clears every adjacency rule for this plan type before re-inserting, so the stored
            // set mirrors the table.
            Tran.ExcuteSPNonQuery("SP_B_NmPlan_DelPaintAdjacent", paramDel);

            // Rows are sent in table order.
            for (int i=0; i<dtAdjacent.Rows.Count; i++)
            {
                // Every row is sent, whatever its RowState.
                DataRow dr = dtAdjacent.Rows[i];
                // Each row pairs two property conditions (attribute, operator, value) with an 是否相邻
                // flag. The ID must be an int and the flag a bool, and a DBNull in any cast column
                // throws.
                SqlParameter[] param=
                    new SqlParameter[]{new SqlParameter("@ID", (int)dr["ID"]),
                                          new SqlParameter("@PlanType",(int)ePlan),
                                          new SqlParameter("@VehicleProperty1",(string)dr["属性1"]),
                                          new SqlParameter("@Operator1",(string)dr["符号1"]),
                                          new SqlParameter("@PropertyValue1",(string)dr["值1"]),
                                          new SqlParameter("@VehicleProperty2",(string)dr["属性2"]),
                                          new SqlParameter("@Operator2",(string)dr["符号2"]),
                                          new SqlParameter("@PropertyValue2",(string)dr["值2"]),
                                          new SqlParameter("@IsAdjacent",(bool)dr["是否相邻"])};
                // One call per rule row.
                nRetCount += Tran.ExcuteSPNonQuery("SP_B_NmPlan_SetPaintAdjacent", param);  
            }
            // Sum of the insert counts.
            return nRetCount;
        }

        /// <summary>
        /// 产能维护，取得涂装线同类车辆最大批量
        /// </summary>
        /// <returns>同类车辆最大批量表</returns>
        public DataTable GetPaintMaxBatch(PlanType ePlan)
        {
            // Max-batch rules are keyed by plan type only.
            SqlParameter[] param=
                new SqlParameter[]{new SqlParameter("@PlanType",(int)ePlan)};

            // Reads the maximum same-type batch rules.
            DataSet ds = Tran.ExcuteSP("SP_B_NmPlan_GetPaintMaxBatch", param);  

            // First result set only.
            return ds.Tables[0];
        }

        /// <summary>
        /// 产能维护，更新涂装线同类车辆最大批量
        /// </summary>
        /// <param name="dtMaxBatch">同类车辆最大批量表</param>
        /// <param name="ePlan">计划种类</param>
        /// <returns>执行SQL计数</returns>
        public int SetPaintMaxBatch(DataTable dtMaxBatch, PlanType ePlan)
        {
            // Counts only the inserts.
            int nRetCount = 0;
            // Delete key: plan type.
            SqlParameter[] paramDel=
                new SqlParameter[]{new SqlParameter("@PlanType",(int)ePlan)};
            // Replaces the whole rule set for this plan type.
            Tran.ExcuteSPNonQuery("SP_B_NmPlan_DelPaintMaxBatch", paramDel);

            // Rows are sent in table order.
            for (int i=0; i<dtMaxBatch.Rows.Count; i++)
            {
                // Every row is sent, whatever its RowState.
                DataRow dr = dtMaxBatch.Rows[i];
                // One condition plus an int 最大批量. A DBNull in any cast column throws.
                SqlParameter[] param=
                    new SqlParameter[]{new SqlParameter("@ID", (int)dr["ID"]),
                                          new SqlParameter("@PlanType",(int)ePlan),
                                          new SqlParameter("@VehicleProperty",(string)dr["属性"]),
                                          new SqlParameter("@Operator",(string)dr["符号"]),
                                          new SqlParameter("@PropertyValue",(string)dr["值"]),
                                          new SqlParameter("@MaxBatchAmount",(int)dr["最大批量"])};
                // One call per rule row.
                nRetCount += Tran.ExcuteSPNonQuery("SP_B_NmPlan_SetPaintMaxBatch", param);  
            }
            // Sum of the insert counts.
            return nRetCount;
        }

		/// <summary>
		/// 将数据库读出的计划数据表存入数据库
		/// </summary>
		/// <param name="ePlan">计划种类</param>
		/// <param name="dtTable">计划行表</param>
		/// <param name="strPlanVer">计划版本</param>	
		/// <param name="strPlanner">计划员</param>
        /// <param name="strPlanComment">计划备注</param>
        /// <returns>成功返回存储的记录数</returns>
		public int SavePlan(PlanType ePlan, string strShopCode, string strPlanVer, DateTime BeginTime, DateTime EndTime, DataTable dtTable, string strPlanner, string strPlanComment)
		{
            // Counts only the plan-line inserts made in the switch below. Vehicle inserts and the
            // version insert are not included.
            int nRetCount = 0;
			// The same version insert as SetVersion, with @tPlanDate taken from the local clock.
			SqlParameter[] param=
				new SqlParameter[]{new SqlParameter("@PlanCode",(int)ePlan),
								  new SqlParameter("@tStart",BeginTime),
								  new SqlParameter("@tEnd",EndTime),
								  new SqlParameter("@szPlanName",strPlanVer),
								  new SqlParameter("@szPlanner",strPlanner),
								  new SqlParameter("@tPlanDate",System.DateTime.Now),
                                  new SqlParameter("@szComment",strPlanComment)}; 
			//执行
			int nCount = Tran.ExcuteSPNonQuery("SP_B_Common_InsertVersion",param);

            // 获取当前计划的计划ID
            int nPlanID = GetPlanID(ePlan, BeginTime, strPlanVer);

			// Per row, first the vehicle is inserted to obtain its UUID, then a plan line that
			// refers to that UUID is inserted. Reordering these two steps would leave the plan
			// line without a UUID.
			for(int i=0; i<dtTable.Rows.Count; i++)
			{
                //得到UUID
                SqlParameter spReturn;
                // Output parameter that receives the UUID of the inserted vehicle.
                spReturn = new SqlParameter("@Return", System.Data.SqlDbType.Int, 4 );
                // Without the Output direction the procedure's value would not be copied back into
                // spReturn.
                spReturn.Direction = ParameterDirection.Output;

                // A DBNull UUID is sent as 0, while an existing int is sent as is. Most text
                // columns go through ToString, so a DBNull becomes an empty string. 交付时间 and the
                // three print flags use direct casts, so a DBNull in any of them throws.
                param=
                    new SqlParameter[]{new SqlParameter("@UUID",(dtTable.Rows[i]["UUID"]!=System.DBNull.Value)?(int)dtTable.Rows[i]["UUID"]:0),
                                          new SqlParameter("@BodyNumber",dtTable.Rows[i]["车身号"].ToString()),
                                          new SqlParameter("@VIN",dtTable.Rows[i]["VIN码"].ToString()),
                                          new SqlParameter("@SpecialMaterialBarCode",dtTable.Rows[i]["特殊材质条码"].ToString()),
                                          new SqlParameter("@ProductConfigCode",dtTable.Rows[i]["生产配置代码"].ToString()),
                                          new SqlParameter("@VehicleModel",dtTable.Rows[i]["整车型号"].ToString()),
                                          new SqlParameter("@Style",dtTable.Rows[i]["StyleCode"].ToString()),
                                          new SqlParameter("@VersionCode",dtTable.Rows[i]["VersionCode"].ToString()),
                                          new SqlParameter("@ConfigCode",dtTable.Rows[i]["ConfigCode"].ToString()),
                                          new SqlParameter("@ColorCode",dtTable.Rows[i]["ColorCode"].ToString()),
                                          new SqlParameter("@InteriorCode",dtTable.Rows[i]["InteriorCode"].ToString()),
                                          new SqlParameter("@Topping",dtTable.Rows[i]["ToppingCode"].ToString()),
                                          new SqlParameter("@RudderCode",dtTable.Rows[i]["RudderCode"].ToString()),
                                          new SqlParameter("@SkylightCode",dtTable.Rows[i]["SkylightCode"].ToString()),
                                          new SqlParameter("@Galvanization",dtTable.Rows[i]["GalvanizationCode"].ToString()),
                                          new SqlParameter("@OptionalDevice",dtTable.Rows[i]["选装"].ToString()),
                                          new SqlParameter("@EngineCode",dtTable.Rows[i]["EngineCode"].ToString()),
                                          new SqlParameter("@EngineNumber",dtTable.Rows[i]["发动机号码"].ToString()),
                                          new SqlParameter("@DriverCode",dtTable.Rows[i]["DriverCode"].ToString()),
                                          new SqlParameter("@WeildIndicate",dtTable.Rows[i]["焊装指示"].ToString()),
                                          new SqlParameter("@PaintIndicate",dtTable.Rows[i]["涂装指示"].ToString()),
                                          new SqlParameter("@AssembleIndicate",dtTable.Rows[i]["总装指示"].ToString()),
                                          new SqlParameter("@OrderNumber",dtTable.Rows[i]["订单号"].ToString()),
                                          new SqlParameter("@OrderTypeCode",dtTable.Rows[i]["OrderTypeCode"].ToString()),
                                          new SqlParameter("@DeliverTime",(DateTime)dtTable.Rows[i]["交付时间"]),
                                          new SqlParameter("@ExportYearStyle",dtTable.Rows[i]["出口年款"].ToString()),
                                          new SqlParameter("@ExportNamePlate",dtTable.Rows[i]["出口铭牌"].ToString()),
                                          new SqlParameter("@Pririty",dtTable.Rows[i]["优先级"].ToString()),
                                          new SqlParameter("@Comment",dtTable.Rows[i]["备注"].ToString()),
                                          new SqlParameter("@MaterialCode",dtTable.Rows[i]["套材编号"].ToString()),
                                          new SqlParameter("@PrintSpMaterialBarCode",(bool)dtTable.Rows[i]["是否打印特材码"]),
                                          new SqlParameter("@PrintIndicator1",(bool)dtTable.Rows[i]["是否打印指示1"]),
                                          new SqlParameter("@PrintIndicator2",(bool)dtTable.Rows[i]["是否打印指示2"]),
                                          spReturn};
                // The count is assigned to nCount and not added to nRetCount.
                nCount = Tran.ExcuteSPNonQuery("spLocal_B_Common_InsertVehicle",param);
                // Unboxed straight from the output parameter, so a null or DBNull value throws.
                int nUUID = (int)spReturn.Value;
                // Writes the UUID back into the caller's DataTable, so after the call each row
                // holds the stored vehicle's UUID.
                dtTable.Rows[i]["UUID"] = (int)spReturn.Value;
                // The plan kind chooses which plan table receives the line. Any kind not listed
                // inserts only the vehicle and adds nothing to the result.
                switch (ePlan)
                {
                    // Day plan lines carry plan ID, shop, line, UUID, production date, shift and
                    // sequence.
                    case PlanType.DayPlan:
                        // nPlanID comes from GetPlanID and is -1 if that lookup found no row. 投产日期
                        // and 序号 use direct casts, so a DBNull in either throws.
                        param=
				            new SqlParameter[]{new SqlParameter("@PlanID",nPlanID),
								              new SqlParameter("@ShopCode",strShopCode.ToString()),
								              new SqlParameter("@LineCode",dtTable.Rows[i]["线体编号"].ToString()),
                                              new SqlParameter("@UUID",nUUID),
                                              new SqlParameter("@ProductDate",(DateTime)dtTable.Rows[i]["投产日期"]),
								              new SqlParameter("@ShiftCode",dtTable.Rows[i]["班次"].ToString()),
								              new SqlParameter("@Sequence",(int)dtTable.Rows[i]["序号"])};
                        // Each successful line insert adds its affected-row count to the result.
                        nRetCount += Tran.ExcuteSPNonQuery("spLocal_B_Common_InsertDayPlan",param);
                        break;
                    // Same fields as the day plan, sent to the week-plan procedure.
                    case PlanType.WeekPlan:
                        param=
                            new SqlParameter[]{  new SqlParameter("@PlanID",nPlanID),
                                                  new SqlParameter("@ShopCode",strShopCode.ToString()),
                                                  new SqlParameter("@LineCode",dtTable.Rows[i]["线体编号"].ToString()),
                                                  new SqlParameter("@UUID",nUUID),
                                                  new SqlParameter("@ProductDate",(DateTime)dtTable.Rows[i]["投产日期"]),
                                                  new SqlParameter("@ShiftCode",dtTable.Rows[i]["班次"].ToString()),
                                                  new SqlParameter("@Sequence",(int)dtTable.Rows[i]["序号"])};
                        // Adds the week-plan insert count.
                        nRetCount += Tran.ExcuteSPNonQuery("spLocal_B_Common_InsertWeekPlan",param);
                        break;
                    // Assembly lines carry no shop or line code, only plan ID, UUID, date, shift
                    // and sequence.
                    case PlanType.Assemble:
                        param=
                            new SqlParameter[]{  new SqlParameter("@PlanID",nPlanID),
                                                  new SqlParameter("@UUID",nUUID),
                                                  new SqlParameter("@ProductDate",(DateTime)dtTable.Rows[i]["投产日期"]),
                                                  new SqlParameter("@ShiftCode",dtTable.Rows[i]["班次"].ToString()),
                                                  new SqlParameter("@Sequence",(int)dtTable.Rows[i]["序号"])};
                        // Adds the assembly deliver-plan insert count.
                        nRetCount += Tran.ExcuteSPNonQuery("spLocal_B_Common_InsertAsmDeliverPlan",param);
                        break;
                }
			}
			// Example: ten rows under DayPlan, each inserting one line, return 10. The same ten
			// rows under a plan kind not in the switch return 0, although the vehicles were still
			// inserted.
			return nRetCount;
		}
	}
}
