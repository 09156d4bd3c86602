/*
 * Checks every DBTextBox directly under page.Controls[1] and joins the problems into one string.
 * An empty string means nothing failed. Each box is tested in turn: first the required flag, then
 * FieldSize, then the type rule from TextValidatorMethod. Line breaks are written as the literal
 * characters \r\n, not as real control characters. As a side effect, empty number boxes are set to
 * "0", and GetTableInfo reads that Text when it runs afterwards.
 */
using System;
using System.Web.UI;
using Evvenex.DBControls;
using Evvenex.Common;
namespace Evvenex.Business
{
	/// <summary>
	/// PageValidator 的摘要说明。
	/// </summary>
	public class PageValidator
	{
		public PageValidator()
		{
		}
		public static string RetrunErrorMessage(Page page)
		{
			//开始不需要检查时，错误信息为空
			string strMessage=string.Empty;
			//错误信息序号，不一定就是错误个数，不提示的错误信息不提示，但计数
			int intErrorNumber=1;
			//循环将保存的的所有页面中控件，字段循环检查
			for(int i=0;i<page.Controls[1].Controls.Count;i++) 
			{
				if(page.Controls[1].Controls[i] is DBTextBox)
				{					
					//声明文本框对象，进行操作
					DBTextBox txtBox=page.Controls[1].Controls[i] as DBTextBox;
				
					//检查字符型数据，长度，数据类型		
					if(txtBox.Text.Trim().Length==0 && !txtBox.IsEmpty)
					{
						// The required check comes first, so an empty box that must not be empty
						// never reaches the type checks.
						strMessage=strMessage+txtBox.CommentText+"不能为空！\\r\\n";
					}
					else if(txtBox.FieldSize<txtBox.Text.Length)
					{
						strMessage=strMessage+txtBox.CommentText+"超出允许输入长度！\\r\\n";
					}
					else
					{
						switch(txtBox.FieldType)
						{

							case TableFieldType.Char:
							
								// StringValidator always returns empty in TextValidatorMethod, so
								// this branch adds no message at present.
								if(TextValidatorMethod.ReturnErrMessage(txtBox.Text,txtBox.CommentText,txtBox.FieldSize,txtBox.DecimalDigits,PageValidatorType.StringValidator)!=string.Empty)
								{
									strMessage=strMessage+intErrorNumber.ToString()+":"+TextValidatorMethod.ReturnErrMessage(txtBox.Text,txtBox.CommentText,txtBox.FieldSize,txtBox.DecimalDigits,PageValidatorType.StringValidator)+"\\r\\n";
									intErrorNumber++;
								}							
						
								break;

							case TableFieldType.Number:

								//如果文本框为空，自动填0
								if(txtBox.Text.Trim().Length==0)
								{
									// The empty box is filled with "0" before validation, so it
									// passes and is later saved as 0.
									txtBox.Text="0";
									((DBTextBox)(page.Controls[1].Controls[i] as DBTextBox)).Text="0";
								}

								// A DecimalDigits of 0 selects the integer pattern; anything else
								// selects the decimal pattern with that many decimal places.
								if(txtBox.DecimalDigits==0)
								{
									if(TextValidatorMethod.ReturnErrMessage(txtBox.Text,txtBox.CommentText,txtBox.FieldSize,txtBox.DecimalDigits,PageValidatorType.IntValidator)!=string.Empty)
									{
										strMessage=strMessage+intErrorNumber.ToString()+":"+TextValidatorMethod.ReturnErrMessage(txtBox.Text,txtBox.CommentText,txtBox.FieldSize,txtBox.DecimalDigits,PageValidatorType.IntValidator)+"\\r\\n";
										intErrorNumber++;
									}							
							
								}
								else
								{
									if(TextValidatorMethod.ReturnErrMessage(txtBox.Text,txtBox.CommentText,txtBox.FieldSize,txtBox.DecimalDigits,PageValidatorType.SingleValidator)!=string.Empty)
									{
										strMessage=strMessage+intErrorNumber.ToString()+":"+TextValidatorMethod.ReturnErrMessage(txtBox.Text,txtBox.CommentText,txtBox.FieldSize,txtBox.DecimalDigits,PageValidatorType.SingleValidator)+"\\r\\n";
										intErrorNumber++;
									}							

								}

								break;
							
							case TableFieldType.Date:
								// A date fails only when the pattern rejects it and it is either
								// exactly ten characters long or cannot be parsed with the
								// invariant culture. This lets longer values, such as a date with
								// a time, through whenever they parse.
								DateTime dtValue;


								//允许为空且为空时就不检查错误，也不指出错误
								if(txtBox.Text.Trim().Length==0 &&txtBox.IsEmpty) strMessage += "";

								else if(TextValidatorMethod.ReturnErrMessage(txtBox.Text,txtBox.CommentText,txtBox.FieldSize,txtBox.DecimalDigits,PageValidatorType.DateValidator)!=string.Empty && (txtBox.Text.Trim().Length==10 || !DateTime.TryParse(txtBox.Text.Trim(),System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None,out dtValue)))
								{
									strMessage=strMessage+intErrorNumber.ToString()+":"+TextValidatorMethod.ReturnErrMessage(txtBox.Text,txtBox.CommentText,txtBox.FieldSize,txtBox.DecimalDigits,PageValidatorType.DateValidator)+"\\r\\n";
									intErrorNumber++;
								}							
						
								break;
						}
					}
				}
			}

			// The heading is added only when at least one message was collected.
			if(strMessage.Trim().Length!=0) strMessage="错误：\\r\\n"+strMessage;

			return strMessage;
		}


	}
}
