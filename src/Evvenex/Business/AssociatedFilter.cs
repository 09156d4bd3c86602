/*
 * Builds cascading drop-down lists for an ASP.NET page. The Init methods query rows whose IS_VALID
 * column is 'Y' and turn them into JavaScript array declarations, which are kept in string fields.
 * BulidFilterScript wraps those arrays, together with client functions, into one script block.
 * Only the parent list gets server-side items; the child lists are emptied on the server and
 * refilled in the browser with the rows whose parent id matches the chosen parent value. Call the
 * constructor for the number of levels, then the Init method for each level, and only then the
 * BulidFilterScript overload with the same number of levels, because it reads the fields the Init
 * calls set.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Evvenex.DataAccess;

namespace Evvenex.Business
{

	/// <summary>
	/// Holds the drop-down controls and the script text for each level between the Init calls and
	/// the script build; one instance serves one set of linked lists.
	/// </summary>
	public class AssociatedFilter
	{
		/// <summary>
		/// JavaScript that declares and fills pId and pText, written by InitParentList.
		/// </summary>
		private string _parentArray;

		/// <summary>
		/// Declarations of childId, childText and parentId for the first child level, written by
		/// InitChildList; parentId holds the parent value each child row belongs to.
		/// </summary>
		private string _childArray;
		/// <summary>
		/// Same as _childArray for the second child level, with every array name ending in 2.
		/// </summary>
		private string _childArray2;

		/// <summary>
		/// The list whose selection drives the filtering; its ClientID is written into the script
		/// so the browser can find it.
		/// </summary>
		private DropDownList _parentList;
		private DropDownList _childList;
		private DropDownList _childList2;
		/// <summary>
		/// 级联二级列表：父列和一个子列
		/// </summary>
		/// <param name="parentList"></param>
		/// <param name="childList"></param>
		public AssociatedFilter(DropDownList parentList,DropDownList childList)
		{
			// Two-level setup: _childList2 and _childArray2 are left unset, so only
			// InitParentList, InitChildList and the two-argument BulidFilterScript fit this
			// instance.
			this._parentArray = String.Empty;
			this._childArray = String.Empty;
			this._parentList = parentList;
			this._childList = childList;
		}
		/// <summary>
		/// 级联三级列表：父列和两个子列
		/// </summary>
		/// <param name="parentList"></param>
		/// <param name="childList"></param>
		/// <param name="childList2"></param>
		public AssociatedFilter(DropDownList parentList,DropDownList childList,DropDownList childList2)
		{
			// Three-level setup: both child lists are filtered by the parent's value, not one by
			// the other, so the associateField given to InitChildList2 must also hold parent
			// values.
			this._parentArray = String.Empty;
			this._childArray = String.Empty;
			this._childArray2 = String.Empty;
			this._parentList = parentList;
			this._childList = childList;
			this._childList2 = childList2;
		}


		/// <summary>
		/// 对数据库数据进行过滤，并初始化数据到页面下拉列表中
		/// </summary>
		/// <param name="valueField"></param>
		/// <param name="textField"></param>
		/// <param name="tableName"></param>
		/// <param name="filterWhere"></param>
		public void InitParentList(string valueField,string textField,string tableName,string filterWhere)
		{
			string sqlString = string.Empty;
			string address = string.Empty;
			// A null or empty filter adds nothing; otherwise the text is joined with AND, e.g.
			// filterWhere "TYPE = 1" and valueField ID give "WHERE IS_VALID = 'Y'  AND TYPE = 1
			// ORDER BY ID".
			if(filterWhere != null && !filterWhere.Equals(string.Empty))
			{
				address=" AND " + filterWhere;
			}
			// Field and table names go into the SQL as given; sorting by valueField fixes one
			// order for both the server-side items and the script arrays, so index i refers to the
			// same row in each.
			sqlString = "SELECT " + valueField + "," + textField + 
						" FROM " + tableName + 
						" WHERE IS_VALID = 'Y' "+address+" ORDER BY "+valueField;

			DataSet dsList = new DataSet();
			dsList = DataAccess.OracleClient.ResultDataSet(sqlString);
			// Rows come from the first table of the result, and columns are looked up by the same
			// strings passed as valueField and textField, so these must match the column names the
			// query returns.
			int iDataCount = dsList.Tables[0].Rows.Count;
			
			// The array length is declared up front, e.g. three rows give "var pId = new
			// Array(3);", and each row then fills one slot.
			this._parentArray = " var pId = new Array(" + iDataCount.ToString() + ");\n" + 
				" var pText = new Array(" + iDataCount.ToString() + ");\n";
			// Clearing first makes a repeated call replace the items rather than append to them,
			// just as the script text is restarted above.
			this._parentList.Items.Clear();
			//初始化选择的下拉框
			for(int i = 0; i < iDataCount; ++ i)
			{
				ListItem tmpListItem = new ListItem();
				tmpListItem.Value = dsList.Tables[0].Rows[i][valueField].ToString();
				tmpListItem.Text = dsList.Tables[0].Rows[i][textField].ToString();
				this._parentList.Items.Add(tmpListItem);
                
				// Each value passes through JsEscape before it is placed between double quotes, so
				// quotes, backslashes or angle brackets in the data cannot end the string or the
				// script element; the browser decodes the escapes back to the original text.
				this._parentArray = this._parentArray +  
					" pId[" + i.ToString() + "] " + "= \"" + JsEscape(tmpListItem.Value) + "\";\n" +
					" pText[" + i.ToString() + "] " + "= \"" + JsEscape(tmpListItem.Text) + "\";\n";
			}
		}

		/// <summary>
		/// 对数据库数据进行过滤，把查询结果初始化到页面下拉列表中
		/// </summary>
		/// <param name="valueField"></param>
		/// <param name="textField"></param>
		/// <param name="associateField"></param>
		/// <param name="tableName"></param>
		/// <param name="filterWhere"></param>
		public void InitChildList(string valueField,string textField,string associateField,string tableName,string filterWhere)
		{
			//过滤条件
			string address = string.Empty;			
			if(filterWhere != null && !filterWhere.Equals(string.Empty))
			{
				address=" AND " + filterWhere;
			}

			string sqlString = string.Empty;
			// The associateField column links a child row to the parent list: its value must equal
			// a parent valueField value for the row to appear under that parent.
			sqlString = "SELECT " + valueField + "," + textField + "," + associateField +
						" FROM " + tableName + 
						" WHERE IS_VALID = 'Y' "+address+" ORDER BY "+valueField;
			DataSet dsList = new DataSet();
			dsList = DataAccess.OracleClient.ResultDataSet(sqlString);
			int iDataCount = dsList.Tables[0].Rows.Count;
			
			this._childArray = " var childId = new Array(" + iDataCount.ToString() + ");\n" + 
				" var childText = new Array(" + iDataCount.ToString() + ");\n" + 
				" var parentId = new Array(" + iDataCount.ToString() + ");\n";
			// Only the items are cleared here; FilterChild builds the options in the browser from
			// the arrays written below.
			this._childList.Items.Clear();
			
			for(int i = 0; i < iDataCount; ++ i)
			{
				// Each row fills the same index in three arrays, e.g. row 0 with values "10", "A",
				// "1" yields childId[0] = "10", childText[0] = "A", parentId[0] = "1".
				this._childArray = this._childArray + " childId[" + i.ToString() + "] " + "= \"" +
					JsEscape(dsList.Tables[0].Rows[i][valueField].ToString()) + "\";\n" +
					" childText[" + i.ToString() + "] " + "= \"" + JsEscape(dsList.Tables[0].Rows[i][textField].ToString()) + "\";\n" +
					" parentId[" + i.ToString() + "] " + "= \"" + JsEscape(dsList.Tables[0].Rows[i][associateField].ToString()) + "\";\n";
			}
		}
		/// <summary>
		/// 取得第二条数据并初始化
		/// </summary>
		/// <param name="valueField">自定义查询语句</param>
		/// <param name="textField"></param>
		/// <param name="associateField"></param>
		/// <param name="tableName"></param>
		/// <param name="filterWhere"></param>
		public void InitChildList2(string valueField,string textField,string associateField,string tableName,string filterWhere)
		{
			//过滤条件
			string address = string.Empty;			
			if(filterWhere != null && !filterWhere.Equals(string.Empty))
			{
				address=" AND " + filterWhere;
			}

			string sqlString = string.Empty;
			sqlString = "SELECT " + valueField + "," + textField + "," + associateField +
				" FROM " + tableName + 
				" WHERE IS_VALID = 'Y' "+address+" ORDER BY "+valueField;
			DataSet dsList = new DataSet();
			dsList = DataAccess.OracleClient.ResultDataSet(sqlString);
			int iDataCount = dsList.Tables[0].Rows.Count;
			
			// The names end in 2 so these declarations can share one script with the first child
			// level without overwriting its arrays.
			this._childArray2 = " var childId2 = new Array(" + iDataCount.ToString() + ");\n" + 
				" var childText2 = new Array(" + iDataCount.ToString() + ");\n" + 
				" var parentId2 = new Array(" + iDataCount.ToString() + ");\n";
			// _childList2 is set only by the three-list constructor, so this method needs that
			// constructor.
			this._childList2.Items.Clear();
			
			for(int i = 0; i < iDataCount; ++ i)
			{
				this._childArray2 = this._childArray2 + " childId2[" + i.ToString() + "] " + "= \"" +
					JsEscape(dsList.Tables[0].Rows[i][valueField].ToString()) + "\";\n" +
					" childText2[" + i.ToString() + "] " + "= \"" + JsEscape(dsList.Tables[0].Rows[i][textField].ToString()) + "\";\n" +
					" parentId2[" + i.ToString() + "] " + "= \"" + JsEscape(dsList.Tables[0].Rows[i][associateField].ToString()) + "\";\n";
			}
		}

		private static string JsEscape(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(char c in s)
			{
				// Control characters below space, and U+2028 and U+2029, which end a line inside
				// older JavaScript string literals, are escaped along with the rest; every other
				// character is copied unchanged.
				if(c == '\\' || c == '"' || c == '\'' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
					sb.Append("\\u" + ((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
		/// <summary>
		/// 级联二级列表：父列和一个子列
		/// </summary>
		/// <param name="parentTextObjectID"></param>
		/// <param name="childTextObjectID"></param>
		/// <returns></returns>
		public string BulidFilterScript(string parentTextObjectID,string childTextObjectID)
		{
			string strSqlScript = string.Empty;
		
			// The result is a complete script element. It must sit after both lists and the two
			// text fields in the markup, because its getElementById calls run as soon as it loads.
			strSqlScript = "<script language=javascript>\n";
			// The array declarations come first so the functions and the start-up calls below find
			// them defined.
			strSqlScript = strSqlScript + this._parentArray;
			strSqlScript = strSqlScript + this._childArray;

			strSqlScript = strSqlScript + " var parentlist = document.getElementById('" + this._parentList.ClientID + "');\n";
			strSqlScript = strSqlScript + " var childlist = document.getElementById('" + this._childList.ClientID + "');\n";
			// parentTextObjectID and childTextObjectID are client ids of page fields that receive
			// the chosen values; they are inserted unescaped between single quotes.
			strSqlScript = strSqlScript + " var parentObj = document.getElementById('" + parentTextObjectID + "');\n";
			strSqlScript = strSqlScript + " var childObj = document.getElementById('" + childTextObjectID + "');\n";

			// FilterChild rebuilds the child options for one parent value. It empties the list,
			// adds a placeholder with an empty value, then adds each row whose parentId equals
			// pId, reselecting the one whose id matches the value stored in childObj. Example:
			// parentId ["1","1","2"] with pId "1" gives the placeholder plus two options; if
			// childObj holds childId[1], selectedIndex becomes 2.
			strSqlScript = strSqlScript + " function FilterChild(pId) { " + 
				
				"     childlist.options.length = 0;" + "\r\n" +
				"                            " + "\r\n" +
				"\t\t\t\t\t\t\t\tvar newOption = document.createElement('option');" + "\r\n" +
				"\t\t\t\t\t\t\t\tnewOption.value = '';" + "\r\n" +
				"\t\t\t\t\t\t\t\tnewOption.text = '" + "请选择..." + "';" + "\r\n" +
				"\t\t\t\t\t\t\t\tchildlist.options.add(newOption);" + "\r\n" +
				"\t\t\t\t\t\t\t\tvar oldValue = childObj.value;" + "\r\n" +
				"" + "\r\n" +
				"\t\t\t\t\t\t\t\tfor(var i=0; i < childId.length; i++) {" + "\r\n" +
				"\t\t\t\t\t\t\t\t\tif(parentId[i] == pId) {" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tvar newElement = document.createElement('option');" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tnewElement.value = childId[i];" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tnewElement.text = childText[i];" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tchildlist.options.add(newElement);" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tif (childId[i] == oldValue) childlist.selectedIndex = childlist.options.length - 1;" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t}" + "\r\n" +
				"\t\t\t\t\t\t\t\t}" + "\r\n" +
				"\t\t\t\t\t\t\t\tif (childlist.options.length > 0) {" + "\r\n" +
				"\t\t\t\t\t\t\t\t\tChildChange(childlist.selectedIndex);" + "\r\n" +
				"\t\t\t\t\t\t\t\t}\t      \t   " + "\r\n" +
				"\t\t\t\t\t\t\t} ";

			// ParentChange skips index -1 (nothing selected), refilters the children, copies the
			// parent value into parentObj when that field exists, and then records the child
			// selection.
			strSqlScript = strSqlScript + "\n" +
				" function ParentChange(index) { \n" +
				"   if(index != -1) { \n" +
				"      FilterChild(parentlist.options[index].value);\n" +
				"      if (parentObj != null) { \n" +
				"         parentObj.value = document.getElementById('" + this._parentList.ClientID + "').options[index].value;\n" +
				"      } \n" +
				"      ChildChange(childlist.selectedIndex);\n" +
				"    } \n" + " }";

			// Copies the chosen child value into childObj; when the placeholder is selected this
			// writes an empty string.
			strSqlScript = strSqlScript + "\n" +
				" function ChildChange(index) { \n" +
				"   if(index != -1) { \n" +
				"      if (childObj != null) { \n" +
				"         childObj.value = document.getElementById('" + this._childList.ClientID + "').options[index].value;\n" +
				"      } \n" +
				"    } \n" + " }";

			// Assigning the onchange property replaces any handler already on the list; inside the
			// created function, this is the list itself.
			strSqlScript = strSqlScript + "\n" +
				" parentlist.onchange = new Function('ParentChange(this.selectedIndex);');";

			strSqlScript = strSqlScript + "\n" +
				" childlist.onchange = new Function('ChildChange(this.selectedIndex);');";

			// On load the script syncs the text fields with the lists' current selections, so a
			// page rendered with a parent already chosen shows that parent's children at once.
			strSqlScript = strSqlScript + "\n" +
				" ParentChange(parentlist.selectedIndex);";

			strSqlScript = strSqlScript + "\n" +
				" ChildChange(childlist.selectedIndex);";

			// The final refilter runs after ChildChange has stored the current child value in
			// childObj, so the rebuilt list reselects it.
			strSqlScript = strSqlScript + "\n" +
				" if(parentlist.selectedIndex != -1) {FilterChild(parentlist.options[parentlist.selectedIndex].value);}";
			
			strSqlScript = strSqlScript + "\n </script>";

			return strSqlScript;
		}
        
		/// <summary>
		/// 级联三级列表：父列和两个子列
		/// </summary>
		/// <param name="parentTextObjectID"></param>
		/// <param name="childTextObjectID"></param>
		/// <param name="childTextObjectID2"></param>
		/// <returns></returns>
		public string BulidFilterScript(string parentTextObjectID,string childTextObjectID,string childTextObjectID2)
		{
			string strSqlScript = string.Empty;
		
			strSqlScript = "<script language=javascript>\n";
			strSqlScript = strSqlScript + this._parentArray;
			strSqlScript = strSqlScript + this._childArray;
			// Both child levels' arrays are included; without InitChildList2 the browser has no
			// childId2 and FilterChild below fails on it.
			strSqlScript = strSqlScript + this._childArray2;

			strSqlScript = strSqlScript + " var parentlist = document.getElementById('" + this._parentList.ClientID + "');\n";
			strSqlScript = strSqlScript + " var childlist = document.getElementById('" + this._childList.ClientID + "');\n";
			strSqlScript = strSqlScript + " var childlist2 = document.getElementById('" + this._childList2.ClientID + "');\n";
			strSqlScript = strSqlScript + " var parentObj = document.getElementById('" + parentTextObjectID + "');\n";
			strSqlScript = strSqlScript + " var childObj = document.getElementById('" + childTextObjectID + "');\n";
			strSqlScript = strSqlScript + " var childObj2 = document.getElementById('" + childTextObjectID2 + "');\n";

			// This FilterChild fills both child lists from the same parent value pId, each with
			// its own placeholder and its own remembered value from childObj or childObj2. The
			// second list is matched on parentId2, so it never depends on what is chosen in the
			// first list.
			strSqlScript = strSqlScript + " function FilterChild(pId) { " + 
				"     " + "\r\n" +
				"                                /////////////////////////////////////// ChildList1" + "\r\n" +
				"                                childlist.options.length = 0;" + "\r\n" +
				"\t\t\t\t\t\t\t\tvar newOption = document.createElement('option');" + "\r\n" +
				"\t\t\t\t\t\t\t\tnewOption.value = '';" + "\r\n" +
				"\t\t\t\t\t\t\t\tnewOption.text = '" + "请选择..." + "';" + "\r\n" +
				"\t\t\t\t\t\t\t\tchildlist.options.add(newOption);" + "\r\n" +
				"\t\t\t\t\t\t\t\tvar oldValue = childObj.value;" + "\r\n" +
				"" + "\r\n" +
				"\t\t\t\t\t\t\t\tfor(var i=0; i < childId.length; i++) {" + "\r\n" +
				"\t\t\t\t\t\t\t\t\tif(parentId[i] == pId) {" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tvar newElement = document.createElement('option');" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tnewElement.value = childId[i];" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tnewElement.text = childText[i];" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tchildlist.options.add(newElement);" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tif (childId[i] == oldValue) childlist.selectedIndex = childlist.options.length - 1;" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t}" + "\r\n" +
				"\t\t\t\t\t\t\t\t}" + "\r\n" +
				"\t\t\t\t\t\t\t\tif (childlist.options.length > 0) {" + "\r\n" +
				"\t\t\t\t\t\t\t\t\tChildChange1(childlist.selectedIndex);" + "\r\n" +
				"\t\t\t\t\t\t\t\t}\t      \t   " + "\r\n" +
				"" + "\r\n" +
                "                                /////////////////////////////////////// ChildList2" + "\r\n" +
                "                                childlist2.options.length = 0;" + "\r\n" +
				"\t\t\t\t\t\t\t\tvar newOption2 = document.createElement('option');" + "\r\n" +
				"\t\t\t\t\t\t\t\tnewOption2.value = '';" + "\r\n" +
				"\t\t\t\t\t\t\t\tnewOption2.text = '" + "请选择..." + "';" + "\r\n" +
				"\t\t\t\t\t\t\t\tchildlist2.options.add(newOption2);" + "\r\n" +
				"\t\t\t\t\t\t\t\tvar oldValue2 = childObj2.value;" + "\r\n" +
				"" + "\r\n" +
				"\t\t\t\t\t\t\t\tfor(var i=0; i < childId2.length; i++) {" + "\r\n" +
				"\t\t\t\t\t\t\t\t\tif(parentId2[i] == pId) {" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tvar newElement = document.createElement('option');" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tnewElement.value = childId2[i];" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tnewElement.text = childText2[i];" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tchildlist2.options.add(newElement);" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t\tif (childId2[i] == oldValue2) childlist2.selectedIndex = childlist2.options.length - 1;" + "\r\n" +
				"\t\t\t\t\t\t\t\t\t}" + "\r\n" +
				"\t\t\t\t\t\t\t\t}" + "\r\n" +
				"\t\t\t\t\t\t\t\tif (childlist2.options.length > 0) {" + "\r\n" +
				"\t\t\t\t\t\t\t\t\tChildChange2(childlist2.selectedIndex);" + "\r\n" +
				"\t\t\t\t\t\t\t\t}" + "\r\n" +
                "                                //////////////////////////////////////////////////\t      \t   "  + "\r\n" +
				"\t\t\t\t\t\t\t} ";

			// After refiltering, both child fields are synced, because FilterChild may have
			// changed either selection.
			strSqlScript = strSqlScript + "\n" +
				" function ParentChange(index) { \n" +
				"   if(index != -1) { \n" +
				"      FilterChild(parentlist.options[index].value);\n" +
				"      if (parentObj != null) { \n" +
				"         parentObj.value = document.getElementById('" + this._parentList.ClientID + "').options[index].value;\n" +
				"      } \n" +
				"      ChildChange1(childlist.selectedIndex);\n" +
                "      ChildChange2(childlist2.selectedIndex);\n" +
				"    } \n" + " }";

			strSqlScript = strSqlScript + "\n" +
				" function ChildChange1(index) { \n" +
				"   if(index != -1) { \n" +
				"      if (childObj != null) { \n" +
				"         childObj.value = document.getElementById('" + this._childList.ClientID + "').options[index].value;\n" +
				"      } \n" +
				"    } \n" + " }";

            // Mirrors ChildChange1 for the second list and childObj2.
            strSqlScript = strSqlScript + "\n" +
				" function ChildChange2(index) { \n" +
				"   if(index != -1) { \n" +
                "      if (childObj2 != null) { \n" +
				"         childObj2.value = document.getElementById('" + this._childList2.ClientID + "').options[index].value;\n" +
				"      } \n" +
				"    } \n" + " }";

			strSqlScript = strSqlScript + "\n" +
				" parentlist.onchange = new Function('ParentChange(this.selectedIndex);');";

			strSqlScript = strSqlScript + "\n" +
				" childlist.onchange = new Function('ChildChange1(this.selectedIndex);');";

            // Each child list gets its own handler, so changing one child never touches the other
            // child's field.
            strSqlScript = strSqlScript + "\n" +
				" childlist2.onchange = new Function('ChildChange2(this.selectedIndex);');";

			strSqlScript = strSqlScript + "\n" +
				" ParentChange(parentlist.selectedIndex);";

			strSqlScript = strSqlScript + "\n" +
				" ChildChange1(childlist.selectedIndex);";

            strSqlScript = strSqlScript + "\n" +
				" ChildChange2(childlist2.selectedIndex);";

			// As in the two-level script, this final refilter keeps both stored child values
			// selected.
			strSqlScript = strSqlScript + "\n" +
				" if(parentlist.selectedIndex != -1) {FilterChild(parentlist.options[parentlist.selectedIndex].value);}";
			
			strSqlScript = strSqlScript + "\n </script>";

			return strSqlScript;
		}
	}
}
