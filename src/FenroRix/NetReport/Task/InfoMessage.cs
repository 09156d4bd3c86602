/*
 * Publishes, edits, deletes and stops bulletin messages whose attachments are copied into a shared
 * folder. MessageAdminFlow maps method IDs 1001 to 1004 onto calls to a new MessageCtrl, passes
 * the request hashtable straight through, and returns 0 for any other ID. MessageCtrl reads the
 * storage root from SysSetup and copies the attachment into a 通讯\信息发布 subfolder, keeping only the
 * file name. It then records the stored path in the IssueMessage table. Its methods return 0 on
 * success, 1 when the source file does not exist, and 2 when a file copy or delete throws. Two
 * static helpers run any SQL text against the same ReportUnit database.
 */
using System;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Collections;

using Common.Business;
using Common.DatabaseAccess;
using FenroRix.NetReport.Task;

namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// MessageAdminFlow 的摘要说明。
    /// </summary>
    public class MessageAdminFlow : BaseAdminFlow
    {

        public MessageAdminFlow()
            : base()
        {
        }

        public override int Execute(int methodID, Hashtable data)
        {

            int nFunctionReturn = 0;
            // The base result is always replaced, because every case, including default, assigns
            // nFunctionReturn.
            nFunctionReturn = base.Execute(methodID, data);

            // Handlers receive the data argument directly, unlike DanWeiFlow, whose handlers read
            // the Data member.
            switch (MethodID)
            {
                case 1001://发布信息
                    nFunctionReturn = this.AddMessage(data);
                    break;
                case 1002://修改信息
                    nFunctionReturn = this.EditMessage(data);
                    break;
                case 1003://删除信息
                    nFunctionReturn = this.DelMessage(data);
                    break;
                case 1004://停止发布
                    nFunctionReturn = this.StopMessage(data);
                    break;
                default:
                    nFunctionReturn = 0;
                    break;
            }
            return nFunctionReturn;
        }
        private int AddMessage(Hashtable data)
        {
            MessageCtrl MessageCtrl = new MessageCtrl();
            int nResult = MessageCtrl.AddMessage(data);
            return nResult;
        }
        private int EditMessage(Hashtable data)
        {
            MessageCtrl MessageCtrl = new MessageCtrl();
            int nResult = MessageCtrl.EditMessage(data);
            return nResult;
        }
        private int DelMessage(Hashtable data)
        {
            MessageCtrl MessageCtrl = new MessageCtrl();
            int nResult = MessageCtrl.DelMessage(data);
            return nResult;
        }
        private int StopMessage(Hashtable data)
        {
            MessageCtrl MessageCtrl = new MessageCtrl();
            int nResult = MessageCtrl.StopMessage(data);
            return nResult;
        }
    }
    #region 信息发布维护
    public class MessageCtrl
    {
        public MessageCtrl()
        {
        }
        public int AddMessage(Hashtable data)
        {
            int nRes = 0;
            int nMessageID = 0;
            string sUnitClsCode;
            string sUnitCode;
            string sOldPath;
            string sNewPath;

            DBAccess ACDB = new DBAccess();
            // The new ID is one past the current maximum, or 1 when the table is empty. For
            // example, with IDs 3 and 7 the count is 2 and the max is 7, giving 8. Testing the
            // count first avoids converting the NULL that max returns on an empty table.
            nMessageID = Convert.ToInt32(ACDB.ExecuteScalar(true, OrganizeUnitType.ReportUnit, CommandType.Text, "Select count(*) from IssueMessage"));
            if (nMessageID == 0)
            {
                nMessageID = 1;
            }
            else
            {
                nMessageID = Convert.ToInt32(ACDB.ExecuteScalar(true, OrganizeUnitType.ReportUnit, CommandType.Text, "Select max(nMessageID) from IssueMessage")) + 1;
            }
            sUnitClsCode = data["sUnitClsCode"].ToString();
            sUnitCode = data["sUnitCode"].ToString();
            sOldPath = data["sFile"].ToString();
            // Returns 1 before anything is copied or written when the attachment path does not
            // exist.
            if (!System.IO.File.Exists(sOldPath))
               return 1;

            FileInfo fi = new FileInfo(sOldPath);
            string sFileName = sOldPath;
            string sNewDir;
            // The storage root is the sChar value of the SysSetup row with nSetupID=1 and nType=0.
            sNewDir = ACDB.ExecuteScalar(true, OrganizeUnitType.ReportUnit, CommandType.Text, "Select sChar from SysSetup where nSetupID=1 and nType=0").ToString();

            //只取附件的文件名，不带路径
            sFileName = Path.GetFileName(sFileName);

            // Only the file name is kept, so C:\tmp\notice.doc is stored as
            // <root>\通讯\信息发布\notice.doc. CreateDirectory also builds any missing parent folders.
            if (!Directory.Exists(sNewDir + "\\通讯\\信息发布"))
            {
                Directory.CreateDirectory(sNewDir + "\\通讯\\信息发布");
            }
            sNewDir = sNewDir + "\\通讯\\信息发布\\" + sFileName;
            try
            {
                // Overwrite is true, so an attachment with the same file name as an earlier one
                // replaces that stored file.
                System.IO.File.Copy(sOldPath, sNewDir, true); //赋值文件
            }
            catch (Exception ex)
            {
                // Any copy failure returns 2, and no IssueMessage row is inserted.
                nRes = 2;
                return nRes;
            }

            // Setting the attributes to Normal clears read-only or hidden flags that the copy
            // brought over from the source file.
            System.IO.File.SetAttributes(sNewDir, FileAttributes.Normal); //设置它为可读可写
            sNewPath = sNewDir;
            //插入IssueMessage表
            string sql = "Insert into IssueMessage(nMessageID,sUnitClsCode,sUnitCode,sUnitCodeIncepte,sPath,bIsStop) values(" + nMessageID + ",'" + sUnitClsCode.Replace("'", "''") + "','" + sUnitCode.Replace("'", "''") + "','','" + sNewPath.Replace("'", "''") + "',0)";
            // Single quotes in the text values are doubled before they are embedded as SQL
            // literals, while nMessageID is an int and goes in as-is. The row starts with an empty
            // sUnitCodeIncepte and bIsStop 0.
            ACDB.ExecuteNonQuery(true, OrganizeUnitType.ReportUnit, CommandType.Text, sql);

            return nRes;
        }
        public int EditMessage(Hashtable data)
        {
            int nRes = 0;
            int nMessageID;
            string sUnitCode;
            string sOldPath;
            string sNewPath;

            // Convert.ToInt32 on a missing key gets null and yields 0, so the queries below then
            // target nMessageID=0.
            nMessageID = Convert.ToInt32(data["nMessageID"]);
            sUnitCode = data["sUnitCode"].ToString();
            sOldPath = data["sFile"].ToString();

            if (!System.IO.File.Exists(sOldPath))
                return 1;

            string newDir;
            string sFileName = sOldPath;

            DBAccess ACDB = new DBAccess();
            // The existing row's stored path is read first so that its file can be removed before
            // the new copy is made.
            string sOldDir = ACDB.ExecuteScalar(true, OrganizeUnitType.ReportUnit, CommandType.Text, "Select sPath from IssueMessage where nMessageID=" + nMessageID).ToString();
            //先删除原先的文件
            try
            {
                // The old file is deleted before the copy below. If the copy then fails, 2 is
                // returned and the row still holds the old path.
                if (System.IO.File.Exists(sOldDir))
                    System.IO.File.Delete(sOldDir);
            }
            catch (Exception ex)
            {
                nRes = 2;
                return nRes;
            }


            //只取附件的文件名，不带路径
            sFileName = Path.GetFileName(sFileName);

            //移到应用服务器的临时文件夹下
            newDir = ACDB.ExecuteScalar(true, OrganizeUnitType.ReportUnit, CommandType.Text, "Select sChar from SysSetup where nSetupID=1 and nType=0").ToString();
            // Uses the same folder layout as AddMessage, with the root read again from SysSetup on
            // each call.
            if (!Directory.Exists(newDir + "\\通讯\\信息发布"))
            {
                Directory.CreateDirectory(newDir + "\\通讯\\信息发布");
            }
            newDir = newDir + "\\通讯\\信息发布\\" + sFileName;
            try
            {
                System.IO.File.Copy(sOldPath, newDir, true); //赋值文件
            }
            catch (Exception ex)
            {
                nRes = 2;
                return nRes;
            }

            System.IO.File.SetAttributes(newDir, FileAttributes.Normal); //设置它为可读可写
            sNewPath = newDir;

            // Only sPath and sUnitCode change; sUnitClsCode and bIsStop keep their stored values.
            string sql = "Update IssueMessage set sPath='" + sNewPath.Replace("'", "''") + "',sUnitCode='" + sUnitCode.Replace("'", "''") + "' where nMessageID=" + nMessageID;
            ACDB.ExecuteNonQuery(true, OrganizeUnitType.ReportUnit, CommandType.Text, sql);
            return nRes;
        }

        public int DelMessage(Hashtable data)
        {
            int nRes = 0;
            int nMessageID;
            nMessageID = Convert.ToInt32(data["nMessageID"]);
            // The DELETE text is built here but runs only after the stored file has been removed.
            string sql = "Delete from IssueMessage where nMessageID=" + nMessageID;

            //删除文件
            DBAccess ACDB = new DBAccess();
            // The stored path is read before the row is deleted, because it cannot be looked up
            // once the row is gone.
            string sFilePath = ACDB.ExecuteScalar(true, OrganizeUnitType.ReportUnit, CommandType.Text, "Select sPath from IssueMessage where nMessageID=" + nMessageID).ToString();
            try
            {
                if (System.IO.File.Exists(sFilePath))
                    System.IO.File.Delete(sFilePath);
            }
            catch (Exception ex)
            {
                // When the file delete throws, 2 is returned and the row is left in place.
                return 2;
            }

            ACDB.ExecuteNonQuery(true, OrganizeUnitType.ReportUnit, CommandType.Text, sql);
            return nRes;
        }
        public int StopMessage(Hashtable data)
        {
            int nRes = 0;
            int nMessageID;
            nMessageID = Convert.ToInt32(data["nMessageID"]);
            // Stopping only sets bIsStop to 1. The row and its stored file remain, and the result
            // is always 0.
            string sql = "Update IssueMessage Set bIsStop=1 where nMessageID=" + nMessageID;
            DBAccess ACDB = new DBAccess();
            ACDB.ExecuteNonQuery(true, OrganizeUnitType.ReportUnit, CommandType.Text, sql);

            return nRes;
        }
        //
        // 查专用  执行SQL,如果有返回DataSet
        // 传入参数:	
        //			用SQL语句
        // 传出参数
        //			返回DataSet集
        //
        public static DataSet ExecDataSet(string str)
        {
            DBAccess DBA = new DBAccess();
            // Runs the text exactly as given, as CommandType.Text against the ReportUnit database,
            // so callers build and quote the SQL themselves.
            DataSet ds = DBA.ExecuteDataset(true, OrganizeUnitType.ReportUnit, CommandType.Text, str);
            return ds;
        }


        //
        // 查专用  执行SQL,如果有返回单条记录
        // 传入参数:	
        //			用SQL语句
        // 传出参数
        //			返回单条记录 string
        //
        public static string ExecDataScalar(string str)
        {
            DBAccess DBA = new DBAccess();
            // The scalar is converted with ToString, so a numeric result comes back as text; a
            // count of 5 returns "5".
            string Resultstr = DBA.ExecuteScalar(true, OrganizeUnitType.ReportUnit, CommandType.Text, str).ToString();
            return Resultstr;
        }
    }
    #endregion

}
