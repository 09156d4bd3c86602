/*
 * Maps the DBTextBox and DBDropDownList controls that sit directly under page.Controls[1] onto
 * rows of Oracle tables. Each save, update or select first gathers the controls into a TableInfo
 * with GetTableInfo. GetMakeSQL then builds the SQL text from that TableInfo, and OracleClient
 * runs it. Dropdowns are filled from code tables filtered on IS_VALID, and a soft delete sets that
 * flag to 'N' so the row drops out of later bindings. The thread-static pk is the one piece of
 * shared state: two of the insert overloads clear it and then set it after a successful insert.
 */
using System;
using System.Web.UI;
using System.Data;
using System.Globalization;
using Evvenex.DBControls;
using Evvenex.Common;
using Evvenex.DataAccess;
using Evvenex.Business.KeyGen;
namespace Evvenex.Business
{
	/// <summary>
	/// DataOperator 的摘要说明。
	/// </summary>
	public class DataOperator
	{
		public DataOperator()
		{
		}
		/// <summary>
		/// Holds the key of the last successful insert by the key-generating SaveData overloads; it
		/// is kept per thread and cleared at the start of each of those saves.
		/// </summary>
		[ThreadStatic]
		public static string pk=string.Empty;
		/// <summary>
		/// Fills one dropdown from its code table, if one is configured, and then selects the first
		/// item whose Value equals valueField exactly. If no item matches, the selection is left as
		/// it was. Note that this method writes the rewritten filter back into ddl.Where.
		/// </summary>
		public static void BindDBDropDownList(DBDropDownList ddl,string valueField)
		{
			//绑定配置中的表名，显示列名，值列名
			if(ddl.CodeTableName!=null && ddl.CodeTableName.Trim().ToString()!="")
			{
				
				// An empty filter becomes IS_VALID='Y'. A filter of "1=1" is kept as is and so
				// shows invalid rows too. Any other filter gets the validity test ANDed on, so
				// "TYPE='A'" becomes "TYPE='A' AND IS_VALID='Y' ".
				if(ddl.Where==null || ddl.Where.ToString().Equals("")) ddl.Where=" IS_VALID='Y' ";
				else if(ddl.Where.Trim().Equals("1=1")) ddl.Where=ddl.Where;
				else ddl.Where=ddl.Where + " AND IS_VALID='Y' ";

				// This overload sorts the items by the display column, while the page-wide
				// overload sorts them by the value column.
				string strSQL="select * from "+ddl.CodeTableName.Trim().ToString()+" WHERE "+ddl.Where+" Order By "+ddl.TextField;
				DataSet dsSenet=new DataSet();
				dsSenet=OracleClient.ResultDataSet(strSQL);
				ddl.DataSource=dsSenet;
				ddl.DataTextField=ddl.TextField;
				ddl.DataValueField=ddl.ValueField;
				ddl.DataBind();
			
			}

			//用程序设置下拉列表默认选中的项
			for(int i=0;i<ddl.Items.Count;i++) 
			{
				if(ddl.Items[i].Value.Equals(valueField))
				{
					ddl.SelectedIndex=i;
					break;
				}
			}
		}
        
		/// <summary>
		/// Only the direct children of page.Controls[1] are visited, so dropdowns nested deeper are
		/// not bound. Dropdowns without a CodeTableName keep whatever items they already had.
		/// </summary>
		public static void BindDBDropDownList(Page page)
		{
			//循环绑定下拉菜单，主要有参照表，绑定显示列名，绑定值列名
			for(int i=0;i<page.Controls[1].Controls.Count;i++) 	
			{
				if(page.Controls[1].Controls[i] is DBDropDownList)
				{
					DBDropDownList ddl=(DBDropDownList)page.Controls[1].Controls[i];
					//参照表名是空的就继续
					if(ddl.CodeTableName==null || ddl.CodeTableName.Trim().ToString()=="") 
					{
						continue;
					}

					//如果过滤条件为空，就给IS_VALID字段过滤，过滤条件为1=1时不过滤
					if(ddl.Where==null || ddl.Where.Trim().ToString().Equals("")) ddl.Where=" IS_VALID='Y' ";
					else if(ddl.Where.Trim().Equals("1=1")) ddl.Where=ddl.Where;
					else ddl.Where=ddl.Where + " AND IS_VALID='Y' ";
				
					//通过参照表，绑定显示列名，绑定值列名组合SQL
					string strSQL="select * from "+ddl.CodeTableName.Trim().ToString()+" WHERE "+ddl.Where+" Order By "+ddl.ValueField;
					DataSet dsSenet=new DataSet();
					dsSenet=OracleClient.ResultDataSet(strSQL);
					ddl.DataSource=dsSenet;
					ddl.DataTextField=ddl.TextField;
					ddl.DataValueField=ddl.ValueField;
					ddl.DataBind();

				}
			}
		}
		

