namespace Common.Business
{
	/// <summary>Which database of the organisation a call goes to; this product keeps all in one database.</summary>
	public enum OrganizeUnitType
	{
		SingleUnit, Bu, LocalServerOrBuilt, None, Unit, CBM, Center, CenterDataBase, DistrictClass, Enterprise, GroupUnit, Hainan,
		LocalDataBase, Main, NetReport, NoUnit, POLICY_BANK, ReportUnit, Root, TxdbServer, UT_Main, 系统级
	}
}
