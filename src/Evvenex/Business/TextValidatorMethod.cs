/*
 * Checks a text value against a pattern chosen by validator type, returning the field comment plus
 * a fixed error text on failure and empty otherwise. StringValidator performs no check.
 */
using System.Text.RegularExpressions;
namespace Evvenex.Business
{
	/// <summary>
	/// TextValidatorMethod 的摘要说明。
	/// </summary>
	public class TextValidatorMethod
	{
		public TextValidatorMethod()
		{
		}
		public static string ReturnErrMessage(string textBoxValue,string textComment,int textLength,int textDecimal,PageValidatorType validatorType)
		{
			//返回此控件的错误信息
			string strMessage=string.Empty;
		
			switch(validatorType)
			{
				case PageValidatorType.StringValidator:
					break;

				case PageValidatorType.IntValidator:
					// This allows zero to textLength digits only, so an empty value passes and a
					// sign or point fails.
					if(!Regex.IsMatch(textBoxValue,"^(\\d{0,"+textLength+"})$")) strMessage=textComment+"输入有误！";
					break;

				case PageValidatorType.SingleValidator:
					// At most textLength-textDecimal integer digits, then an optional point and textDecimal digits.
					if(!Regex.IsMatch(textBoxValue,@"^(\d{0,"+(textLength-textDecimal)+@"}(\.\d{0,"+textDecimal+@"})?)$")) strMessage=textComment+"输入有误！";
					break;

					
				// The date must be year-month-day with a 19xx or 20xx year, written with "-",
				// space, "/" or "." separators or as eight plain digits. The day is only checked
				// to be 01–31, so 31 passes for any month.
				case PageValidatorType.DateValidator:
					//yyyy-mm-dd
					if(	!Regex.IsMatch( textBoxValue,
					"^(19|20)\\d\\d[- /.](0[1-9]|1[012])[- /.](0[1-9]|[12][0-9]|3[01])$")
					&& !Regex.IsMatch( textBoxValue,
					"^(19|20)\\d\\d(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])$"))
					{
						strMessage=textComment + "输入有误！";
					}
					break;
			}


			//返回此控件的错误信息
			return strMessage;
		}
	}

}
