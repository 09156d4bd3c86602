/*
 * Reads reference and code tables from the database through SqlHelper, mostly turning an id into
 * its display name or a filter value into a DataSet. Nearly every method runs one fixed query
 * against the connection string read once from configuration, and the instance methods share no
 * state. Most methods swallow failures into a fallback value: "" for names, null for data sets and
 * 0 for credit limits. The legacy-mapping, province, city and service lookups instead throw, so
 * their callers must catch.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Diagnostics;//记录事件日志命名空间
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;//引用数据库封装帮助类
using Microsoft.ZJVNET.DataProvider.ErrorCodes;
using Microsoft.ZJVNET.DataProvider;
using Microsoft.ZJVNET.CommonFunction.Configuration;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// code 的摘要说明。
	/// </summary>
	public class Code
	{
		/// <summary>
		/// Read from the DBConnectionStr app setting once, when the type is first used, and shared
		/// by the static and instance methods alike.
		/// </summary>
		private static string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];
		/// <summary>
		/// The class has no instance fields, so any instance, or a new one per call, gives the same
		/// results.
		/// </summary>
		public Code()
		{
		}
        /// <summary>
        /// 获取代码表
        /// </summary>
        /// <param name="TableName">代码表名</param>
        /// <returns>代码表数据集</returns>
        public DataSet GetGode(string TableName)
        {
            try
            {
                // The table name is concatenated into the SQL text, so it may contain only
                // letters, digits, underscores, dots and square brackets. For example
                // "dbo.[CodeCity]" passes, while "Code City" fails on the space and returns null.
                // A null name makes IsMatch throw, and the catch also turns that into null.
                if (!System.Text.RegularExpressions.Regex.IsMatch(TableName, @"^[\w\.\[\]]+$"))
                    return null;
                string sql = "Select * from " + TableName;
                return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql);
            }
            catch
            {
                return null;
            }
        }
        
        /// <summary>
        /// 获取帐款代码表
        /// </summary>
        /// <param name="CityID">城市ID</param>
        /// <returns>代码表数据集</returns>
        public DataSet GetDataAccByCity(string  CityID )
        {
            // The first six characters of eff_billing_cycle and exp_billing_cycle are read as
            // YYYYMM, and '01' is appended to make the first day of that month. A tariff is
            // returned once its effective month has started and until the first day of the month
            // after its expiry month, so the expiry month counts in full. Only payment types '-1'
            // and '02' for the given city are kept.
            string sql = "SELECT acc_tariffsuit_id as [AccID],[Name] FROM [zjvnetbilling].[dbo].[par_acc_tariffsuit] where convert(datetime,substring(eff_billing_cycle,1,4)+substring(eff_billing_cycle,5,2)+'01')<=getdate() and dateadd(month,1,convert(datetime,substring(exp_billing_cycle,1,4)+substring(exp_billing_cycle,5,2)+'01')) >getdate() and  payment_type in('-1','02') and city_id = @cityid";
            try
            {
                // The parameter is built from the value alone, so its SQL type is inferred from
                // the string.
                return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,new SqlParameter("@cityid",CityID));
            }
            catch
            {
                return null;
            }
        }

        
        /// <summary>
        /// 获取帐款代码表的备注信息
        /// </summary>
        /// <param name="CodeId">帐款代码Id</param>
        /// <returns>备注信息</returns>
        public string GetAccReMark(string CodeId)
        {
            string sql = "Select Remark from [zjvnetbilling].[dbo].[par_acc_tariffsuit] where acc_tariffsuit_id=@CodeId ";
            try
            {
                // ExecuteScalar returns null when no row matches, so ToString throws and the catch
                // turns a missing code into "". That is the same value returned on a database
                // error, and the single-name lookups below follow this pattern.
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// 根据用户id和层级关系获取金钻会员的显示名称列表
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public DataSet GetGoldenMemberList(string UserID)
        {
			  SqlConnection dbConnection = null;
            try
            {
                // Returns the user's own row plus every user whose ParentAccountID is that user,
                // which is one level of children.
                string sql = "select UserID,UserName from zjvnet..[user] where UserID = @UserID or ParentAccountID=@UserID";
				dbConnection = new SqlConnection(strDbCon);
                // The connection object, not the connection string, is handed to SqlHelper. On
                // failure the catch below closes it and ignores any error from Close, including a
                // null connection when its constructor threw.
                return SqlHelper.ExecuteDataset(dbConnection, CommandType.Text, sql,new SqlParameter("@UserID",UserID));
            }
            catch(System.Exception ex)
            {
				 try
				{
					dbConnection.Close();
				}
				catch(System.Exception e)
				{
				} 
                return null;
            }
        }

        /// <summary>
        /// 根据会员积分级别获取信用额度
        /// </summary>
        /// <param name="VipCard"></param>
        /// <returns></returns>
        public DataSet GetCreditGradeByVipCard(int VipCard)
        {
			  SqlConnection dbConnection = null;
            try
            {
                // Maps a VipCard value to its credit grade and limit. With no match the result is
                // a data set with an empty table, not null; null comes only from a failure.
                string sql = "select CreditGrade,CreditLimit from zjvnet..[Level_MapingConfig] where VipCard = @VipCard";
				dbConnection = new SqlConnection(strDbCon);
                return SqlHelper.ExecuteDataset(dbConnection, CommandType.Text, sql,new SqlParameter("@VipCard",VipCard));
            }
            catch(System.Exception ex)
            {
				 try
				{
					dbConnection.Close();
				}
				catch(System.Exception e)
				{
				} 
                return null;
            }
        }

        /// <summary>
        /// 获取宽带类型代码表
        /// </summary>
        /// <param name="Type">类型</param>
        /// <returns>代码表数据集</returns>
        public DataSet GetClientTypeCode(string Type)
        {
            // Matches on the first two characters of ClientTypeId, so Type "01" returns ids such
            // as "0101" and "0123". A Type longer than two characters can never equal that prefix
            // and returns no rows.
            string sql = "Select * from CodeClientType where substring(ClientTypeId,1,2)=@Type";
            try
            {
                return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,new SqlParameter("@Type",Type));
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 根据代码获取代码表中城市名称
        /// </summary>
        /// <param name="CodeId">城市Id</param>
        /// <returns>城市名称</returns>
        public string GetCodeCity(string CodeId)
        {
            string sql = "Select CityName from CodeCity where CityId=@CodeId ";
            try
            {
                // Answers the same question as GetCodeCityFromCache, but with a query on every
                // call.
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// 根据城市代码获取代码表中区县信息
        /// </summary>
        /// <param name="CodeId">城市Id</param>
        /// <returns>区县数据集</returns>
		public DataSet GetCodeCityHome(string CodeId)
		{
			// Returns all county rows of one city: an unknown city yields an empty table, and a
			// failure yields null.
			string sql = "Select * from CodeHome where CityId=@CodeId ";
			try
			{
				return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId));
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// 根据县的ID获取县的名称
		/// </summary>
		/// <param name="CodeId">获取县的ID</param>
		/// <returns>返回县的名称</returns>
		public string GetCodeHomeName(string CodeId)
		{
			string sql = "Select HomeName from CodeHome where HomeID=@CodeId ";
			try
			{
				// Looks up one county by HomeID, while GetCodeCityHome filters the same CodeHome
				// table by CityId.
				return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
			}
			catch
			{
				return "";
			}
		}

        
        /// <summary>
        /// 根据城市Id获取城市标示
        /// </summary>
        /// <param name="CodeId"></param>
        /// <returns></returns>
        public static string GetCodeCityMark(string CodeId)
        {
            
            // Static, so callers need no instance; it uses the same "" fallback as the instance
            // lookups.
            string sql = "Select CityMark from CodeCity where CityId=@CodeId ";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 根据代码获取代码表中城市名称(来自缓存)
        /// </summary>
        /// <param name="CodeId">城市Id</param>
        /// <returns>城市名称</returns>
        public string GetCodeCityFromCache(string CodeId, DataSet cityDataSet)
        {
            // Makes no database call: the name is looked up in the data set the caller passes, and
            // a null from CityList becomes "" so callers get the same result shape as GetCodeCity.
            string cityName = new CityList(cityDataSet).GetCityName(CodeId);
            if (cityName != null)
                return cityName;
            else
                return "";
        }

        /// <summary>
        /// 根据代码获取代码表中抵退价用户证件类型名称
        /// </summary>
        /// <param name="CodeId">抵用户类型Id</param>
        /// <returns>抵用户类型</returns>
        public string GetUserIdentifyType(string CodeId)
        {
            string sql = "Select UserIdentifyTypeName from UserIdentifyType where UserIdentifyTypeId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 根据代码获取代码表中抵退价用户状态名称
        /// </summary>
        /// <param name="CodeId">抵退价用户状态Id</param>
        /// <returns>抵退价用户状态类型</returns>
        public string GetCodeUserStatus(string CodeId)
        {
            string sql = "Select UserStatusName from CodeUserStatus where UserStatusId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 根据代码获取代码表中注册来源名称
        /// </summary>
        /// <param name="CodeId">注册来源Id</param>
        /// <returns>注册来源</returns>
        public string GetCodeRegiestrationSource(string CodeId)
        {
            string sql = "Select SoucrceName from CodeRegiestrationSource where SourceId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
        
        /// <summary>
        /// 根据代码获取代码表中代码表中客户端类型
        /// </summary>
        /// <param name="CodeId">客户端类型Id</param>
        /// <returns>客户端类型</returns>
        public string GetCodeClientType(string CodeId)
        {
            string sql = "Select ClientTypeName from CodeClientType where ClientTypeId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 根据代码获取代码表中抵退价用户类型名称
        /// </summary>
        /// <param name="CodeId">抵退价用户类型Id</param>
        /// <returns>抵退价用户类型</returns>
        public string GetCodeUserType(string CodeId)
        {
            string sql = "Select TypeName from CodeUserType where TypeId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
		/// <summary>
		/// 根据金钻会员等级获取金钻会员级别名称
		/// </summary>
		/// <param name="glevel">等级Id</param>
		/// <returns>等级类型</returns>
		public string GetCodeGUserLevel(string glevel)
		{
			string sql = "Select levelname from goldenmemberlevel where glevel=@glevel";
			try
			{
				return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@glevel",glevel)).ToString();
			}
			catch
			{
				return "";
			}
		}
        /// <summary>
        /// 根据代码获取代码表中缴费类型名称
        /// </summary>
        /// <param name="CodeId">缴费类型Id</param>
        /// <returns>缴费类型名称</returns>
        public string GetCodePayType(string CodeId)
        {
            string sql = "Select PayTypeName from CodePayType where PayTypeId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 根据代码获取代码表中卡片状态
        /// </summary>
        /// <param name="CodeId">卡片状态Id</param>
        /// <returns>卡片状态名称</returns>
        public string GetCodeCardStatus(string CodeId)
        {
            string sql = "Select StatusName from CodeCardStatus where StatusId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 根据代码获取代码表中访问权限等级
        /// </summary>
        /// <param name="CodeId">访问权限等级Id</param>
        /// <returns>访问权限等级名称</returns>
        public string GetCodeVisitAccreditGrade(string CodeId)
        {
            string sql = "Select VisitGradeName from CodeVisitAccreditGrade where VisitGradeId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 根据代码获取代码表中充缴类型
        /// </summary>
        /// <param name="CodeId">充缴类型Id</param>
        /// <returns>充缴类型名称</returns>
        public string GetCodeChargeType(string CodeId)
        {
            string sql = "Select ChargeTypeName from CodeChargeType where ChargeTypeId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 根据代码获取代码表中投诉类型
        /// </summary>
        /// <param name="CodeId">投诉类型Id</param>
        /// <returns>投诉类型名称</returns>
        public string GetCodeComplainType(string CodeId)
        {
            string sql = "Select ComplainTypeName from CodeComplainType where ComplainTypeId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 根据代码获取代码表缴费类型
        /// </summary>
        /// <param name="CodeId">真实账户缴费类型Id</param>
        /// <returns>缴费类型名称</returns>
        public string PayAccountType(string CodeId)
        {
            string sql = "Select TypeName from PayAccountType where TypeId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 根据账户ID获取真实帐户
        /// </summary>
        /// <param name="PaymentAccountID">帐户号ID</param>
        /// <returns>返回真实帐户</returns>
        public string GetPaymentAccount(int PaymentAccountID)
        {
            string sql = "Select AccountNumber From paymentaccount where PaymentAccountID=@PaymentAccountID";
            try
            {
                // PaymentAccountID is an int, so the parameter is sent as an integer rather than a
                // string.
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@PaymentAccountID",PaymentAccountID)).ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 根据ID取得问题类型
        /// </summary>
        /// <param name="CodeId">类型ID</param>
        /// <returns>帮助信息类型</returns>
        public string GetCodeFAQType(string CodeId)
        {
            string sql = "Select FAQTypeName from CodeFAQType where FAQTypeID=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 根据CityName获取CityId
        /// </summary>
        /// <param name="CityName"></param>
        /// <returns>CodeId</returns>
        public static string GetCityIdByName(string CityName)
        {
            string sql = "Select CityId  from CodeCity where CityName=@CityName ";
            try
            {
                // Reverse of GetCodeCity. If several cities share a name, ExecuteScalar returns
                // the CityId of the first row the server returns.
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CityName",CityName)).ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 从代码表获取城市ID
        /// </summary>
        /// <param name="LegacySystemCityId">历史系统区县ID</param>
        /// <param name="LegacySystemId">历史系统ID</param>
        /// <returns>返回城市ID</returns>
        public static string GetCodeCityMapping(string LegacySystemCityId,int LegacySystemId)
        {
			string sql = "SELECT VNetCityId FROM CodeCityMapping where LegacySystemId=@LegacySystemId and LegacySystemCityId=@LegacySystemCityId";
			SqlParameter[] parameters = new SqlParameter[]{
																						 new SqlParameter("@LegacySystemId", LegacySystemId),
																						 new SqlParameter("@LegacySystemCityId", LegacySystemCityId)};
			try
			{ //此方法的参数中，第一个是数据库连接地址。第二个是查询执行的方式。第三个是相应的SQL语句。第四个是相应的参数数组。

				  // Unlike the lookups above, failures reach the caller: no matching mapping makes
				  // ToString throw a NullReferenceException, which is rethrown here.
				  return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql, parameters).ToString();              
			}
			catch(Exception exp)
			{
				throw exp;
			}
        }
        /// <summary>
        /// 根据历史系统区县Id,获取县ID
        /// </summary>
        /// <param name="LegacySystemCityId">历史系统区县ID</param>
        /// <param name="LegacySystemId">历史系统ID</param>
        /// <returns>返回县ID</returns>
		public static string GetCodeCityHomeMapping(string LegacySystemCityId,int LegacySystemId)
		{
			// Same table and filter as GetCodeCityMapping, but it reads the homeid column of the
			// matching row instead of VNetCityId.
			string sql = "SELECT homeid FROM CodeCityMapping where LegacySystemId=@LegacySystemId and LegacySystemCityId=@LegacySystemCityId";
			SqlParameter[] parameters = new SqlParameter[]{
															  new SqlParameter("@LegacySystemId", LegacySystemId),
															  new SqlParameter("@LegacySystemCityId", LegacySystemCityId)};
			try
			{ //此方法的参数中，第一个是数据库连接地址。第二个是查询执行的方式。第三个是相应的SQL语句。第四个是相应的参数数组。

				return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql, parameters).ToString();              
			}
			catch(Exception exp)
			{
				// Any failure, including no matching mapping, is replaced by an exception with
				// this fixed message, so the caller sees only this text.
				throw new Exception("获取用户所属县的信息出错！");
			}
        }
        
        /// <summary>
        /// 根据代码获取代码表中信用等级名称
        /// </summary>
        /// <param name="CodeId">信用等级Id</param>
        /// <returns>信用等级</returns>
        public string GetCodeCreditName(string CodeId)
        {
            string sql = "Select CreditName from CreditGradeInfo where CreditId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
 
        /// <summary>
        /// 根据代码获取代码表中信用等级的信用额度
        /// </summary>
        /// <param name="CodeId">信用等级Id</param>
        /// <returns>信用等级的信用额度</returns>
        public long GetCodeCreditLimit(string CodeId)
        {
            string sql = "Select Creditlimit from CreditGradeInfo where CreditId=@CodeId";
            try
            {
                // The scalar is parsed as a long, so "5000" becomes 5000. No row, a null value or
                // text that is not a whole number all end in the catch and return 0, which callers
                // cannot tell apart from a real limit of zero.
                return long.Parse(SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 根据代码获取代码表中金钻会员信用等级名称
        /// </summary>
        /// <param name="CodeId">信用等级Id</param>
        /// <returns>信用等级</returns>
        public string GetCodeGoldenMemberCreditName(string CodeId)
        {
            string sql = "Select CreditName from GoldenMemberCreditGradeInfo where CreditId=@CodeId";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString();
            }
            catch
            {
                return "";
            }
        }
 
        /// <summary>
        /// 根据代码获取代码表中金钻会员信用等级的信用额度
        /// </summary>
        /// <param name="CodeId">信用等级Id</param>
        /// <returns>信用等级的信用额度</returns>
        public long GetCodeGoldenMemberCreditLimit(string CodeId)
        {
            string sql = "Select Creditlimit from GoldenMemberCreditGradeInfo where CreditId=@CodeId";
            try
            {
                // Same parsing and 0 fallback as GetCodeCreditLimit, read from the golden-member
                // grade table.
                return long.Parse(SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@CodeId",CodeId)).ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 根据SQL获取数据集(Proc和Sql均可)
        /// </summary>
        /// <param name="Sql"></param>
        /// <returns></returns>
        public DataSet GetDataSetBySql(string Sql)
        {
			SqlConnection dbConnection=null;
            try
            {
                // The caller's text is executed as given with CommandType.Text. A failure closes
                // the connection as in GetGoldenMemberList and returns null.
                string sql = Sql;
				dbConnection = new SqlConnection(strDbCon);
                return SqlHelper.ExecuteDataset(dbConnection, CommandType.Text, sql);
            }
            catch
            {
				try
				{
					dbConnection.Close();
				}
				catch(System.Exception e)
				{} 
                return null;
            }
        }

       

        /// <summary>
        /// 更具用户Ip获取相应的县HomeId
        /// </summary>
        /// <param name="Ip"></param>
        /// <returns></returns>
        public static string GetHomeIdByIPAddress(string Ip)
        {
            // The range bounds and the input all pass through the same database function,
            // dbo.GetFullIPAddress, so the range test compares its results. If ranges overlap, the
            // first HomeID returned wins. A failure or no match returns null here rather than "".
            string sql = "SELECT HomeID FROM CodeIPAddressHomeIDMapping where dbo.GetFullIPAddress(IPAddressBegin)<=dbo.GetFullIPAddress(@Ip) and dbo.GetFullIPAddress(IPAddressEnd)>=dbo.GetFullIPAddress(@Ip) ";
            try
            {
                return SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, sql,new SqlParameter("@Ip",Ip)).ToString();
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
		/// 根据省份类型获取省份信息
		/// </summary>
		/// <param name="ProvinceType">省份类型</param>
		/// <returns>返回省份数据集</returns>
		public static DataSet GetProvince(string ProvinceType)
		{
			string strSql="";
			strSql="Select [ProvinceID],[ProvinceName] from [Province]  Where ProvinceType=@ProvinceType";
			// The parameter is declared VarChar(2), so a longer ProvinceType is cut to two
			// characters when sent. Errors are rethrown to the caller instead of returning null.
			SqlParameter[] parameters = new SqlParameter[]
										{
											new SqlParameter("@ProvinceType",SqlDbType.VarChar,2)
										};
				   parameters[0].Value=ProvinceType;
			try
			{
				DataSet ds = new DataSet();
				ds =SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSql,parameters);
				return ds;
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

        /// <summary>
		/// 根据区县编号获取区县的ID号
		/// </summary>
		/// <param name="ProvinceCode">区县编号</param>
		/// <returns>返回区县的ID号</returns>
		public static DataSet GetProvinceID(string ProvinceCode)
		{
			string strSql="";
			strSql="Select [ProvinceID] from [Province]  Where ProvinceCode=@ProvinceCode";
			// Returns a data set whose table holds just the ProvinceID column of matching rows,
			// possibly none; the code is sent as VarChar(2) like in GetProvince.
			SqlParameter[] parameters = new SqlParameter[]
										{
											new SqlParameter("@ProvinceCode",SqlDbType.VarChar,2)
										};
				   parameters[0].Value=ProvinceCode;
			try
			{
				DataSet ds = new DataSet();
				ds =SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSql,parameters);
				return ds;
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}
        
		/// <summary>
		/// 获取所有城市信息
		/// </summary>
		/// <returns>返回城市数据集</returns>
		public static DataSet GetCity()
		{
			string strSql="";
			// Has no filter, so every CodeCity row is returned with only its id and name; a null
			// parameter array is passed to SqlHelper.
			strSql="Select [CityId],[CityName] from [CodeCity] ";
			SqlParameter[] parameters = null;
			try
			{
				DataSet ds = new DataSet();
				ds =SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSql,parameters);
				return ds;
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

        /// <summary>
		/// 获取服务商的服务类型
		/// </summary>
		/// <param name="SPID">服务商代码</param>
		/// <returns>返回服务商的服务类型</returns>
		public static DataSet GetSPService(string SPID)
		{
			string strSql="";
			strSql="Select [ServiceID],[ServiceName] from [SPService]  Where SPID=@SPID";
			// SPID is declared VarChar(8), the same size used for SPID in
			// ClickStatisticSet.Insert, so longer values are cut to eight characters when sent.
			SqlParameter[] parameters = new SqlParameter[]
										{
											new SqlParameter("@SPID",SqlDbType.VarChar,8)
										};
				   parameters[0].Value=SPID;
			try
			{
				DataSet ds = new DataSet();
				// Returns the services of one provider: an unknown SPID gives an empty table,
				// while a database error is rethrown.
				ds =SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSql,parameters);
				return ds;
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}


	}
}
