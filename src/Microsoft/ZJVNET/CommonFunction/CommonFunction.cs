using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;

namespace Microsoft.ZJVNET.CommonFunction
{
	/// <summary>Code-table kinds of the legacy systems (CodeCityMapping.LegacySystemId).</summary>
	public static class CodeType
	{
		public const int iGW_City = 2;
	}
}

namespace Microsoft.ZJVNET.CommonFunction.ErrorHandling
{
	public static class AdmExceptionHandling
	{
		/// <summary>Logs an error: the message for the user and the technical detail.</summary>
		public static void ExceptionHandling(string userMessage, string detail)
		{
			Trace.TraceError(userMessage + ": " + detail);
		}
	}

	public class DVAPException : Exception
	{
		public int ExceptionID { get; }
		public string ExceptionMessage => Message;
		public DVAPException(int id) : this(id, "DVAP error " + id) { }
		public DVAPException(int id, string message) : this(id, message, true) { }
		public DVAPException(int id, string message, bool log) : base(message)
		{
			ExceptionID = id;
			if (log) AdmExceptionHandling.ExceptionHandling(id.ToString(), message);
		}
	}

	/// <summary>Account states that the BBMS account system reports (UserStatusChangedFromBBMS.AccountStatus).</summary>
	public static class AccountStautsBBMS
	{
		public const string ASB_Normal = "00", ASB_NORMAL_FROZEN = "01", ASB_BLACKLIST_FROZEN = "02", ASB_ARREARAGE_BLACKLIST_FROZEN = "03",
			ASB_WRITE_OFF = "04", ASB_WRITE_OFF_FRONZEN = "05";
	}
}

namespace Microsoft.ZJVNET.CommonFunction.SSOLIB
{
	public static class Cryptogram
	{
		/// <summary>Hash of the passwords of the old system (hex SHA-1).</summary>
		public static string ComputeHashString(string text)
		{
			return BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(text ?? ""))).Replace("-", "");
		}

		/// <summary>The stored form of a password (base64 SHA-256, 44 characters).</summary>
		public static string EncryptPassword(string password)
		{
			return Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
		}
	}
}

namespace Microsoft.ZJVNET.CommonFunction.CommonUtil
{
	public static class SequenceIDGenerator
	{
		/// <summary>The next number of the table's column, kept in table SequenceID of the main database.</summary>
		public static int GetSequenceID(string tableName, string columnName)
		{
			string cs = ConfigurationSettings.AppSettings["DBConnectionStr"];
			using (var cn = new System.Data.SqlClient.SqlConnection(cs))
			{
				cn.Open();
				var tr = cn.BeginTransaction();
				var ps = new[] { new System.Data.SqlClient.SqlParameter("@t", tableName), new System.Data.SqlClient.SqlParameter("@c", columnName) };
				if (SqlHelper.ExecuteNonQuery(tr, CommandType.Text, "UPDATE SequenceID SET CurrentID = CurrentID + 1 WHERE TableName = @t AND ColumnName = @c", ps) < 1)
					SqlHelper.ExecuteNonQuery(tr, CommandType.Text, "INSERT INTO SequenceID (TableName, ColumnName, CurrentID) VALUES (@t, @c, 1)", ps);
				int id = Convert.ToInt32(SqlHelper.ExecuteScalar(tr, CommandType.Text, "SELECT CurrentID FROM SequenceID WHERE TableName = @t AND ColumnName = @c", ps));
				tr.Commit();
				return id;
			}
		}
	}
}

namespace Microsoft.ZJVNET.CommonFunction.Common
{
	public class LogFile
	{
		readonly string path;
		public LogFile(string path) { this.path = path; }

		/// <summary>Appends a dated line to the file (to the trace when no file is set).</summary>
		public void Write(string text)
		{
			string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text;
			if (string.IsNullOrEmpty(path)) Trace.WriteLine(line);
			else File.AppendAllText(path, line + Environment.NewLine);
		}
	}
}

// Namespaces that the business files import without using a type of them.
namespace Microsoft.ZJVNET.CommonFunction.Configuration { }
namespace Microsoft.ZJVNET.DataProvider.ErrorCodes { }
namespace Microsoft.ZJVNET.Inteface.SubscriptionCenterPI { }
namespace Microsoft.ZJVNET.Inteface.CancelContinueSubscriptionInterface { }
namespace CommonUtil { }
namespace ErrorHandling { }
