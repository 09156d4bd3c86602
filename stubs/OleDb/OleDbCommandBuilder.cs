// Stand-in for System.Data.OleDb.OleDbCommandBuilder (see OleDb.cs): builds the INSERT command of an adapter's one-table SELECT.
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public sealed class OleDbCommandBuilder
    {
        readonly OleDbDataAdapter adapter;
        public OleDbCommandBuilder(OleDbDataAdapter adapter) { this.adapter = adapter; }

        /// <summary>INSERT INTO the selected table, one ? parameter per selected column, bound to the row by SourceColumn.</summary>
        public OleDbCommand GetInsertCommand()
        {
            OleDbCommand select = adapter.SelectCommand;
            string table = Regex.Match(select.CommandText, @"\bFROM\s+((?:\[[^\]]+\]|[\w.]+))", RegexOptions.IgnoreCase).Groups[1].Value;
            var schema = new DataTable();
            adapter.FillSchema(schema, SchemaType.Source);
            var cols = schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            var cmd = new OleDbCommand("INSERT INTO " + table + " (" + string.Join(", ", cols.Select(c => "[" + c + "]")) + ") VALUES (" +
                string.Join(", ", cols.Select(c => "?")) + ")", select.Connection);
            foreach (string c in cols) cmd.Parameters.Add(new OleDbParameter("@" + c, null) { SourceColumn = c });
            return cmd;
        }
    }
}
