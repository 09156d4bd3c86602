/*
 * String helpers that split text after normalizing spaces, and reformat a leading date as
 * year.month.day.
 */
using System;

namespace Business
{
	public class clsStr
	{
		public clsStr()
		{
		}

		public string[] Seperate(string str,char c)
		{
			str = str.Replace("　"," ");
			str = str.Trim();

			return str.Split(c);
		}

		public string Format(string str, char c)
		{
			if (str == "") return "";

			// Keeps the text before the first space, or else the first ten characters; "2004/05/06
			// 12:30" becomes "2004/05/06", returned as "2004.05.06".
			if (str.IndexOf(' ') > 0)
				str = str.Substring(0, str.IndexOf(' '));
			else
				str = str.Substring(0, Math.Min(10, str.Length));

			DateTime dtd = Convert.ToDateTime(str);
			string ret = dtd.ToString("yyyy.MM.dd");

			if (str != "") return ret;
			return "";
		}

	}
}
