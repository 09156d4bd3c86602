using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Valnotix.Business.JSONHelper;
using Valnotix.Business.Entitys;

namespace Valnotix.Business.DeviceController
{
    /// <summary>
    /// Recovery is pinned to 0, so a DeviceState left at its default reads as Recovery, not
    /// Unknown. The rest count up from it, with Unknown as 5, so reordering them changes the stored
    /// and compared numbers.
    /// </summary>
    public enum DeviceState
    {
        Recovery = 0,
        BootLoader,
        Offline,
        Online,
        Download,
        Unknown
    }

    /// <summary>
    /// NoCheckRoot is 0, so an unset RootState means root was never checked, which keeps it apart
    /// from a checked NoRoot.
    /// </summary>
    public enum RootState
    {
        NoCheckRoot = 0,
        NoRoot,
        HasRoot,
    }

    /// <summary>
    /// Same layout as RootState: NoCheckMonkey is the 0 default, so an unset value means support
    /// was not checked.
    /// </summary>
    public enum SupportMonkeyState
    {
        NoCheckMonkey = 0,
        NotSupportMonkey,
        SupportMonkey,
    }

    /// <summary>
    /// Up is declared first, so the default value is up, not none.
    /// </summary>
    public enum TouchKeyAct
    {
        up,
        down,
        move,
        none,
    }

    /// <summary>
    /// Passed to StartLog. Log receives log text, and OnExit receives the exit value when the log
    /// task ends.
    /// </summary>
    public interface ILogListener
    {
        void Log(string log);
        void OnExit(int exitValue);
    }

    /// <summary>
    /// Optional parameter defaults, such as reinstall = true in InstallApp, are compiled into each
    /// caller, so a changed default only reaches callers that are rebuilt. In ExecMonkeyScript the
    /// second argument is cycleNum in the two-argument form but timeout in the three-argument form.
    /// Each Start monitoring method has a matching Stop method.
    /// </summary>
    public interface IDeviceShell
    {
        /// <summary>
        /// 启动客户端
        /// </summary>
        void Start();
        /// <summary>
        /// 停止客户端
        /// </summary>
        void Stop();
        /// <summary>
        /// 读取设备基本信息
        /// </summary>
        void ReadDeviceBaseInfo();
        /// <summary>
        /// 获取Property
        /// </summary>
        string GetProperty(string propertyName);
        /// <summary>
        /// 获取设备当前状态
        /// </summary>
        DeviceState GetDeviceState();
        /// <summary>
        /// 设置设备当前状态
        /// </summary>
        void SetDeviceState(DeviceState state);
        /// <summary>
        /// 校验root状态
        /// </summary>
        void CheckRoot();
        /// <summary>
        /// 获取root状态
        /// </summary>
        RootState GetRootState();
        void SetFingerMark();
        /// <summary>
        /// 截取屏幕图片 返回图片对象
        /// </summary>
        Image ShotScreenImage(int type);
        /// <summary>
        /// 测试截取设备屏幕截图
        /// </summary>
        /// <param name="type">截图类型</param>
        /// <param name="imageid">图片的index号</param>
        /// <param name="iscaale">判断要不要执行缩放功能</param>
        Image ShotScreenImage(float type, ref int imageid, bool iscaale = true, int x = 0, int y = 0, int w = 0, int h = 0, int scale = 1, int saveflag = 0);
        /// <summary>
        /// 批量执行多个"adb shell "打头的命令
        /// </summary>
        bool ExecMultiCommand(List<string> cmdList);
        /// <summary>
        /// 安装应用
        /// </summary>
        /// <param name="localPath">应用路径</param>
        /// <param name="reinstall">是否重新安装</param>
        /// <param name="sdcard">如果是否安装到sd卡中</param>
        /// <param name="rmUserPacks">安装前是否删除用户应用程序</param>
        /// <returns>ErrorInfo</returns>
        ErrorInfo InstallApp(string localPath, bool reinstall = true, bool sdcard = false, bool rmUserPacks = false, bool inputKeyHome = false);
        /// <summary>
        /// 启动App
        /// </summary>
        ErrorInfo StartApp(string packageName, string launchablePath);
        /// <summary>
        /// 卸载应用
        /// </summary>
        /// <param name="appPath">包名「来自于解析结果 apkinfo.launchable_activity」</param>
        ErrorInfo UninstallApp(string appPath);
        /// <summary>
        /// 杀掉App
        /// </summary>
        ErrorInfo KillApp(string packageName, string launchablePath);
        /// <summary>
        /// adb push 推送文件到设备
        /// </summary>
        /// <param name="localPath">本地文件存储地址</param>
        /// <param name="remotePath">远程文件存储地址</param>
        ErrorInfo PushFile(string localPath, string remotePath);
        /// <summary>
        /// 删除远程文件
        /// </summary>
        ErrorInfo RmFile(string remotePath);
        /// <summary>
        /// 锁屏
        /// </summary>
        ErrorInfo Lock();
        /// <summary>
        /// 解屏
        /// </summary>
        ErrorInfo Unlock();
        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="async">使用异步方法获取设备信息 - 当rom中信息过大的时候，该方法可有效提高效率并防止卡顿</param>
        ErrorInfo GetDeviceInformation(bool async = false);
        /// <summary>
        /// 解析Apk
        /// </summary>
        /// <param name="localPath">本地文件地址</param>
        ErrorInfo ParseApp(string localPath, bool findLocalFile = true);
        /// <summary>
        /// 获取已经安装的包信息
        /// </summary>
        ErrorInfo GetInstalledPacksInfo();
        /// <summary>
        /// 启动日志监测任务
        /// </summary>
        ErrorInfo StartLog(int level, string filter, ILogListener listener);
        /// <summary>
        /// 停止日志监测任务
        /// </summary>
        ErrorInfo StopLog();
        /// <summary>
        /// 清空日志
        /// </summary>
        ErrorInfo ClearLog();
        /// <summary>
        /// 开启CPUMem监测任务
        /// </summary>
        ErrorInfo StartCpuMemMonitor(string packageName, string launchablePath);
        /// <summary>
        /// 关闭CPUMem监测任务
        /// </summary>
        ErrorInfo StopCpuMemMonitor();
        /// <summary>
        /// 开启进程监测任务
        /// </summary>
        ErrorInfo StartProcessStateMonitor(string packageName);
        /// <summary>
        /// 关闭进程监测任务
        /// </summary>
        ErrorInfo StopProcessStateMonitor();
        /// <summary>
        /// 重启
        /// </summary>
        ErrorInfo Reboot();
        /// <summary>
        /// 模拟usb拔出
        /// </summary>
        ErrorInfo UsbDisconnect();
        /// <summary>
        /// 刷机
        /// </summary>
        ErrorInfo Reset();

