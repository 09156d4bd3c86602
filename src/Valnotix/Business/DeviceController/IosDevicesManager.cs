/*
 * Watches for iOS devices on a background thread and keeps the shared device registry in step with
 * what the native helper reports. Start prepares the helper environment and launches the poll
 * loop. The loop runs CheckIosDevices on its first pass, and after that whenever CheckDeviceChange
 * returns 1. Each check splits the helper's underscore-separated entries and compares their second
 * part with the iOS serials already registered in DevicesManager. It then sends new entries to
 * AddNewDevice, registered but unready devices to ReInitDevice, and vanished serials to
 * UpdateDeviceStatus. Progress and results reach the main window as messages sent to
 * GlobalVars.m_main_hwd.
 */
namespace Valnotix.Business.DeviceController
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using log4net;

    using Valnotix.Business.Log;
    using Valnotix.Business.Global;
    using Valnotix.Business.Entitys;
   
    public class IosDevicesManager
    {
        #region Instance

        /// <summary>
        /// The poll loop reads this before each pass. Setting it true ends the thread after the
        /// current pass plus one more 500 ms sleep and change poll.
        /// </summary>
        public bool IsClose;//监听结束

        /// <summary>
        /// Worker created by Start that runs DevicesRefrsh until IsClose is set.
        /// </summary>
        Thread ThreadDevicesRefresh;//监听线程

        private static IosDevicesManager _instance;
        public static IosDevicesManager Instance
        {
            get
            {
                // Created on the first read and returned on every later one.
                if (_instance == null)
                    _instance = new IosDevicesManager();
                return _instance;
            }
        }

        #endregion
        public List<string> InitList = new List<string>();
        private  bool IsFromXml=true;

        public IosDevicesManager() { }

        /// <summary>
        /// 启动IOS设备监听
        /// </summary>
        public void Start()
        {
            // SetDllEnv returns a non-empty tip when there is something to report, and that tip is
            // shown as device load info. The thread is started either way.
            string tipsStr = IosManager.IosHelper.SetDllEnv();
            if (tipsStr != string.Empty)
                ShowDeviceLoadInfo4Form(tipsStr, string.Empty);

            //启动线程
            ThreadDevicesRefresh = new Thread(new ThreadStart(DevicesRefrsh));
            ThreadDevicesRefresh.Name = "PhongsaIOSDeviceDetect";
            ThreadDevicesRefresh.Start();
        }

        /// <summary>
        /// 获取IOS设备的序列号列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetIosDevicesSerialNumberList()
        {
            // A fresh list is built from the registry on each call, keeping only devices whose
            // platform name is exactly "iOS". Records marked offline keep that name, so their
            // serials are still returned.
            List<string> serialNumList = new List<string>();
            List<DeviceInfo> deviceList = DevicesManager.Instance.GetDevicesList();
            foreach (DeviceInfo di in deviceList)
            {
                if (di.SummaryDevice.SyspfName == "iOS")
                    serialNumList.Add(di.SummaryDevice.SerialNumber);
            }
            return serialNumList;
        }

   
        private void DevicesRefrsh()
        {
            try
            {
                try
                {
                    // The machine fingerprint is stored globally before polling begins. A failure
                    // is only logged, so device watching still starts.
                    GlobalVars.m_pc_fingerMark = Common.GetFingerMark();
                }
                catch (Exception ex)
                {
                    Log4.LogError(this, ex);
                }
          
                int changeStatus;
                // changeStatus starts at 1, so the first pass checks devices at once. After each
                // pass the loop sleeps 500 ms and then asks the helper for the next status, so
                // passes run at roughly 0, 500 and 1000 ms. Only a result of 1 triggers a check.
                for (changeStatus = 1; !IsClose; Thread.Sleep(500), changeStatus = IosManager.IosHelper.CheckDeviceChange())
                {
                    // While the helper reports it is initialising, that pass's change result is
                    // dropped and the next poll overwrites it. A change is therefore handled only
                    // if it is reported again after initialisation.
                    if (!IosManager.IosHelper.IsIniting )
                    {
                        if (changeStatus == 1)//changeStatus==1表示设备有改变
                        {

                            CheckIosDevices();

                        }
                    }
                }
            }
            catch (System.Threading.ThreadAbortException ex) { Log4.LogError(this, ex); }
        }

        /// <summary>
        /// 检测ios设备是否有变化，若有变化，更新图标和数据
        /// </summary>
        private void CheckIosDevices()
        {
            // Each round reads the helper's device list along with three status lists, records any
            // warnings from them, then builds the add and delete sets. Any exception is logged and
            // the whole round is dropped without touching the registry; this includes int.Parse
            // failing on a non-numeric status string.
            try
            {
                List<string> deviceList = new List<string>();
                int deviceStatus = -1;

                List<string> iTunesVersion = new List<string>();
                List<string> envCheckResult = new List<string>();
                List<string> jailBreakCheckResult = new List<string>();

                // deviceStatus is filled through ref and the three lists are filled by the helper.
                // Each device entry is a string whose second underscore-separated part is matched
                // against registered serials.
                deviceList = IosManager.IosHelper.GetDeviceList(ref deviceStatus, iTunesVersion, envCheckResult, jailBreakCheckResult);

                // A status of -1001 stamps IsiTunes with the current time and sends a tip with
                // msgtype 2.
                if (deviceStatus == -1001)
                {
                    IosManager.IosHelper.IsiTunes = DateTime.Now.ToString("M/d/yyyy h:mm:ss tt");
                    AppendMessagesToForm(string.Format("警告信息：请安装iTunes12.1.2或以上版本，否则该系统无法识别出iOS 11设备。"), 2);
                }


                // Only the first entry is inspected, and only when the list holds more than one.
                // IsENV is first stamped with the time, then replaced by the raw code when that
                // code is -1003.
                if (iTunesVersion.Count > 1 && !string.IsNullOrEmpty(iTunesVersion[0]))
                {
                    IosManager.IosHelper.IsENV = DateTime.Now.ToString("M/d/yyyy h:mm:ss tt");
                    int status = int.Parse(iTunesVersion[0]);
                    if (status == -1003)
                    {
                        IosManager.IosHelper.IsENV = iTunesVersion[0];

                        ShowDeviceLoadInfo4Form(string.Format("iTunes 没有指定位置，使用系统默认配置：{0}", status), string.Empty);


                    }
                }
                // Every non-empty entry restamps IsJailBreak, so the last non-empty entry decides
                // the final value. An entry of -1002 leaves the code itself there and also shows a
                // load tip.
                foreach (string jpic in jailBreakCheckResult)
                {

                    if (!string.IsNullOrEmpty(jpic))
                    {
                        IosManager.IosHelper.IsJailBreak = DateTime.Now.ToString("M/d/yyyy h:mm:ss tt");
                        int status = int.Parse(jpic);
                        if (status == -1002)
                        {
                            IosManager.IosHelper.IsJailBreak = jpic;
                            ShowDeviceLoadInfo4Form(string.Format("指定越狱工具不存在，使用标准配置的越狱工具"), string.Empty);


                        }
                    }
                }

                List<string> addlist = new List<string>();
                List<string> deletelist = new List<string>();


                List<string> ios_dev_serial_list = null;

                ios_dev_serial_list = GetIosDevicesSerialNumberList();//从实例化设备集合中获取设备列表

                // Example: entry "X_Y" splits into ["X","Y"]. If Y is not a registered iOS serial,
                // the whole entry goes to addlist. Otherwise a registered record with
                // IsDeviceInitOk false is re-initialised with X and Y. Entries without an
                // underscore are ignored.
                foreach (string s in deviceList)
                {
                    string[] data = s.Split('_');
                    if (data.Length >= 2)
                    {
                        if (!ios_dev_serial_list.Contains(data[1]))
                        {
                            addlist.Add(s);
                        }
                        else
                        {
                            DeviceInfo deviceInfo = DevicesManager.Instance.GetDeviceInfo4Sn(data[1]);
                            if (deviceInfo != null && !deviceInfo.IsDeviceInitOk)
                            {
                                ReInitDevice(deviceInfo, data[0], data[1]);

                            }
                        }
                    }
                }
                // A registered serial counts as present when any helper entry contains it as a
                // substring, so serial Y matches entry "X_Y". Serials with no match are queued to
                // be marked offline.
                foreach (string s in ios_dev_serial_list)
                {
                    bool flag = false;
                    foreach (string s1 in deviceList)
                    {
                        if (s1.Contains(s))
                            flag = true;
                    }
                    if (!flag)
                        deletelist.Add(s);
                }
                ios_dev_serial_list = null;
                // Registry changes happen only after both sets are fully built.
                ChangeDevices(addlist, deletelist);
                IsFromXml = false;
            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex.Message, ex);
            }
        }

        /// <summary>
        /// 处理移除和新增的设备
        /// </summary>
        private  void ChangeDevices(List<string> addlist, List<string> deletelist)
        {

            // Nothing happens when both sets are empty. Otherwise vanished serials are marked
            // offline before new entries are initialised.
            if (addlist.Count <= 0 && deletelist.Count <= 0)
                return;

            if (deletelist.Count > 0)
                 UpdateDeviceStatus(deletelist);
            if (addlist.Count > 0)
                AddNewDevice(addlist);
            addlist = null;
            deletelist = null;
        }

        /// <summary>
        /// 添加新设备
        /// </summary>
        /// <param name="addlist"></param>
        private void AddNewDevice(List<string> addlist)
        {
            // The helper is initialised first for each entry, and only a 0 result goes on to build
            // or refresh a registry record. A result of -32 shows a trust prompt, any other
            // non-zero code is logged, and in both cases the loop moves to the next entry.
            foreach (String s in addlist)
            {
                string[] data = s.Split('_');
                if (data.Length >= 2)
                {
                    IosManager.IosHelper helper = null;
                    ShowDeviceLoadInfo4Form("正在尝试新设备监听...", s);

                    helper = new IosManager.IosHelper(data[0], data[1]);
                    helper.OnMoreDevicesButOneNeedInit += new Valnotix.Business.IosManager.IosHelper.MoreDevicesButOneNeedInit(ios_OnMoreDevicesButOneNeedInit);
                    int ret = -1;
                    ret = helper.IosHelperInit();

                    if (ret == -32)//没有信任
                    {
                        ShowDeviceLoadInfo4Form(string.Format("设备：{0}没有信任计算机，请电话确认。", s), string.Empty);
                        continue;
                    }
                    if (ret != 0)
                    {
                        Log4.LogError(this, string.Format("IosHelperInit failed for {0}: {1}", s, ret));
                        continue;
                    }
                    // A record the registry already holds for this serial is refreshed in place.
                    // Otherwise a new record is built and registered only after initialisation has
                    // succeeded.
                    DeviceInfo di = DevicesManager.Instance.GetDeviceInfo4Sn(data[1]);

                    if (di == null)
                    {
                        di = new DeviceInfo();
                        // IosHelper and DeviceShell must be set before DeviceInit, which takes a
                        // screenshot through the shell and reads the serial from the helper.
                        di.IosHelper = helper;
                        IosShell iosshell = new IosShell(di);
                        di.DeviceShell = iosshell;
                        DeviceInit(di);
                        di.SummaryDevice.SyspfName = "iOS";
                        di.Status = (int)DeviceInfo.EnumDeviceStatus.空闲;
                        di.IsDeviceInitOk = true;
                        di.SetDeviceError(false, "");
                        // The record joins the registry already marked idle, initialised and free
                        // of error.
                        DevicesManager.Instance.AddDeviceInfo(di);
                    }
                    else
                    {
                        di.IosHelper = helper;
                        IosShell iosshell = new IosShell(di);
                        di.DeviceShell = iosshell;
                        DeviceInit(di);
                        di.SummaryDevice.SyspfName = "iOS";
                        di.Status = (int)DeviceInfo.EnumDeviceStatus.空闲;
                        di.IsDeviceInitOk = true;
                        di.SetDeviceError(false, "");
                    }
                    // Waits 2 s after each successful device before notifying the window, so three
                    // new devices add at least 6 s to the round.
                    Thread.Sleep(2000);

                    Messages.MessageData srmsg = new Messages.MessageData();
                    srmsg.StrParam1 = "设备状态改变。";
                    Valnotix.Business.Global.Messages.SendMessage(GlobalVars.m_main_hwd, (int)MessageDefine.WM_TASKMGR_DEVICE_STATUSCHANGED, srmsg, di.SummaryDevice.SerialNumber);


                    AppendMessagesToForm(string.Format("设备：{0} {1} 序列号：{2}连接成功", di.SummaryDevice.BrandName, di.SummaryDevice.ModelName, di.SummaryDevice.Imei), 0);

                }

            }

        }

        /// <summary>
        /// 重新初始化设备
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="sn"></param>
        /// <param name="id"></param>
        private void ReInitDevice(DeviceInfo deviceInfo, string sn, string id)
        {
            // Called for a registered serial whose record is not ready. If the record still holds
            // a helper, only its ports are reopened. If not, it gets a new helper and a full
            // DeviceInit, with the same -32 and failure handling as AddNewDevice. Every early
            // return leaves IsDeviceInitOk false, so a later change round that still lists the
            // device tries again.
            int ret = -1;
            if (deviceInfo.IosHelper != null)
            {
                ret = deviceInfo.IosHelper.InitDevicePorts();//初始化设备连接端口
                if (ret != 0)
                {
                    deviceInfo.SummaryRunInfo = deviceInfo.SummaryRunInfo ?? new SummaryRunInfo();   // null unless a task ran
                    // A port failure records an error code and message on the run info and returns
                    // with the status unchanged.
                    deviceInfo.SummaryRunInfo.ErrorCode = (int)EnumResultErrorCode.ExecCodeResultDeviceann;
                    deviceInfo.SummaryRunInfo.ErrorMsg = "设备锁定！";
                    return;
                }
            }
            else
            {
                // sn and id are the first and second parts of the helper entry.
                IosManager.IosHelper helper = new IosManager.IosHelper(sn, id);
                ret = helper.IosHelperInit();

                if (ret == -32)//没有信任
                {
                    ShowDeviceLoadInfo4Form(string.Format("设备：{0}没有信任计算机，请电话确认。", helper.Device.DeviceUUID), string.Empty);
                    return;
                }
                if (ret != 0)
                {
                    Log4.LogError(this, string.Format("IosHelperInit failed for {0}: {1}", id, ret));
                    return;
                }

                deviceInfo.IosHelper = helper;
                IosShell iosshell = new IosShell(deviceInfo);
                deviceInfo.DeviceShell = iosshell;
                DeviceInit(deviceInfo);
                deviceInfo.SummaryDevice.SyspfName = "iOS";
            }
            // Both paths end here: the record is marked idle and ready, its error is cleared, and
            // the window is notified. Unlike AddNewDevice, there is no 2 s wait.
            deviceInfo.Status = (int)DeviceInfo.EnumDeviceStatus.空闲;
            deviceInfo.IsDeviceInitOk = true;
            deviceInfo.SetDeviceError(false, "");
            Messages.MessageData srmsg = new Messages.MessageData();
            srmsg.StrParam1 = "设备状态改变。";
            Valnotix.Business.Global.Messages.SendMessage(GlobalVars.m_main_hwd, (int)MessageDefine.WM_TASKMGR_DEVICE_STATUSCHANGED, srmsg, deviceInfo.SummaryDevice.SerialNumber);

            AppendMessagesToForm(string.Format("设备：{0} {1} 序列号：{2}连接成功", deviceInfo.SummaryDevice.BrandName, deviceInfo.SummaryDevice.ModelName, deviceInfo.SummaryDevice.Imei), 0);
        }

        //将移除的设备标记为掉线
        private void UpdateDeviceStatus(List<string> deletelist)
        {
            // For each vanished serial, marks the first registry record that has a helper and the
            // same serial as offline and not initialised. Records without a helper are skipped.
            // The record stays in the registry, so a later reconnect appears as a known serial and
            // goes through ReInitDevice.
            foreach (string s in deletelist)
            {
                foreach (DeviceInfo di in DevicesManager.Instance.GetDevicesList())
                {
                    if (di.IosHelper != null)
                        if (s.Equals(di.SummaryDevice.SerialNumber))
                        {
                            // Waits 200 ms before marking each match, so three vanished devices
                            // add 600 ms.
                            System.Threading.Thread.Sleep(200);
                            di.Status = (int)DeviceInfo.EnumDeviceStatus.设备掉线;
                            di.IsDeviceInitOk = false;
                            break;
                        }
                }
            }
        }

        //ios_OnMoreDevicesButOneNeedInit
        private void ios_OnMoreDevicesButOneNeedInit(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 显示设备连接信息到界面
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="msgtype"></param>
        private void AppendMessagesToForm(string msg, int msgtype = 0)
        {
            // Sends a tip to the main window with msgtype as its type. Callers here use 2 for the
            // iTunes warning and 0 for connection success.
            Messages.MessageData md = new Messages.MessageData();
            md.Type = msgtype; ;
            md.StrParam1 = msg;
            Valnotix.Business.Global.Messages.SendMessage(GlobalVars.m_main_hwd, (int)MessageDefine.WM_TASKMGR_TIPS_INFORMATION, md, "");
        }

        /// <summary>
        /// 向界面发送设备加载信息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sn"></param>
        private void ShowDeviceLoadInfo4Form(string message, string sn)
        {
            // Uses a different message id from AppendMessagesToForm and passes sn as the target.
            // Callers pass an empty string when the text is not tied to one device.
            Messages.MessageData md = new Messages.MessageData();
            md.StrParam1 = message;
            Valnotix.Business.Global.Messages.SendMessage(GlobalVars.m_main_hwd, (int)MessageDefine.WM_IOSDEVICQSMCONTROL_SHOWDEVICELOADINFO, md, sn);
        }

        /// <summary>
        /// 设备基本信息初始化，操作系统、分辨率、序列号
        /// 并做初始化操作
        /// </summary>
        /// <param name="di"></param>
        private void DeviceInit(DeviceInfo di)
        {
            try
            {
                // Screen size is measured only when either dimension is still 0, so a refreshed
                // record keeps its earlier size.
                if (di.SummaryDevice.DpiHeight == 0 || di.SummaryDevice.DpiWidth == 0)
                {
                    // Screenshot errors are caught here, so the serial and device information
                    // below still get set.
                    try
                    {
                        System.Drawing.Image image = null;
                        int i = 1;
                        // Makes up to three screenshot attempts: i goes 1, 2, 3, and the loop
                        // stops early at the first non-null image.
                        while (i <= 3)
                        {
                            int outlen = 0;
                            image = di.DeviceShell.ShotScreenImage(0.5f, ref outlen, false);
                            i++;
                            if (image != null)
                            {
                                break;
                            }
                        }
                        if (image != null)
                        {
                            di.SummaryDevice.DpiWidth = image.Width;
                            di.SummaryDevice.DpiHeight = image.Height;
                            image.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4.LogError(this, ex);
                    }
                }

                di.SummaryDevice.SyspfName = "iOS";
                // The record's serial is overwritten with the helper's DeviceID, which later
                // matching and status messages use.
                di.SummaryDevice.SerialNumber = di.IosHelper.Device.DeviceID;
                di.DeviceShell.GetDeviceInformation(false);
            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex.Message, ex);
            }
        }




    }
}
