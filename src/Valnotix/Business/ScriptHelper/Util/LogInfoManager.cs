/*
 * Keeps a rolling buffer of recent log entries for each device, held in one process-wide instance
 * that callers get through GetInstance. AddLogInfo and GetLogInfo both reach a device's buffer
 * through GetDeviceLogInfo, which finds it by imei or creates and registers an empty one. The
 * shared device list is locked during lookup, and each buffer is locked while an entry is added.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Valnotix.Business.ScriptHelper.Entitys;

namespace Valnotix.Business.ScriptHelper.Util
{
    public class LogInfoManager
    {
        /// <summary>
        /// 1000 ms × 60 × 60 gives 3,600,000 milliseconds, one hour.
        /// </summary>
        public const int TIME_INTERVAL = 1000 * 60 * 60;
        private static LogInfoManager logInfoManager = new LogInfoManager();
        /// <summary>
        /// Static, so every caller shares one list of device buffers.
        /// </summary>
        private static List<DeviceLogInfo> deviceLogInfos = new List<DeviceLogInfo>();
        private readonly Thread threadLogRefresh;
        public bool IsClose;

        /// <summary>
        ///     私有构造函数
        /// </summary>
        private LogInfoManager(){
        
        }
        /// <summary>
        ///     获取实例
        /// </summary>
        /// <returns></returns>
        public static LogInfoManager GetInstance()
        {
            return logInfoManager;
        }
        /// <summary>
        ///     退出项目
        /// </summary>
        public void Exit()
        {
            IsClose = true;
        }
        
        /// <summary>
        /// Lookup and insert happen under one lock, so two callers with the same new imei cannot
        /// register two buffers for it.
        /// </summary>
        private DeviceLogInfo GetDeviceLogInfo(string imei)
        {
            lock (deviceLogInfos)
            {
                foreach (DeviceLogInfo tmpDeviceLogInfo1 in deviceLogInfos)
                {
                    if (tmpDeviceLogInfo1.imei.Equals(imei))
                    {
                        return tmpDeviceLogInfo1;
                    }
                }
                var tmpDeviceLogInfo=new DeviceLogInfo();
                tmpDeviceLogInfo.imei = imei;
                deviceLogInfos.Add(tmpDeviceLogInfo);
                return tmpDeviceLogInfo;
            }
        }
        /// <summary>
        ///     添加日志消息
        /// </summary>
        /// <param name="logInfo"></param>
        public void AddLogInfo(string imei,LogInfo logInfo)
        {
            try
            {
                if (logInfo == null)
                    return;
                var tmpDeviceLog=GetDeviceLogInfo(imei);
                lock (tmpDeviceLog)
                {
                    // Caps the buffer at 100 entries: when it already holds 100, the oldest is
                    // dropped first, so the 101st add removes entry one.
                    if (tmpDeviceLog.logInfos.Count >= 100)
                        tmpDeviceLog.logInfos.RemoveAt(0);
                    tmpDeviceLog.logInfos.Add(logInfo);
                }
            }
            catch
            {
                // Any exception is swallowed, and the entry is simply not stored.
                ;
            }
        }

        /// <summary>
        ///     获取指定设备的LogInfo
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public List<LogInfo> GetLogInfo(string imei,long startTime=0, long endTime=0)
        {
            List<LogInfo> logInfos;
            try
            {
                // Returns the device's own list rather than a copy; an unknown imei yields a new
                // empty list.
                logInfos = GetDeviceLogInfo(imei).logInfos;
            }
            catch
            {
                return null;
            }
            return logInfos;
        }
    }

    /// <summary>
    /// Pairs one device's imei with its log entries.
    /// </summary>
    class DeviceLogInfo
    {
        public string imei { get; set; }

        public List<LogInfo> logInfos = new List<LogInfo>();
    }

}
