/*
 * Wraps a UserData record and sends every read and write through a new DataProvider.User made for
 * each call. Static methods load a record by id or by name, store a new record, or list all users.
 * Instance methods delete or rewrite the stored record from the held Data.
 */
using System.Collections.Generic;

using VS2005.Components;
using VS2005.DataProvider;

namespace VS2005.Business
{
	/// <summary>
	/// データの操作を担当する
	/// </summary>
	public class User
	{
		/// <summary>
		/// Remove and Update both read this field, so it must be set before either is called.
		/// </summary>
		private UserData _data = null;			// データ
		public UserData Data
		{
			get { return _data; }
			set { _data = value; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">ユーザーデータ</param>
		public User(UserData data)
		{
			this._data = data;
		}

		/// <summary>
		/// インスタンスを返す(Id)
		/// </summary>
		/// <param name="id">Id</param>
		/// <returns>インスタンス</returns>
		public static User CreateInstance(int id)
		{
			VS2005.DataProvider.User provider = new VS2005.DataProvider.User();
			UserData data = null;
			try
			{
				data = provider.Get(id);
			}
			catch
			{
				// Any exception from the lookup gives null, so callers must check for null.
				return null;
			}
			return new User(data);
		}

		/// <summary>
		/// インスタンスを返す(名前)
		/// </summary>
		/// <param name="name">名前</param>
		/// <returns>インスタンス</returns>
		public static User CreateInstance(string name)
		{
			VS2005.DataProvider.User provider = new VS2005.DataProvider.User();
			UserData data = null;
			try
			{
				data = provider.Get(name);
			}
			catch
			{
				return null;
			}
			return new User(data);
		}

		/// <summary>
		/// インスタンスを返す(UserData)
		/// </summary>
		public static User Create(UserData data)
		{
			VS2005.DataProvider.User provider = new VS2005.DataProvider.User();
			// Unlike the lookups, errors from Create are not caught and reach the caller.
			provider.Create(data);
			return new User(data);
		}

		/// <summary>
		/// ユーザーのリストを返却
		/// </summary>
		/// <returns>リスト</returns>
		public static List<UserData> GetUserList()
		{
			VS2005.DataProvider.User provider = new VS2005.DataProvider.User();
			return provider.GetAllUserList();
		}

		/// <summary>
		/// 削除
		/// </summary>
		public void Remove()
		{
			VS2005.DataProvider.User provider = new VS2005.DataProvider.User();
			// Deletes by the held record's Id, and Data stays set afterwards.
			provider.Delete(this.Data.Id);
		}

		/// <summary>
		/// 再更新
		/// </summary>
		public void Update()
		{
			VS2005.DataProvider.User provider = new VS2005.DataProvider.User();
			provider.Modify(this.Data);
		}
	}
}
