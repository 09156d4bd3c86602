/*
 * Runs OLE DB commands through one helper, Run. Run either uses the caller's connection and
 * transaction or opens its own connection from ConfigManager. ExecuteNonQuery and the reads of
 * DBAccess all pass their work to it as a delegate.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Common.Business;

namespace Common.DatabaseAccess
{
	/// <summary>Runs commands through OLE DB, on its own connection or on the caller's connection and transaction.</summary>
	public class BasePersistenObject
	{
		protected static T Run<T>(OleDbConnection cn, OleDbTransaction tx, CommandType type, string text, OleDbParameter[] ps, Func<OleDbCommand, T> f)
		{
			// A null connection means the helper owns one: it is opened here and closed in the
			// outer finally. A caller's connection is left open.
			bool own = cn == null;
			if (own) { cn = new OleDbConnection(ConfigManager.GetDefaultConnectonString()); cn.Open(); }
			try
			{
				using (OleDbCommand cmd = new OleDbCommand(text, cn))
				{
					cmd.Transaction = tx;
					cmd.CommandType = type;
					if (ps != null) foreach (OleDbParameter p in ps) if (p != null) cmd.Parameters.Add(p);
					// Parameters are cleared afterwards so the same OleDbParameter objects can be
					// added to another command, because a parameter can belong to only one
					// collection at a time.
					try { return f(cmd); }
					finally { cmd.Parameters.Clear(); }
				}
			}
			finally { if (own) cn.Close(); }
		}

		public int ExecuteNonQuery(bool log, OrganizeUnitType unit, CommandType type, string text, params OleDbParameter[] ps)
		{
			return ExecuteNonQuery(log, unit, null, null, type, text, ps);
		}

		public int ExecuteNonQuery(bool log, OrganizeUnitType unit, OleDbConnection cn, OleDbTransaction tx, CommandType type, string text, params OleDbParameter[] ps)
		{
			return Run(cn, tx, type, text, ps, c => c.ExecuteNonQuery());
		}
	}
}
