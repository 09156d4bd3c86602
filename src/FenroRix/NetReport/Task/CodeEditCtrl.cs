/*
 * Keeps two code trees, trades in the Trade table and districts in the District table, and adds,
 * renames, deletes, exports and imports their rows through DBAccess against the Bu database.
 * Callers pass a Hashtable of named values and get back an integer status code for the cases each
 * method handles. Deletion first walks the TreeNode subtree to look for referencing rows in Unit,
 * then removes rows by code or code prefix. Export copies a template .mdb into the working
 * directory and inserts rows into it one at a time. Import reads a chosen .mdb, accepts a row only
 * when its parent is known, and then inserts it or, for a code that already exists, acts on
 * operationType, which OperationType sets and which may change during a per-row dialog.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using Common.Utility;
using Common.Business;
using Common.DatabaseAccess;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// Stateless apart from operationType, so one instance can serve many calls; each method
	/// creates its own DBAccess and builds SQL text by splicing values between single quotes.
	/// </summary>
	public class CodeEditCtrl
	{
		/// <summary>
		/// 行业前三级统一编码
		/// </summary>
		private const int firstThreeLevelLength=6;//前三级长度

		/// <summary>
		/// 操作类型【0--数据覆盖; 1---编码忽略; 2---手工选择】
		/// </summary>
		private short operationType=-1;
		/// <summary>
		/// Write-only; the import methods read the field again after CodeEditQuery closes, and that
		/// dialog is given this instance, so a value set during the dialog decides the current row
		/// and carries over to the rows after it.
		/// </summary>
		public short OperationType
		{
			set{operationType=value;}
		}
		#region 行业设置       
		/// <summary>
		/// 添加子行业
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 1--编码已存在, 2--名称已存在</returns>
		public int AddSubTrade(System.Collections.Hashtable data)
		{
			int result=0;
			DBAccess dbAccess=new DBAccess();
			// nLevel is stored as given; no check ties it to the parent's level.
			int nLevel=Convert.ToInt32(data["nLevel"]);
			// Convert.ToString turns a missing or null parent into an empty string, and that empty
			// string selects the top-level branches below.
			string parentCode=Convert.ToString(data["sParentCode"]).Replace("'","''");
			// These keys must be present, because calling ToString on a missing entry throws;
			// single quotes are doubled since each value is placed inside quoted SQL text, so a'b
			// becomes a''b.
			string tradeCode=data["sTradeCode"].ToString().Replace("'","''");
			string tradeName=data["sTradeName"].ToString().Replace("'","''");
			string assitant=data["sAssistant"].ToString().Replace("'","''");
			// Code uniqueness is checked across the whole table, not per parent, so a code used
			// anywhere returns 1 before the name check runs.
			int recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Trade where sTradeCode='"+tradeCode+"'"));
			
			//判断编码是否存在
			if(recordCount!=0)
			{
				return 1;
			}

			//判断名称是否存在
			if(parentCode!="")
			{
				// Names only have to be unique among siblings, so the same name under two
				// different parents is accepted.
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Trade where sTradeName='"+tradeName+"' and sParentCode='"+parentCode+"'"));
			}
			else
			{
				// Top-level rows are matched with IS NULL, because an equality test against a null
				// parent matches no rows.
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Trade where sTradeName='"+tradeName+"' and sParentCode is null"));
			}

			if(recordCount!=0)
			{
				return 2;
			}

			string sql;
			// With no parent, sParentCode is left out of the insert and so is not set by this
			// statement.
			if(parentCode!="")
			{
				// New trades are always stored with bIsSuper 0.
				sql="insert into Trade(sTradeCode,nLevel,sParentCode,sTradeName,sAssistant,bIsSuper) values('"+tradeCode+"',"+nLevel
					+",'"+parentCode+"','"+tradeName+"','"+assitant+"',0)";
			}
			else
			{
				sql="insert into Trade(sTradeCode,nLevel,sTradeName,sAssistant,bIsSuper) values('"+tradeCode+"',"+nLevel
					+",'"+tradeName+"','"+assitant+"',0)";
			}
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);

			return result;
		}

		/// <summary>
		/// 添加新行业
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功</returns>
		public int AddNewTrade(System.Collections.Hashtable data)
		{
			int result=0;
			return result;
		}

		/// <summary>
		/// 编辑行业
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 2--名称已存在</returns>
		public int EditTrade(System.Collections.Hashtable data)
		{
			int result=0;
			// Unlike AddSubTrade, every key here is read with ToString, so sParentCode must be
			// present in the table.
			string tradeCode=data["sTradeCode"].ToString().Replace("'","''");
			string tradeName=data["sTradeName"].ToString().Replace("'","''");
			string assistant=data["sAssistant"].ToString().Replace("'","''");
			string parentCode=data["sParentCode"].ToString().Replace("'","''");//父行业编码			

			DBAccess dbAccess=new DBAccess();
			int recordCount;
			// Each name query excludes the row being edited by its code, so saving a trade under
			// its current name does not count as a clash.
			if(parentCode!="")
			{
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Trade where sTradeName='"+tradeName+"' and sParentCode='"+parentCode+"' and sTradeCode<>'"+tradeCode+"'"));
			}
			else
			{
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Trade where sTradeName='"+tradeName+"' and sParentCode is null and sTradeCode<>'"+tradeCode+"'"));
			}
			
			if(recordCount!=0)
			{
				return 2;
			}

			// Only the name and assistant text change; code, level and parent stay as they are. If
			// no row has this code, the update affects nothing and 0 is still returned.
			string sql="Update Trade set sTradeName='"+tradeName+"',sAssistant='"+assistant+"'  where sTradeCode='"+tradeCode+"'";
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);

			return result;
		}

		/// <summary>
		/// 删除行业
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 3--行业已被单位使用, 4--删除失败</returns>
		public int DeleteTrade(System.Collections.Hashtable data)
		{
			int result=0;
			// The node's Tag holds the trade code, and the value "-1" marks the root of the tree.
			TreeNode node=(TreeNode)data["CurrentNode"];
			string tradeCode=Convert.ToString(node.Tag).Replace("'","''");
			// Runs before the try block, so a database error during this check propagates to the
			// caller rather than returning 4.
			bool canBeDelete=CanTradeBeDelete(node);//判断行业是否可删除
			if(canBeDelete==false)
			{
				result=3;
				return result;
			}

			try
			{
				DBAccess dataBase=new DBAccess();
				if(tradeCode=="-1")//删除根行业
				{
					// Deleting from the root removes every row whose code is not empty.
					dataBase.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,"Delete from Trade where sTradeCode<>''");
				}
				else
				{
					// The prefix match also removes all descendants: a tag of "01" removes "01",
					// "0101", "010203" and any other code that begins with "01".
					dataBase.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,"Delete from Trade where sTradeCode like '"+tradeCode+"%'");
				}
			}
			catch(Exception)
			{
				// Any failure during the delete is reported as 4.
				result=4;
			}

			return result;
		}

		/// <summary>
		/// 判断行业是否可删除(对应的单位表中是否有数据)
		/// </summary>
		/// <param name="node">节点</param>
		/// <returns></returns>
		private bool CanTradeBeDelete(TreeNode node)
		{
			bool result=true;
			DBAccess dbAccess=new DBAccess();
			string tradeCode=Convert.ToString(node.Tag).Replace("'","''");
			int recordCount;
			// For the root, any Unit row with a non-empty trade code blocks deletion; after that
			// the root's own tag is checked like any other code.
			if(tradeCode=="-1")
			{
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Unit where sTradeCode<>'' "));
				if(recordCount!=0)
				{
					return false;
				}
			}
			recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Unit where sTradeCode='"+tradeCode+"'"));
			if(recordCount!=0)
			{
				return false;
			}
			
			foreach(TreeNode tNode in node.Nodes)
			{
				result=CanTradeBeDelete(tNode);
				if(result==false)
				{
					return false;
				}
			}
			return result;
		}

		/// <summary>
		/// 复制行业
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功</returns>
		public int CopyTrade(System.Collections.Hashtable data)
		{
			int result=0;
			return result;
		}

		/// <summary>
		/// 粘贴行业
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功</returns>
		public int PasteTrade(System.Collections.Hashtable data)
		{
			int result=0;	
			return result;
		}
	
		/// <summary>
		/// 导出行业数据
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 5--失败</returns>
		public int ExportTradeData(System.Collections.Hashtable data)
		{
			TreeNode node=(TreeNode)data["CurrentNode"];
			// The template lives under the application's startup folder and is copied over any
			// existing Trade.mdb in the current directory, so each export starts from an empty
			// template.
			string templatePath=Application.StartupPath;
			templatePath+="\\templates\\Trade.mdb";
			File.Copy(templatePath,"Trade.mdb",true);
			// Clears attributes such as read-only that the copy keeps from the template, so the
			// Jet provider can write to the file.
			File.SetAttributes("Trade.mdb",FileAttributes.Normal);
			OleDbConnection path=new OleDbConnection("Provider=Microsoft.Jet.OleDb.4.0;Data Source=Trade.mdb;");
			// The connection is opened before the try block, so a failure to open throws to the
			// caller instead of returning 5; failures inside the try return 5 and leave the rows
			// already written in the file.
			path.Open();
			OleDbCommand writeCommand=new OleDbCommand();
			writeCommand.CommandType=CommandType.Text;
			writeCommand.Connection=path;
			try
			{
				DBAccess dbAccess=new DBAccess();
				// The root tag "-1" exports the whole table; any other tag exports that code and
				// every code that starts with it.
				if(Convert.ToString(node.Tag)=="-1")//导出全部行业
				{
					DataSet tradeSet=dbAccess.ExecuteDataset(true,OrganizeUnitType.Bu,CommandType.Text,"select * from Trade");
					foreach(DataRow dr in tradeSet.Tables[0].Rows)
					{
						string sTradeCode=dr["sTradeCode"].ToString().Replace("'","''");
						int nLevel=Convert.ToInt32(dr["nLevel"]);
						string sParentCode=Convert.ToString(dr["sParentCode"]).Replace("'","''");
						string sTradeName=dr["sTradeName"].ToString().Replace("'","''");
						string sAssistant=dr["sAssistant"].ToString().Replace("'","''");
						int bIsSuper=Convert.ToInt32(dr["bIsSuper"]);
						// A null parent converts to an empty string, so the parent column is left
						// out and stays unset in the exported row, just as it was in the source.
						if(sParentCode!="")
						{
							writeCommand.CommandText="Insert into Trade(sTradeCode,nLevel,sParentCode,sTradeName,sAssistant,bIsSuper)values('"
								+sTradeCode+"',"+nLevel+",'"+sParentCode+"','"+sTradeName+"','"+sAssistant+"',"+bIsSuper+")";
						}
						else
						{
							writeCommand.CommandText="Insert into Trade(sTradeCode,nLevel,sTradeName,sAssistant,bIsSuper)values('"
								+sTradeCode+"',"+nLevel+",'"+sTradeName+"','"+sAssistant+"',"+bIsSuper+")";
						}
						writeCommand.ExecuteNonQuery();
					}
				}
				else
				{
					string DMDM=Convert.ToString(node.Tag).Replace("'","''");
					// Same prefix rule as DeleteTrade, so the exported set is the same set of rows
					// that deleting this node would remove.
					DataSet tradeSet=dbAccess.ExecuteDataset(true,OrganizeUnitType.Bu,CommandType.Text,"select * from Trade where sTradeCode like '"+DMDM+"%'");
					foreach(DataRow dr in tradeSet.Tables[0].Rows)
					{
						DMDM=dr["sTradeCode"].ToString().Replace("'","''");
						int nLevel=Convert.ToInt32(dr["nLevel"]);
						string sParentCode=Convert.ToString(dr["sParentCode"]).Replace("'","''");
						string sTradeName=dr["sTradeName"].ToString().Replace("'","''");
						string sAssistant=dr["sAssistant"].ToString().Replace("'","''");
						int bIsSuper=Convert.ToInt32(dr["bIsSuper"]);
						if(sParentCode!="")
						{
							writeCommand.CommandText="Insert into Trade(sTradeCode,nLevel,sParentCode,sTradeName,sAssistant,bIsSuper)values('"
								+DMDM+"',"+nLevel+",'"+sParentCode+"','"+sTradeName+"','"+sAssistant+"',"+bIsSuper+")";
						}
						else
						{
							writeCommand.CommandText="Insert into Trade(sTradeCode,nLevel,sTradeName,sAssistant,bIsSuper)values('"
								+DMDM+"',"+nLevel+",'"+sTradeName+"','"+sAssistant+"',"+bIsSuper+")";
						}
						writeCommand.ExecuteNonQuery();
					}
				}
			}
			catch(Exception)
			{
				return 5;
			}
			finally
			{
				path.Close();
			}
			return 0;
		}

		/// <summary>
		/// 导入行业数据
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 6--失败</returns>
		public int ImportTradeData(System.Collections.Hashtable data)
		{
			int result=0;
			string fileName = data["fileName"].ToString();
			// Snapshot of the current Trade table, taken before the loop, so parents inserted
			// during this import are not in it and are found instead through the bInsert flag.
			DataTable dtT=ExecDataSet("SELECT * FROM Trade").Tables[0];
			// The file name is placed directly into the Jet connection string; the file must
			// contain a Trade table with the columns read below.
			OleDbConnection sourcePath=new OleDbConnection("Provider=Microsoft.Jet.OleDb.4.0;Data Source="+fileName+";");
			OleDbCommand tradeCommand=new OleDbCommand();
			tradeCommand.CommandType=CommandType.Text;
			tradeCommand.Connection=sourcePath;
			// The extra bInsert column starts at 0 on every row and marks rows as they are
			// accepted. Sorting by sParentCode puts siblings next to each other, so the parent
			// lookup runs once per group of siblings.
			tradeCommand.CommandText="Select *, 0 as bInsert from Trade Order By sParentCode";
			OleDbDataAdapter tradeAdapter=new OleDbDataAdapter(tradeCommand);
			DataSet tradeSet=new DataSet();
			DBAccess dbAccess=new DBAccess();
			string parentCode="";
			int recordCount=0;
			string sql;
			bool bExist = true;
			string sErrRec = "";
			DataPrepareCtrl dpCtrl = new DataPrepareCtrl();
			try
			{
				sourcePath.Open();
				tradeAdapter.Fill(tradeSet,"Trade");
				foreach(DataRow dr in tradeSet.Tables["Trade"].Rows)
				{
					string sTradeCode=dr["sTradeCode"].ToString();
					int nLevel=Convert.ToInt32(dr["nLevel"]);
					string sParentCode=Convert.ToString(dr["sParentCode"]);
					string sTradeName=dr["sTradeName"].ToString();
					// 满足以下任一条件则导入当前行业
					// 1、父行业与前一父行业相同且已导入
					// 2、父行业在当前数据库中存在
					// 3、父行业在导入文件中存在且已导入
					if(parentCode!=sParentCode)
					{
						parentCode=sParentCode;
						// Case 2 of the rules above: the parent exists in the database as it was
						// before the import.
						if(dtT.Select( "sTradeCode ='"+ sParentCode.Replace("'","''") + "'").Length >0)
							bExist=true;
						else
						{
							// Case 3: the parent is a row of the same file that was already
							// accepted earlier in this loop.
							if(tradeSet.Tables["Trade"].Select("sTradeCode ='"+ sParentCode.Replace("'","''") + "' and bInsert = 1").Length>0)
								bExist=true;
							else
							{
								if(sErrRec!="")
									sErrRec = sErrRec + ",";
								// Rejected rows build a comma-separated list; two rejections give
								// "NameA[codeA],NameB[codeB]".
								sErrRec = sErrRec + sTradeName + "[" + sTradeCode + "]";
								bExist = false;
							}
						}
					}
					else
					{
						// Case 1: a sibling of the previous row reuses that row's result, and a
						// rejected group adds each of its rows to the list.
						if(!bExist)
						{
							if(sErrRec!="")
								sErrRec = sErrRec + ",";
							sErrRec = sErrRec + sTradeName + "[" + sTradeCode + "]";
						}
					}

					if(bExist)
					{
						string sqlT = "行业设置：导入行业[" + sTradeName + "[" + sTradeCode + "]]";
						// The flag is set before the database write, so later rows see this trade
						// as an accepted parent even if that write throws; a throw ends the whole
						// import with 6.
						dr["bInsert"] = 1;
						sTradeName = sTradeName.Replace("'","''");
						sTradeCode = sTradeCode.Replace("'","''");
						sParentCode = sParentCode.Replace("'","''");
						string assitant=dr["sAssistant"].ToString().Replace("'","''");
						// Imported trades are always written with bIsSuper 0, and an overwrite
						// also resets this flag to 0.
						int bIsSuper = 0;
						// This check reads the live table, so a code repeated within the file is
						// inserted once and then handled as a duplicate.
						recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Trade where sTradeCode='"+sTradeCode+"'"));
						if(recordCount==0)
						{
							if(sParentCode!="")
							{
								sql="insert into Trade(sTradeCode,nLevel,sParentCode,sTradeName,sAssistant,bIsSuper) values('"+sTradeCode+"',"+nLevel
									+",'"+sParentCode+"','"+sTradeName+"','"+assitant+"',"+bIsSuper+")";
							}
							else
							{
								sql="insert into Trade(sTradeCode,nLevel,sTradeName,sAssistant,bIsSuper) values('"+sTradeCode+"',"+nLevel
									+",'"+sTradeName+"','"+assitant+"',"+bIsSuper+")";
							}
							dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);
							dpCtrl.WriteLogFile(sqlT, 1);
						}
						else
						{
							// Only existing codes reach here. 0 overwrites name, assistant, level,
							// parent and bIsSuper; 1 leaves the row as it is; any other value asks
							// the user.
							switch(operationType)
							{
								case 0 :
									if(sParentCode!="")
									{
										sql="Update Trade set sTradeName='"+sTradeName+"',sAssistant='"+assitant+"',nLevel="+nLevel
											+",sParentCode='"+sParentCode+"',bIsSuper="+bIsSuper+"  where sTradeCode='"+sTradeCode+"'";
									}
									else
									{
										sql="Update Trade set sTradeName='"+sTradeName+"',sAssistant='"+assitant+"',nLevel="+nLevel
											+",sParentCode=null,bIsSuper="+bIsSuper+"  where sTradeCode='"+sTradeCode+"'";
									}
									dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);
									dpCtrl.WriteLogFile(sqlT, 1);
									break;
								case 1 :
									break;
								default :
									// The dialog is modal, so the loop waits on each duplicate
									// while the value stays outside 0 and 1. For example, if the
									// value after the dialog is 3, this row is skipped and the
									// next duplicate asks again; if it is 0, later duplicates are
									// overwritten without asking.
									CodeEditQuery ceQuery=new CodeEditQuery(this,dr["sTradeCode"].ToString());
									ceQuery.ShowDialog();
									if(this.operationType == 1 || this.operationType == 3)
										break;
									if(sParentCode!="")
									{
										sql="Update Trade set sTradeName='"+sTradeName+"',sAssistant='"+assitant+"',nLevel="+nLevel
											+",sParentCode='"+sParentCode+"',bIsSuper="+bIsSuper+"  where sTradeCode='"+sTradeCode+"'";
									}
									else
									{
										sql="Update Trade set sTradeName='"+sTradeName+"',sAssistant='"+assitant+"',nLevel="+nLevel
											+",sParentCode=null,bIsSuper="+bIsSuper+"  where sTradeCode='"+sTradeCode+"'";
									}
									dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);
									dpCtrl.WriteLogFile(sqlT, 1);
									break;
							}
						}
					}
				}
				// Rejected rows are reported in one message after the loop, and the method still
				// returns 0.
				if(sErrRec != "")
					SysUtil.OnlyInfomationMsg("以下行业的父编码在当前数据库和导入文件中均未找到，不能导入\n" + sErrRec);
			}
			catch(Exception)
			{
				// Any exception, including a missing file or a missing column, becomes 6; rows
				// written before the failure remain in the database.
				result=6;
			}
			finally
			{
				sourcePath.Close();
			}
			return result;
		}
		#endregion

		#region 地区设置
		/// <summary>
		/// 添加子地区
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 1--编码已存在, 2--名称已存在</returns>
		public int AddSubDistrict(System.Collections.Hashtable data)
		{
			int result=0;
			DBAccess dbAccess=new DBAccess();
			int nLevel=Convert.ToInt32(data["nLevel"]);
			// Same checks and status codes as AddSubTrade, applied to the District table.
			string parentCode=Convert.ToString(data["sParentCode"]).Replace("'","''");
			string districtCode=data["sDistrictCode"].ToString().Replace("'","''");
			string districtName=data["sDistrictName"].ToString().Replace("'","''");
			string assistant=data["sAssistant"].ToString().Replace("'","''");
			// Code uniqueness covers the whole District table, not only the siblings.
			int recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from District where sDistrictCode='"+districtCode+"'"));
	
			//判断编码是否存在
			if(recordCount!=0)
			{
				return 1;
			}

			//判断名称是否存在
			if(parentCode!="")
			{
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from District where sDistrictName='"+districtName+"' and sParentCode='"+parentCode+"'"));
			}
			else
			{
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from District where sDistrictName='"+districtName+"' and sParentCode is null"));
			}

			if(recordCount!=0)
			{
				return 2;
			}

			string sql;
			// The branches are in the reverse order of AddSubTrade: an empty parent leaves
			// sParentCode out of the insert.
			if(parentCode=="")
			{
				sql="insert into District(sDistrictCode,nLevel,sDistrictName,sAssistant,bIsSuper) values('"+districtCode+"',"+nLevel
					+",'"+districtName+"','"+assistant+"',0)";
			}
			else
			{
				sql="insert into District(sDistrictCode,nLevel,sParentCode,sDistrictName,sAssistant,bIsSuper) values('"+districtCode+"',"+nLevel
					+",'"+parentCode+"','"+districtName+"','"+assistant+"',0)";
			}
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);

			return result;
		}

		/// <summary>
		/// 添加新地区
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功</returns>
		public int AddNewDistrict(System.Collections.Hashtable data)
		{
			int result=0;
			return result;
		}

		/// <summary>
		/// 编辑地区
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 2--名称已存在</returns>
		public int EditDistrict(System.Collections.Hashtable data)
		{
			DBAccess dbAccess=new DBAccess();
			int result=0;
			string districtCode=data["sDistrictCode"].ToString().Replace("'","''");
			string districtName=data["sDistrictName"].ToString().Replace("'","''");
			string assistant=data["sAssistant"].ToString().Replace("'","''");
			string parentCode;
			// A DBNull parent is turned into an empty string explicitly, which selects the IS NULL
			// name check below.
			if(data["sParentCode"]==System.DBNull.Value)
				parentCode="";
			else
				parentCode=data["sParentCode"].ToString().Replace("'","''");//父地区编码

			//判断名称是否存在
			int recordCount;
			if(parentCode!="")
			{
				// The edited row is excluded by code, so keeping its current name is not a clash.
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from District where sDistrictName='"+districtName+"' and sParentCode='"+parentCode+"' and sDistrictCode<>'"+districtCode+"'"));
			}
			else
			{
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from District where sDistrictName='"+districtName+"' and sParentCode is null and sDistrictCode<>'"+districtCode+"'"));
			}
			
			if(recordCount!=0)
			{
				return 2;
			}

			// As with trades, only name and assistant are updated.
			string sql="Update District set sDistrictName='"+districtName+"',sAssistant='"+assistant+"'  where sDistrictCode='"+districtCode+"'";
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);

			return result;
		}

		/// <summary>
		/// 删除地区
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 3--地区已被单位使用, 4--删除失败, 8--含有下级地区</returns>
		public int DeleteDistrict(System.Collections.Hashtable data)
		{
			DBAccess dbAccess=new DBAccess();
			int result=0;
			TreeNode node=(TreeNode)data["CurrentNode"];
			// The Tag is kept unescaped here because it is cut later by Substring; each SQL use
			// escapes it separately.
			string districtCode=Convert.ToString(node.Tag);
			// A district whose bIsSuper is 1 is refused with 8 before any reference check runs.
			short isSuper=Convert.ToInt16(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"Select bIsSuper from District where sDistrictCode='"+districtCode.Replace("'","''")+"'"));

			//地区含有下级地区时，不允许删除
			if(isSuper==1)
				return 8;

			// Runs outside the try block, so a database error here propagates instead of returning
			// 4.
			bool canBeDelete=CanDistrictBeDelete(node);//判断地区是否可删除
			if(canBeDelete==false)
			{
				result=3;
				return result;
			}

			try
			{
				int nLevel=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select nLevel from District where sDistrictCode='"+districtCode.Replace("'","''")+"'"));

				//删除子地区
				if(nLevel!=0)
				{
					if(nLevel<=3) //后台地区编码长度为32,而前台节点全部显示为16位，所以当该级次<=3级时，应截取前6位16位统一编码
					{
						// Example: a level-2 node keeps its first 4 characters, and the LIKE then
						// removes every code that begins with them. A code shorter than nLevel*2
						// makes Substring throw, which is reported as 4.
						districtCode=districtCode.Substring(0,nLevel*2);
					}
					dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,"Delete from District where sDistrictCode like '"+districtCode.Replace("'","''")+"%'");
				}
				else//删除直辖市下所有的地区
				{
					// A level-0 node is not deleted by prefix; each child node goes through
					// DeleteDistrict again, with its own bIsSuper and reference checks.
					foreach(TreeNode tNode in node.Nodes)
					{
						Hashtable table=new Hashtable();
						table.Add("CurrentNode",tNode);
						// The child call gets a fresh Hashtable holding only CurrentNode, and its
						// status code does not change the result returned here.
						DeleteDistrict(table);
					}
				}
			}
			catch(Exception)
			{
				result=4;
			}

			return result;
		}


		/// <summary>
		/// 判断地区是否可删除(对应的单位表中是否有数据)
		/// </summary>
		/// <param name="node">节点</param>
		/// <returns></returns>
		private bool CanDistrictBeDelete(TreeNode node)
		{
			// Same depth-first walk as CanTradeBeDelete, checking the exact district code in Unit
			// at each node.
			bool result=true;
			DBAccess dbAccess=new DBAccess();
			string districtCode=Convert.ToString(node.Tag).Replace("'","''");
			int recordCount;
			// For the "000000" node, any Unit row with a district code other than "000000" or
			// empty blocks deletion before the node's own code is checked.
			if(districtCode=="000000")
			{
				recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Unit where sDistrictCode<>'000000' and sDistrictCode<>''"));
				if(recordCount!=0)
				{
					return false;
				}
			}
			recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from Unit where sDistrictCode='"+districtCode+"'"));
			if(recordCount!=0)
			{
				return false;
			}
			
			foreach(TreeNode tNode in node.Nodes)
			{
				result=CanDistrictBeDelete(tNode);
				if(result==false)
				{
					return false;
				}
			}
			return result;
		}

		/// <summary>
		/// 复制地区
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功</returns>
		public int CopyDistrict(System.Collections.Hashtable data)
		{
			int result=0;
			return result;
		}

		/// <summary>
		/// 粘贴地区
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功</returns>
		public int PasteDistrict(System.Collections.Hashtable data)
		{
			int result=0;
			return result;
		}

		/// <summary>
		/// 导出地区数据
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 5--失败</returns>
		public int ExportDistrictData(System.Collections.Hashtable data)
		{
			TreeNode node=(TreeNode)data["CurrentNode"];
			//在templates下拷贝一个区划表到指定系统路径，复制内容到该表
			string templatePath=Application.StartupPath;
			templatePath+="\\templates\\District.mdb";
			// Overwrites any District.mdb in the current directory, so each export starts from an
			// empty template.
			File.Copy(templatePath,"District.mdb",true);
			File.SetAttributes("District.mdb",FileAttributes.Normal);
			OleDbConnection districtPath=new OleDbConnection("Provider=Microsoft.Jet.OleDb.4.0;Data Source=District.mdb;");
			OleDbCommand districtCommand=new OleDbCommand();
			districtCommand.CommandType=CommandType.Text;
			districtCommand.Connection=districtPath;
			try
			{
				// The open is inside the try block here, so a failure to open returns 5.
				districtPath.Open();
				DBAccess dbAccess=new DBAccess();
				string DQDM=Convert.ToString(node.Tag);
				DataSet districtSet;
				// "-1" exports every row, "000000" exports every row with a non-empty code, and
				// any other tag exports the node's code prefix.
				if(DQDM=="-1")//导出所有地区
				{
					districtSet=dbAccess.ExecuteDataset(true,OrganizeUnitType.Bu,CommandType.Text,"select * from District");
				}
				else if (DQDM=="000000")//导出非全国
				{
					districtSet=dbAccess.ExecuteDataset(true,OrganizeUnitType.Bu,CommandType.Text,"select * from District where sDistrictCode<>''");
				}
				else//导出当前机构下的所有地区
				{
					int level1=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select nLevel from District where sDistrictCode='"+DQDM.Replace("'","''")+"'"));
					//后台DB区划编码长度：32,前台状态(前台显示)统一为16位，可能含有"-"来分割更细的地区编码。
					DQDM = DQDM.Substring(0,level1 * 2);
					districtSet=dbAccess.ExecuteDataset(true,OrganizeUnitType.Bu,CommandType.Text,"select * from District where sDistrictCode like '"+DQDM.Replace("'","''")+"%'");
				}
				foreach(DataRow dr in districtSet.Tables[0].Rows)
				{
					string sDistrictCode=dr["sDistrictCode"].ToString().Replace("'","''");
					int nLevel=Convert.ToInt32(dr["nLevel"]);
					string sParentCode=Convert.ToString(dr["sParentCode"]).Replace("'","''");
					string sDistrictName=dr["sDistrictName"].ToString().Replace("'","''");
					string sAssistant=dr["sAssistant"].ToString().Replace("'","''");
					int bIsSuper=Convert.ToInt32(dr["bIsSuper"]);
					// A null parent is left out of the insert, which keeps top-level rows without
					// a parent in the exported file.
					if(sParentCode!="")
					{
						districtCommand.CommandText="Insert into District(sDistrictCode,nLevel,sParentCode,sDistrictName,sAssistant,bIsSuper)values('"
							+sDistrictCode+"',"+nLevel+",'"+sParentCode+"','"+sDistrictName+"','"+sAssistant+"',"+bIsSuper+")";
					}
					else
					{
						districtCommand.CommandText="Insert into District(sDistrictCode,nLevel,sDistrictName,sAssistant,bIsSuper)values('"
							+sDistrictCode+"',"+nLevel+",'"+sDistrictName+"','"+sAssistant+"',"+bIsSuper+")";
					}
					districtCommand.ExecuteNonQuery();
				}
			}
			catch(Exception)
			{
				return 5;
			}
			finally
			{
				districtPath.Close();
			}

			return 0;
		}

		/// <summary>
		/// 导入地区数据
		/// </summary>
		/// <param name="data">事务数据</param>
		/// <returns>0--成功, 6--失败</returns>
		public int ImportDistrictData(System.Collections.Hashtable data)
		{
			int result=0;
			string fileName = data["fileName"].ToString();
			// Snapshot taken before any insert; parents added during this run are found only
			// through bInsert.
			DataTable dtT=ExecDataSet("SELECT * FROM District").Tables[0];
			OleDbConnection sourcePath=new OleDbConnection("Provider=Microsoft.Jet.OleDb.4.0;Data Source="+fileName+";");
			OleDbCommand districtCommand=new OleDbCommand();
			districtCommand.CommandType=CommandType.Text;
			districtCommand.Connection=sourcePath;
			// Adds the bInsert marker column and groups rows by parent, as in ImportTradeData.
			districtCommand.CommandText="Select *, 0 as bInsert from District  Order By sParentCode";
			OleDbDataAdapter districtAdapter=new OleDbDataAdapter(districtCommand);
			DataSet districtSet=new DataSet();
			DBAccess dbAccess=new DBAccess();
			int recordCount=0;
			string sql;
			string parentCode="";
			bool bExist = true;
			string sErrRec = "";
			DataPrepareCtrl dpCtrl = new DataPrepareCtrl();
			try
			{
				sourcePath.Open();
				districtAdapter.Fill(districtSet,"District");
				// The count includes the added bInsert column, so a file whose District table has
				// 4 columns gives 5 here, and one with 6 columns gives 7. Any other count returns
				// 6 without reading rows.
				if(districtSet.Tables["District"].Columns.Count == 5)
				{
					foreach(DataRow dr in districtSet.Tables["District"].Rows)
					{
						// This layout names its columns sCode and sName and has no assistant
						// column, so the assistant text is built from the name below.
						string sDistrictCode=dr["sCode"].ToString();
						int nLevel=Convert.ToInt32(dr["nLevel"]);
						string sParentCode=Convert.ToString(dr["sParentCode"]);
						string sDistrictName=dr["sName"].ToString();
						int bIsSuper = 0;
						// 满足以下任一条件则导入当前地区
						// 1、父地区与前一父地区相同且已导入
						// 2、父地区在当前数据库中存在
						// 3、父地区在导入文件中存在且已导入
						if(parentCode!=sParentCode)
						{
							parentCode=sParentCode;

							if(dtT.Select( "sDistrictCode ='"+ sParentCode.Replace("'","''") + "'").Length >0)
								bExist=true;
							else
							{
								// The in-file parent lookup uses sCode, the column name of this
								// layout.
								if(districtSet.Tables["District"].Select("sCode ='"+ sParentCode.Replace("'","''") + "' and bInsert = 1").Length>0)
									bExist=true;
								else
								{
									if(sErrRec!="")
										sErrRec = sErrRec + ",";
									sErrRec = sErrRec + sDistrictName + "[" + sDistrictCode + "]";
									bExist = false;
								}
							}
						}
						else
						{
							if(!bExist)
							{
								if(sErrRec!="")
									sErrRec = sErrRec + ",";
								sErrRec = sErrRec + sDistrictName + "[" + sDistrictCode + "]";
							}
						}

						if(bExist)
						{
							string sqlT = "地区设置：导入地区[" + sDistrictName + "[" + sDistrictCode + "]]";
							dr["bInsert"] = 1;
							sDistrictName = sDistrictName.Replace("'","''");
							sDistrictCode = sDistrictCode.Replace("'","''");
							sParentCode = sParentCode.Replace("'","''");
							// The assistant text gets one entry per character of the escaped name;
							// a two-character name gives two letters, and a character outside the
							// table gives either itself or nothing.
							string sPY="";
							for(int i=0;i<sDistrictName.Length;i++)
							{
								char t=sDistrictName[i];
								sPY=sPY+gFunGetCharPY(t.ToString()).ToString();
							}

							// Checked against the live table, so a code that appears twice in the
							// file is inserted once and then handled as a duplicate.
							recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from District where sDistrictCode='"+sDistrictCode+"'"));
							if(recordCount==0)
							{
								if(sParentCode!="")
								{
									sql="insert into District(sDistrictCode,nLevel,sParentCode,sDistrictName,sAssistant,bIsSuper) values('"+sDistrictCode+"',"+nLevel
										+",'"+sParentCode+"','"+sDistrictName+"','"+sPY+"',"+bIsSuper+")";
								}
								else
								{
									sql="insert into District(sDistrictCode,nLevel,sDistrictName,sAssistant,bIsSuper) values('"+sDistrictCode+"',"+nLevel
										+",'"+sDistrictName+"','"+sPY+"',"+bIsSuper+")";
								}
								dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);
								dpCtrl.WriteLogFile(sqlT, 1);
							}
							else
							{
								// Same duplicate handling as the trade import: 0 overwrites, 1
								// skips, anything else asks through the modal dialog and reads
								// operationType again afterwards.
								switch(operationType)
								{
									case 0:
										if(sParentCode!="")
										{
											sql="Update District set sDistrictName='"+sDistrictName+"',sAssistant='"+sPY+"',nLevel="+nLevel
												+",sParentCode='"+sParentCode+"',bIsSuper="+bIsSuper+"  where sDistrictCode='"+sDistrictCode+"'";
										}
										else
										{
											sql="Update District set sDistrictName='"+sDistrictName+"',sAssistant='"+sPY+"',nLevel="+nLevel
												+",sParentCode=null,bIsSuper="+bIsSuper+"  where sDistrictCode='"+sDistrictCode+"'";
										}
										dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);
										dpCtrl.WriteLogFile(sqlT, 1);
										break;
									case 1:
										break;
									default:
										// The dialog receives the code after its single quotes
										// have been doubled.
										CodeEditQuery ceQuery=new CodeEditQuery(this,sDistrictCode);
										ceQuery.ShowDialog();
										if(this.operationType == 1 || this.operationType == 3)
											break;
										if(sParentCode!="")
										{
											sql="Update District set sDistrictName='"+sDistrictName+"',sAssistant='"+sPY+"',nLevel="+nLevel
												+",sParentCode='"+sParentCode+"',bIsSuper="+bIsSuper+"  where sDistrictCode='"+sDistrictCode+"'";
										}
										else
										{
											sql="Update District set sDistrictName='"+sDistrictName+"',sAssistant='"+sPY+"',nLevel="+nLevel
												+",sParentCode=null,bIsSuper="+bIsSuper+"  where sDistrictCode='"+sDistrictCode+"'";
										}
										dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);
										dpCtrl.WriteLogFile(sqlT, 1);
										break;
								}
							}
						}
					}
					// Rejected districts are reported after the loop, and the result stays 0.
					if(sErrRec != "")
						SysUtil.OnlyInfomationMsg("以下地区的父编码在当前数据库和导入文件中均未找到，不能导入\n" + sErrRec);
				}
				else if(districtSet.Tables["District"].Columns.Count == 7)
				{
					foreach(DataRow dr in districtSet.Tables["District"].Rows)
					{
						// This layout uses the same column names as the District table itself, so
						// the parent lookup and the assistant text come from the file as they are.
						string sDistrictCode=dr["sDistrictCode"].ToString();
						int nLevel=Convert.ToInt32(dr["nLevel"]);
						string sParentCode=Convert.ToString(dr["sParentCode"]);
						string sDistrictName=dr["sDistrictName"].ToString();
						// 满足以下任一条件则导入当前地区
						// 1、父地区与前一父地区相同且已导入
						// 2、父地区在当前数据库中存在
						// 3、父地区在导入文件中存在且已导入
						if(parentCode!=sParentCode)
						{
							parentCode=sParentCode;

							if(dtT.Select( "sDistrictCode ='"+ sParentCode.Replace("'","''") + "'").Length >0)
								bExist=true;
							else
							{
								if(districtSet.Tables["District"].Select("sDistrictCode ='"+ sParentCode.Replace("'","''") + "' and bInsert = 1").Length>0)
									bExist=true;
								else
								{
									if(sErrRec!="")
										sErrRec = sErrRec + ",";
									sErrRec = sErrRec + sDistrictName + "[" + sDistrictCode + "]";
									bExist = false;
								}
							}
						}
						else
						{
							if(!bExist)
							{
								if(sErrRec!="")
									sErrRec = sErrRec + ",";
								sErrRec = sErrRec + sDistrictName + "[" + sDistrictCode + "]";
							}
						}

						if(bExist)
						{
							string sqlT = "地区设置：导入地区[" + sDistrictName + "[" + sDistrictCode + "]]";
							dr["bInsert"] = 1;
							sDistrictName = sDistrictName.Replace("'","''");
							sDistrictCode = sDistrictCode.Replace("'","''");
							sParentCode = sParentCode.Replace("'","''");
							// The file's own assistant text is used here rather than building one
							// from the name.
							string sPY=dr["sAssistant"].ToString().Replace("'","''");
							int bIsSuper = 0;
							recordCount=Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,"select count(*) from District where sDistrictCode='"+sDistrictCode+"'"));
							if(recordCount==0)
							{
								if(sParentCode!="")
								{
									sql="insert into District(sDistrictCode,nLevel,sParentCode,sDistrictName,sAssistant,bIsSuper) values('"+sDistrictCode+"',"+nLevel
										+",'"+sParentCode+"','"+sDistrictName+"','"+sPY+"',"+bIsSuper+")";
								}
								else
								{
									sql="insert into District(sDistrictCode,nLevel,sDistrictName,sAssistant,bIsSuper) values('"+sDistrictCode+"',"+nLevel
										+",'"+sDistrictName+"','"+sPY+"',"+bIsSuper+")";
								}
								dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);
								dpCtrl.WriteLogFile(sqlT, 1);
							}
							else
							{
								// Duplicate handling is the same as in the 5-column branch.
								switch(operationType)
								{
									case 0:
										if(sParentCode!="")
										{
											sql="Update District set sDistrictName='"+sDistrictName+"',sAssistant='"+sPY+"',nLevel="+nLevel
												+",sParentCode='"+sParentCode+"',bIsSuper="+bIsSuper+"  where sDistrictCode='"+sDistrictCode+"'";
										}
										else
										{
											sql="Update District set sDistrictName='"+sDistrictName+"',sAssistant='"+sPY+"',nLevel="+nLevel
												+",sParentCode=null,bIsSuper="+bIsSuper+"  where sDistrictCode='"+sDistrictCode+"'";
										}
										dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);
										dpCtrl.WriteLogFile(sqlT, 1);
										break;
									case 1:
										break;
									default:
										CodeEditQuery ceQuery=new CodeEditQuery(this,sDistrictCode);
										ceQuery.ShowDialog();
										if(this.operationType == 1 || this.operationType == 3)
											break;
										if(sParentCode!="")
										{
											sql="Update District set sDistrictName='"+sDistrictName+"',sAssistant='"+sPY+"',nLevel="+nLevel
												+",sParentCode='"+sParentCode+"',bIsSuper="+bIsSuper+"  where sDistrictCode='"+sDistrictCode+"'";
										}
										else
										{
											sql="Update District set sDistrictName='"+sDistrictName+"',sAssistant='"+sPY+"',nLevel="+nLevel
												+",sParentCode=null,bIsSuper="+bIsSuper+"  where sDistrictCode='"+sDistrictCode+"'";
										}
										dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Bu,CommandType.Text,sql);
										dpCtrl.WriteLogFile(sqlT, 1);
										break;
								}
							}
						}
					}
					if(sErrRec != "")
						SysUtil.OnlyInfomationMsg("以下地区的父编码在当前数据库和导入文件中均未找到，不能导入\n" + sErrRec);
				}
				else
				{
					// An unrecognised layout is reported as 6 without writing anything.
					result=6;
				}
			}
			catch(Exception)
			{
				// Any exception becomes 6; rows written before the failure stay in the database.
				result=6;
			}
			finally
			{
				sourcePath.Close();
			}
			return result;
		}
		#endregion

		
		#region 执行SQL
		/// <summary>
		/// 执行返回单值的SQL查询
		/// </summary>
		/// <param name="str">sql查询语句</param>
		/// <returns></returns>
		public static decimal ExecScalar(string str)
		{
			DBAccess pcdw=new DBAccess();
			decimal result=Convert.ToDecimal(pcdw.ExecuteScalar(true,OrganizeUnitType.Bu,CommandType.Text,str));
			return result;
		}

		/// <summary>
		/// 执行返回数据集的SQL查询
		/// </summary>
		/// <param name="str">sql查询语句</param>
		/// <returns></returns>
		public static DataSet ExecDataSet(string str)
		{
			DBAccess pcdw=new DBAccess();
			DataSet result=pcdw.ExecuteDataset(true,OrganizeUnitType.Bu,CommandType.Text,str);
			return result;
		}
		#endregion

		#region 根据汉字得拼音声母
		/// <summary>
		/// Maps the first character of a1 to an upper-case initial letter by comparing it against a
		/// list of boundary characters in order. A character that sorts below the first boundary is
		/// returned as it is, each following range returns one letter, and anything above the last
		/// boundary gives an empty string. The table has no range for I, U or V.
		/// </summary>
		private string gFunGetCharPY(string a1)  
		{ 
			// Only the '\0' character fails this test and gives an empty string; an empty a1
			// throws on the index instead.
			if (a1[0] > 0)  
			{ 
				string a = a1[0].ToString();

				// string.CompareTo compares using the current culture, so the order of characters,
				// and with it the letter chosen, depends on that culture's sort rules.
				if(a.CompareTo("啊") < 0)
					return a;
				if(a.CompareTo("啊") >= 0 && a.CompareTo("芭") < 0)
					return "A";
				if(a.CompareTo("芭") >= 0 && a.CompareTo("擦") < 0)
					return "B";
				if(a.CompareTo("擦") >= 0 && a.CompareTo("搭") < 0)
					return "C";
				if(a.CompareTo("搭") >= 0 && a.CompareTo("蛾") < 0)
					return "D";
				if(a.CompareTo("蛾") >= 0 && a.CompareTo("发") < 0)
					return "E";
				if(a.CompareTo("发") >= 0 && a.CompareTo("噶") < 0)
					return "F";
				if(a.CompareTo("噶") >= 0 && a.CompareTo("哈") < 0)
					return "G";
				if(a.CompareTo("哈") >= 0 && a.CompareTo("击") < 0)
					return "H";
				if(a.CompareTo("击") >= 0 && a.CompareTo("喀") < 0)
					return "J";
				if(a.CompareTo("喀") >= 0 && a.CompareTo("垃") < 0)
					return "K";
				if(a.CompareTo("垃") >= 0 && a.CompareTo("妈") < 0)
					return "L";
				if(a.CompareTo("妈") >= 0 && a.CompareTo("拿") < 0)
					return "M";
				if(a.CompareTo("拿") >= 0 && a.CompareTo("哦") < 0)
					return "N";
				if(a.CompareTo("哦") >= 0 && a.CompareTo("啪") < 0)
					return "O";
				if(a.CompareTo("啪") >= 0 && a.CompareTo("期") < 0)
					return "P";
				if(a.CompareTo("期") >= 0 && a.CompareTo("然") < 0)
					return "Q";
				if(a.CompareTo("然") >= 0 && a.CompareTo("撒") < 0)
					return "R";
				if(a.CompareTo("撒") >= 0 && a.CompareTo("塌") < 0)
					return "S";
				if(a.CompareTo("塌") >= 0 && a.CompareTo("挖") < 0)
					return "T";
				if(a.CompareTo("挖") >= 0 && a.CompareTo("昔") < 0)
					return "W";
				if(a.CompareTo("昔") >= 0 && a.CompareTo("压") < 0)
					return "X";
				if(a.CompareTo("压") >= 0 && a.CompareTo("匝") < 0)
					return "Y";
				// The last range includes its upper boundary (<= 0) while every earlier range
				// excludes its upper boundary.
				if(a.CompareTo("匝") >= 0 && a.CompareTo("做") <= 0)
					return "Z";
				else
					return "";
			} 
			else  
				return "";  
		} 
		#endregion
	}
}
