/*
 * Wraps SqlClient calls for datasets, non-queries, scalars and readers, and routes each through
 * Run. Connection-string overloads build a new connection. Connection overloads use the one given,
 * and transaction overloads use the transaction's connection with the transaction attached. Run
 * opens the connection only when it is not already open and closes only what it opened, except for
 * readers, which keep it open so they can still be read.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.MCSChina.DataAccess
{
	/// <summary>Data access helper over System.Data.SqlClient: the overloads that the business classes call.</summary>
	public static class SqlHelper
	{
		static T Run<T>(SqlConnection cn, SqlTransaction tr, CommandType type, string text, SqlParameter[] ps, Func<SqlCommand, T> f, bool keepOpen = false)
		{
			// Remembers whether this call opened the connection, so a connection the caller
			// already opened is never closed here.
			bool opened = cn.State != ConnectionState.Open;
			if (opened) cn.Open();
			SqlCommand cmd = new SqlCommand(text, cn, tr);
			cmd.CommandType = type;
			bool outputs = false;
			if (ps != null)
				foreach (SqlParameter p in ps)
				{
					if (p == null) continue;
					// Null input values become DBNull.Value, since SqlClient treats a null Value
					// as not supplied. Output and return-value parameters keep null because the
					// server fills them.
					if (p.Value == null && p.Direction != ParameterDirection.Output && p.Direction != ParameterDirection.ReturnValue) p.Value = DBNull.Value;
					// Any parameter that is not input-only marks the call as having outputs.
					outputs |= p.Direction != ParameterDirection.Input;
					cmd.Parameters.Add(p);
				}
			// On error the connection this call opened is closed at once, even for a reader, whose
			// finally would otherwise leave it open.
			try { return f(cmd); }
			catch { if (opened) cn.Close(); throw; }
			finally
			{
				// Parameters are detached so they can be reused, except for a reader with output
				// parameters. Those values arrive only after the reader is closed, so they must
				// stay on the command.
				if (!keepOpen || !outputs) cmd.Parameters.Clear();
				// A reader keeps the connection it opened; the connection-string overload closes
				// it through CommandBehavior.CloseConnection when the reader is closed.
				if (opened && !keepOpen) cn.Close();
			}
		}

		/// <summary>
		/// The adapter fills one DataTable for each result set on the connection Run opened.
		/// </summary>
		static DataSet Fill(SqlCommand cmd) { DataSet ds = new DataSet(); new SqlDataAdapter(cmd).Fill(ds); return ds; }

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{ return Run(new SqlConnection(connectionString), null, commandType, commandText, commandParameters, Fill); }
		public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{ return Run(connection, null, commandType, commandText, commandParameters, Fill); }
		public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{ return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, Fill); }

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{ return Run(new SqlConnection(connectionString), null, commandType, commandText, commandParameters, c => c.ExecuteNonQuery()); }
		public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{ return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, c => c.ExecuteNonQuery()); }

		public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{ return Run(new SqlConnection(connectionString), null, commandType, commandText, commandParameters, c => c.ExecuteScalar()); }
		public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{ return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, c => c.ExecuteScalar()); }

		/// <summary>The reader closes the connection that this call opened when it is closed.</summary>
		public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{ return Run(new SqlConnection(connectionString), null, commandType, commandText, commandParameters, c => c.ExecuteReader(CommandBehavior.CloseConnection), true); }
		/// <summary>
		/// With a transaction the connection is already open, so closing the reader leaves it open
		/// and the caller still owns it.
		/// </summary>
		public static SqlDataReader ExecuteReader(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{ return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, c => c.ExecuteReader(), true); }
	}
}
