/*
 * Holds one user's integer id and name as plain get/set properties with no checks.
 */
namespace VS2005.Components
{
	/// <summary>
	/// ユーザーデータ (users テーブルの一行)
	/// </summary>
	public class UserData
	{
		private int _id;
		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}

		private string _name;
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
	}
}