        /// <summary>
        /// 检查设备Monkey支持情况
        /// </summary>
        void CheckSupportMonkey();
        /// <summary>
        /// 获取设备Monkey支持
        /// </summary>
        SupportMonkeyState GetSupportMonkeyState();
        /// <summary>
        /// 执行Monkey脚本
        /// </summary>
        ErrorInfo ExecMonkeyScript(string remotePath, int cycleNum);
        /// <summary>
        /// 执行Monkey脚本(附带超时时间)
        /// </summary>
        ErrorInfo ExecMonkeyScript(string remotePath, int timeout, int cycleNum);
        /// <summary>
        /// 下载文件
        /// </summary>
        ErrorInfo GetFilesFromDevice(List<string> remoteFiles, string localPath);
        /// <summary>
        /// 获取网络流量
        /// </summary>
        ErrorInfo GetNetworkFlow(string packageName);

        /// <summary>
        /// 日志添加【标记】
        /// </summary>
        ErrorInfo InsertLogcat(string log);

        /// <summary>
        /// 解除静音
        /// </summary>
        void Unmute();

        /// <summary>
        /// 静音
        /// </summary>
        void Mute();

        /// <summary>
        /// 设置飞行模式
        /// </summary>
         void SetAirplan(bool setAirplan);
        /// <summary>
        /// 关闭或打开 WIfi
        /// </summary>
        void SetWifi(bool setWifi);

        /// <summary>
        /// 设置亮屏断开
        /// </summary>
        void OffScreenTimeout();

        /// <summary>
        /// 监听电话状态 是否响铃
        /// </summary>
        void ListenCallState(bool bListen);

        /// <summary>
        /// 监听手机是否亮屏
        /// </summary>
        void ListenScreenState(bool bListen);

        /// <summary>
        /// 获取手机配置信息
        /// </summary>
        ErrorInfo GetProp();

        /// <summary>
        /// Declared void, so the direction is not returned to the caller.
        /// </summary>
        void GetScreenDirection();

        /// <summary>
        /// 运行一个命令   
        /// 借鉴monkey的实现 传递任意字符串 
        /// 如果不清楚含义请慎用
        /// </summary>
        ErrorInfo ExecCommand(string command);

        /// <summary>
        /// 输入用户定义的事件
        /// </summary>
        /// <param name="touchKeyAct">按下 or 弹起  or 移动 or none(只按一次按键)</param>
        /// <param name="keyName">输入key类型： 命令脚本输入为 ：-1;电源  -2:home     -3:MENU    -4:BACK   比对应:617 618 139 158</param>
        ErrorInfo InputKey(TouchKeyAct touchKeyAct, string keyName, int holdTime);

        /// <summary>
        /// 按下设备指定位置
        /// </summary>
        /// <param name="touchKeyAct">按下，弹起，移动</param>
        /// <param name="x">设备 X坐标</param>
        /// <param name="y">设备 Y坐标</param>
        ErrorInfo Touch(TouchKeyAct touchKeyAct, int x, int y);

    }
}
