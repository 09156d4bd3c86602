using System;

namespace Valnotix.Business.ScriptHelper.Entitys
{

    /// <summary>
    /// Switches for one test run, grouped by prefix into download, install, run and cleanup steps.
    /// The shown code only stores them; every bool defaults to false and every int to 0 until set.
    /// </summary>
    public class RunTaskPloy
    {
        /// <summary>
        /// 下载缓存优先的地址
        /// </summary>
        public Boolean Download_FromCacheUrlFirst { get; set; }

        /// <summary>
        /// Sdcard 下面的待安装文件优先
        /// </summary>
        public Boolean Install_SdcardFirst { get; set; }

        /// <summary>
        /// 如果已经安装过 就先 卸载
        /// </summary>
        public Boolean Install_ReInstall { get; set; }

        /// <summary>
        /// 为了确保安装成功先清除重 /data/local/useApps 目录下的该用户自己的安装包
        /// </summary>
        public Boolean Install_RmUserPacksFirst { get; set; }

        /// <summary>
        /// 安装之后希望如画面是停在桌面 true 执行keyHome 组合按键
        /// </summary>
        public Boolean Install_InputKeyHome { get; set; }

        /// <summary>
        /// 开始先静音 
        /// </summary>
        public Boolean RunTask_MuteFirst { get; set; }

        /// <summary>
        /// 在开始任务之前 关闭飞行模式
        /// </summary>
        public Boolean RunTask_CloseAirplan { get; set; }

        /// <summary>
        /// 在开始任之前 打开WIFI
        /// </summary>
        public Boolean RunTask_OpenWifi { get; set; }

        /// <summary>
        /// 为了让录制脚本过程不被打断 需要关闭自动息屏
        /// </summary>
        public Boolean RunTask_OffScreenTimeout { get; set; }

        /// <summary>
        /// 保存临时图片
        /// </summary>
        public Boolean RunTask_SaveTempImg { get; set; }

        /// <summary>
        /// 限制下最大点击次数 
        /// </summary>
        public int RunTask_ClickMaxCount { get; set; }

        /// <summary>
        /// 用来记录 每一个区域匹配到的次数 达到指定数量的时候触发提升操作
        /// </summary>
        public int RunTask_SendEventInterval { get; set; }

        /// <summary>
        /// 处理超时
        /// </summary>
        public int RunTask_TimeOut { get; set; }

        /// <summary>
        /// 处理最大图片识别次数
        /// </summary>
        public int RunTask_ImageCount { get; set; }

        /// <summary>
        /// 最小图片处理次数
        /// </summary>
        public int RunTask_Min_ImageCount { get; set; }

        /// <summary>
        /// 来电监听
        /// </summary>
        public Boolean RunTask_ListenCallState { get; set; }

        /// <summary>
        /// 上传结果
        /// </summary>
        public Boolean RunTask_ReportResult { get; set; }

        // 清理程序因素  /0.3的脚本结果回传命令 
        public Boolean CleanTask_RmResultBinaryFile { get; set; }

        //RM 清理脚本文件夹命令
        public Boolean CleanTask_RmScriptFile { get; set; }

        //RM 清理 一账号的文件
        public Boolean CleanTask_RmAppFile { get; set; }

        //测试完毕后是否锁屏
        public Boolean CleanTask_Lock { get; set; }

        //镜像结束后 杀掉完成被测应用的进程
        public Boolean CleanTask_KillAppProcess { get; set; }

    }
}
