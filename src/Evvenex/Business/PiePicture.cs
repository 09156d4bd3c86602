/*
 * Builds a script block that draws a pie chart as VML shapes. Each input row holds a percentage in
 * [0] and a title in [1]. Each slice spans from the sum of the earlier percentages to that sum
 * plus its own, with 100 making a full circle. CreatePid turns the two bounds into arc end points
 * and appends code that creates the shape and inserts it through a script variable named pie.
 */
using System;

namespace Evvenex.Business
{
	/// <summary>
	/// PiePicture 的摘要说明。
	/// </summary>
	public class PiePicture
	{
		public PiePicture()
		{
		}

		//根据数组生成Html脚本页面
		public string ShowPie(string[][] strarray)
		{
			string strReturnHTML="<script language=javascript>";
			for(int i=0;i<strarray.Length;i++)
			{
				// The start is recomputed by summing every earlier row, so rows [30,50,20] give
				// the middle slice the range 30 to 80.
				double dstart=0;
				double dend=0;
				string strcolor="00";
				for(int j=0;j<i;j++)
				{
					dstart=dstart+double.Parse(strarray[j][0]);
				}
				dend=dstart+double.Parse(strarray[i][0]);

				// The color components rotate with the slice index. For example, slice 0 gets
				// "#00D0FF" and slice 1 gets "#FF10D0".
				switch(i % 3)
				{
					case 0:
						strcolor="#"+ColorValue(i % 16)+ColorValue((i+13) % 16)+"FF";
						break;
					case 1:
						strcolor="#FF"+ColorValue(i % 16)+ColorValue((i+12) % 16);						
						break;
					case 2:
						strcolor="#"+ColorValue((i+11) % 16)+"FF"+ColorValue(i % 16);						
						break;
				}

				this.CreatePid(dstart,dend,strcolor,strarray[i][1] ,ref strReturnHTML);
			}
			return strReturnHTML+="</script>";

		}

		//生成颜色字符
		private string ColorValue(int colorval)
		{
			string strcolor="";
			// Maps 0 to 15 to the hex digit followed by 0, so 10 gives "A0"; any other number
			// gives "00".
			switch(colorval)
			{
				case 0:
					strcolor="00";
					break;
				case 1:
					strcolor="10";
					break;
				case 2:
					strcolor="20";
					break;
				case 3:
					strcolor="30";
					break;
				case 4:
					strcolor="40";
					break;
				case 5:
					strcolor="50";
					break;
				case 6:
					strcolor="60";
					break;
				case 7:
					strcolor="70";
					break;
				case 8:
					strcolor="80";
					break;
				case 9:
					strcolor="90";
					break;
				case 10:
					strcolor="A0";
					break;
				case 11:
					strcolor="B0";
					break;
				case 12:
					strcolor="C0";
					break;
				case 13:
					strcolor="D0";
					break;
				case 14:
					strcolor="E0";
					break;
				case 15:
					strcolor="F0";
					break;
				default:
					strcolor="00";
					break;
			}	
			return strcolor;
		}

		//生成图片
		private void CreatePid(double sa,double ea,string color,string n,ref string strOutPut)
		{
			//半径
			int halfRadiusOfPie=2000;

			//计算顶点位移
			double X=2*Math.PI*(sa / 100);
			double Y=2*Math.PI*(ea / 100);
			// Percentages become angles measured clockwise from the top: x is r·sin, y is −r·cos.
			// For example, 25% gives the point (2000, 0).
			int X1=Convert.ToInt32(halfRadiusOfPie*Math.Sin(X));
			int Y1=-Convert.ToInt32(halfRadiusOfPie*Math.Cos(X));
			int X2=Convert.ToInt32(halfRadiusOfPie*Math.Sin(Y));
			int Y2=-Convert.ToInt32(halfRadiusOfPie*Math.Cos(Y));

			// The title n is inserted into the markup without any escaping.
			strOutPut =strOutPut+
				"var newPie=document.createElement(\"<v:shape title='"+n+"' style='position:absolute;z-index:8;"+
				"width:"+2*halfRadiusOfPie+";height:"+2*halfRadiusOfPie+"' CoordSize='4000,4000' strokeweight='1pt' "+
				"fillcolor='"+color+"' strokecolor='black' path='m0,0 l "+X1+","+Y1+" ar -"+halfRadiusOfPie+",-"+halfRadiusOfPie+","+halfRadiusOfPie+","+halfRadiusOfPie+","+X2+","+Y2+","+X1+","+Y1+" l0,0 x e' />\");";
			
			strOutPut=strOutPut+"pie.insertBefore(newPie);";
		}
	}
}
