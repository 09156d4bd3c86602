/*
 * Reads and writes the users table through short parameterized SQL statements. Each call opens its
 * own connection from the "VS2005" entry in connectionStrings, and using blocks close it.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;

using VS2005.Components;

namespace VS2005.DataProvider
{
	/// <summary>
	/// users テーブルへのアクセス (接続文字列: 構成ファイルの connectionStrings "VS2005")
	/// </summary>
	public class User
	{
		private const string Columns = "SELECT id, name FROM users";

		private static SqlCommand Command(string sql, SqlConnection connection, params object[] values)
		{
			SqlCommand command = new SqlCommand(sql, connection);
			for (int i = 0; i < values.Length; i++)
				command.Parameters.AddWithValue("@p" + i, values[i]);
			return command;
		}

		private static SqlConnection Open()
		{
			// If the "VS2005" entry is missing, the indexer returns null and this line throws
			// before any connection is made.
			SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["VS2005"].ConnectionString);
			connection.Open();
			return connection;
		}

		private static List<UserData> Select(string sql, params object[] values)
		{
			List<UserData> list = new List<UserData>();
			using (SqlConnection connection = Open())
			using (SqlDataReader reader = Command(sql, connection, values).ExecuteReader())
			{
				// Column 0 is read as int and column 1 as string, so every query passed in must
				// select id and then name. A NULL name makes GetString throw.
				while (reader.Read())
				{
					UserData data = new UserData();
					data.Id = reader.GetInt32(0);
					data.Name = reader.GetString(1);
					list.Add(data);
				}
			}
			return list;
		}

		private static int Execute(string sql, params object[] values)
		{
			using (SqlConnection connection = Open())
				return Command(sql, connection, values).ExecuteNonQuery();
		}

		public UserData Get(int id)
		{
			List<UserData> list = Select(Columns + " WHERE id = @p0", id);
			// Returns the first match, or null when no row has this id.
			return list.Count > 0 ? list[0] : null;
		}

		public UserData Get(string name)
		{
			List<UserData> list = Select(Columns + " WHERE name = @p0", name);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>
		/// 登録 (採番された Id を data に設定する)
		/// </summary>
		public void Create(UserData data)
		{
			// The insert and SCOPE_IDENTITY run in one batch on the same connection, so the id
			// returned is the one this insert generated.
			using (SqlConnection connection = Open())
				data.Id = (int)Command("INSERT INTO users (name) VALUES (@p0); SELECT CAST(SCOPE_IDENTITY() AS int)", connection, data.Name).ExecuteScalar();
		}

		public List<UserData> GetAllUserList()
		{
			return Select(Columns + " ORDER BY id");
		}

		public void Delete(int id)
		{
			// The affected-row count is discarded, so deleting an id that does not exist does
			// nothing and raises no error.
			Execute("DELETE FROM users WHERE id = @p0", id);
		}

		public void Modify(UserData data)
		{
			// @p0 is the id and @p1 the name, following the order of the arguments.
			Execute("UPDATE users SET name = @p1 WHERE id = @p0", data.Id, data.Name);
		}
	}
}
