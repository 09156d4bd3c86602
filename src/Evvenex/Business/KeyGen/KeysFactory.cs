/*
 * A singleton, reached through Key(), that creates and caches one IKeyGen for each combination of
 * table name, format type and depID. GetKeyGen first reads the Hashtable without a lock, then
 * locks, checks again and adds. Callers asking for the same combination therefore share one
 * instance, whose in-memory counter carries on across calls. GetKeyGenByType picks the class: an
 * empty depID selects the date and no-date generators, a non-empty one the two types that take a
 * second argument.
 */
using System.Collections;

namespace Evvenex.Business.KeyGen
{
	/// <summary>
	/// Key方式的工厂，内置7种类型的key生成器。
	/// PkFormatType.NoDateTwoByte        不带日期两位标识的ID。
	/// PkFormatType.NoDateThreeByte       不带日期三位标识的ID。
	/// PkFormatType.NoDateFourByte        不带日期四位标识的ID。
	/// PkFormatType.HasDateFiveByte       带日期五位标识的ID。
	/// PkFormatType.HasPostalcodeDateFiveByte       带postalcode和日期五位标识的ID。
	/// PkFormatType.HasDepIDTwoByte       带帐号前五位标识的ID。
	///
	/// PkFormatType.KeyGenDateThreeEx      带日期三位标识的ID（自定义主键列名）。 
	/// </summary>
	public class KeysFactory
	{
		private static object lockObj = new object();
		/// <summary>
		/// Created eagerly by the static initializer, so Key() needs no locking.
		/// </summary>
		private static KeysFactory keysFactory = new KeysFactory();
		private Hashtable keys = new Hashtable();

		/// <summary>
		/// 私有构造函数。
		/// </summary>
		private KeysFactory()
		{
		}
		/// <summary>
		/// 获得key的类型。
		/// </summary>
		/// <param name="tableName">表名。</param>
		/// <param name="type">类型。</param>
		/// <param name="depID">支行代码。</param>
		/// <returns>IKeyGen</returns>
		public IKeyGen GetKeyGen(string tableName, PkFormatType type, string depID)
		{
			// The enum is written by name, so ("T_A", NoDateTwoByte, "") gives
			// "T_A|NoDateTwoByte|"; each different depID gets its own generator and counter.
			string cacheKey = tableName + "|" + type + "|" + depID;
			IKeyGen key = keys[cacheKey] as IKeyGen;

			if(key == null)
			{
				lock(lockObj)
				{
					// Checked again inside the lock: another thread may have added the entry after
					// the first read, and Hashtable.Add would throw on a duplicate key.
					key = keys[cacheKey] as IKeyGen;
					if(key == null )
						if( depID == string.Empty )
						{
							key = GetKeyGenByType( type, tableName ,"");
							keys.Add(cacheKey, key);
						}
						else
						{
							key = GetKeyGenByType( type, tableName, depID );
							keys.Add(cacheKey, key);
						}
				}
			}
			return key;
		}

		/// <summary>
		/// : 根据格式类型生成key。
		/// </summary>
		/// <param name="type">类型。</param>
		/// <param name="tableName">表名。</param>
		/// <param name="depID">支行代码。</param>
		/// <returns>IKeyGen</returns>
		private IKeyGen GetKeyGenByType(PkFormatType type, string tableName, string depID)
		{
			IKeyGen key = null;
			// A type not handled in the chosen branch leaves the key null.
			if(depID == string.Empty)
				switch(type)
				{
					case PkFormatType.NoDateTwoByte:
						key = new KeyGenNoDateTwo(tableName);
						break;
					case PkFormatType.NoDateThreeByte:
						key = new KeyGenNoDateThree(tableName);
						break;
					case PkFormatType.NoDateFourByte:
						key = new KeyGenNoDateFour(tableName);
						break;
					case PkFormatType.HasDateFiveByte:
						key = new KeyGenDateFive(tableName);
						break;
					case PkFormatType.HasPostalcodeDateFiveByte:
						key=new KeyGenPostalcodeDateFive(tableName);
						break;
				}
			else
			{
				switch(type)
				{
					case PkFormatType.HasDepIDTwoByte:
						key = new KeyGenHasDepIDTwo(tableName,depID);
						break;
					case PkFormatType.KeyGenDateThreeEx:
						// For this type, the depID argument is passed on as the primary key column
						// name.
						key = new KeyGenDateThreeEx(tableName,depID);
						
						break;
					
				}
			}
			return key;
		}


		/// <summary>
		/// : 用单态设计取静态常量的KeyFactory。
		/// </summary>
		/// <returns></returns>
		public static KeysFactory Key()
		{
			return keysFactory;
		}
	}
}