		/// <summary>
		/// Returns false without touching the database if any argument is null or empty. It returns
		/// true only when at least one row was deleted.
		/// </summary>
		public static bool DeleteData(string tableName,string primaryKeyName,string primaryKeyValues)
		{
			bool blnResult=false;
			if(tableName!=null && !tableName.Equals("") && primaryKeyName!=null && !primaryKeyName.Equals("") && primaryKeyValues!=null && !primaryKeyValues.Equals(""))
			{
				// primaryKeyValues is a comma list that SqlInList quotes item by item, so "3, 'a'"
				// becomes IN ('3','a').
				string strSQL="DELETE FROM "+tableName+" WHERE "+primaryKeyName+" IN ("+SqlInList(primaryKeyValues)+")";
				//执行SQL
				if(OracleClient.ExecuteNonQuery(strSQL)>0) blnResult=true;
			}
			//返回DeleteData是否成功
			return blnResult;
		}

		/// <summary>
		/// Soft delete: it clears IS_VALID instead of removing the row, and the default dropdown
		/// filter then hides the row. It returns true only if at least one row changed.
		/// </summary>
		public static bool DeleteNonDropData(string tableName,string primaryKeyName,string primaryKeyValues)
		{
			bool blnResult=false;
			if(tableName!=null && !tableName.Equals("") && primaryKeyName!=null && !primaryKeyName.Equals("") && primaryKeyValues!=null && !primaryKeyValues.Equals(""))
			{
				string strSQL="UPDATE "+tableName+" SET IS_VALID='N' WHERE "+primaryKeyName+" IN ("+SqlInList(primaryKeyValues)+")";
				//执行SQL
				if(OracleClient.ExecuteNonQuery(strSQL)>0) blnResult=true;
			}
			//返回是否成功
			return blnResult;
		}		
		/// <summary>
		/// Inserts the page's values under a newly generated key. It clears pk first, so a failed
		/// or rejected save leaves pk empty rather than holding an older key.
		/// </summary>
		public static bool SaveData(UserInfo userInfo,string tableName,Page page, string primaryKeyName,PkFormatType pkFormatType)
		{
			//保存是否成功
			bool blnResult=false;
			//数据操作类型-插入
			//主键字段名,依据主键字段名得到新的主键字段值
			pk=string.Empty;

			string strSQL="";	
			string strPKValue="";
			try
			{
				//声明一个TableInfo对象
				TableInfo tableInfo=new TableInfo(tableName);
				//通过循环组件给TableInfo对相赋值
				GetTableInfo(tableName,page,tableInfo);
				//依据主键字段名得到新的主键字段值
				strPKValue=KeysFactory.Key().GetKeyGen(tableName, pkFormatType, "").GetKey();	
				// If the generator gives no key, the method returns false and no SQL runs.
				if(strPKValue==null || strPKValue=="")
				{
					blnResult=false;
				}
				else
				{
					//根据保存类型组合出相应的SQL
					strSQL=GetMakeSQL(DataOperatorType.Insert,userInfo,tableInfo,primaryKeyName,strPKValue);
					//执行SQL
					if(OracleClient.ExecuteNonQuery(strSQL)>0)	
					{
						// pk is set only after the database reports an inserted row.
						pk = strPKValue;
		
						blnResult=true;
					}
				}
			}
			catch(Exception ex)
			{
				// Only the message is carried into the new exception, so the original exception
				// type and stack trace are not kept.
				throw new Exception(ex.Message);
			}
			//返回保存是否成功
			return blnResult;
		}

