/*
 * Routes numbered enumeration-maintenance requests to one shared EnumCtrl. Execute first hands the
 * ID and hashtable to the base flow, then switches on base.MethodID. Each private helper pulls
 * fixed keys from Data, converts them to strings and passes them through, returning EnumCtrl's int
 * result unchanged. The "Justify" calls are separate method IDs from the matching insert, delete
 * or modify calls, so any check-then-act ordering rests with the caller. The trailing constant
 * class holds only the code 1001.
 */
namespace FenroRix.NetReport.Task
{
	using System.Collections;
	using Common.Business;
	
	///<summary>
	///类EnumFlow 的摘要说明。
	///</summary>
	public class EnumFlow : BaseAdminFlow
	{
		/// <summary>
		/// One controller per flow instance, reused by every helper below.
		/// </summary>
		EnumCtrl enumCtrl = new EnumCtrl();
		///<summary>
		///构造函数
		///</summary>
		public EnumFlow()
		{
		}

		///<summary>
		///执行
		///</summary>
		public override int Execute(int methodID, Hashtable data)
		{
			int result = 0;
			// Must run before the switch, because the switch and the helpers read base.MethodID
			// and Data rather than the raw arguments.
			result = base.Execute(methodID,data);

			// IDs are not contiguous: there are cases for 1001–1008 and 1010–1016, but none for
			// 1009.
			switch(base.MethodID)
			{
				case 1001:
					result = BianMaChangDu();
					break;
				case 1002:
					result = JustifyEnumCls();
					break;
				case 1003:
					result = InsertEnumCls();
					break;
				case 1004:
					result = JustifyDeleteEnumCls();
					break;
				case 1005:
					result = DeleteEnumCls();
					break;
				case 1006:
					result = JustifyInsertEnum();
					break;
				case 1007:
					result = InsertEnum();
					break;
				case 1008:
					result = UpdateEnum();
					break;
				case 1010:
					result = InsertEnumBigCls();
					break;
				case 1012:
					result = DeleteEnumBigCls();
					break;
				case 1016:
					result = JustifyDeleteEnumBigCls();
					break;
				case 1011:
					result = ModifyEnumBigCls();
					break;
				case 1013:
					result = UpdateEnumCls();
					break;
				case 1014:
					result = JustifyEnumClsModify();
					break;
				case 1015:
					result = JustifyEnumModify();
					break;
			}
			// For an unmatched ID such as 1009, this still holds whatever base.Execute returned.
			return result;
		}

		
		///<summary>
		///JustifyModifyEnum的业务逻辑方法
		///</summary>
		private int JustifyEnumModify()
		{
			// A missing key yields null from the Hashtable indexer, so ToString throws
			// NullReferenceException. The same holds for every helper below.
			return enumCtrl.JustifyModifyEnum(Data["sEnumCode"].ToString(),Data["sEnumValue"].ToString(),Data["nParentID"].ToString(),Data["sEnumBigClsCode"].ToString());
		}	
		private int BianMaChangDu()
		{
			return enumCtrl.BianMaChangDu();
		}	
		private int JustifyEnumClsModify()
		{
			// Passes both the current big-class ID and code and the new ones, so the controller
			// can check a move to another big class.
			return enumCtrl.JustifyEnumClsModify(Data["txtmch"].ToString(),Data["nEnumClsID"].ToString(),Data["nEnumBigClsID"].ToString(),Data["nEnumBigClsIDNew"].ToString(),Data["sEnumClsCodeNew"].ToString());
		}	
		
		///<summary>
		///JustifyEnumCls的业务逻辑方法
		///</summary>
		private int JustifyEnumCls()
		{
			return enumCtrl.JustifyEnumCls(Data["txtmch"].ToString(),Data["nEnumBigClsID"].ToString(),Data["sEnumClsCode"].ToString());
		}	
	
		///<summary>
		///InsertEnumCls的业务逻辑方法
		///</summary>
		private int InsertEnumCls()
		{
			return enumCtrl.InsertEnumCls(Data["txtmch"].ToString(),Data["txtgsh"].ToString(),Data["txtshm"].ToString(),Data["nEnumBigClsID"].ToString(),Data["sEnumClsCode"].ToString());
		}	
		
