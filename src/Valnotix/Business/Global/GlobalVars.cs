/*
 * Holds process-wide mutable state as public static fields: the client mode, the main window
 * handle, the device, task and model lists, login details and the server token, and the loaded
 * config. Other code reads and writes these fields directly. The class has no methods, and no
 * setup runs beyond the field initializers.
 */
using System;

using System.Collections.Generic;
using System.Windows.Forms;
using Valnotix.Business.Entitys;
using Valnotix.Business.IO;
using IosManager;
using Valnotix.Business.JSONHelper.Entitys;
using ScriptStudio.MessageDef;
using Valnotix.Business.ScriptHelper.Entitys;

namespace Valnotix.Business.Global
{
    /// <summary>
    /// Every member is static, so all parts of the program share one copy of each field for the
    /// life of the process.
    /// </summary>
    public class GlobalVars
    {
        public static int m_client_type = 1;//0：云测客户端，1:本地客户端
        //主窗口句柄
        public static IntPtr m_main_hwd = IntPtr.Zero;//主窗口句柄，初始化为零，便于后续测试程序用于判断是否初始化.
        /// <summary>
        /// Both address fields start as empty strings, not null, so code that reads them before
        /// they are assigned gets "".
        /// </summary>
        public static string m_device_ipaddress = string.Empty;
        public static string m_pc_ipaddress = string.Empty;
        //存放的测试端列表:此list就是最重要的控制列表
        public static List<DeviceInfo> m_device_list = new List<DeviceInfo>();//序列号模式;

        //存放的测试端列表:此list就是最重要的控制列表
        public static List<TaskInfo> m_task_list = new List<TaskInfo>();//序列号模式;        
        public static List<DeviceModelInfo> m_model_list = new List<DeviceModelInfo>();
        //存放的当前鼠标位置
        public static SummaryPosition m_Position = new SummaryPosition();
        //用户的登录名
        public static string m_user_email = string.Empty;
        //用户的密码
        public static string m_user_pwd = string.Empty;
        //是否已经登录:
        public static bool m_login_ok = false;
        //是否有权限:
        public static bool m_has_permission = false;
        //登录成功后，服务器端返回的密钥
        public static string m_web_authtoken = "";
        //PC门的指纹信息
        public static string m_pc_fingerMark = string.Empty;
        //USB key：变化与否
        public static bool m_restart_usb = false;
        //如果开始录制时，存在没有安装lnadroid驱动的适配器，则弹出选择框，由用户选择是否继续录制。
        /*如果用户选择继续，则通过m_cancel_add_adpt=false来标志，继续录制（未安装的设备将不录制脚本).如果用户选择不继续租则通过m_cancel_add_adpt=true来标志
        取消本次录制脚本
        如果点击录制脚本的时候，没有发现没有安装设备，则不弹出窗口，直接录制脚本，此时m_cancel_add_adpt置为false
        如果点击录制脚本的时候，发现存在没有安装设备，则弹出设备，按用户情况置m_cancel_add_adpt
        */
        public static bool m_cancel_add_adpt = false;
        //测试端的设置信息
        public static Config m_sys_config = new Config();
        public static bool m_cloud_model = true;
        public static bool m_cloud_form_show = false;
        /// <summary>
        /// Each list is created once by its initializer and never replaced in this class, so any
        /// code holding a reference sees later additions.
        /// </summary>
        public static List<LocalTaskInfo> LocalTaskInfos = new List<LocalTaskInfo>();
        public static string m_product_name = "MAT";
    }
}
