/*
 * Polls the adb server once a second on a background thread. Each device reporting state 'device'
 * is registered and read, and registered Android devices that no longer report it are marked
 * offline. A device already read successfully is skipped unless its serial is found on InitList,
 * which forces a re-read and is consumed by that pass. The local Android watcher is a separate
 * singleton of the same class, and the local iOS watcher hands its start to the cloud iOS manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Valnotix.Business.DeviceController;
using Valnotix.Business.Entitys;
using Valnotix.Business.Global;
using Valnotix.Core;

namespace Valnotix.Business.Compatible.AndroidCommon
{
    /// <summary>Watches the adb server's device list: new devices are registered and read, vanished ones marked offline.</summary>
    public class AndroidDevicesManager
    {
        /// <summary>
        /// The constructor is protected so that the local subclass can hold its own instance.
        /// </summary>
        public static AndroidDevicesManager Instance { get; } = new AndroidDevicesManager();
        public List<string> InitList = new List<string>();
        public bool IsClose;
        Thread thread;
        protected AndroidDevicesManager() { }
        public void Start()
        {
            // A second Start is ignored. Once IsClose has ended the loop, the thread field stays
            // set, so Start cannot resume polling.
            if (thread != null) return;
            thread = new Thread(() => { while (!IsClose) { Refresh(); Thread.Sleep(1000); } }) { Name = "AndroidDeviceDetect", IsBackground = true };
            thread.Start();
        }
        public void Refresh()
        {
            List<Device> devices;
            // If the device list cannot be read, the whole pass is skipped, including the offline
            // check.
            try { devices = AndroidDebugBridge.GetDevices(); }
            catch (Exception e) { Log4.LogError(this, e.Message); return; }
            foreach (Device d in devices.Where(d => d.State == "device"))
            {
                DeviceInfo di = DevicesManager.Instance.GetDeviceInfo4Sn(d.SerialNumber);
                // Remove both tests for and consumes the request, so a serial added to InitList
                // causes one re-read the next time that device is seen ready.
                bool retry; lock (InitList) retry = InitList.Remove(d.SerialNumber);
                if (di != null && di.IsDeviceInitOk && !retry) continue;
                bool isNew = di == null;
                if (isNew) di = new DeviceInfo();
                di.Device = d;
                di.SummaryDevice.SerialNumber = d.SerialNumber;
                di.SummaryDevice.SyspfName = DeviceSyspfName.ANDROID;
                di.DeviceShell = new AndroidShell(di);
                di.DeviceShell.GetDeviceInformation();
                di.DeviceShell.SetFingerMark();
                di.Status = (int)DeviceInfo.EnumDeviceStatus.空闲;
                // GetDeviceInformation is called without async here, so the read has finished and
                // IsReadPropsOk is final. A failed read leaves IsDeviceInitOk false, and the
                // device is read again on the next pass.
                di.IsDeviceInitOk = di.IsReadPropsOk;
                // New entries are added to the registry only after their read has completed.
                if (isNew) DevicesManager.Instance.AddDeviceInfo(di);
                Messages.SendMessage(GlobalVars.m_main_hwd, (int)MessageDefine.WM_TASKMGR_DEVICE_STATUSCHANGED, new Messages.MessageData { StrParam1 = "device ready" }, d.SerialNumber);
            }
            // Any state other than 'device', as well as absence from the list, counts as gone;
            // clearing IsDeviceInitOk makes the device be read again when it returns.
            foreach (DeviceInfo di in DevicesManager.Instance.GetAndroidDevicesList())
                if (!devices.Any(d => d.SerialNumber == di.SummaryDevice.SerialNumber && d.State == "device"))
                {
                    di.Status = (int)DeviceInfo.EnumDeviceStatus.设备掉线;
                    di.IsDeviceInitOk = false;
                }
        }
    }
}

namespace Valnotix.Business.Compatible.AndroidLocal
{
    /// <summary>The local client's Android watcher; serials put on InitList are read again on the next pass.</summary>
    public class AndroidSimpleDevicesManager : AndroidCommon.AndroidDevicesManager
    {
        /// <summary>
        /// The new keyword hides the base Instance, giving the local client a separate watcher with
        /// its own thread and InitList.
        /// </summary>
        public static new AndroidSimpleDevicesManager Instance { get; } = new AndroidSimpleDevicesManager();
    }
}

namespace Valnotix.Business.Compatible.IosLocal
{
    /// <summary>The local client's iOS watcher: the same polling as the cloud client.</summary>
    public class IosSimpleDevicesManager
    {
        public static IosSimpleDevicesManager Instance { get; } = new IosSimpleDevicesManager();
        /// <summary>
        /// Only Start is offered, and it starts the shared iOS manager rather than a watcher of its
        /// own.
        /// </summary>
        public void Start() => IosDevicesManager.Instance.Start();
    }
}
