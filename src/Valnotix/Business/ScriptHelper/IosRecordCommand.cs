/*
 * Records touch and key events from an iOS device and turns them into a JavaScript script.
 * StartRecord starts a background thread that polls the device for coordinate strings and queues
 * them. The calling thread then parses each one into a LogRecord and passes it through AddCmd,
 * which rotates points, drops duplicates and marks swipes, and then AddNewCmd, which recomputes
 * delays and may insert a screenshot marker. Setting IsStopRecord ends both loops. GetScriptInfo
 * then converts the collected CmdList into JsScript.
 */
using Valnotix.Business.Entitys;
using IosManager;
using IosManager.Entities;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Threading;
using Valnotix.Business.Global;
using Valnotix.Business.JSONHelper;
using Valnotix.Business.JSONHelper.Entitys;

namespace Valnotix.Business.ScriptHelper
{
    /// <summary>
    /// One instance serves one recording on one device. The constructor hooks the device helper's
    /// socket-disconnect event.
    /// </summary>
    public class IosRecordCommand:IRecordCommand
    {
        #region 成员
        private DeviceInfo DeviceInfo;
        /// <summary>
        /// Both polling loops check this flag about every 10 ms. Setting it to true from another
        /// thread is the only way StartRecord returns.
        /// </summary>
        public bool IsStopRecord
        {
            get { return _IsStopRecord; }
            set { _IsStopRecord = value; }
        }
        private bool _IsStopRecord = false;
        /// <summary>
        /// 脚本录制上一次的时间点.
        /// </summary>
        private long _oldTime=0;
        /// <summary>
        /// Recorded commands in order. Entries with X and Y of -100 are delay markers from
        /// AddDelayCmd. All other entries are taps, long taps, swipes or keys.
        /// </summary>
        private List<LogRecord> CmdList = new List<LogRecord>();
        public string JsScript { get; set; } = string.Empty;
        public string MonkeyScript { get; set; }
        public ScreenDirection ScreenDirection { get; set; } = ScreenDirection.Portrait0;
        public List<ScriptImageInfo> imageList { get; set; }
        public bool HasTouchCommand { get; set; }
        public bool HasKeyCommand { get; set; }
        //起始动作
        private bool _isNewAction = false;
        /// <summary>
        /// Post-incremented for each screenshot, so shots get step ids 1, 2, 3… and image names
        /// 1.png, 2.png….
        /// </summary>
        public int StepId = 1;
        private int _ShotCount = 0;
        //存储坐标的队列
        private Queue<string> queryMouseCoordinate = new Queue<string>();
        //鼠标获取线程
        private Thread threadMouseCoordinate;
        /// <summary>
        /// 0-抓取截图，1-定长截图,2-不抓取
        /// </summary>
        private int Flag {
            get {
                return _flag;
            }
            set {
                _flag = value;
            }
        }
        /// <summary>
        /// Only the value 1, together with a device RecordShotType of 2, makes AddNewCmd take
        /// screenshots.
        /// </summary>
        private int _flag = 0;
        #endregion
        public IosRecordCommand(DeviceInfo di, int flag, List<ScriptImageInfo> imgList = null)
        {
            // A button code in this list makes GetMouseCoordinate record the event as a key (Flag
            // 2). Any other code is recorded as a touch (Flag 1).
            IosKeys = new List<int>() {1008, 1009, 1014, 1015, 1016, 1017, 1018, 1019 };
            HasTouchCommand = true;
            HasKeyCommand = true;
            DeviceInfo = di;
            Flag = flag;
            this.imageList = imgList;
            DeviceInfo.IosHelper.OnSocketDisconnect += IosHelper_OnSocketDisconnect;
        }
        List<int> IosKeys;
        private void IosHelper_OnSocketDisconnect(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// 开始脚本录制.
        /// </summary>
        public void StartRecord() {
            // Clearing here lets a second StartRecord on the same instance begin a fresh command
            // list.
            CmdList.Clear();
            // This is the baseline for the first event's Delay. Later events measure from the last
            // stored command.
            _oldTime = DateTime.Now.Ticks;
            threadMouseCoordinate = new Thread(new ThreadStart(GetMouseCoordinateString));
            threadMouseCoordinate.Name = "获取手机坐标";
            threadMouseCoordinate.Start();
            // Runs on the caller's thread and blocks until IsStopRecord is true.
            GetMouseCoordinate();
        }

        private void GetMouseCoordinateString()
        {
            try
            {
                int cancel = -1;
                string strMouse;
                while (!IsStopRecord)
                {
                    cancel = -1;
                    // Null or empty results are skipped, so only real coordinate strings reach the
                    // queue.
                    strMouse = DeviceInfo.IosHelper.MouseCoordinate(1, 512, ref cancel);
                    if (!string.IsNullOrEmpty(strMouse))
                        lock (queryMouseCoordinate) queryMouseCoordinate.Enqueue(strMouse);
                    Thread.Sleep(10);
                }
                int cancel1 = -1;
                // Once the loop ends, the helper is called once more with 0 as the first argument.
                if (DeviceInfo.IosHelper != null)
                    DeviceInfo.IosHelper.MouseCoordinate(0, 512, ref cancel1);
            }
            catch (Exception ex)
            {
                // An exception ends polling for good. The consumer loop keeps running until
                // stopped but receives no more data.
                Log4.LogError(this, ex.Message, ex);
            }
        }
        /// <summary>
        /// 获取iso 的逻辑坐标
        /// </summary>
        /// <returns></returns>
        private void GetMouseCoordinate()
        {
            try
            {
                Coordinateinfo coor = null;
                ButtonDictionary d = new ButtonDictionary();
                while (!IsStopRecord)
                {
                    // Count is read outside the lock. This loop is the only code that dequeues, so
                    // a positive count still holds when Dequeue runs.
                    if (queryMouseCoordinate.Count > 0)
                    {
                        string str;
                        lock (queryMouseCoordinate) str = queryMouseCoordinate.Dequeue();
                        try
                        {
                            // A string that fails to parse is logged and dropped.
                            coor = IosManager.JsonHelper.ToObject<Coordinateinfo>(str);
                        }
                        catch (Exception ex)
                        {
                            Log4.LogError(this, ex.Message, ex);
                            coor = null;
                        }
                        if (coor != null)
                        {
                            LogRecord lr = new LogRecord();
                            // DateTime ticks are 100 ns, so dividing by 10 and then by 1000 gives
                            // milliseconds. For example, 25,000,000 ticks gives 2500 ms.
                            lr.Delay = (DateTime.Now.Ticks - _oldTime) / 10 / 1000;
                            lr.KeyCode = coor.btn;
                            if (this.IosKeys.Contains(coor.btn))
                            {
                                lr.Flag = 2;
                            }
                            else
                            {
                                lr.Flag = 1;
                            }
                            // A code with no BtnAction entry is skipped. The continue also skips
                            // the 10 ms sleep.
                            if (!d.BtnAction.ContainsKey(coor.btn.ToString()))
                            {
                                continue;
                            }
                            // Later code treats touch actions 0, 1 and 2 as tap, long tap and
                            // swipe, and key actions 0 and 1 as key and home.
                            lr.Action = d.BtnAction[coor.btn.ToString()];
                            // This is the device timestamp. AddNewCmd uses it to recompute Delay
                            // from the previous command.
                            lr.Ticks = (long)coor.timestamp;
                            lr.X = coor.x;
                            lr.Y = coor.y;
                            AddCmd(lr);
                            // Message 1232 is posted for every parsed event that has a known
                            // action, including events AddCmd then discards as duplicates.
                            Messages.SendMessage(GlobalVars.m_main_hwd, 1232, null, "");
                        }
                    }
                    Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                Log4.LogError(this, ex.Message, ex);
            }
        }

        /// <summary>
        /// 保存扫描的指令
        /// </summary>
        /// <param name="lr"></param>
        private void AddCmd(LogRecord lr)
        {            
            if (lr.Flag == 1)
            {
                // Delays over 1,000,000 ms (about 16.7 minutes) are reset to 0.
                if (lr.Delay > 1000000)
                    lr.Delay = 0;
                LogRecord prior = null;
                // In Landscape270, a point inside DpiWidth by DpiHeight is rotated one step
                // clockwise. With a width of 750, (100, 200) becomes (200, 650).
                if (this.ScreenDirection == ScreenDirection.Landscape270 && (lr.X <= DeviceInfo.SummaryDevice.DpiWidth && lr.Y <= DeviceInfo.SummaryDevice.DpiHeight))
                {
                    Point pt = Rotated90DX(lr.X, lr.Y, DeviceInfo.SummaryDevice.DpiWidth, DeviceInfo.SummaryDevice.DpiHeight,1);
                    lr.X = pt.X;
                    lr.Y = pt.Y;
                }
                if (CmdList.Count > 0)
                {
                    prior = CmdList[CmdList.Count - 1];
                    // An event at the same position with the same action as the last stored
                    // command is dropped. A -100 marker as prior rarely matches.
                    if (prior.X == lr.X && prior.Y == lr.Y && prior.Action == lr.Action)
                        return;
                }
                if (CmdList.Count == 0)
                    _isNewAction = true;
                switch (lr.Action)
                {
                    case 1:
                        this._isNewAction = true;
                        break;
                    default:
                        // A non-long-tap event right after a real touch becomes a swipe point,
                        // unless it starts a new action. For example, a tap at (10,10) on an empty
                        // list stays 0, and a following event at (20,20) with action 0 becomes 2.
                        if (!_isNewAction && prior != null && null != prior && prior.X != -100 && prior.Flag == 1)
                            lr.Action = 2;
                        _isNewAction = false;
                        break;
                }
                // When a prior command exists, only actions 0, 1 and 2 are stored. The very first
                // command is stored whatever its action.
                if (null != prior)
                {
                    if (lr.Action == 2)
                    {
                        AddNewCmd(lr);
                    }
                    else if ((lr.Action == 0 || lr.Action == 1))
                    {
                        AddNewCmd(lr);
                    }
                }
                else
                    AddNewCmd(lr);
            }
            else if (lr.Flag == 2)
            {
                // Key events skip rotation, duplicate filtering and swipe marking.
                if (lr.Delay > 1000000)
                    lr.Delay = 0;
                AddNewCmd(lr);
            }
        }

        private void AddNewCmd(LogRecord lr)
        {
            long passTicks = 0;
            LogRecord prior = null;
            if (CmdList.Count > 0)
            {
                prior = CmdList[CmdList.Count - 1];
                //因为强制进行截图出现了-100，100的坐标的点击贞，所以这里，需要做特殊处理
                if (prior.X != -100 || prior.Y != -100)
                {
                    // The gap between device timestamps is divided by 1,000,000 and 1 is added. A
                    // gap of 2,500,000 gives 3. After a marker, Delay keeps the millisecond value
                    // set in GetMouseCoordinate.
                    passTicks = lr.Ticks - prior.Ticks;
                    lr.Delay = (passTicks / 1000 / 1000) + 1;
                }
                else
                {
                    passTicks = lr.Delay;
                }
            }
            if (lr.Flag == 1)
            {
                if (lr.Action == 1 && null != prior)
                {
                    // A long tap takes the previous command's coordinates.
                    lr.X = prior.X;
                    lr.Y = prior.Y;
                }
                // A tap that follows a command other than a long tap, and that command is not a
                // marker, becomes a swipe.
                if (lr.Action == 0 && null != prior && prior.Action != 1 && prior.X != -100 && prior.Y != -100)
                    lr.Action = 2;
                //是否为定长取图，则抓取截屏
                if (lr.Action == 0 && DeviceInfo.RecordShotType == 2 && Flag == 1)
                {
                    // The marker and the screenshot request are made before the command is added,
                    // so the marker comes right before it in CmdList.
                    AddDelayCmd();
                    GetRecordImage(StepId++);
                }
                CmdList.Add(lr);
                // Resetting here makes the next event's Delay and the next marker's delay count
                // from this command.
                _oldTime = DateTime.Now.Ticks;
                switch (lr.Action)
                {
                    case 0:
                        Messages.SendInfomationAppend(4, $"Tap[{lr.Delay}]");
                        break;
                    case 1:
                        Messages.SendInfomationAppend(4, $"Long Tap[{lr.Delay}]");
                        break;
                    case 2:
                        Messages.SendInfomationAppend(0, $"Swipe[{lr.Delay}]");
                        break;
                }
            }
            else if (lr.Flag == 2)
            {
                //是否为定长取图，则抓取截屏
                if (lr.Action == 0 && DeviceInfo.RecordShotType == 2 && Flag == 1)
                {
                    AddDelayCmd();
                    GetRecordImage(StepId++);
                }
                CmdList.Add(lr);
                _oldTime = DateTime.Now.Ticks;
                switch (lr.Action)
                {
                    case 0:
                        Messages.SendInfomationAppend(4, $"Key[{lr.Delay}]");
                        break;
                    case 1:
                        Messages.SendInfomationAppend(4, $"Home[{lr.Delay}]");
                        break;
                }
            }
        }
        /// <summary>
        /// 将延迟信息压入脚本.由于服务器只认是否
        /// 进行过截图这个信息，因此必须设置有意
        /// 义的x，y坐标，因此暂时定为-100，服务
        /// 器进行解析的时候，相应内容需要做修改.
        /// </summary>
        public void AddDelayCmd()
        {            
            // At most 100 markers are added. After that the call returns without changing
            // anything.
            if (ShotImageCount >= 100)
                return;
            LogRecord log = new LogRecord();
            // Milliseconds since the last stored command or marker.
            log.Delay = (DateTime.Now.Ticks - _oldTime) / 10 / 1000;
            log.X = -100;
            log.Y = -100;
            // A marker's Ticks is the previous entry's Ticks plus this delay, or just the delay
            // when the list is empty.
            if (CmdList.Count == 0)
                log.Ticks = log.Delay;
            else
                log.Ticks = CmdList[CmdList.Count - 1].Ticks + log.Delay;
            CmdList.Add(log);
            this.ShotImageCount++;
            _oldTime = DateTime.Now.Ticks;
        }

        /// <summary>
        /// 根据Log日志信息生成Js指令.
        /// </summary>
        /// <param name="lr"></param>
        /// <returns></returns>
        private string GetJSCmd(LogRecord lr)
        {
            // Each statement retries the fs call every 10 ms until it returns true. An action not
            // handled below yields an empty string.
            string cmd = string.Empty;
            if (lr.Flag == 1)
            {
                switch (lr.Action)
                {
                    case 0:
                        cmd = string.Format($"while (!fs.TapXYIME({lr.X}, {lr.Y})) sleep(10);");
                        break;
                    case 1:
                        cmd = string.Format($"while (!fs.LongTapXYIME({lr.X}, {lr.Y})) sleep(10);");
                        break;
                    case 2:
                        cmd = string.Format($"while(!fs.SwipeIME({lr.X}, {lr.Y})) sleep(10);");
                        break;
                }
            }
            else if (lr.Flag == 2)
            {
                switch (lr.Action)
                {
                    case 0:
                        cmd = string.Format($"while(!fs.IBKeyPressIME({lr.KeyCode})) sleep(10);");
                        break;
                    case 1:
                        // A key with action 1 always sends code 1008, whatever its KeyCode.
                        cmd = string.Format($"while(!fs.IBKeyPressIME(1008)) sleep(10);");
                        break;
                }
            }

            return cmd;
        }

        /// <summary>
        /// 将脚本进行解析.生成JS脚本.
        /// </summary>
        private void ConvertJsCommand()
        {
            // Each stretch between markers gets its own timer. The Replace on "_0" also removes
            // the underscore, so the names come out as timer1, timer2 and so on.
            int paraIndex = 1;
            JsScript = string.Empty;
            JsScript += "ios = new Object();\r\n" +
                        "ios.run = function(fs, fd)\r\n" +
                        "{";
            JsScript += "\r\ntimer_0 = new Timer();\r\n".Replace("_0", (paraIndex).ToString());
            LogRecord log = null;
            int cmdCount = CmdList.Count;
            for (int i = 0; i < cmdCount; i++)
            {
                log = CmdList[i];
                // For [tap delay 3, marker delay 500, tap delay 2], this emits: wait for
                // timer1.isTimeout(3), then the tap; delayToShotAndAddNode(500) and timer1.stop();
                // a new timer2; wait for timer2.isTimeout(2), then the tap.
                if (string.IsNullOrEmpty(log.LogMessage) && log.X == -100 && log.Y == -100)
                {
                    if (paraIndex > 0)
                    {
                        JsScript += "delayToShotAndAddNode(_0);\r\n".Replace("_0", log.Delay.ToString());
                        JsScript += "timer_0.stop();\r\n".Replace("_0", paraIndex.ToString());
                    }

                    paraIndex++;
                    JsScript += "timer_0 = new Timer();\r\n".Replace("_0", paraIndex.ToString());
                }
                else
                {
                    string cmd = GetJSCmd(log);
                    JsScript += "while (!timer_0.isTimeout(_1));\r\n".Replace("_0", paraIndex.ToString()).Replace("_1", log.Delay.ToString());
                    JsScript += "_1\r\n".Replace("_1", cmd);
                }
            }
            // The script ends with a final 100 ms wait on the last timer.
            JsScript += "while (!timer_0.isTimeout(100));\r\n".Replace("_0", paraIndex.ToString());
            string strOld = "delayToShotAndAddNode(_0,".Replace("_0", paraIndex.ToString());
            JsScript = JsScript.Replace(strOld, "");
        }

        public void GetScriptInfo()
        {
            // JsScript is rebuilt from scratch on each call, so calling it again after more
            // recording gives the full script.
            ConvertJsCommand();
        }

        public int ShotImageCount
        {
            get { return _ShotCount; }
            set { _ShotCount = value; }
        }

        /// <summary>
        /// 顺时针旋转0度、90度、180度、270度
        /// </summary>
        /// <param name="rotated">0，1，2，3   1为顺时针旋转90度</param>
        /// <returns></returns>
        private Point Rotated90DX(int x, int y, int width, int height, int rotated)
        {
            // A negative rotated stays negative under %, so the loop does not run and the point is
            // returned unchanged.
            rotated %= 4;
            Point point=default(Point);
            for (int i = 1; i <= rotated; i++)
            {
                // Odd steps map (x, y) to (y, width − x). Even steps use height instead of width.
                if (i == 1 || i == 3)
                {
                    int temp = y;
                    y = width - x;
                    x = temp;
                }
                else
                {
                    int temp = y;
                    y = height - x;
                    x = temp;
                }
            }
            point.X = x;
            point.Y = y;
            return point;
        }

        /// <summary>
        /// 录制脚本抓取截图
        /// </summary>
        private void GetRecordImage(int stepid)
        {
            DelegateShotImage ds = new DelegateShotImage(ShotRecordImage);
            // The screenshot is taken on a thread-pool thread, so recording does not wait for it.
            // Its step number is taken when the shot is asked for, so each shot has its own.
            ds.BeginInvoke(stepid, null, null);
        }

        private delegate void DelegateShotImage(int stepid);

        private void ShotRecordImage(int stepid)
        {
            try
            {
                // The timestamp is taken before the capture, so it marks when the shot was
                // requested.
                long time = Common.GetTimeStamp();
                int cancel = 0;
                Image img = DeviceInfo.DeviceShell.ShotScreenImage(0.5f, ref cancel, true, 0, 0, 0, 0, 1, 0);
                // When the capture returns null, nothing is added and no message is sent.
                if (img != null)
                {
                    ScriptImageInfo info = new ScriptImageInfo();
                    info.ShotTimestamp = time;
                    info.StepId = stepid;
                    info.ImagePath = stepid.ToString() + ".png";
                    info.ImageX = 0;
                    info.ImageY = 0;
                    info.ImageWidth = 0;
                    info.ImageHeight = 0;
                    info.OcrText = "";
                    info.OcrBgColor = "";
                    info.OcrFgColor = "";
                    info.Similarity = 0;
                    info.Factdelay = 0;
                    info.MaxDelay = 0;
                    info.Language = "中文";
                    info.ShowImage = img;
                    // imageList must be set whenever screenshots are taken; the constructor leaves
                    // it null unless a list is passed in. Shots of quick taps finish on several
                    // threads, so they add under a lock.
                    lock (imageList) imageList.Add(info);
                    Messages.MessageData data = new Messages.MessageData();
                    // The index sent with message 1246 is imageList.Count − 1, read after this
                    // add.
                    data.IntParam1 = imageList.Count-1;
                    Messages.SendMessage(GlobalVars.m_main_hwd, 1246, data, "");
                }
            }
            catch (Exception ex)
            {
                // A failed shot is logged without its exception object and dropped. Recording goes
                // on.
                Log4.LogError(this, ex.Message);
            }
        }
    }
}
