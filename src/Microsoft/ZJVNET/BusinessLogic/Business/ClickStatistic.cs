/*
 * Maps one row of the Vod_ClickCount table to an object with settable properties. The static
 * Instance reads a row by statistics date, CPID and CID, and Insert writes the object's current
 * property values as a new row. Both use SqlHelper with the shared connection string, and both
 * pass exceptions to AdmExceptionHandling and return null or -1 instead of throwing.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;



namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// ClickStatistic 点击数统计
	/// </summary>
	public class ClickStatistic
	{
		/// <summary>
		/// Read once from appSettings and shared by Instance and Insert.
		/// </summary>
		private static string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];

		private DateTime dtStatDate;		//统计日期
		private string strTerm;				//统计类型，日统计或是周统计
		private string strSPID;				//SPID
		private string strCPID;				//CPID
		private string strCID;				//内容ID
		private long lClickCount;			//内容点击总数

		/// <summary>
		/// 构造函数
		/// </summary>
		public ClickStatistic()
		{
			// Defaults are the current time, empty strings and zero, which Instance also returns
			// when no row matches.
			dtStatDate = DateTime.Now;	
			strTerm = "";
			strSPID = "";
			strCPID = "" ;
			strCID = "" ;
			lClickCount = 0;
		}

		#region 属性
		
		/// <summary>
		/// 统计日期
		/// </summary>
		public DateTime StatDate
		{
			get
			{
				return dtStatDate;
			}
			set
			{
                dtStatDate = value;
			}
		}

		/// <summary>
		/// 统计类型，日统计或是周统计
		/// </summary>
		public string Term
		{
			get
			{
                return strTerm;
			}
			set
			{
                strTerm = value;
			}
		}

		/// <summary>
		/// 内容供应SPID 
		/// </summary>
		public string SPID
		{
			get
			{
                return strSPID;
			}
			set
			{
                strSPID = value;
			}
		}

		/// <summary>
		/// 内容服务提供商CPID
		/// </summary>
		public string CPID
		{
			get
			{
                return strCPID;
			}
			set
			{
                strCPID = value;
			}
		}

		/// <summary>
		/// 内容ID
		/// </summary>
		public string CID
		{
			get
			{
                return strCID;
			}
			set
			{
                strCID = value;
			}
		}

		/// <summary>
		/// 内容点击总数
		/// </summary>
		public long ClickCount
		{
			get
			{
                return lClickCount;
			}
			set
			{
                lClickCount = value;
			}
		}
		#endregion

		/// <summary>
		/// 按统计日期，CPID,CID得到点击统计信息
		/// </summary>
		/// <param name="statDate"></param>
		/// <param name="cpID"></param>
		/// <param name="cID"></param>
		/// <returns></returns>
		public static ClickStatistic Instance(DateTime statDate,string cpID,string cID)
		{
			try
			{
				//根据统计日期，CPID,CID得到点击统计信息
				string strSql = "select StatDate,Term,SPID,CPID,CID,ClickCount from Vod_ClickCount where StatDate = @StatDate AND CPID = @CPID AND CID = @CID";
					
				// CPID and CID use the same declared sizes as in Insert, 10 and 12.
				SqlParameter[] paraArry = new SqlParameter[] 
							{ 
								new SqlParameter("@StatDate",SqlDbType.DateTime),
								new SqlParameter("@CPID",SqlDbType.VarChar,10),
								new SqlParameter("@CID",SqlDbType.VarChar,12)
							};
				paraArry[0].Value = statDate;
				paraArry[1].Value = cpID;
				paraArry[2].Value = cID;

				// Created before the query, so a lookup with no matching row returns a default
				// object, not null.
				ClickStatistic clickStatistic = new ClickStatistic();
				SqlDataReader dr = Microsoft.ApplicationBlocks.MCSChina.DataAccess.SqlHelper.ExecuteReader(strDbCon,CommandType.Text,strSql,paraArry);
				try
				{
					// Each matching row overwrites the fields, so with several matches the last
					// row read wins.
					while(dr.Read())
					{
						clickStatistic.StatDate = dr.GetDateTime(0);
						clickStatistic.Term = dr.GetString(1);
						clickStatistic.SPID = dr.GetString(2);
						clickStatistic.CPID = dr.GetString(3);
						clickStatistic.CID = dr.GetString(4);
						// GetInt64 and GetString throw on NULL values or mismatched column types,
						// which sends control to the catch and yields null.
						clickStatistic.ClickCount = dr.GetInt64(5);
					}
				}
				finally
				{
					// Closed in finally so the reader is released even when a field read fails.
					dr.Close();
				}
	
				return clickStatistic;
			}
			catch(Exception ex)
			{
				// The error goes to AdmExceptionHandling and null is returned, so callers must
				// test for null.
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",ex.Message);
				return null;
			}
		}

		/// <summary>
		/// 传入参数类，向数据库插入记录
		/// </summary>
		/// <returns></returns>
		public int Insert()
		{
			try
			{
				string strSql = "INSERT INTO Vod_ClickCount(StatDate,Term,SPID,CPID,CID,ClickCount) VALUES(@StatDate,@Term,@SPID,@CPID,@CID,@ClickCount)";
					

				SqlParameter[] paraArry = new SqlParameter[] 
							{ 
								new SqlParameter("@StatDate",SqlDbType.DateTime),
								new SqlParameter("@Term",SqlDbType.VarChar,6),
								new SqlParameter("@SPID",SqlDbType.VarChar,8),
								new SqlParameter("@CPID",SqlDbType.VarChar,10),
								new SqlParameter("@CID",SqlDbType.VarChar,12),
								new SqlParameter("@ClickCount",SqlDbType.BigInt)
							};
	
				paraArry[0].Value = StatDate;
				paraArry[1].Value = Term; 
				paraArry[2].Value = SPID;
				paraArry[3].Value = CPID;
				paraArry[4].Value = CID;
				paraArry[5].Value = ClickCount;

				// Returns the affected row count from ExecuteNonQuery, 1 for a successful insert.
				return Microsoft.ApplicationBlocks.MCSChina.DataAccess.SqlHelper.ExecuteNonQuery(strDbCon,CommandType.Text,strSql,paraArry);
			}
			catch(Exception ex)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",ex.Message);
				// -1 marks failure and cannot be mistaken for a row count.
				return -1;
			}
		}
	}
}
