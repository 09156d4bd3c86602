/*
 * Four interface kinds numbered from 1, so values run 1 to 4.
 */
namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	public enum InterfaceEnum
	{
		AuthenticateBroadBandwidth=1,
		AuthenticateAccountBroadBandwidth,
		AuthenticateBroadBandByAccontType,
		VaildIPFromBBSys

	
	}
}
