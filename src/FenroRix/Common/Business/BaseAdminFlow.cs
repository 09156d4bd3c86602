using System.Collections;

namespace Common.Business
{
	/// <summary>Base of the Flow dispatchers: keeps the method id and data of the call.</summary>
	public class BaseAdminFlow
	{
		protected int MethodID;
		protected Hashtable Data;

		public virtual int Execute(int methodID, Hashtable data)
		{
			MethodID = methodID;
			Data = data;
			return 0;
		}
	}
}
