/*
 * Adds dataset and scalar reads on top of BasePersistenObject.Run. Each read has an overload that
 * opens its own connection and one that runs on the caller's connection and transaction. GetNewID
 * derives the next key from the data already in the table.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Common.Business;

namespace Common.DatabaseAccess
{
	/// <summary>Data access of the reporting database (SQL Server through OLE DB).</summary>
	public class DBAccess : BasePersistenObject
	{
		public DataSet ExecuteDataset(bool log, OrganizeUnitType unit, CommandType type, string text, params OleDbParameter[] ps)
		{
			return ExecuteDataset(log, unit, null, null, type, text, ps);
		}

		public DataSet ExecuteDataset(bool log, OrganizeUnitType unit, OleDbConnection cn, OleDbTransaction tx, CommandType type, string text, params OleDbParameter[] ps)
		{
			// The adapter uses the connection Run has already opened and fills one DataTable for
			// each result set.
			return Run(cn, tx, type, text, ps, c => { DataSet ds = new DataSet(); new OleDbDataAdapter(c).Fill(ds); return ds; });
		}

		public object ExecuteScalar(bool log, OrganizeUnitType unit, CommandType type, string text, params OleDbParameter[] ps)
		{
			return ExecuteScalar(log, unit, null, null, type, text, ps);
		}

		public object ExecuteScalar(bool log, OrganizeUnitType unit, OleDbConnection cn, OleDbTransaction tx, CommandType type, string text, params OleDbParameter[] ps)
		{
			return Run(cn, tx, type, text, ps, c => c.ExecuteScalar());
		}

		/// <summary>The next id of a numeric key column: its largest value plus one.</summary>
		public static int GetNewID(string table, string column)
		{
			return GetNewID(table, column, null, null);
		}

		public static int GetNewID(string table, string column, OleDbConnection cn, OleDbTransaction tx)
		{
			// Takes the largest value of the column cast to int, plus one, so values 3 and 7 give
			// 8. isnull makes an empty table give 1.
			return Convert.ToInt32(Run(cn, tx, CommandType.Text, "select isnull(max(cast(" + column + " as int)),0)+1 from " + table, null, c => c.ExecuteScalar()));
		}
	}
}