		/// <summary>
		/// Same as the generating overload, except that a caller-supplied key is used when given.
		/// Only "" triggers key generation; a null key skips generation, fails the check below and
		/// returns false.
		/// </summary>
		public static bool SaveData(UserInfo userInfo,string tableName,Page page, string primaryKeyName, string primaryKeyValue,PkFormatType pkFormatType)
		{
			//保存是否成功
			bool blnResult=false;
			//数据操作类型-插入
			//主键字段名,主键值为空时依据主键字段名得到新的主键字段值
			pk=string.Empty;

			string strSQL="";	
			try
			{
				//声明一个TableInfo对象
				TableInfo tableInfo=new TableInfo(tableName);
				//通过循环组件给TableInfo对相赋值
				GetTableInfo(tableName,page,tableInfo);
				//依据主键字段名得到新的主键字段值
				if(primaryKeyValue=="") primaryKeyValue=KeysFactory.Key().GetKeyGen(tableName, pkFormatType, "").GetKey();	
				if(primaryKeyValue==null || primaryKeyValue=="")
				{
					blnResult=false;
				}
				else
				{
					//根据保存类型组合出相应的SQL
					strSQL=GetMakeSQL(DataOperatorType.Insert,userInfo,tableInfo,primaryKeyName,primaryKeyValue);
					//执行SQL
					if(OracleClient.ExecuteNonQuery(strSQL)>0)	
					{
						pk = primaryKeyValue;
						blnResult=true;
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
			//返回保存是否成功
			return blnResult;
		}
		/// <summary>
		/// Generates the key from parentId using the HasDepIDTwoByte format. Unlike the other bool
		/// overloads, it neither clears nor sets pk, so pk keeps whatever this thread last stored.
		/// </summary>
		public static bool SaveData(UserInfo userInfo,string tableName,Page page, string primaryKeyName,string parentId)
		{
			//保存是否成功
			bool blnResult=false;

			string strSQL="";
			string colvalu="";
			try
			{
				TableInfo tableInfo=new TableInfo(tableName);
				GetTableInfo(tableName,page,tableInfo);
				colvalu=KeysFactory.Key().GetKeyGen(tableName,PkFormatType.HasDepIDTwoByte,parentId).GetKey();	
				

				if(colvalu==null || colvalu=="")
				{
					blnResult=false;
				}
				else
				{
					//根据保存类型组合出相应的SQL
					strSQL=GetMakeSQL(DataOperatorType.Insert,userInfo,tableInfo,primaryKeyName,colvalu);
					//执行SQL
					if(OracleClient.ExecuteNonQuery(strSQL)>0)	blnResult=true;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
			//返回保存是否成功
			return blnResult;
		}
		/// <summary>
		/// Inserts like the generating SaveData, but returns the new key on success and ""
		/// otherwise. It does not touch pk.
		/// </summary>
		public static string SaveDataStr(UserInfo userInfo,string tableName,Page page, string primaryKeyName,PkFormatType pkFormatType)
		{
			//保存成功时返回主键值
			string blnResult="";
			//数据操作类型-插入
			string strSQL="";	
			string strPKValue="";
			try
			{
				//声明一个TableInfo对象
				TableInfo tableInfo=new TableInfo(tableName);
				//通过循环组件给TableInfo对相赋值
				GetTableInfo(tableName,page,tableInfo);
				//依据主键字段名得到新的主键字段值
				strPKValue=KeysFactory.Key().GetKeyGen(tableName, pkFormatType, "").GetKey();	
				if(strPKValue==null || strPKValue=="")
				{
					blnResult="";
				}
				else
				{
					//根据保存类型组合出相应的SQL
					strSQL=GetMakeSQL(DataOperatorType.Insert,userInfo,tableInfo,primaryKeyName,strPKValue);
					//执行SQL
					if(OracleClient.ExecuteNonQuery(strSQL)>0)	
					{
						blnResult=strPKValue;
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
			//返回保存结果
			return blnResult;
		}
		

		/// <summary>
		/// The key is compared with "=" in GetUpdateSQL, so a comma list here is treated as one
		/// literal value, not as several keys.
		/// </summary>
		public static bool UpdateData(UserInfo userInfo,string tableName,Page page, string primaryKeyName,string primaryKeyValues)
		{
			//保存是否成功
			bool blnResult=false;
			//数据操作类型-修改
			string strSQL="";	
			

			try
			{
				//声明一个TableInfo对象
				TableInfo tableInfo=new TableInfo(tableName);
				//通过循环组件给TableInfo对相赋值
				GetTableInfo(tableName,page,tableInfo);
				//根据保存类型组合出相应的SQL
				strSQL=GetMakeSQL(DataOperatorType.Update,userInfo,tableInfo,primaryKeyName,primaryKeyValues);
				//执行SQL
				if(OracleClient.ExecuteNonQuery(strSQL)>0)	blnResult=true;
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
			//返回保存是否成功
			return blnResult;
		}

		/// <summary>
		/// Dropdowns are bound before the values are read, so the selected value can be matched
		/// against freshly loaded items. The result is true only when exactly one row comes back
		/// and at least one DB control was filled. With zero or several rows, no values are written
		/// to the controls.
		/// </summary>
		public static bool SelectData(UserInfo userInfo,string tableName,Page page, string primaryKeyName,string primaryKeyValues)
		{
			//如果主键列名为空或空值，就返回false
			if(primaryKeyName==null ||primaryKeyName.Equals(string.Empty) ) return false;
			//绑定Page对象里所有参照表名，将参照表名赋值给显示列名，值列名
			DataOperator.BindDBDropDownList(page);
			
			//查询是否成功
			string strSQL="";
			bool blnResult=false;
	
			//声明一个TableInfo对象
			TableInfo tableInfo=new TableInfo(tableName);
			//通过循环组件给TableInfo对相赋值
			GetTableInfo(tableName,page,tableInfo);
			//根据保存类型组合出相应的SQL
			strSQL=GetMakeSQL(DataOperatorType.Select,userInfo,tableInfo,primaryKeyName,primaryKeyValues);
			//执行SQL得到查询结果
			DataSet dsSenet=new DataSet();
			// Only the first table of the result is read.
			dsSenet=OracleClient.ResultDataSet(strSQL);
			//组装查询，将查询结果组合到Page上
			if(dsSenet.Tables[0].Rows.Count==1)
			{
				for(int i=0;i<page.Controls[1].Controls.Count;i++) 
				{
					//用程序给DBTextBox对赋值
					if(page.Controls[1].Controls[i] is DBTextBox)
					{
						DBTextBox txt=page.Controls[1].Controls[i] as DBTextBox;
						if(txt.FieldType==TableFieldType.Date)
						{
							//用程序给DBTextBox对赋值，日期型时，要检查查询出来的数据是否为空，为空则初始化为空日期
							string strDate=dsSenet.Tables[0].Rows[0][txt.FieldName].ToString();
							// An empty database value clears the box. A visible box shows only the
							// date, while a hidden box keeps the full time, which GetDataStr later
							// sends back with the longer format because it has more than ten
							// characters.
							if(strDate==null || strDate.Trim().ToString()=="") txt.Text="";
							else if(txt.Visible) txt.Text=DateTime.Parse(strDate).ToString("yyyy-MM-dd",CultureInfo.InvariantCulture);						
							else txt.Text=DateTime.Parse(strDate).ToString("yyyy-MM-dd HH:mm:ss",CultureInfo.InvariantCulture);						

						}
						else
						{
							//用程序给DBTextBox对赋值，非日期型
							txt.Text=dsSenet.Tables[0].Rows[0][txt.FieldName].ToString();
						}
						blnResult=true;
					}
						//用程序给DBDropDownList对赋值
					else if(page.Controls[1].Controls[i] is DBDropDownList)
					{
						DBDropDownList ddl=page.Controls[1].Controls[i] as DBDropDownList;
						// The dropdown's FieldName is trimmed here, but not when GetTableInfo
						// builds the column list.
						string strDDL=dsSenet.Tables[0].Rows[0][ddl.FieldName.Trim().ToString()].ToString();
						DataOperator.BindDBDropDownList(ddl,strDDL);
						blnResult=true;
					}
				}
			}
			//返回查询是否成功
			return blnResult;
		}

		#region 组合SQL的方法
		/// <summary>
		/// The order of the controls on the page fixes the order of the columns in every statement
		/// built from this TableInfo.
		/// </summary>
		private static void GetTableInfo(string tableName,Page page, TableInfo tableInfo)
		{
			//得到page的每个DBTextBox、DBDropDownList，给DBTextField、DBDropDownField赋值
			for(int i=0;i<page.Controls[1].Controls.Count;i++) 
			{
				if(page.Controls[1].Controls[i] is DBTextBox)
				{
					try
					{
						//用程序给DBTextBox对象赋值
						DBTextBox txt=page.Controls[1].Controls[i] as DBTextBox			;
						// The box text is stored untrimmed; GetInsertSQL and GetUpdateSQL trim it
						// when they build the values.
						Evvenex.Common.TableField tableField=new Evvenex.Common.TableField(txt.FieldName,txt.FieldType,txt.FieldSize,txt.Text); 
						tableInfo.Fields.Add(tableField);
					}
					catch(Exception ex)
					{
						throw ex;				
					}
				}
				else if(page.Controls[1].Controls[i] is DBDropDownList)
				{
					//用程序给DBDropDownList对象赋值
					DBDropDownList ddl=page.Controls[1].Controls[i] as DBDropDownList;
					// Every dropdown is recorded as a Char field of size 20 holding the selected
					// item's value, so it is always written as a quoted literal.
					Evvenex.Common.TableField tableField=new Evvenex.Common.TableField(ddl.FieldName,TableFieldType.Char,20,ddl.SelectedItem.Value.ToString()); 
					tableInfo.Fields.Add(tableField);
				}
			}
		}

		/// <summary>
		/// An unrecognised operation type yields an empty SQL string.
		/// </summary>
		private static string GetMakeSQL(DataOperatorType dataOperatorType,UserInfo userInfo,TableInfo tableInfo, string primaryKeyName,string primaryKeyValues)
		{
			//返回组合后的SQL
			string strSQL="";
			//对比构成不同的SQL
			switch(dataOperatorType)
			{
				case DataOperatorType.Insert:
					strSQL=GetInsertSQL(userInfo,tableInfo,primaryKeyName,primaryKeyValues);
					break;
				case DataOperatorType.Update:
					strSQL=GetUpdateSQL(userInfo,tableInfo,primaryKeyName,primaryKeyValues);
					break;
				case DataOperatorType.Select:
					strSQL=GetSelectSQL(userInfo,tableInfo,primaryKeyName,primaryKeyValues);
					break;
				default:
					strSQL="";
					break;
			}
			//返回SQL
			return strSQL;
		}

		/// <summary>
		/// Every piece returned by GetDataStr ends with a comma. For example, table t_order, key
		/// ORDER_ID "42", NAME Char "Bob" and QTY Number "3" give INSERT INTO
		/// T_ORDER(ORDER_ID,NAME,QTY,OPERATE_MAN,OPERATE_COM) VALUES('42','Bob',3,'user','ip').
		/// </summary>
		private static string GetInsertSQL(UserInfo userInfo,TableInfo tableInfo,string primaryKeyName,string primaryKeyValue )
		{
			string strTableName=tableInfo.TableName.Trim().ToUpper().ToString();
			//声明Insert语句
			string strInsertSQL="INSERT INTO "+strTableName+"("+primaryKeyName+",";
			//声明Values语句
			string strValuesSQL="";
			//通过循环将TableInfo中的已赋值的对象连接在Insert后，转成strValuesSQL
			
			for(int i=0;i<tableInfo.Fields.Count;i++)
			{
				//转化Insert语句
				strInsertSQL=strInsertSQL+tableInfo.Fields[i].FieldName+",";
				//声明字段类型
				TableFieldType fieldType=tableInfo.Fields[i].FieldType;
				//声明字段值
				string fieldValue=tableInfo.Fields[i].FieldValue.Trim().ToString();
				//通过不同的数据类型分类转化成Values语句
				strValuesSQL=strValuesSQL+GetDataStr(fieldType,fieldValue);
			}

			// The name was upper-cased above, so this prefix test ignores case. Code and system
			// tables get no audit columns.
			if(strTableName.StartsWith("T_CODE_") || strTableName.StartsWith("T_SYS_"))
			{
				//加码表后缀
				strInsertSQL=strInsertSQL.Substring(0,strInsertSQL.Length-1)+") VALUES('"+SqlText(primaryKeyValue)+"',";
				// Both lists lose their trailing comma here. This means a code table needs at
				// least one field, because Substring on an empty value list throws.
				strValuesSQL=strValuesSQL.Substring(0,strValuesSQL.Length-1)+")";

			}
			else
			{
				string operateMan=userInfo.UserName.Trim().ToString();
				string operateIP=userInfo.HostIP.Trim().ToString();

				//加入记录更改
				strInsertSQL=strInsertSQL+"OPERATE_MAN,OPERATE_COM) VALUES('"+SqlText(primaryKeyValue)+"',";
				// The user name and the host IP fill the audit columns; OPERATE_DATE is not set on
				// insert.
				strValuesSQL=strValuesSQL+"'"+SqlText(operateMan)+"','"+SqlText(operateIP)+"')";
			}

			//合并SQL
			strInsertSQL=strInsertSQL+strValuesSQL;
			//返回Insert SQL
			return strInsertSQL;
		}

		/// <summary>
		/// Builds "COL=value," for each field. Code tables drop the final comma, while other tables
		/// get the audit columns appended before the WHERE clause, which matches a single key with
		/// "=".
		/// </summary>
		private static string GetUpdateSQL(UserInfo userInfo,TableInfo tableInfo,string primaryKeyName,string primaryKeyValues )
		{
			string strTableName=tableInfo.TableName.Trim().ToUpper().ToString();
			//声明Update语句
			string strUpdateSQL="UPDATE "+strTableName+" SET ";
			//通过循环将TableInfo中已赋值的对象连接在Update后
			for(int i=0;i<tableInfo.Fields.Count;i++)
			{
				//声明字段类型
				TableFieldType fieldType=tableInfo.Fields[i].FieldType;
				//声明字段值
				string fieldValue=tableInfo.Fields[i].FieldValue.Trim().ToString();
				//通过不同的数据类型分类转化成Values语句
				strUpdateSQL=strUpdateSQL+tableInfo.Fields[i].FieldName+"="+ GetDataStr(fieldType,fieldValue);
			}

			if(strTableName.StartsWith("T_CODE_") || strTableName.StartsWith("T_SYS_"))
			{
				//加码表后缀
				strUpdateSQL=strUpdateSQL.Substring(0,strUpdateSQL.Length-1)+" WHERE "+primaryKeyName+" = '"+SqlText(primaryKeyValues)+"'";
			}
			else
			{
				string operateMan=userInfo.UserName.Trim().ToString();
				// The audit time is the web server's local clock, sent as text through TO_DATE.
				DateTime operateDate=DateTime.Now;
				string operateIP=userInfo.HostIP.Trim().ToString();
				
				//加入记录更改
				strUpdateSQL=strUpdateSQL+"OPERATE_MAN='"+SqlText(operateMan)+"',OPERATE_DATE=TO_DATE('"+operateDate.ToString("yyyy-MM-dd HH:mm:ss") +"','yyyy-MM-dd HH24:MI:SS'),OPERATE_COM='"+SqlText(operateIP)+"' WHERE "+primaryKeyName+" = '"+SqlText(primaryKeyValues)+"'";
			}


			//返回Update SQL
			return strUpdateSQL;
		}

		/// <summary>
		/// Only the field names are used here; the table name goes into the SQL without the
		/// trimming and upper-casing that insert and update apply.
		/// </summary>
		private static string GetSelectSQL(UserInfo userInfo,TableInfo tableInfo,string primaryKeyName,string primaryKeyValues)
		{
			//声明Select语句
			string strSelectSQL="SELECT ";
			//通过循环将TableInfo中已赋值的对象连接在Select后
			for(int i=0;i<tableInfo.Fields.Count;i++)
			{
				//声明字段类型
				TableFieldType fieldType=tableInfo.Fields[i].FieldType;
				//声明字段值
				string fieldValue=tableInfo.Fields[i].FieldValue;
				//转化Select语句
				strSelectSQL=strSelectSQL+tableInfo.Fields[i].FieldName+",";
			}
			//合并SQL
			strSelectSQL=strSelectSQL.Substring(0,strSelectSQL.Length-1)+ " FROM "+tableInfo.TableName+" WHERE "+primaryKeyName+" = '"+SqlText(primaryKeyValues)+"'";
			//返回Select SQL
			return strSelectSQL;
		}

		/// <summary>
		/// Returns one SQL literal followed by a comma, which the callers rely on when they strip
		/// or extend the list.
		/// </summary>
		private static string GetDataStr(TableFieldType tableFieldType,string fieldValue)
		{
			string strValues="";
			switch(tableFieldType)
			{
				case TableFieldType.Char:
					strValues=strValues+"'"+SqlText(fieldValue)+"',";
					break;
				case TableFieldType.Number:
					strValues=strValues+SqlNumber(fieldValue)+",";
					break;
				case TableFieldType.Date:

					// Ten characters or fewer are read as a date only; anything longer is read as
					// date and time.
					if(fieldValue.Length<=10)
					{
						strValues=strValues+"TO_DATE('"+SqlText(fieldValue)+"','yyyy-MM-dd'),";
					}
					else
					{
						strValues=strValues+"TO_DATE('"+SqlText(fieldValue)+"','YYYY-MM-DD HH24:MI:SS'),";
					}
					break;
			}
			return strValues;
		}

		//转义SQL字符串中的单引号
		private static string SqlText(string value)
		{
			// null is passed through unchanged; otherwise each single quote is doubled.
			if(value==null) return value;
			return value.Replace("'","''");
		}

		//数值字段：合法数字原样输出，否则作为字符串常量输出
		private static string SqlNumber(string value)
		{
			decimal d;
			// NumberStyles.Float accepts a sign, a decimal point and an exponent, so "-1.5e3" is
			// emitted as is. Empty or non-numeric text, such as "abc", becomes the quoted literal
			// 'abc'.
			if(value!=null && decimal.TryParse(value,NumberStyles.Float,CultureInfo.InvariantCulture,out d)) return value;
			return "'"+SqlText(value)+"'";
		}

		//将逗号分隔的主键值列表逐项转成字符串常量
		private static string SqlInList(string values)
		{
			// Each item is trimmed, so "1,,2" yields '1','','2'.
			string[] items=values.Split(',');
			for(int i=0;i<items.Length;i++)
			{
				string item=items[i].Trim();
				// Items that are already quoted are unwrapped and their doubled quotes undone, so
				// " 'a''b' " becomes a'b before re-quoting.
				if(item.Length>=2 && item.StartsWith("'") && item.EndsWith("'"))
				{
					item=item.Substring(1,item.Length-2).Replace("''","'");
				}
				// The item is re-quoted with its quotes escaped, so the a'b from the example above
				// comes out as 'a''b' again.
				items[i]="'"+SqlText(item)+"'";
			}
			return string.Join(",",items);
		}
		#endregion
	}
}
