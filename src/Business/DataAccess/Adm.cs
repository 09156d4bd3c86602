/*
 * Reads and writes admin rows in admInfo through OleDbQuery with '?' parameters. Login and name
 * checks return a count, GetId gives the next free ID, and GetAdmInfo fills a passed AdmInfo from
 * the row found by name.
 */
using System;
using System.Data;
using Data;

namespace DataAccess
{
    /// <summary>The admin accounts (table admInfo).</summary>
    public class Adm
    {
        public object LoginValidate(AdmInfo a)
        {
            // Returns the count of rows matching both name and password, boxed as int, so 0 means
            // no match.
            return Convert.ToInt32(OleDbQuery.Scalar("select count(*) from admInfo where admName = ? and admPassword = ?", a.AdmName, a.AdmPassword));
        }

        public object UserNameJiancha(AdmInfo a)
        {
            return Convert.ToInt32(OleDbQuery.Scalar("select count(*) from admInfo where admName = ?", a.AdmName));
        }

        public int PasswordUpdata(AdmInfo a)
        {
            return OleDbQuery.Execute("update admInfo set admPassword = ? where admName = ?", a.AdmPassword, a.AdmName);
        }

        public int Insert(AdmInfo a)
        {
            // OLE DB parameters are positional, so the values must follow the column order in the
            // statement.
            return OleDbQuery.Execute("insert into admInfo (admId, admName, admPassword, admWorke, admPhone, admDate) values (?, ?, ?, ?, ?, ?)",
                a.AdmId, a.AdmName, a.AdmPassword, a.AdmWorke, a.admPhone, a.admDate);
        }

        public int GetId()
        {
            object max = OleDbQuery.Scalar("select max(admId) from admInfo");
            // The next ID is the current maximum plus one, e.g. 7 gives 8. An empty table gives 1.
            return max == null || max is DBNull ? 1 : Convert.ToInt32(max) + 1;
        }

        public DataSet GetName()
        {
            return OleDbQuery.Query("admInfo", "select admName from admInfo order by admId");
        }

        public bool GetAdmInfo(ref AdmInfo a)
        {
            // Found by name only. Only AdmWorke and admPhone are copied back, and false means no
            // row had that name.
            DataTable t = GetAdmInfoDs(a).Tables["admInfo"];
            if (t.Rows.Count == 0) return false;
            // The 'as string' cast turns a DBNull column into null.
            a.AdmWorke = t.Rows[0]["admWorke"] as string;
            a.admPhone = t.Rows[0]["admPhone"] as string;
            return true;
        }

        public DataSet GetAdmInfoDs(AdmInfo a)
        {
            return OleDbQuery.Query("admInfo", "select * from admInfo where admName = ?", a.AdmName);
        }
    }
}
