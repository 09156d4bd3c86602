/*
 * Routes unit (单位) administration requests to a DanWeiCtrl controller. Execute first runs the base
 * flow, then picks a private handler by method ID, from 1001 to 1023. Each handler pulls values
 * out of the Data hashtable by fixed keys, converts a few of them to decimal, int or bool, and
 * passes them to the matching controller method. It returns that method's integer result
 * unchanged. When the ID has no case, Execute returns the base flow's result. A missing key or an
 * unparsable number surfaces as an exception from the handler, not as a return code.
 */
using System;
using System.Collections;
using Common.Business;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// DWbianma 的摘要说明。
	/// </summary>
	public class DanWeiFlow:BaseAdminFlow
	{
		/// <summary>
		/// Shared controller used only by StopUnit, DeleteUnitClsUnit, SaveDanWeiInfo and
		/// JustifyDanWeiInfo. The other handlers declare a local of the same name, which hides this
		/// field and gives each of those calls a fresh controller.
		/// </summary>
		private DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
		public DanWeiFlow()
			: base()
		{
		}
	
		public override int Execute(int methodID, Hashtable data)
		{
			
            int nFunctionReturn = 0;
			// Every case below overwrites this value, so the base result survives only when the ID
			// matches no case.
			nFunctionReturn = base.Execute(methodID, data);

			// Branches on the MethodID member rather than the methodID argument, and the handlers
			// read the Data member rather than data. There is no default, so an unknown ID returns
			// the base result.
			switch(MethodID)
			{
				case 1001:
					nFunctionReturn = SaveDanWeiInfo();
					break;
				case 1002:
					nFunctionReturn = JustifyDanWeiInfo();
					break;
				case 1003:
					nFunctionReturn = BianMaChangDu();
					break;
				case 1004:
					nFunctionReturn = InsertDanWeiInfo();
					break;
				case 1005:
					nFunctionReturn = DeleteDanWeiInfo();
					break;
				case 1006:
					nFunctionReturn = DeleteDanWeiInfo2();
					break;
				// IDs 1007 and 1022 both reach DeleteDanWeiInfo_task, so either value performs the
				// same deletion.
				case 1007:
					nFunctionReturn = DeleteDanWeiInfo_task();
					break;
				case 1008:
					nFunctionReturn = ModifyDanWeiInfo();
					break;
				case 1009:
					nFunctionReturn = AddDanWeiZiDuan();
					break;
				case 1010:
					nFunctionReturn = JustifyDanWeiChaRu();
					break;
				case 1011:
					nFunctionReturn = InsertDanWei();
					break;
				case 1012:
					nFunctionReturn = JustifyDanWeiZiDuan();
					break;
				case 1013:
					nFunctionReturn = ModifyDanWeiZiDuan();
					break;
				case 1014:
					nFunctionReturn = DeleteDanWeiZiDuan();
					break;
                case 1015:
					nFunctionReturn = UpdateDanWei();
					break;
				case 1016:
					nFunctionReturn = JustifyDanWeiImport();
					break;
				case 1017:
					nFunctionReturn = InsertDanWeiImport();
					break;
				case 1018:
					nFunctionReturn = JustifyFilter();
					break;
				case 1019:
					nFunctionReturn = JustifyXiuGai();
					break;
				case 1020:
					nFunctionReturn = StopUnit();
					break;
				case 1021:
					nFunctionReturn = DeleteUnitClsUnit();
					break;
				case 1022:
					nFunctionReturn = DeleteDanWeiInfo_task();
					break;
				case 1023:
					nFunctionReturn = JustifyForModifyUnitCls();
					break;
			}

			return nFunctionReturn;
		}



		private int StopUnit()
		{
			// Both values go through ToString, so a missing key throws NullReferenceException
			// instead of returning a code.
			return  danWeiCtrl.StopUnit(Data["nUnitID"].ToString(),Data["sUnitClsCode"].ToString());
		}
		
		private int DeleteUnitClsUnit()
		{
            return danWeiCtrl.DeleteUnitClsUnit(Data["nUnitID"].ToString(), Data["sUnitClsCode"].ToString(), Data["sUnitCode"].ToString());
		}
		//保存单位值
		private int SaveDanWeiInfo()
		{
			// The controller's outcome is not inspected, so this handler reports 0 whatever the
			// save did.
			danWeiCtrl.SaveDanWeiInfo(Data["Info2"].ToString());
			return 0;
		}
		//检验单位大类的名称或编码是否重
		private int JustifyDanWeiInfo()
		{
			return danWeiCtrl.JustifyDanWeiInfo(Data["txtmch"].ToString(),Data["txtBm"].ToString());
		}
		//插入单位
		private int JustifyDanWeiChaRu()
		{

			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
            return danWeiCtrl.JustifyDanWeiChaRu(Data["txtmch"].ToString(), Data["txtBm"].ToString(), Data["sUnitClsCode"].ToString(),
                Data["sParentCode"].ToString(), Data["sUnitNameForShort"].ToString());
		}


		private int JustifyFilter()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
            return danWeiCtrl.JustifyFilter(Data["txtBm"].ToString(),Data["sUnitClsCode"].ToString(), Data["sUnitName"].ToString(), Data["sParentCode"].ToString(), Data["sUnitNameForShort"].ToString());

		}
		private int JustifyXiuGai()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			// decimal.Parse throws FormatException when nUnitID is empty or not numeric: "12"
			// becomes 12m, but "" fails.
			return danWeiCtrl.JustifyXiuGai(Data["txtBm"].ToString(), Data["sUnitClsCode"].ToString(),decimal.Parse(Data["nUnitID"].ToString()), Data["sUnitName"].ToString(), Data["sParentCode"].ToString(), Data["sUnitNameForShort"].ToString());
			
		}
		//比较代码长度
		private int BianMaChangDu()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.BianMaChangDu();	
		}
		//插入单位小类
		private int InsertDanWeiInfo()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.InsertDanWeiInfo(Data["txtmch"].ToString(),Data["txtgsh"].ToString(),Data["txtbz"].ToString(),Data["txtBm"].ToString(),Data["sEnumBigClsCode"].ToString());
		}
		//删除某一行
		private int DeleteDanWeiInfo()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.DeleteDanWeiInfo(Data["sUnitClsCode"].ToString());
		}
		//删除某一行

		private int DeleteDanWeiInfo2()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.DeleteDanWeiInfo2(Data["sUnitClsCode"].ToString());
		}
		//删除某一行
		private int DeleteDanWeiInfo_task()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.DeleteDanWeiInfo_task(Data["sUnitClsCode"].ToString());
		}
		

		private int JustifyForModifyUnitCls()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.JustifyForDanWeiDaLeiModify(Data["txtmch"].ToString() ,Data["sUnitClsCode"].ToString());
		}
		//插入单位信息
		private int InsertDanWei()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();                                             
            // nLevel goes through int.Parse and bUploadAfterForceCheck through Convert.ToInt32, so
            // both must hold integer text such as "2" and "1". InsertDanWeiImport instead passes
            // nLevel on as a string.
            return danWeiCtrl.InsertDanWei(Data["sUnitName"].ToString(), Data["dh"].ToString(), Data["email"].ToString(), Data["districtid"].ToString(), Data["tradeid"].ToString(), Data["zjf"].ToString(), Data["sUnitClsCode"].ToString(), Data["sUnitCode"].ToString(), Data["sParentCode"].ToString(), int.Parse(Data["nLevel"].ToString()), Convert.ToInt32(Data["bUploadAfterForceCheck"].ToString()), Data["sUnitNameForShort"].ToString());
            
		}
		//修改单位字段
		private int ModifyDanWeiInfo()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.ModifyDanWeiInfo(Data["nUnitClsID"].ToString());
		}
		//添加单位字段
		private int AddDanWeiZiDuan()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			// bool.Parse accepts only "True" or "False", in any letter case, so a bmj value stored
			// as "1" or "0" throws FormatException.
			return danWeiCtrl.AddDanWeiZiDuan(Data["sUnitClsCode"].ToString(),Data["txtmch"].ToString(),Data["txtlx"].ToString(),bool.Parse(Data["bmj"].ToString()),Data["mjlid"].ToString());
		}

		//检查字段名称
		private int JustifyDanWeiZiDuan()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.JustifyDanWeiZiDuan(Data["mch"].ToString(),Data["sUnitClsCode"].ToString());
		}
		//修改字段
		private int ModifyDanWeiZiDuan()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			// Takes the same five values as AddDanWeiZiDuan, in the same order, followed by
			// oldmch. bmj again goes through bool.Parse.
			return danWeiCtrl.ModifyDanWeiZiDuan(Data["sUnitClsCode"].ToString(),Data["txtmch"].ToString(),Data["txtlx"].ToString(),bool.Parse(Data["bmj"].ToString()),Data["mjlid"].ToString(),Data["oldmch"].ToString());
		}
		//删除字段
		private int DeleteDanWeiZiDuan()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.DeleteDanWeiZiDuan(Data["sUnitClsCode"].ToString(),Data["mch"].ToString());
		}
		//修改单位信息
		private int UpdateDanWei()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
            // Unlike InsertDanWei, it identifies the row by nUnitID, parsed as decimal, and passes
            // no sParentCode or nLevel.
            return danWeiCtrl.UpdateDanWei(Data["sUnitName"].ToString(), Data["dh"].ToString(), Data["email"].ToString(), Data["districtid"].ToString(), Data["tradeid"].ToString(), Data["zjf"].ToString(), Data["sUnitClsCode"].ToString(), Data["sUnitCode"].ToString(), decimal.Parse(Data["nUnitID"].ToString()), Convert.ToInt32(Data["bUploadAfterForceCheck"].ToString()), Data["sUnitNameForShort"].ToString());
		}
		//判断是否可以重置单位
		private int JustifyDanWeiImport()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			return danWeiCtrl.JustifyDanWeiImport(decimal.Parse(Data["nUnitID"].ToString()));
		}
		//添加重置单位
		private int InsertDanWeiImport()
		{
			DanWeiCtrl danWeiCtrl = new DanWeiCtrl();
			// nLevel is passed on as unparsed text and sUnitClsCode comes after it. In
			// InsertDanWei, nLevel is an int and sUnitClsCode precedes sUnitCode.
			return danWeiCtrl.InsertDanWeiImport(decimal.Parse(Data["nUnitID"].ToString()),Data["sUnitName"].ToString(),Data["dh"].ToString(),Data["email"].ToString(),
				Data["districtid"].ToString(),Data["tradeid"].ToString(),Data["zjf"].ToString(),Data["sUnitCode"].ToString(),Data["sParentCode"].ToString(),
				Data["nLevel"].ToString(),Data["sUnitClsCode"].ToString(),Data["sUnitNameForShort"].ToString());
		}




	}
}
