/*
 * Defines enums for a data operation kind and the value type a page validator checks.
 */
using System.Configuration ;

namespace Evvenex.Business
{
	public enum DataOperatorType 
	{
		Insert = 0 , 
		Update = 1 , 
		Select =2 ,
	}

	public enum PageValidatorType 
	{
		StringValidator = 0 ,
		IntValidator = 1 , 
		SingleValidator = 2 , 
		DateValidator = 3 ,
	}

}
