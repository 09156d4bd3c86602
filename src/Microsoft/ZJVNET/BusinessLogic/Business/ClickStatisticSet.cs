/*
 * Holds daily click counts per content item in an in-memory table and writes them to the
 * Vod_ClickCount database table. The constructor builds the table schema, and callers then fill
 * rows. Insert sends every added row through a data adapter. CanUploaded is a separate static
 * check that callers can run first, to see whether rows for a given date and CP already exist.
 * Both methods log failures through AdmExceptionHandling and report them as false instead of
 * throwing.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics; //记录事件日志命名空间
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;//引用数据库封装帮助类
using Microsoft.ZJVNET.DataProvider.ErrorCodes;
using Microsoft.ZJVNET.DataProvider;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;


namespace Microsoft.ZJVNET.BusinessLogic.Business
{
    /// <summary>
    /// 点击量统计信息的逻辑类。
    /// </summary>
    public class ClickStatisticSet : DataSet
    {
        /// <summary>
        /// Read from the DBConnectionStr app setting once, when the type is first used, and shared
        /// by the static check and Insert; a setting changed after that is not picked up.
        /// </summary>
        private static string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];

        #region 表的结构信息
        /// <summary>
        /// 点击量表的常量
        /// </summary>
        public const string TABLE_CLICKCOUNT = "Vod_ClickCount";

        /// <summary>
        /// 点击量表的常量：统计日期
        /// </summary>
        public const string FIELD_STATDATE = "StatDate";
        /// <summary>
        /// 点击量表的常量：类型
        /// </summary>
        public const string FIELD_TERM = "Term";
        /// <summary>
        /// 点击量表的常量：服务商代码
        /// </summary>
        public const string FIELD_SPID = "SPID";
        /// <summary>
        /// 点击量表的常量：内容提供商代码
        /// </summary>
        public const string FIELD_CPID = "CPID";

        /// <summary>
        /// 点击量表的常量:内容编号
        /// </summary>
        public const string FIELD_CID = "CID";
        /// <summary>
        /// 点击量表的常量:点击次数
        /// </summary>
        public const string FIELD_CLICKCOUNT = "ClickCount";
        #endregion

        /// <summary>
        /// 构造器
        /// </summary>
        public ClickStatisticSet()
        {
            // The table must exist before callers add rows. Insert finds it both by name and as
            // Tables[0], which holds because it is the first and only table added here.
            this.BuildUserTable();
        }
        /// <summary>
        /// 初始化数据集
        /// </summary>
        private void BuildUserTable()
        {
            DataTable table = new DataTable(TABLE_CLICKCOUNT);
            table.Columns.Add(FIELD_STATDATE,typeof(System.DateTime)); //日期不能为NULl
            table.Columns.Add(FIELD_TERM,typeof(System.String)); 
            table.Columns.Add(FIELD_SPID,typeof(System.String));
			table.Columns.Add(FIELD_CPID,typeof(System.String));
			table.Columns.Add(FIELD_CID,typeof(System.String));
			table.Columns.Add(FIELD_CLICKCOUNT,typeof(System.Int64));
				
			// Rows are keyed by date, CP and content id, so adding a second row with the same
			// three values raises a ConstraintException on Rows.Add. Setting the key also makes
			// these three columns reject nulls, while Term, SPID and ClickCount stay optional.
			table.PrimaryKey = new DataColumn[3]{table.Columns[FIELD_STATDATE],
                                                    table.Columns[FIELD_CPID],
                                                    table.Columns[FIELD_CID]};
			this.Tables.Add(table);
        }

        /// <summary>
        /// 判断是否已导入该日期该CP的数据
        /// </summary>
        /// <param name="dtStat">统计日期</param>
        /// <param name="strCPID">cp号</param>
        /// <returns>未导入返回true，已导入或出错返回false</returns>
        public static bool CanUploaded(DateTime dtStat,string strCPID)
        {
            SqlDataReader dr =null;
            try
            {
                // Counts rows for the whole CP on that date whatever their content id, so a single
                // row already imported is enough to make the method return false.
                string strSql = "select count(*) from Vod_ClickCount where StatDate = @StatDate and CPID = @CPID";
				SqlParameter[] parameters = new SqlParameter[]{
						new SqlParameter("@StatDate", SqlDbType.DateTime),
						new SqlParameter("@CPID", SqlDbType.VarChar, 10)};
				parameters[0].Value = dtStat;
				parameters[1].Value = strCPID;

                int iCount = 0;
                dr = SqlHelper.ExecuteReader(strDbCon,CommandType.Text,strSql,parameters);
                // count(*) always yields exactly one row, so the loop runs once and leaves that
                // count in iCount.
                while(dr.Read())
                {
                    iCount = dr.GetInt32(0);
                }
                dr.Close();
                
                // True means no rows exist yet; false means rows exist or the query failed, and
                // callers cannot tell those two apart.
                return iCount==0?true:false;
            }
            catch(Exception e)
            {
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",e.Message);
                return false;
            }
            finally
            {
                // Closes the reader on the exception path as well; calling Close on a reader that
                // is already closed has no effect.
                if(dr != null)
                {
                    dr.Close();
                }

            }

        }
        /// <summary>
        ///数据集的插入操作
        /// </summary>
        /// <returns></returns>
        public bool Insert()
        {
            try
            {
                string strInsert = "INSERT INTO Vod_ClickCount(StatDate,Term,SPID,CPID,CID,ClickCount) VALUES(@StatDate,@Term,@SPID,@CPID,@CID,@ClickCount)";
				SqlDataAdapter dataAdapter = new SqlDataAdapter();
                // The connection is passed in closed, so the adapter opens it for Update and
                // closes it again afterwards.
                dataAdapter.InsertCommand  = new SqlCommand(strInsert, new SqlConnection(strDbCon));
                // The last argument binds each parameter to the column of the same name in the row
                // being sent, so each added row becomes one INSERT with its own values; a row with
                // ClickCount 42 sends @ClickCount = 42.
                dataAdapter.InsertCommand.Parameters.Add("@StatDate", SqlDbType.DateTime, 8, FIELD_STATDATE);
             	dataAdapter.InsertCommand.Parameters.Add("@Term", SqlDbType.VarChar, 6, FIELD_TERM);
             	dataAdapter.InsertCommand.Parameters.Add("@SPID", SqlDbType.VarChar , 8, FIELD_SPID);
             	dataAdapter.InsertCommand.Parameters.Add("@CPID", SqlDbType.VarChar , 10, FIELD_CPID);
             	dataAdapter.InsertCommand.Parameters.Add("@CID", SqlDbType.VarChar, 12, FIELD_CID);
             	dataAdapter.InsertCommand.Parameters.Add("@ClickCount", SqlDbType.BigInt, 8, FIELD_CLICKCOUNT);
                // Only InsertCommand is set, so the rows sent are those in the Added state since
                // the last AcceptChanges.
                dataAdapter.Update(this,TABLE_CLICKCOUNT);
     
                if(this.HasErrors)
				{
					// Clears the errors on the first errored row of the click table before
					// reporting false.
					this.Tables[0].GetErrors()[0].ClearErrors();
					return false;
				}
				else
				{
					// Marks the sent rows Unchanged, so a later Insert on the same set does not
					// send them again.
					this.AcceptChanges();
					return true;
				}
            }
            catch(Exception e)
            {
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",e.Message);
                return false;
            }

        }
    }
}