		///<summary>
		///JustifyDeleteEnumCls的业务逻辑方法
		///</summary>
		private  int JustifyDeleteEnumCls()
		{
			return enumCtrl.JustifyDeleteEnumCls(Data["sEnumClsCode"].ToString(),Data["nEnumBigClsID"].ToString());
		}	
		
		///<summary>
		///DeleteEnumCls的业务逻辑方法
		///</summary>
		private  int DeleteEnumCls()
		{
			return enumCtrl.DeleteEnumCls(Data["sEnumClsCode"].ToString(),Data["nEnumBigClsID"].ToString());
		}	
		
		///<summary>
		///JUSTIFY_INSERT_ENUM的业务逻辑方法
		///</summary>
		private int JustifyInsertEnum()
		{
			return enumCtrl.JustifyInsertEnum(Data["sEnumCode"].ToString(),Data["sEnumValue"].ToString(),Data["nParentID"].ToString(),Data["sEnumBigClsCode"].ToString(),Data["sParentEnumCode"].ToString());
		}	
		
		///<summary>
		///INSERT_ENUM的业务逻辑方法
		///</summary>
		private int InsertEnum()
		{
			// nLevel is the only value parsed to int. A non-numeric value throws FormatException
			// before EnumCtrl is called.
			return enumCtrl.InsertEnum(Data["sEnumCode"].ToString(),Data["nEnumClsID"].ToString(),Data["sEnumValue"].ToString(),Data["nParentID"].ToString(),int.Parse(Data["nLevel"].ToString()),Data["sEnumDispValue"].ToString(),Data["sEnumBigClsCode"].ToString());
		}	
	
		///<summary>
		///UPDATE_ENUM的业务逻辑方法
		///</summary>
		private int UpdateEnum()
		{
			return enumCtrl.UpdateEnum(Data["sEnumCode"].ToString(),Data["sEnumValue"].ToString(),Data["sEnumDispValue"].ToString(),Data["sEnumClsCode"].ToString(),Data["sEnumBigClsCode"].ToString());
		}	
	
		private int InsertEnumBigCls()
		{
			// Reads the code from the key "Bm", unlike the "sCode" key that ModifyEnumBigCls uses.
			return enumCtrl.InsertEnumBigCls(Data["sName"].ToString(),Data["Bm"].ToString());
		}
		
		///<summary>
		///ModifyEnumBigCls的业务逻辑方法
		///</summary>
		private int ModifyEnumBigCls()
		{
			return enumCtrl.ModifyEnumBigCls(Data["sName"].ToString(),Data["sCode"].ToString(),Data["sEnumBigClsCode"].ToString());
		}	
		
		///<summary>
		///DELETE_ENUM_BIG_CLS的业务逻辑方法
		///</summary>
		private int DeleteEnumBigCls()
		{
			return enumCtrl.DeleteEnumBigCls(Data["sEnumBigClsCode"].ToString());
		}	
		
		///<summary>
		///JustifyDeleteEnumBigCls的业务逻辑方法
		///</summary>
		private int JustifyDeleteEnumBigCls()
		{
			return enumCtrl.JustifyDeleteEnumBigCls(Data["sEnumBigClsCode"].ToString());
		}	
		
		private int UpdateEnumCls()
		{
			// Handles ID 1013 through EnumCtrl.ModifyEnumCls, passing both the current IDs and the
			// new big-class ID and class code.
			return enumCtrl.ModifyEnumCls(Data["sEnumClsValue"].ToString(),Data["sDescription"].ToString(),Data["nEnumBigClsID"].ToString(),Data["nEnumClsID"].ToString(),Data["nEnumBigClsIDNew"].ToString(),Data["sGsh"].ToString(),Data["sEnumClsCodeNew"].ToString());
		}	
		
	}	
	
	///<summary>
	///类DataPrepareMethodeCode 的摘要说明。
	///</summary>
	public class DataPrepareMethodeCode
	{		
		///<summary>
		///获取编码
		///</summary>
		public const int PERIOD = 1001;
	}
}
