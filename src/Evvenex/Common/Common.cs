/*
 * Small shared types for the web pages: the signed-in operator, a table with its fields, and a
 * hash helper. TableInfo starts with an empty Fields list that callers fill. Each TableField fixes
 * its name, type, size and value when it is built.
 */
using System.Collections.Generic;
using System.Web.Security;

namespace Evvenex.Common
{
	/// <summary>The signed-in operator, written into the audit columns.</summary>
	public class UserInfo
	{
		public UserInfo(string userName, string hostIP) { UserName = userName; HostIP = hostIP; }
		public string UserName { get; }
		public string HostIP { get; }
	}

	public enum TableFieldType { Char, Number, Date }

	public class TableField
	{
		public TableField(string fieldName, TableFieldType fieldType, int fieldSize, string fieldValue)
		{
			FieldName = fieldName; FieldType = fieldType; FieldSize = fieldSize; FieldValue = fieldValue;
		}
		public string FieldName { get; }
		public TableFieldType FieldType { get; }
		public int FieldSize { get; }
		public string FieldValue { get; }
	}

	/// <summary>A table and the fields a page holds for it.</summary>
	public class TableInfo
	{
		public TableInfo(string tableName) { TableName = tableName; }
		public string TableName { get; }
		public List<TableField> Fields { get; } = new List<TableField>();
	}

	public enum EncryptFormat { MD5 }

	public static class Security
	{
		/// <summary>The hash as upper-case hex.</summary>
		public static string GetEncryptString(string text, EncryptFormat format)
		{
			// Passes the enum name, "MD5", as the algorithm; the text's UTF-8 bytes are hashed
			// into 32 upper-case hex characters.
			return FormsAuthentication.HashPasswordForStoringInConfigFile(text, format.ToString());
		}
	}
}
