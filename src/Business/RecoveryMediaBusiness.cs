/*
 * Finds the recovery-media tool to launch for the current machine. getRecoveryMediaPath picks a
 * branch in a fixed order, Windows 8 first and then the machine type from InitialValuesBusiness,
 * and always returns a one-element list. For two machine types the path comes from
 * getThinkFamilyRecovery, which scans logical disks for EvritraQDrive.exe on a volume with the
 * matching label. For two others the path comes from BackupBusiness.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using Entity;
using Util;

namespace Business
{
    public static class RecoveryMediaBusiness
    {
        public const string EVRITRA_RECOVERY = "Evritra_Recovery";
        public const string Q_DRIVE = "\\EvritraQDrive.exe";

        public static string getMachineType()
        {
            // Upper-cased so the branch comparisons ignore case; getRecoveryMediaPath can call
            // this up to four times, and each call reruns InitValues.
            return InitialValuesBusiness.InitValues()[0]["MachineType"].ToUpper();
        }

        /// <summary>
        /// IsWindows8
        /// </summary>
        /// <returns></returns>
        private static bool IsWindows8()
        {
            return InitialValuesBusiness.IsWin8();
        }

        /// <summary>
        ///  用来获取系统或者Window8的Recovery工具的路径
        /// </summary>
        /// <returns></returns>
        public static List<Dictionary<string, string>> getRecoveryMediaPath()
        {
            List<Dictionary<string,string>> result = new List<Dictionary<string,string>>();
            Dictionary<string, string> dictionaryResultWin8 = new Dictionary<string, string>();
            Dictionary<string, string> dictionaryResultOthers = new Dictionary<string, string>();

            // Checked before the machine type, so on Windows 8 every machine gets the built-in
            // RecoveryDrive.exe.
            if (IsWindows8())
            {
                dictionaryResultWin8.Add("RecoveryPath", "RecoveryDrive.exe");
                dictionaryResultWin8.Add("DIV", "DIV");

                result.Add(dictionaryResultWin8);
                return result;
            }

            if (getMachineType() == "THINK" ||getMachineType() == "THINKPAD")
            {
                // The path may be empty when no volume labelled Evritra_Recovery holds the
                // Q-drive tool; callers must handle "".
                dictionaryResultWin8.Add("RecoveryPath", getThinkFamilyRecovery());
                dictionaryResultWin8.Add("DIV", "DIV");
                result.Add(dictionaryResultWin8);
                return result;
            }

            if (getMachineType() == "IDEAPAD"||getMachineType() == "LENOVOCONSUMER")
            {
                // Takes oneKeyPath from the backup information; if that key is absent the lookup
                // throws KeyNotFoundException.
                dictionaryResultOthers = BackupBusiness.GetRnRInformation();
                dictionaryResultWin8.Add("RecoveryPath", dictionaryResultOthers["oneKeyPath"]);
                dictionaryResultWin8.Add("DIV", "DIV");
                result.Add(dictionaryResultWin8);
                return result;
            }
            

            // Fallback for any other machine type: the entry has a ThinkFamilyRecovery key with an
            // empty value and no RecoveryPath key, so callers that read RecoveryPath have to check
            // that the key exists.
            dictionaryResultOthers = BackupBusiness.GetRnRInformation();
            dictionaryResultWin8.Add("ThinkFamilyRecovery", "");
            dictionaryResultWin8.Add("DIV", "DIV");
            result.Add(dictionaryResultWin8);

            return result;
        }

        /// <summary>
        /// 用来获取某一个磁盘路径中，是否存在Q盘应用程序
        /// </summary>
        /// <returns></returns>
        public static string getThinkFamilyRecovery()
        {
            List<Dictionary<string, string>> hardDisks = new List<Dictionary<string,string>>();
            hardDisks = HardDriveBusiness.GetLogicalDisks();

            foreach (Dictionary<string, string> hardDisk in hardDisks)
            {
                // Caption is a drive root such as "D:", so joining it with Q_DRIVE gives
                // "D:\EvritraQDrive.exe". The volume label must match exactly, including case.
                if (hardDisk["VolumeName"] == EVRITRA_RECOVERY && System.IO.File.Exists(hardDisk["Caption"] + Q_DRIVE))
                {
                    return hardDisk["Caption"] + Q_DRIVE;
                }
            }

            return "";
        }
    }
}
