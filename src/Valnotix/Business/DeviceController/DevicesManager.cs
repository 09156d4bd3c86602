/*
 * Keeps a single shared registry of connected Android and iOS devices in GlobalVars.m_device_list
 * and starts the platform managers. Start chooses the full or the simple managers from the client
 * type. Adds and removes lock the list. Lookups and platform filters walk it without that lock,
 * catch any exception, log it and return whatever they found so far.
 */
using System;
using System.Collections.Generic;
using Valnotix.Business.Compatible.AndroidCommon;
using Valnotix.Business.Compatible.AndroidLocal;
using Valnotix.Business.Compatible.IosCommon;
using Valnotix.Business.Compatible.IosLocal;
using Valnotix.Business.DeviceController.AutoDevicePortal;
using Valnotix.Business.Entitys;
using Valnotix.Business.Global;
using Valnotix.Business.JSONHelper;
using Valnotix.Business.JSONHelper.Entitys;

namespace Valnotix.Business.DeviceController
{
    public class DevicesManager
    {
        /// <summary>
        /// Created lazily on first access to Instance; the private constructor stops other code
        /// from making a second instance.
        /// </summary>
        private static DevicesManager devicesManager = null;
        private DevicesManager()
        {
        }

        public static DevicesManager Instance
        {
            get
            {
                if (devicesManager == null)
                {
                    devicesManager = new DevicesManager();
                }

                return devicesManager;
            }
        }

        public void Start() 
        {
            // A client type of 2 starts the full Android and iOS managers, Android first; any
            // other value starts the simple ones, iOS first.
            if (GlobalVars.m_client_type == 2)
            {
                AndroidDevicesManager.Instance.Start();
                IosDevicesManager.Instance.Start();
            }
            else
            {
                IosSimpleDevicesManager.Instance.Start();
                AndroidSimpleDevicesManager.Instance.Start();
            }
        }

        public void AddDeviceInfo(DeviceInfo deviceInfo)
        {
            // Locking on the list object keeps concurrent adds and removes from corrupting it; in
            // this class only Add and Remove take this lock.
            lock (GlobalVars.m_device_list)
            {
                GlobalVars.m_device_list.Add(deviceInfo);
            }
        }

        public void RemoveDeviceInfo(DeviceInfo deviceInfo)
        {
            lock (GlobalVars.m_device_list)
            {
                // List.Remove drops only the first entry equal to deviceInfo and leaves the list
                // unchanged if it is absent.
                GlobalVars.m_device_list.Remove(deviceInfo);
                deviceInfo = null;
            }
        }

        public DeviceInfo GetDeviceInfo4Imei(string imei)
        {
            DeviceInfo deviceInfo = null;
            try
            {
                // Returns the first device whose SummaryDevice.Imei matches exactly. A null imei
                // makes Equals throw, and the catch turns that into a logged error and a null
                // result. A device with no SummaryDevice ahead of the match does the same.
                foreach (DeviceInfo device in GlobalVars.m_device_list)
                {
                    if (imei.Equals(device.SummaryDevice.Imei))
                    {
                        deviceInfo = device;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log4.LogError(this, "", e);
            }
            return deviceInfo;
        }

        public DeviceInfo GetDeviceInfo4Sn(string serialNumber)
        {
            DeviceInfo deviceInfo = null;
            try
            {
                foreach (DeviceInfo device in GlobalVars.m_device_list)
                {
                    // The same first-match search, keyed on the serial number.
                    if (serialNumber.Equals(device.SummaryDevice.SerialNumber))
                    {
                        deviceInfo = device;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log4.LogError(this, "", e);
            }
            return deviceInfo;
        }

        public List<DeviceInfo> GetDevicesList()
        {
            // Hands back the shared list itself, so callers see later adds and removes, and
            // enumerating it while devices change can throw unless the caller holds the same lock.
            return GlobalVars.m_device_list;
        }

        public List<DeviceInfo> GetAndroidDevicesList() 
        {
            List<DeviceInfo> list = new List<DeviceInfo>();
            try
            {
                foreach (DeviceInfo device in GlobalVars.m_device_list)
                {
                    // Builds a fresh list on each call; if enumeration fails midway, the devices
                    // matched so far are still returned.
                    if (DeviceSyspfName.ANDROID.Equals(device.SummaryDevice.SyspfName))
                    {
                        list.Add(device);
                    }
                }
            }
            catch (Exception e)
            {
                Log4.LogError(this, "", e);
            }
            return list;
        }

        public List<DeviceInfo> GetIosDevicesList()
        {
            List<DeviceInfo> list = new List<DeviceInfo>();
            try
            {
                foreach (DeviceInfo device in GlobalVars.m_device_list)
                {
                    if (DeviceSyspfName.IOS.Equals(device.SummaryDevice.SyspfName))
                    {
                        list.Add(device);
                    }
                }
            }
            catch (Exception e)
            {
                Log4.LogError(this, "", e);
            }
            return list;
        }


        public void AddAndroidInitDevice(string sn) 
        {
            // Adds the serial number to the simple Android manager's InitList whichever client
            // type Start chose.
            AndroidSimpleDevicesManager.Instance.InitList.Add(sn);
        }

    }
}
