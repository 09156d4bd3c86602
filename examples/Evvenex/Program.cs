// Example: the Evvenex pages' jobs, run in Mono's ASP.NET host: two keys of each format, then one customer saved,
// read back and deleted through a page.
using System;
using System.Web.UI;
using Evvenex.Business;
using Evvenex.Business.KeyGen;
using Evvenex.Common;
using Evvenex.DBControls;

namespace Evvenex.Example
{
    /// <summary>
    /// Each job is a lambda handed to web.Run, which executes it during the Load of a page request
    /// and returns the job's string. The customer steps share the saved ID through the value Run
    /// returns.
    /// </summary>
    public static class Program
    {
        static void Main()
        {
            // Start must come first, because every job below needs the page request this host
            // makes.
            WebHost web = WebHost.Start();
            // Each entry is "table:format:extra". The printed label is the middle part, the format
            // name.
            foreach (var k in new[] { "T_SYS_DEPT_TYPE:NoDateTwoByte:", "T_SYS_POSITION:NoDateThreeByte:", "T_SYS_USERS:NoDateFourByte:",
                "T_COMP_CUSTOMER:HasDateFiveByte:", "T_COMP_CUSTOMER:HasPostalcodeDateFiveByte:", "T_COMP_MANAGER:HasDepIDTwoByte:20001",
                "T_COMP_VISIT:KeyGenDateThreeEx:VISIT_NO" })
                Console.WriteLine(k.Split(':')[1] + ": " + web.Run((p, a) =>
                {
                    // For "T_COMP_MANAGER:HasDepIDTwoByte:20001", s[0] is the table, s[1] is
                    // parsed to PkFormatType.HasDepIDTwoByte, and s[2] is "20001". Entries ending
                    // in ':' give an empty s[2].
                    string[] s = ((string)a[0]).Split(':');
                    IKeyGen gen = KeysFactory.Key().GetKeyGen(s[0], (PkFormatType)Enum.Parse(typeof(PkFormatType), s[1]), s[2]);
                    // Two calls on one generator show two successive keys side by side.
                    return gen.GetKey() + " " + gen.GetKey();
                }, k));

            string id = web.Run((p, a) =>
            {
                CustomerForm(p, "Acme Trading", "1250.50", "2009-03-05", "20001");
                // Validation runs on the filled form before anything is written. A non-empty
                // message is returned in place of an ID.
                string error = PageValidator.RetrunErrorMessage(p);
                if (error != "") return error;
                // The new key is read from DataOperator.pk, a static field, right after SaveData
                // succeeds.
                return DataOperator.SaveData(Operator, "T_COMP_CUSTOMER", p, "CUST_ID", PkFormatType.HasDateFiveByte) ? DataOperator.pk : "not saved";
            });
            Console.WriteLine("saved: " + id);
            Console.WriteLine("read back: " + web.Run((p, a) =>
            {
                // The form is built empty so that SelectData can fill its controls from the row
                // with the saved ID. FormText then reads those values.
                CustomerForm(p, "", "", "", "");
                return DataOperator.SelectData(Operator, "T_COMP_CUSTOMER", p, "CUST_ID", (string)a[0]) ? FormText(p) : "not found";
            }, id));
            // Deleting needs only the table, key column and ID, not the form.
            Console.WriteLine("deleted: " + web.Run((p, a) => DataOperator.DeleteData("T_COMP_CUSTOMER", "CUST_ID", (string)a[0]).ToString(), id));
        }

        /// <summary>
        /// A new UserInfo is built on every read.
        /// </summary>
        public static UserInfo Operator => new UserInfo("admin", "127.0.0.1");

        /// <summary>The customer form as its page declares it: name, registered capital, founding date and branch.</summary>
        public static void CustomerForm(Page p, string name, string capital, string founded, string dept)
        {
            // Controls[1] is the HtmlForm that JobPage adds after its literal, so the fields go
            // inside the form.
            var f = p.Controls[1].Controls;
            f.Add(new DBTextBox { ID = "txtName", FieldName = "CUST_NAME", FieldSize = 60, CommentText = "客户名称", Text = name });
            f.Add(new DBTextBox { ID = "txtCapital", FieldName = "REG_CAPITAL", FieldType = TableFieldType.Number, FieldSize = 12, DecimalDigits = 2, IsEmpty = true, CommentText = "注册资本", Text = capital });
            f.Add(new DBTextBox { ID = "txtFounded", FieldName = "FOUND_DATE", FieldType = TableFieldType.Date, FieldSize = 10, IsEmpty = true, CommentText = "成立日期", Text = founded });
            var ddl = new DBDropDownList { ID = "ddlDept", FieldName = "DEPT_ID", CodeTableName = "T_SYS_DEPT", TextField = "DEPT_NAME", ValueField = "DEPT_ID" };
            f.Add(ddl);
            // The list is bound after it is in the form, and dept is passed as the value to
            // select.
            DataOperator.BindDBDropDownList(ddl, dept);
        }

        /// <summary>The values the form's controls hold, joined by '|'.</summary>
        public static string FormText(Page p)
        {
            var s = new System.Collections.Generic.List<string>();
            // A control that is not a DBDropDownList is cast to DBTextBox. The joined order
            // follows CustomerForm: name|capital|founded|dept.
            foreach (Control c in p.Controls[1].Controls)
                s.Add(c is DBDropDownList d ? d.SelectedValue : ((DBTextBox)c).Text);
            return string.Join("|", s);
        }
    }
}
