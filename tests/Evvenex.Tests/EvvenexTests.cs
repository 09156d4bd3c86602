/*
 * Exercises the Evvenex business, data access and control classes through a hosted ASP.NET site.
 * Each job gets a live Page plus its argument array and returns a string for the test to assert
 * on. Save and Read wrap the customer form: CustomerForm fills the page's controls, DataOperator
 * saves or selects T_COMP_CUSTOMER by CUST_ID, and FormText reports the field values joined by |.
 * The tests cover key generation, page-bound save, select, update and delete, validation, login
 * and cookies, rights checks, and generated script and markup.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Evvenex.Business;
using Evvenex.Business.CompUserClass;
using Evvenex.Business.KeyGen;
using Evvenex.Common;
using Evvenex.DataAccess;
using Evvenex.DBControls;
using Evvenex.Example;
using Xunit;
using static Evvenex.Example.Program;

// Each job runs on a page of the ASP.NET host, as the site's pages call it; the database starts from its schema.
public class EvvenexTests
{
    /// <summary>
    /// Created once for the class. Start removes the Data folder under the output directory before
    /// the host starts, so no files from an earlier run remain.
    /// </summary>
    static readonly WebHost Web = Start();
    /// <summary>
    /// The date in yyyyMMdd form, which replaces {d} in the expected key patterns.
    /// </summary>
    static readonly string Today = DateTime.Now.ToString("yyyyMMdd");

    static WebHost Start()
    {
        string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
        if (Directory.Exists(data)) Directory.Delete(data, true);
        return WebHost.Start();
    }

    /// <summary>
    /// Hands the job and its arguments to the host, which runs it on a page and returns its string.
    /// </summary>
    static string Run(Func<Page, object[], string> job, params object[] args) => Web.Run(job, args);

    /// <summary>
    /// Fills the customer form and saves it under the given key, returning True or False as text.
    /// The default department is 20001.
    /// </summary>
    static string Save(string key, string name = "Acme", string capital = "1250.50", string date = "2009-03-05", string dept = "20001") => Run((p, a) =>
    {
        CustomerForm(p, (string)a[1], (string)a[2], (string)a[3], (string)a[4]);
        return DataOperator.SaveData(Operator, "T_COMP_CUSTOMER", p, "CUST_ID", (string)a[0], PkFormatType.HasDateFiveByte).ToString();
    }, key, name, capital, date, dept);

    /// <summary>
    /// Blanks the form, selects the row into it, and returns the select result, a colon, then the
    /// form's text.
    /// </summary>
    static string Read(string key) => Run((p, a) =>
    {
        CustomerForm(p, "", "", "", "");
        return DataOperator.SelectData(Operator, "T_COMP_CUSTOMER", p, "CUST_ID", (string)a[0]) + ":" + FormText(p);
    }, key);

    [Theory]
    [InlineData("T_SYS_DEPT_TYPE", PkFormatType.NoDateTwoByte, "", "^03$", 1)]
    [InlineData("T_SYS_POSITION", PkFormatType.NoDateThreeByte, "", "^003$", 1)]
    [InlineData("T_SYS_USERS", PkFormatType.NoDateFourByte, "", "^0004$", 1)]
    [InlineData("T_COMP_VISIT", PkFormatType.HasDateFiveByte, "", "^{d}\\d{6}$", 1)]
    [InlineData("T_COMP_VISIT", PkFormatType.HasPostalcodeDateFiveByte, "", "^063000{d}\\d{6}$", 1)]
    [InlineData("T_COMP_MANAGER", PkFormatType.HasDepIDTwoByte, "20001", "^2000101$", 1)]
    [InlineData("T_COMP_MANAGER", PkFormatType.HasDepIDTwoByte, "20002", "^2000201$", 1)]
    [InlineData("T_COMP_VISIT", PkFormatType.KeyGenDateThreeEx, "VISIT_NO", "^{d}001$", 1)]
    public void KeysFactory_GivesConsecutiveKeysOfEachFormat(string table, PkFormatType type, string dep, string pattern, int step)
    {
        // Two keys from the same generator are joined by a space and split apart, so that
        // consecutive keys can be compared.
        string[] k = Run((p, a) =>
        {
            IKeyGen gen = KeysFactory.Key().GetKeyGen((string)a[0], (PkFormatType)a[1], (string)a[2]);
            return gen.GetKey() + " " + gen.GetKey();
        }, table, type, dep).Split(' ');
        // {d} becomes today's date. For HasDepIDTwoByte with 20001, the first key is 2000101: the
        // department id followed by a two-digit counter.
        Assert.Matches(pattern.Replace("{d}", Today), k[0]);
        // Keys are parsed as decimal because date-prefixed keys run to 14 digits or more, beyond
        // int. For 2000101 the next key must be 2000102.
        Assert.Equal(decimal.Parse(k[0]) + step, decimal.Parse(k[1]));
    }

    [Fact]
    public void PrimaryKeys_DrawTheSequencePadded()
    {
        // The first number is drawn by name from SEQ_EVVENEX and the second by PrimaryKeyAuto. The
        // assertion expects the second to be exactly one more than the first.
        string[] k = Run((p, a) => PrimaryKeys.CreatePrimayKey("SEQ_EVVENEX") + " " + PrimaryKeys.PrimaryKeyAuto()).Split(' ');
        Assert.Matches("^\\d{6}$", k[0]);
        Assert.Equal(int.Parse(k[0]) + 1, int.Parse(k[1]));
    }

    [Fact]
    public void SaveData_InsertsPageFieldsUnderANewKey()
    {
        string r = Run((p, a) =>
        {
            CustomerForm(p, "Acme", "1250.50", "2009-03-05", "20002");
            return DataOperator.SaveData(Operator, "T_COMP_CUSTOMER", p, "CUST_ID", PkFormatType.HasDateFiveByte) + " " + DataOperator.pk + " " +
                OracleClient.ResultSaler("SELECT CUST_NAME || '/' || DEPT_ID || '/' || OPERATE_MAN || '/' || OPERATE_COM FROM T_COMP_CUSTOMER WHERE CUST_ID = '" + DataOperator.pk + "'");
        });
        Assert.Matches("^True " + Today + "\\d{6} Acme/20002/admin/127.0.0.1$", r);
    }

    [Fact]
    public void SaveData_ByParentIdAndSaveDataStr_GiveTheirKeys()
    {
        string r = Run((p, a) =>
        {
            // p.Controls[1] is the container that CustomerForm fills in other tests. Here it holds
            // only a MANAGER_NAME box.
            p.Controls[1].Controls.Add(new DBTextBox { FieldName = "MANAGER_NAME", FieldSize = 30, Text = "Li" });
            // Both saves with parent id 30001 succeed, and the count of 2 keys starting with 30001
            // shows each save made its own key under that prefix. SaveDataStr returns the new key
            // itself rather than a flag.
            return DataOperator.SaveData(Operator, "T_COMP_MANAGER", p, "MANAGER_ID", "30001") + " " + DataOperator.SaveData(Operator, "T_COMP_MANAGER", p, "MANAGER_ID", "30001") + " " +
                DataOperator.SaveDataStr(Operator, "T_COMP_MANAGER", p, "MANAGER_ID", PkFormatType.HasPostalcodeDateFiveByte) + " " +
                OracleClient.ResultDataSet("SELECT MANAGER_ID FROM T_COMP_MANAGER WHERE MANAGER_ID LIKE '30001%'").Tables[0].Rows.Count;
        });
        Assert.Matches("^True True 063000" + Today + "\\d{6} 2$", r);
    }

    [Fact]
    public void SelectData_FillsThePage()
    {
        Assert.Equal("True", Save("S1"));
        // Capital 1250.50 reads back as 1250.5. A missing key gives False and empty fields, while
        // the department field still reads 10001.
        Assert.Equal("True:Acme|1250.5|2009-03-05|20001", Read("S1"));
        Assert.Equal("False:|||10001", Read("nothing"));
    }

    [Fact]
    public void UpdateData_WritesPageFields_EmptyAsNull()
    {
        Save("U1");
        Assert.Equal("True", Run((p, a) =>
        {
            // The empty capital is written as null and reads back empty, and 2010/4/6 reads back
            // as 2010-04-06.
            CustomerForm(p, "Acme Ltd", "", "2010/4/6", "20002");
            return DataOperator.UpdateData(Operator, "T_COMP_CUSTOMER", p, "CUST_ID", "U1").ToString();
        }));
        Assert.Equal("True:Acme Ltd||2010-04-06|20002", Read("U1"));
    }

    [Fact]
    public void DeleteData_Hard_AndDeleteNonDropData_Soft()
    {
        Save("D1"); Save("D2"); Save("D3");
        // D3 is only marked with IS_VALID N. The list D1,'D2' removes both rows whether or not an
        // id is quoted, so deleting D1 again returns False.
        Assert.Equal("True True False N", Run((p, a) => DataOperator.DeleteNonDropData("T_COMP_CUSTOMER", "CUST_ID", "D3") + " " +
            DataOperator.DeleteData("T_COMP_CUSTOMER", "CUST_ID", "D1,'D2'") + " " + DataOperator.DeleteData("T_COMP_CUSTOMER", "CUST_ID", "D1") + " " +
            OracleClient.ResultSaler("SELECT IS_VALID FROM T_COMP_CUSTOMER WHERE CUST_ID = 'D3'")));
    }

    [Theory]
    [InlineData("", "10001,20001,20002")]
    [InlineData("1=1", "10001,20001,20002,20003")]
    [InlineData("DEPT_TYPE_ID='02'", "20001,20002")]
    public void BindDBDropDownList_FillsFromCodeTable(string where, string values)
    {
        // An empty Where gives three departments while 1=1 gives four, so an empty filter and 1=1
        // select differently.
        Assert.Equal(values + " 20002", Run((p, a) =>
        {
            var ddl = new DBDropDownList { FieldName = "DEPT_ID", CodeTableName = "T_SYS_DEPT", TextField = "DEPT_NAME", ValueField = "DEPT_ID", Where = (string)a[0] };
            p.Controls[1].Controls.Add(ddl);
            // The page-level call binds the list found on the page. The two-argument call below
            // binds this one control and selects 20002.
            DataOperator.BindDBDropDownList(p);
            var v = new string[ddl.Items.Count];
            for (int i = 0; i < v.Length; i++) v[i] = ddl.Items[i].Value;
            ddl.Where = (string)a[0];
            DataOperator.BindDBDropDownList(ddl, "20002");
            return string.Join(",", v) + " " + ddl.SelectedValue;
        }, where));
    }

    [Theory]
    [InlineData("Acme", "12.5", "2009-03-05", "|12.5")]
    [InlineData("", "", "", "错误：\\r\\n客户名称不能为空！\\r\\n|0")]
    [InlineData("Acme", "1a", "2009-13-05", "错误：\\r\\n1:注册资本输入有误！\\r\\n2:成立日期输入有误！\\r\\n|1a")]
    [InlineData("Acme", "1234567890123", "2009/3/5", "错误：\\r\\n注册资本超出允许输入长度！\\r\\n|1234567890123")]
    [InlineData("Acme", "12.5", "2009-3-32", "错误：\\r\\n1:成立日期输入有误！\\r\\n|12.5")]
    public void PageValidator_ReportsEachBadField(string name, string capital, string date, string expected)
    {
        Assert.Equal(expected, Run((p, a) =>
        {
            CustomerForm(p, (string)a[0], (string)a[1], (string)a[2], "");
            // Format errors are numbered 1:, 2:, while the empty-name and too-long messages are
            // not. An empty capital box is set to 0 by the check, and other text stays as typed.
            return PageValidator.RetrunErrorMessage(p) + "|" + ((DBTextBox)p.Controls[1].Controls[1]).Text;
        }, name, capital, date));
    }

    [Theory]
    [InlineData("1234", 4, 0, PageValidatorType.IntValidator, true)]
    [InlineData("12345", 4, 0, PageValidatorType.IntValidator, false)]
    [InlineData("12345678.12", 10, 2, PageValidatorType.SingleValidator, true)]
    [InlineData("12", 10, 2, PageValidatorType.SingleValidator, true)]
    [InlineData("1a", 10, 2, PageValidatorType.SingleValidator, false)]
    [InlineData("1234567890", 10, 2, PageValidatorType.SingleValidator, false)]
    [InlineData("1.234", 10, 2, PageValidatorType.SingleValidator, false)]
    [InlineData("2009-03-05", 10, 0, PageValidatorType.DateValidator, true)]
    [InlineData("20090305", 10, 0, PageValidatorType.DateValidator, true)]
    [InlineData("2009-3-5", 10, 0, PageValidatorType.DateValidator, false)]
    [InlineData("anything", 1, 0, PageValidatorType.StringValidator, true)]
    public void TextValidatorMethod_Rules(string value, int length, int decimals, PageValidatorType type, bool ok)
    {
        // The message is the field name plus a fixed suffix, or empty when the value is valid.
        // With length 10 and 2 decimals, 12345678.12 fits, 1234567890 fails and 1.234 has one
        // decimal too many. Dates need either two-digit parts or eight digits, and StringValidator
        // accepts eight characters even with length 1.
        Assert.Equal(ok ? "" : "金额输入有误！", TextValidatorMethod.ReturnErrMessage(value, "金额", length, decimals, type));
    }

    [Theory]
    [InlineData("ADMIN", "admin", 1)]
    [InlineData("admin", "wrong", -1)]
    [InlineData("nobody", "x", -1)]
    [InlineData("clerk", "clerk", 0)]
    [InlineData("teller", "teller", 1)]
    public void UserLogin_ResultCodes(string user, string password, int code)
    {
        // Earlier cookies are cleared so that ALLOW_DELETE reflects only this login.
        Web.ClearCookies();
        // Code 1 comes with Popedom 0101,0102 in session, and -1 covers both a wrong password and
        // an unknown user. ADMIN logging in shows that the user name match ignores case.
        Assert.Equal(code + (code == 1 ? " 0101,0102" : " "), Run((p, a) =>
        {
            UserAccess.UserLogin((string)a[0], (string)a[1], out int c);
            return c + " " + HttpContext.Current.Session["Popedom"];
        }, user, password));
        // ALLOW_DELETE is Y only after a code-1 login and absent otherwise.
        Assert.Equal(code == 1 ? "Y" : null, Web.Cookie("ALLOW_DELETE"));
    }

    [Fact]
    public void UserLogin_CookiesAreReadBack_AndUserExitClearsThem()
    {
        Web.ClearCookies();
        Run((p, a) => { UserAccess.UserLogin("admin", "admin", out int c); return ""; });
        // Login sets no password cookie.
        Assert.Null(Web.Cookie("password"));
        Assert.Equal("0001 Administrator 10001 Y 0101,0102", Run((p, a) => UserAccess.CookRead("userID") + " " + UserAccess.CookRead("trueName") + " " +
            UserAccess.CookRead("deptID") + " " + UserAccess.CookRead("ALLOW_INSERT") + " " + HttpContext.Current.Session["Popedom"]));
        Run((p, a) => { UserAccess.UserExit(); return ""; });
        // After UserExit only the session id cookie remains, and Popedom is gone from the session.
        Assert.Equal(new[] { "ASP.NET_SessionId" }, Web.CookieNames());
        Assert.Equal("", Run((p, a) => "" + HttpContext.Current.Session["Popedom"]));
    }

    [Fact]
    public void CookWrite_CookRead_CookDel()
    {
        Web.ClearCookies();
        Run((p, a) => { UserAccess.CookWrite("note", "a b&c"); return ""; });
        // CookWrite stores the value URL-encoded, with the space as + and & as %26, and CookRead
        // decodes it again.
        Assert.Equal("a+b%26c", Web.Cookie("note"));
        Assert.Equal("a b&c", Run((p, a) => UserAccess.CookRead("note")));
        Run((p, a) => { UserAccess.CookDel("note"); return ""; });
        // After CookDel, CookRead returns an empty string, not null.
        Assert.Equal("", Run((p, a) => UserAccess.CookRead("note")));
    }

    [Fact]
    public void Rights_GNQX_AllowAccess_IsUserExist()
    {
        // AllowAccess is true for 01 against 0101,0102, but false for 02 and for an empty list.
        // IsUserExist trims and ignores case, finding ' Admin '.
        Assert.Equal("0101,0102 True False False True False", Run((p, a) => UserAccess.GNQX("0001") + " " + UserAccess.AllowAccess("01", "0101,0102") + " " +
            UserAccess.AllowAccess("02", "0101,0102") + " " + UserAccess.AllowAccess("01", "") + " " + UserAccess.IsUserExist(" Admin ") + " " + UserAccess.IsUserExist("nobody")));
    }

    [Fact]
    public void ModifyPassword_ChecksConfirmationAndStoresHash()
    {
        Assert.Equal("-1 1 0 1 -1 0", Run((p, a) =>
        {
            // A confirmation that differs gives -1, but NEW against new passes, so that comparison
            // ignores case.
            string r = UserAccess.ModifyPassword("clerk", "new", "old") + " " + UserAccess.ModifyPassword("clerk", "new", "NEW");
            // c1 is 0, the same code clerk's own login gave above. After the password goes back to
            // clerk, new gives -1, and an unknown user gives 0.
            UserAccess.UserValidity("clerk", "New", out int c1);
            r += " " + c1 + " " + UserAccess.ModifyPassword("clerk", "clerk", "clerk");
            UserAccess.UserValidity("clerk", "new", out int c2);
            return r + " " + c2 + " " + UserAccess.ModifyPassword("nobody", "a", "a");
        }));
    }

    [Fact]
    public void CheckTS_EnablesWhenTheUserHasTheRow()
    {
        Assert.Equal("False True", Run((p, a) =>
        {
            var ch = new HtmlInputCheckBox();
            // The padded code ' SQHJ01 ' still finds the row, so with value 1 the box stays
            // enabled, while value 2 disables it.
            UserAccess.CheckTS("0001", " SQHJ01 ", ch, "1");
            string r = ch.Disabled + " ";
            UserAccess.CheckTS("0001", "SQHJ01", ch, "2");
            return r + ch.Disabled;
        }));
    }

    [Fact]
    public void AssociatedFilter_LoadsListsAndScript()
    {
        string s = Run((p, a) =>
        {
            var f = p.Controls[1].Controls;
            DropDownList parent = new DropDownList { ID = "ddlType" }, child = new DropDownList { ID = "ddlDept" };
            f.Add(parent); f.Add(child);
            var filter = new AssociatedFilter(parent, child);
            // The parent list holds department types. The child list takes departments linked by
            // DEPT_TYPE_ID and leaves out 20002.
            filter.InitParentList("DEPT_TYPE_ID", "DEPT_TYPE_NAME", "T_SYS_DEPT_TYPE", "");
            filter.InitChildList("DEPT_ID", "DEPT_NAME", "DEPT_TYPE_ID", "T_SYS_DEPT", "DEPT_ID <> '20002'");
            // The script embeds parent and child ids as arrays and finds the two lists and the two
            // hidden fields by element id.
            return parent.Items.Count + "|" + filter.BulidFilterScript("hidType", "hidDept");
        });
        Assert.StartsWith("2|<script", s);
        foreach (string part in new[] { "pText[1] = \"Branch\"", "var childId = new Array(2)", "childId[1] = \"20001\"", "parentId[1] = \"02\"", "getElementById('ddlType')", "getElementById('hidDept')" })
            Assert.Contains(part, s);
        // run on a small page: Branch is chosen and the hidden field holds the department chosen before
        const string page = "var els = {}; function sel(id, vals, idx) { var o = []; var s = { options: o, selectedIndex: idx };" +
            " o.add = function (e) { o.push(e); if (o.length == 1) s.selectedIndex = 0; }; for (var i = 0; i < vals.length; i++) o.push({ value: vals[i] }); els[id] = s; }" +
            " var document = { getElementById: function (id) { return els[id]; }, createElement: function () { return {}; } };" +
            " sel('ddlType', ['01', '02'], 1); sel('ddlDept', [], -1); els.hidType = { value: '02' }; els.hidDept = { value: '20001' };";
        // The first line, holding the opening tag, and the closing tag are cut off, so Jint runs
        // only the script body after the stub page. The stub's add selects the first option
        // pushed, as a browser select does.
        var js = new Jint.Engine().Execute(page).Execute(s.Substring(s.IndexOf('\n') + 1).Replace("</script>", ""));
        // With type 02 chosen, the department list ends at index 1 and the hidden department keeps
        // 20001.
        Assert.Equal("20001 1", js.Evaluate("els.hidDept.value + ' ' + els.ddlDept.selectedIndex").ToString());
    }

    [Fact]
    public void DataGridView_RunsTheStoredSql()
    {
        Save("G1", "Grid Co");
        Assert.Equal("True Grid Co", Run((p, a) =>
        {
            var v = new DataGridView();
            // ReturnDataView gives the table's brief list, and ReturnDataParticularInfo gives the
            // full rows for the given ids.
            var brief = v.ReturnDataView("T_COMP_CUSTOMER").Tables[0];
            return (brief.Select("CUST_ID = 'G1'").Length == 1) + " " + v.ReturnDataParticularInfo("T_COMP_CUSTOMER", new[] { "G1" }).Tables[0].Rows[0]["CUST_NAME"];
        }));
    }

    [Fact]
    public void PiePicture_DrawsOneSlicePerValue()
    {
        string s = new PiePicture().ShowPie(new[] { new[] { "25", "A" }, new[] { "75", "B" } });
        Assert.StartsWith("<script language=javascript>", s);
        Assert.Contains("title='A'", s);
        // The first slice opens with a line to the top of a radius-2000 circle. The second starts
        // at (2000,0), a quarter turn on, matching 25 of 100.
        Assert.Contains("fillcolor='#00D0FF' strokecolor='black' path='m0,0 l 0,-2000 ar -2000,-2000,2000,2000,2000,0,0,-2000", s);
        Assert.Contains("fillcolor='#FF10D0' strokecolor='black' path='m0,0 l 2000,0 ar", s);
    }

    [Fact]
    public void CompDyQueryInput_ReturnsTheConfiguredItems()
    {
        // Each quick-input type yields dataset XML whose columns are its configured items.
        // Newlines are removed before comparing.
        Assert.Equal("<NewDataSet><Table1><CUST_NAME/><REG_CAPITAL/></Table1></NewDataSet>|<NewDataSet><Table1><DUNS_NO/></Table1></NewDataSet>",
            Run((p, a) => new CompDyQueryInputItemCollection().ReturnXml(CompDyQuickInputType.BaseInfo) + "|" + new CompDyQueryInputItemCollection().ReturnXml(CompDyQuickInputType.DnbInfo)).Replace("\n", ""));
    }
}
