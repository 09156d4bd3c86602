/*
 * Builds SQL Server Compact commands for any of the typed DataSets, taking the table name and
 * columns from a fresh TData instance each time. Insert, Update and Delete walk the rows of
 * Tables[0] by row state, send one parameterized statement per row, then call AcceptChanges on the
 * whole table. A connection is opened on first use unless one is assigned, and Dispose closes only
 * the one opened here. An assigned transaction is attached to every command. The per-table
 * subclasses only fix the type argument, and two of them add a helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;

namespace PRIVENIX.DataAccess
{
    /// <summary>
    /// The data access of one table, shared by the 26 tables: the table and its columns come from the typed DataSet.
    /// Without a connection set, it opens the default database of AppConfiguration; with a transaction set, its
    /// commands run in it.
    /// </summary>
    public abstract class TableAccess<TData> : IDisposable where TData : DataSet, new()
    {
        /// <summary>
        /// ownConnection is set only when the getter opens the connection itself, so Dispose leaves
        /// a caller-assigned connection open.
        /// </summary>
        SqlCeConnection connection, ownConnection;
        SqlCeTransaction transaction;

        public SqlCeConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    // If Connection is assigned after this point, commands use the new connection,
                    // but ownConnection still points at this one and Dispose still closes it.
                    ownConnection = connection = new SqlCeConnection(AppConfiguration.ConnectionString);
                    connection.Open();
                }
                return connection;
            }
            set { connection = value; }
        }

        /// <summary>
        /// This property is write-only; its value is copied onto every command built afterwards,
        /// including the identity query after each insert.
        /// </summary>
        public SqlCeTransaction Transaction { set { transaction = value; } }

        /// <summary>
        /// A new TData is built on every read, so each use of Table or HasKey costs one DataSet
        /// construction.
        /// </summary>
        static DataTable Schema => new TData().Tables[0];
        static string Table => "[" + Schema.TableName + "]";
        static bool HasKey => Schema.Columns.Contains("ID");

        SqlCeCommand Command(string sql, DataRow row, IEnumerable<DataColumn> columns, DataRowVersion version)
        {
            var cmd = new SqlCeCommand(sql, Connection) { Transaction = transaction };
            int i = 0;
            foreach (DataColumn c in columns) cmd.Parameters.AddWithValue("@p" + i++, row[c.ColumnName, version]);
            return cmd;
        }

        static List<DataColumn> Columns(DataTable t, bool withKey)
        {
            var list = new List<DataColumn>();
            // When withKey is false, only a column named exactly ID is dropped; all other columns
            // keep their table order.
            foreach (DataColumn c in t.Columns) if (withKey || c.ColumnName != "ID") list.Add(c);
            return list;
        }

        static string Names(List<DataColumn> columns, string format, string separator)
        {
            var parts = new List<string>();
            for (int i = 0; i < columns.Count; i++) parts.Add(string.Format(format, columns[i].ColumnName, i));
            return string.Join(separator, parts);
        }

        /// <summary>Inserts the added rows; the identity the database gives is written back into each row's ID.</summary>
        protected int Insert(TData data, bool withIdentity)
        {
            int n = 0;
            DataTable t = data.Tables[0];
            // Only rows in Added state are sent, each with its own statement, so rows may differ
            // in whether ID is included.
            foreach (DataRow row in t.Select(null, null, DataViewRowState.Added))
            {
                // ID is written explicitly only when withIdentity is set and the row carries an
                // ID; otherwise the column is left out and the database supplies it.
                List<DataColumn> columns = Columns(t, withIdentity && !row.IsNull("ID"));
                string sql = "INSERT INTO " + Table + " (" + Names(columns, "[{0}]", ", ") + ") VALUES (" + Names(columns, "@p{1}", ", ") + ")";
                n += Command(sql, row, columns, DataRowVersion.Current).ExecuteNonQuery();
                // For any table with an ID column, SELECT @@IDENTITY runs on the same connection
                // and transaction right after the row's INSERT, and its result overwrites the
                // row's ID before the next row is sent.
                if (t.Columns.Contains("ID"))
                    row["ID"] = Convert.ToInt32(new SqlCeCommand("SELECT @@IDENTITY", Connection) { Transaction = transaction }.ExecuteScalar());
            }
            // AcceptChanges covers every row of the table, so pending modified and deleted rows
            // are also marked as saved. When one DataSet carries all three kinds of change, call
            // Update and Delete before Insert.
            t.AcceptChanges();
            return n;
        }

        /// <summary>
        /// Both public forms pass false, so ID is always left out and the database assigns it.
        /// </summary>
        public int Insert(TData data) { return Insert(data, false); }
        public int InsertDefault(TData data) { return Insert(data, false); }

        /// <summary>The rows of the table: topcount "" or "0" takes them all; whereList and orderList come without WHERE and ORDER BY.</summary>
        public TData GetRowAll(string topcount, string whereList, string orderList)
        {
            // Worked through: null, '' or ' 0 ' give no TOP clause, '5' gives 'TOP 5 ', and a
            // non-numeric value makes Convert.ToInt32 throw FormatException.
            string top = string.IsNullOrEmpty(topcount) || topcount.Trim() == "0" ? "" : "TOP " + Convert.ToInt32(topcount) + " ";
            string sql = "SELECT " + top + "* FROM " + Table;
            // whereList and orderList go into the SQL text exactly as given, without parameters.
            if (!string.IsNullOrEmpty(whereList)) sql += " WHERE " + whereList;
            if (!string.IsNullOrEmpty(orderList)) sql += " ORDER BY " + orderList;
            return Fill(new TData(), sql, null);
        }

        /// <summary>
        /// Runs the caller's complete statement and returns an untyped DataSet.
        /// </summary>
        public DataSet GetRowAll(string strSQL) { return Fill(new DataSet(), strSQL, null); }

        public TData GetRow(int ID) { return Fill(new TData(), "SELECT * FROM " + Table + " WHERE ID = @p0", ID); }
        public TData GetRowByIdentity(int ID) { return GetRow(ID); }

        protected T Fill<T>(T data, string sql, object id) where T : DataSet
        {
            var cmd = new SqlCeCommand(sql, Connection) { Transaction = transaction };
            if (id != null) cmd.Parameters.AddWithValue("@p0", id);
            new SqlCeDataAdapter(cmd).Fill(data);
            return data;
        }

        /// <summary>Writes the modified rows back, found by their key (a table without a key holds one row).</summary>
        public int Update(TData data)
        {
            int n = 0;
            DataTable t = data.Tables[0];
            // ModifiedCurrent picks rows edited since the last AcceptChanges; added and deleted
            // rows are left for Insert and Delete.
            foreach (DataRow row in t.Select(null, null, DataViewRowState.ModifiedCurrent))
            {
                List<DataColumn> columns = Columns(t, false);
                // Every non-ID column is written, whether it changed or not. The key placeholder
                // takes the next index, e.g. '@p5' after Data_1's five value columns. A keyless
                // table instead gets a rowid condition with no parameter.
                string sql = "UPDATE " + Table + " SET " + Names(columns, "[{0}] = @p{1}", ", ") + KeyCondition(columns.Count);
                var cmd = Command(sql, row, columns, DataRowVersion.Current);
                // The original ID is used so that a row whose ID was edited is still found under
                // its stored key.
                if (HasKey) cmd.Parameters.AddWithValue("@p" + columns.Count, row["ID", DataRowVersion.Original]);
                n += cmd.ExecuteNonQuery();
            }
            t.AcceptChanges();
            return n;
        }

        public int UpdateByIdentity(TData data) { return Update(data); }

        /// <summary>Deletes the deleted rows, found by their original key (a table without a key holds one row).</summary>
        public int Delete(TData data)
        {
            int n = 0;
            DataTable t = data.Tables[0];
            // Deleted rows have no Current version, so only the Original ID can be read from them.
            foreach (DataRow row in t.Select(null, null, DataViewRowState.Deleted))
            {
                // KeyCondition(0) puts the key in @p0; for a keyless table it targets the row with
                // the lowest rowid.
                var cmd = new SqlCeCommand("DELETE FROM " + Table + KeyCondition(0), Connection) { Transaction = transaction };
                if (HasKey) cmd.Parameters.AddWithValue("@p0", row["ID", DataRowVersion.Original]);
                n += cmd.ExecuteNonQuery();
            }
            t.AcceptChanges();
            return n;
        }

        public int DeleteByIdentity(TData data) { return Delete(data); }

        /// <summary>The row by its key; a table without a key holds one row: the first that GetRow gives.</summary>
        static string KeyCondition(int index) { return HasKey ? " WHERE ID = @p" + index : " WHERE rowid = (SELECT MIN(rowid) FROM " + Table + ")"; }

        public void Dispose()
        {
            // Only the self-opened connection is disposed. Clearing both fields makes the next
            // Connection read open a fresh one.
            if (ownConnection != null) ownConnection.Dispose();
            ownConnection = connection = null;
        }
    }

    public class Data_1Access : TableAccess<Data_1Data> { }
    public class Data_2Access : TableAccess<Data_2Data> { }
    public class Deta_DownAccess : TableAccess<Deta_DownData> { }
    public class Deta_UpAccess : TableAccess<Deta_UpData> { }
    /// <summary>
    /// GetRow() asks GetRowAll for '1', which means TOP 1 with no filter or order, so it returns at
    /// most one row.
    /// </summary>
    public class OverLoadPullAccess : TableAccess<OverLoadPullData>
    {
        /// <summary>The one row of the table.</summary>
        public OverLoadPullData GetRow() { return GetRowAll("1", "", ""); }
    }
    public class OverLoadDispAccess : TableAccess<OverLoadDispData> { }
    public class PWAccess : TableAccess<PWData> { }
    public class Qtbl_addr_countAccess : TableAccess<Qtbl_addr_countData> { }
    public class Qtbl_boomheavyAccess : TableAccess<Qtbl_boomheavyData> { }
    public class Qtbl_boomlightAccess : TableAccess<Qtbl_boomlightData> { }
    public class Qtbl_jibheavyAccess : TableAccess<Qtbl_jibheavyData> { }
    public class Qtbl_jiblightAccess : TableAccess<Qtbl_jiblightData> { }
    public class Qtbl_super_boomAccess : TableAccess<Qtbl_super_boomData> { }
    public class Qtbl_super_boomheavyAccess : TableAccess<Qtbl_super_boomheavyData> { }
    public class Qtbl_super_boomlightAccess : TableAccess<Qtbl_super_boomlightData> { }
    public class Qtbl_super_jibheavyAccess : TableAccess<Qtbl_super_jibheavyData> { }
    public class Qtbl_super_jiblightAccess : TableAccess<Qtbl_super_jiblightData> { }
    /// <summary>
    /// InsertIdentity sends the carried ID for rows that have one, and rows whose ID is null still
    /// get the database identity.
    /// </summary>
    public class Qtbl_super_tower_65Access : TableAccess<Qtbl_super_tower_65Data>
    {
        /// <summary>Inserts the added rows with the ID they carry (the identity when they carry none).</summary>
        public int InsertIdentity(Qtbl_super_tower_65Data data) { return Insert(data, true); }
    }
    public class Qtbl_super_tower_75Access : TableAccess<Qtbl_super_tower_75Data> { }
    public class Qtbl_super_tower_85Access : TableAccess<Qtbl_super_tower_85Data> { }
    public class QtbltowerAccess : TableAccess<QtbltowerData> { }
    public class R0_TableAccess : TableAccess<R0_TableData> { }
    public class SlanguageAccess : TableAccess<SlanguageData> { }
    public class W2Access : TableAccess<W2Data> { }
    public class WorkConditionAccess : TableAccess<WorkConditionData> { }
    public class WorkIndexAccess : TableAccess<WorkIndexData> { }
}
