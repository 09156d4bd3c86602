/*
 * Carries one run's integer lengths for each stage, from app and binary file download through
 * install, start, run count, uninstall and binary upload, together with an error code and message.
 * Every property reads and writes its private field directly with no range checks, so negative or
 * oversized values are stored as given.
 */
namespace Valnotix.Business.Entitys
{
	public class SummaryRunInfo
	{
		private int _appDownloadTimeLen;
		private int _binaryFileDownloadTimeLen;
		private int _appInstallTimeLen;
		private int _startTimeLen;
		private int _runCountTimeLen;
		private int _appUninstallTimeLen;
		private int _binaryFileUploadTimeLen;
		/// <summary>
		/// Left unset, the error code reads as 0 and the message as null.
		/// </summary>
		private int m_nErrorCode;
		private string m_strErrorMsg;
		public int AppDownloadTimeLen
		{
			get { return _appDownloadTimeLen; }
			set { _appDownloadTimeLen = value; }
		}
		public int BinaryFileDownloadTimeLen
		{
			get { return _binaryFileDownloadTimeLen; }
			set { _binaryFileDownloadTimeLen = value; }
		}
		public int AppInstallTimeLen
		{
			get { return _appInstallTimeLen; }
			set { _appInstallTimeLen = value; }
		}
		public int StartTimeLen
		{
			get { return _startTimeLen; }
			set { _startTimeLen = value; }
		}
		public int RunCountTimeLen
		{
			get { return _runCountTimeLen; }
			set { _runCountTimeLen = value; }
		}
		public int AppUninstallTimeLen
		{
			get { return _appUninstallTimeLen; }
			set { _appUninstallTimeLen = value; }
		}
		public int BinaryFileUploadTimeLen
		{
			get { return _binaryFileUploadTimeLen; }
			set { _binaryFileUploadTimeLen = value; }
		}

		public int ErrorCode
		{
			get { return m_nErrorCode; }
			set { m_nErrorCode = value; }
		}

		public string ErrorMsg
		{
			get { return m_strErrorMsg; }
			set { m_strErrorMsg = value; }
		}


	}
}
