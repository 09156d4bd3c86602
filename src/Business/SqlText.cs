/*
 * Helpers that prepare input values for SQL text built by concatenation in this namespace. Each
 * helper returns null unchanged.
 */
using System;
using System.Text;

namespace Business
{
	/// <summary>
	/// 拼接SQL语句时对输入值进行处理
	/// </summary>
	internal static class SqlText
	{
		/// <summary>
		/// 字符串值中的单引号转义
		/// </summary>
		public static string Quote(string value)
		{
			if(value == null)
				return value;
			return value.Replace("'","''");
		}

		/// <summary>
		/// ID或ID列表只保留数字、逗号、负号和空格
		/// </summary>
		public static string IdList(string value)
		{
			if(value == null)
				return value;
			StringBuilder sb = new StringBuilder();
			foreach(char ch in value)
			{
				// For example, "3, 5;x" becomes "3, 5".
				if((ch >= '0' && ch <= '9') || ch == ',' || ch == '-' || ch == ' ')
					sb.Append(ch);
			}
			return sb.ToString();
		}

		/// <summary>
		/// 日期值去掉日期分隔符#
		/// </summary>
		public static string DateText(string value)
		{
			if(value == null)
				return value;
			return value.Replace("#","");
		}
	}
}
