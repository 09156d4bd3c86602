/*
 * Holds one application's package, file, version, icon and platform details as plain settable
 * properties, with no validation or logic of its own.
 */
using System.Drawing;

namespace Valnotix.Business.Entitys
{
    public class SummaryApplication
    {
        public int InstallAlways { get; set; }
        public int Uninstall { get; set; }
        public string PackageName { get; set; }
        public string StartPath { get; set; }

        public string AppLocalPath { get; set; }//app下载后保存在本地的路径
        public string AppRemoteUrl { get; set; }//app在存储中的本地地址

        public string FileMd5Value { get; set; }
        public string AppName { get; set; }//名称
        public string AppVersion { get; set; }//版本
        /// <summary>
        /// Held as a long, so file sizes beyond the range of an int still fit.
        /// </summary>
        public long AppFileSize { get; set; }//大小
        /// <summary>
        /// System.Drawing.Image is disposable, and this class never disposes it.
        /// </summary>
        public Image AppIconImage { get; set; }//图标

        public int AppMinSdkVer { get; set; }//最小支持android版本
        /// <summary>
        /// Independent of AppMinSdkVer: setting one does not update the other, so callers must keep
        /// the two consistent.
        /// </summary>
        public string AppMinSdkVerShow { get; set; }//最小支持android版本Show

        public int Pid { get; set; }

        public string IosBundleName { get; set; }
    }
}
