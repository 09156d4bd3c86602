/*
 * Parses the text printed by an aapt badging command, made of key:'value' or key='value' entries,
 * into the public properties of this class. The string constructor runs ProcessData immediately,
 * which fills the package, version, label, SDK levels, icon and launch activity with one regular
 * expression each. The *Show display values are not set by parsing. The caller must call
 * SetShowValue afterwards, which maps SDK level numbers to release names through a linear lookup
 * in the version table. Each lookup returns the first matching row, or the input text unchanged
 * when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Valnotix.Business.Entitys
{
    /// <summary>
    /// Represents the results of an APK badging command
    /// </summary>
    [XmlRoot("AaptBranding")]
    public class AaptBrandingCommandResult
    {
        /// <summary>
        /// Maps an API level, held as a string, to a release name; keys are compared as exact
        /// strings, so "16" gives "Jelly Bean" while "17" or "016" have no row and pass through
        /// SetVersionValue unchanged.
        /// </summary>
        private string[,] _versionValues = {
                                        {"1", "Base"},
                                        {"2", "Base 1.1"},
                                        {"3", "Cupcake"},
                                        {"4", "Donut"},
                                        {"5", "Eclair"},
                                        {"6", "Eclair 0.1"},
                                        {"7", "Eclair MR1"},
                                        {"8", "Froyo"},
                                        {"9", "GingerBread"},
                                        {"10", "GingerBread MR1"},
                                        {"11", "Honeycomb"},
                                        {"12", "Honeycomb MR1"},
                                        {"13", "Honeycomb MR2"},
                                        {"14", "Ice Cream Sandwich"},
                                        {"15", "Ice Cream Sandwich MR1"},
                                        {"16", "Jelly Bean"},
                                                                };

        /// <summary>
        /// Rows have three columns: the permission constant without its prefix, a short label, and
        /// a longer description; some names such as SEND_SMS or INTERNET appear in several rows,
        /// and SetPermissionValue only ever reads the first occurrence.
        /// </summary>
        private string[,] _permissionValues = {

                                        {"", "", ""},
                                        {"ACCESS_COARSE_LOCATION", "获取粗略定位", "该应用可通过几公里内的定位器（如Wi-Fi或移动通信网络）获得设备大致位置，可用于获取定位，直至关闭应用。请注意，此类位置服务可能使用户额外付费。"},
                                        {"ACCESS_FINE_LOCATION", "获取精确定位", "该应用可向定位器（如卫星及Wi-Fi）请求精度很高的设备定位服务，可用于外部应用（如Google Maps）叠加显示位置服务。这项功能可能会增大手机的电池耗电量。"},
                                        {"ACCESS_LOCATION_EXTRA_COMMANDS", "启用额外定位指令", "该应用可访问额外的定位程序指令。凭此权限，应用可干扰您的手机或其他程序的运作。"},
                                        {"ACCESS_NETWORK_STATE", "查看定位状态", "允许应用查看所有网络。"},
                                        {"ACCESS_WIFI_STATE", "查看Wi-Fi连接", "允许应用查看WLAN信息。"},
                                        {"ADD_VOICEMAIL", "添加语音信箱", "允许应用将消息添加至手机的语音信箱。"},
                                        {"CALL_PHONE", "直接拨打电话号码", "允许应用拨打电话号码；但电话应用的确认界面会向您显示匹配的号码。不过请注意，正在拨打的电话号码可能不需要电话服务运营商确认，并会引发激活通话功能的充值或其他通话功能。并非所有充值号码都会引发激活通话功能的充值或其他通话功能。"},
                                        {"CAMERA", "拍摄照片和视频", "允许应用用相机拍摄照片和视频，并可随时使用相机获取拍摄得到的图像。"},
                                        {"GET_TASKS", "检索正在运行的应用", "允许应用检索有关当前和近期所运行任务的信息。该项权限可能会使恶意应用发现私密信息。"},
                                        {"INTERNET", "完全网络访问权限", "允许应用创建网络套接字，自定义网络协议。浏览器和其他应用都提供了向互联网发送数据的手段，因此没有必要使用此项权限。"},
                                        {"PROCESS_INCOMING_CALLS", "监控传入呼叫", "允许应用监控传入或拨出电话的过程中传达的指令，并修改或阻止拨打。"},
                                        {"READ_CALL_LOG", "读取通话记录", "该应用可读取您所有的通话记录，其中包括了通话的次数、时长以及其他信息。该应用可能会上传或传输您的通话记录数据。"},
                                        {"READ_CONTACTS", "读取联系人数据", "允许应用读取存储在手机上的联系人（地址）数据。恶意应用可借此向其他人发送您的数据。"},
                                        {"READ_EXTERNAL_STORAGE", "读取应用程序的USB存储卡（例如SD卡）内容", "}允许应用从USB存储卡读取信息。"},
                                        {"READ_PHONE_STATE", "获取手机状态和身份", "允许应用访问设备的电话功能。持有该权限的应用可确定本机电话号码和设备 ID、是否有列接电话以及该列接电话的号码等信息。"},
                                        {"READ_PROFILE", "读取您的个人资料数据", "允许应用读取设备上存储的个人资料信息，如您的姓名和联系信息。这意味着应用可以识别您的身份，以及您将个人资料信息发送给他人的操作方式。"},
                                        {"READ_SMS", "读取短信", "该应用可读取手机或SIM卡中存储的短信（助记）。恶意应用可借此读取您的机密信息。"},
                                        {"READ_SOCIAL_STREAM", "读取您社交动态数据", "允许应用读取您的社交摘要流中的内容及其他体现用户状态的数据。"},
                                        {"REBOOT", "强制手机重启", "强制手机重新启动。"},
                                        {"RECEIVE_BOOT_COMPLETED", "开机时自动启动", "允许应用在系统完成启动后立即启动。这样可能会增加手机启动所需的时间，还允许应用通过始终运行而降低整个手机的运行速度。"},
                                        {"RECEIVE_MMS", "接收彩信", "允许应用接收和处理彩信。恶意应用可借此监视您的信息，或将信息删除，但不会向您展示。"},
                                        {"RECEIVE_SMS", "接收短信", "允许应用接收和处理短信。恶意应用可借此监视您的信息，或将信息删除，但不会向您展示。"},
                                        {"SEND_SMS", "发送短信", "允许应用发送短信，这样可能会产生意外费用。恶意应用未经您确认即可发送消息，进而让您付费。"},
                                        {"SET_WALLPAPER", "设置壁纸", "允许应用设置系统壁纸。"},
                                        {"ACCESS_ALL_EXTERNAL_STORAGE", "访问设备内所有外部存储装置","允许应用从您设备上的所有可用外部存储装置读取或写入信息。"},
                                        {"WRITE_EXTERNAL_STORAGE", "修改或删除您USB存储卡中的内容；例如SD卡" ,"允许应用将信息写入USB存储卡。"},
                                        {"ACCESS_FINE_LOCATION", "获取精确定位", "该应用可向定位器（如卫星及Wi-Fi）请求精度很高的设备定位服务，可用于外部应用（如Google Maps）叠加显示位置服务。这项功能可能会增大手机的电池耗电量。"},
                                        {"ACCESS_NETWORK_STATE", "查看定位状态", "允许应用查看所有网络。"},
                                        {"ADD_VOICEMAIL", "添加语音信箱", "允许应用将消息添加至手机的语音信箱。"},
                                        {"ACCESS_WIFI_STATE", "查看Wi-Fi连接", "允许应用查看WLAN信息。"},
                                        {"GET_ACCOUNTS", "查找设备上的账户", "允许应用访问设备的账户服务列表。"},
                                        {"SEND_SMS", "发送短信", "允许应用发送短信，这样可能会产生意外费用。恶意应用未经您确认即可发送消息，进而让您付费。"},
                                        {"WRITE_CONTACTS", "修改您的联系人数据", "允许应用修改存储在手机上的联系人（地址）数据。恶意应用可借此删除或修改您的联系人数据。"},
                                        {"WRITE_SMS", "编写短信", "允许应用编写短信和电子邮件，将其加入收件箱或发件箱并发送。恶意应用对您的电子邮件或信息背后的真实账户和时间一无所知，因此不能充分信任此类应用。"},
                                        {"AUTHENTICATE_ACCOUNTS", "与账户身份验证器交互", "允许应用通过账户验证器来调用创建和删除账号及获取验证令牌的方法。"},
                                        {"WRITE_EXTERNAL_STORAGE", "修改或删除您USB存储卡中的内容；例如SD卡" ,""},
                                        {"UPDATE_DEVICE_STATS","修改挂起的更新状态","允许修改系统的挂起更新状态。不适用于第三方应用"},
                                        {"DISABLE_KEYGUARD","停用键盘锁","允许程序停用键盘锁或相关的密码安全功能。有一个合法的例子：当接到来电时就会停用键盘，在通话结束时会重新启用键盘。"},
                                        {"USE_CREDENTIALS","使用账户的验证信息","允许程序请求授权令牌。"},
                                        {"RECEIVE_SMS","接收短信","允许应用接收和处理短信。恶意应用可借此监视您的信息，或将信息删除，但不会向您展示。"},
                                        {"READ_CALL_LOG","读取通话记录","该应用可读取您所有的通话记录，其中包括了通话的次数、时长以及其他信息。该应用可能会上传或传输您的通话记录数据。"},
                                        {"WRITE_CALL_LOG","写入通话记录","允许应用修改通话记录数据，该记录数据存储了关于来电或去电的数据。恶意应用可借此删除或修改您的通话记录数据。"},
                                        {"CHANGE_CONFIGURATION","更改您的界面设置","允许应用更改诸如当前语言设置等配置。"},
                                        {"EXPAND_STATUS_BAR","展开或收拢状态栏","允许应用展开或收起状态栏。"},
                                        {"SET_WALLPAPER","设置壁纸","允许应用设置系统壁纸。"},
                                        {"GET_TASKS","检索正在运行的应用",""},
                                        {"GET_PACKAGE_SIZE","测量应用程序的存储空间","允许一个程序获取任何软件包占用空间容量。"},
                                        {"CALL_PHONE","直接拨打电话号码","允许应用拨打电话号码；但电话应用的确认界面会向您显示匹配的号码。不过请注意，正在拨打的电话号码可能不需要电话服务运营商确认，并会引发激活通话功能的充值或其他通话功能。并非所有充值号码都会引发激活通话功能的充值或其他通话功能。"},
                                        {"READ_PHONE_STATE","获取手机状态和身份","允许应用访问设备的电话功能。持有该权限的应用可确定本机电话号码和设备 ID、是否有列接电话以及该列接电话的号码等信息。"},
                                        {"SEND_SMS","发送短信","允许应用发送短信，这样可能会产生意外费用。恶意应用未经您确认即可发送消息，进而让您付费。"},
                                        {"BROADCAST_PACKAGE_REMOVED","在应用程序被移除时发出主动的通知","允许程序显示应用程序在被移除的后的通知"},
                                        {"BROADCAST_SMS","发送短信收到的广播","允许程序显示收到短信的通知，恶意程序可以用它来伪造接收短信"},
                                        {"BROADCAST_WAP_PUSH","发送一个WAP PUSH信号收到的广播","允许程序显示收到的WAP PUSH信号的通知，恶意程序可以监控接收彩信，或者伪造接收彩信"},
                                        {"CHANGE_COMPONENT_ENABLED_STATE","启用或禁用应用程序的组件","允许一个程序改变另一个程序的组件的启用或停用。恶意的应用程序可以用它来禁用手机的重要功能。你应该非常小心地授予这项权限，因为你可能会让应用程序的组件处于不一致和不可用的状态"},
                                        {"INTERNET","完全网络访问权限","允许应用创建网络套接字，自定义网络协议。浏览器和其他应用都提供了向互联网发送数据的手段，因此没有必要使用此项权限"},
                                        {"READ_LOGS","读取系统日志文件","允许程序从日志文件读取的不同信息，这使他可以发现个人信息和私人信息，不过幸好这些日志文件只包含了很狭小的一部分个人信息"},
                                        {"ACCESS_SURFACE_FLINGER","访问SurfaceFlinger底层屏幕管理","允许应用程序使用SurfaceFlinger的底层功能"},
                                        {"ADD_SYSTEM_SERVICE","发布一个系统服务","允许程序印刷新的系统服务，恶意程序可能会因此破坏系统"},
                                        {"ASEC_ACCESS","获取安装在SDCard内的APK文件的位置信息","empty"},
                                        {"ASEC_CREATE","在SDCard上创建加密的APK文件","empty"},
                                        {"ASEC_DESTROY","销毁SDCard上加密的APK文件","empty"},
                                        {"ASEC_MOUNT_UNMOUNT","装载/卸载SDCard设备上的加密APK文件","empty"},
                                        {"ASEC_RENAME","在SDCard上重命名一个加密的APK文件","empty"},
                                        {"BACKUP","允许系统为系统数据创建一个完全备份","允许一个应用程序创建系统数据的完整备份。当从进行完整备份的共享设备中扮演备份中间人的角色时将会用到带有除硬件以外的所有'官方'签名，把它变成一个无程序运行的自备份状态"},
                                        {"BATTERY_STATS","修改电池统计信息","允许修改收集到的关于系统电源的统计信息。不适用于第三方程序"},
                                        {"BIND_ACCESSIBILITY_SERVICE","需要操作绑定辅助功能的服务","确保只有系统能绑定一个辅助功能服务"},
                                        {"BIND_APPWIDGET","允许程序通知appWidget服务哪个应用程序可以访问AppWidget的数据","允许程序告诉系统哪个应用可以访问其AppWidget的更新。持有该权限使得应用可以向AppWidget授权来发送更新，请注意：使用这个将授权数据给其他的应用，没有启用该权限的应用不允许使用"},
                                        {"BIND_DEVICE_ADMIN","请求设备管理的安装","允许持有者通知系统他想要安装一个设备管理器。不应该用于一般的第三方应用"},
                                        {"BIND_INPUT_METHOD","请求使用一个InputMethod","允许持有者绑定到一个上级服务来允许那些服务获得元程序即绑定。该权限将会用于InputMethodServices服务，但是任何用到接口IInputMethodWrapper的应用程序没有理由使用该权限"},
                                        {"BIND_REMOTEVIEWS","约束一个RemoteViewsService服务","确保只有系统能绑定一个RemoteViewsService服务"},
                                        {"BIND_TEXT_SERVICE","绑定一个应用程序的TextService","允许持有者绑定到一个应用程序的TextService，即SpellCheckerService，在正常的程序中不必使用"},
                                        {"BIND_VPN_SERVICE","必须要保证一个VPN连接服务的安全","确保只有系统才能绑定到一VpnService服务上。不是供第三方程序使用的"},
                                        {"BIND_WALLPAPER","绑定到一个壁纸的操作上","允许持有者绑定到一个壁纸上，应该只有系统才能用到该权限。普通的程序没有该选项"},
                                        {"BLUETOOTH","与已配对蓝牙设备进行通讯","允许程序连接到已配对的蓝牙设备。"},
                                        {"BLUETOOTH_ADMIN","蓝牙管理，配对","允许程序未配对蓝牙设备，或者设置蓝牙设备可以检测到。"},
                                        {"BRICK","能还否禁用手机","允许程序完全禁用手机，非常危险！"},
                                        {"BROADCAST_STICKY","发送在通讯结束后还停留的通讯","允许一个程序发送在通讯结束后还停留的通讯。恶意的程序会导致手机运行非常慢或者不稳定，使得手机不停地重启、关机或者无法正常使用"},
                                        {"CAMERA","拍摄照片和视频","允许应用用相机拍摄照片和视频，并可随时使用相机获取拍摄得到的图像"},
                                        {"CHANGE_NETWORK_STATE","改变网络状态","允许程序改变网络状态，例如GPRS连接，如：是否可以连接网络和漫游"},
                                        {"CHANGE_WIFI_STATE","改变Wi-Fi状态","允许程序改变WiFi状态。比如允许程序连接到Wi-Fi"},
                                        {"CLEAR_APP_CACHE","清除应用程序缓存","允许程序清理所有缓存文件来释放手机存储空间。通常只有系统才会用到这个权限"},
                                        {"CLEAR_APP_USER_DATA","清除用户数据","允许一个程序清除用户数据"},
                                        {"CLEAR_APP_USER_DATA","清除USER APP数据","允许程序清理用户应用的数据"},
                                        {"CONNECTIVITY_INTERNAL","未知","待确认"},
                                        {"CONTROL_LOCATION_UPDATES","控制位置的更新",""},
                                        {"COPY_PROTECTED_DATA","允许直接复制DRM资源的权限","empty"},
                                        {"CRYPT_KEEPER","访问加密服务","允许获取访问加密服务的API。一般的应用不需要使用"},
                                        {"DELETE_CACHE_FILES","删除其他程序的缓存","允许程序删除其他程序的缓存文件。恶意程序借此可以删除其他程序的重要文件"},
                                        {"DELETE_PACKAGES","删除程序","允许应用程序删除程序。恶意程序可借此删除重要的程序"},
                                        {"DEVICE_POWER","开启或关闭手机电源","允许程序开启或关闭手机。不应该被一般程序使用"},
                                        {"DIAGNOSTIC","读写诊断资源","允许程序读写诊断设备('diag')"},
                                        {"DIALER_ICS","允许应用程序使用拨号盘ics功能","wisdm"},
                                        {"DUMP","检索系统内部状态","允许程序获取系统内部状态的检索信息，不应该被一般程序使用"},
                                        {"EXPAND_STATUS_BAR","展开或收拢状态栏","允许应用展开或收起状态栏"},
                                        {"FACTORY_TEST","工作模式","在工作模式运行，只有在root的手机有效"},
                                        {"FLASHLIGHT","访问闪光灯","允许应用程序使用闪光灯"},

                                };

        /// <summary>
        /// Parsing happens here. DevicePath, LocalApk, Permissions, PermissionsShow and the *Show
        /// properties are not assigned by ProcessData and stay null until set by the caller or by
        /// SetShowValue.
        /// </summary>
        public AaptBrandingCommandResult(string data)
        {
            // Regex.Match throws ArgumentNullException for null input, so a null data string fails
            // on the first pattern.
            ProcessData(data);
        }

        /// <summary>
        /// Passing true makes any direct call a compile error. XmlSerializer, which needs a public
        /// parameterless constructor, still reaches it through reflection; objects built this way
        /// get their values only from deserialization.
        /// </summary>
        [Obsolete("Used for the xml serialization only", true)]
        public AaptBrandingCommandResult()
        {
        }

        /// <summary>
        /// 设备路径
        /// </summary>
        public string DevicePath { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 包名
        /// </summary>
        public string Package { get; set; }

        /// <summary>
        /// 激活界面完整路径名
        /// </summary>
        public string StartPath { get; set; }
        
        /// <summary>
        /// 应用名称
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// SDK 版本 数字
        /// </summary>
        public string SdkVersion { get; set; }

        /// <summary>
        /// SDK 版本
        /// </summary>
        public string SdkVersionShow { get; set; }

        /// <summary>
        /// TargetSdkVersion 版本 数字
        /// </summary>
        public string TargetSdkVersion { get; set; }

        /// <summary>
        /// TargetSdkVersion 版本
        /// </summary>
        public string TargetSdkVersionShow { get; set; }

        /// <summary>
        /// 权限原始数据
        /// </summary>
        public List<string> Permissions { get; set; }

        /// <summary>
        /// 权限显示数据
        /// </summary>
        public List<string> PermissionsShow { get; set; }

        //本地APK的名字
        public string LocalApk { get; set; }

        /// <summary>
        /// Linear search of _versionValues on column 0, returning column 1 of the first equal row
        /// or the original text.
        /// </summary>
        string SetVersionValue(string text)
        {
            string reString = text;
            // Length counts every element (16 rows × 2 columns = 32) and Rank is 2, so the loop
            // visits rows 0 to 15.
            for (int i = 0; i < _versionValues.Length / _versionValues.Rank; i++)
            {
                // String == is an ordinal, case-sensitive comparison; a null text matches no row
                // and is returned as null.
                if (_versionValues[i,0] == text)
                {
                    reString = _versionValues[i, 1];
                    // Stops at the first hit, so an earlier row wins over any later row with the
                    // same key.
                    break;
                }
            }

            // With no match the input is returned as is, e.g. "23" stays "23", so callers always
            // get a displayable value.
            return reString;
        }

        /// <summary>
        /// Turns a full permission name into the short label from column 1 of _permissionValues;
        /// the description column is not used here.
        /// </summary>
        string SetPermissionValue(string text)
        {
            // Removes the prefix wherever it occurs, so "android.permission.CAMERA" becomes
            // "CAMERA"; names from other namespaces keep their full text and will not match a row.
            text = text.Replace("android.permission.", "");

            // The stripped name, not the original argument, is the fallback result.
            string reString = text;
            // Dividing the element count by the three columns gives the number of rows.
            for (int i = 0; i < _permissionValues.Length/3; i++)
            {
                // Case-sensitive exact comparison against the constant column.
                if (_permissionValues[i, 0] == text)
                {
                    // Column 1 holds the short label; column 2 would be the longer description.
                    reString = _permissionValues[i, 1];
                    // First match wins, which matters for duplicated rows whose columns differ,
                    // e.g. the second WRITE_EXTERNAL_STORAGE row.
                    break;
                }
            }

            // Unknown permissions come back stripped, e.g. "android.permission.NFC" yields "NFC".
            return reString;
        }

        /// <summary>
        /// Parses the string result of a badging command into an instace of this class
        /// </summary>
        /// <param name="data">The string data to parse</param>
        protected void ProcessData(string data)
        {
            // IgnoreCase makes keys match in any case. IgnorePatternWhitespace drops unescaped
            // spaces from each pattern, which is why the space after "package:" and
            // "launchable-activity:" is written as "\\ ". Singleline only changes '.', which none
            // of these patterns use.
            const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace;

            //Package
            Regex reg = new Regex("package:\\ name='([^']+)'", options);
            // Match returns only the first occurrence in the text.
            Match m = reg.Match(data);
            // Each pattern has one capturing group, so a successful match has two groups. Because
            // [^']+ needs at least one character, an empty value '' leaves the property null, and
            // any value stops at its first apostrophe.
            if (m.Success && m.Groups.Count > 1)
            {
                // Package is read before the launch activity because the activity name is
                // completed with it below.
                Package = m.Groups[1].Value;
            }

            //Version
            reg = new Regex("versionName='([^']+)'", options);
            // versionName is written with '=' in the badging text, unlike the ':' used by the
            // label and SDK keys.
            m = reg.Match(data);
            if (m.Success && m.Groups.Count > 1)
            {
                Version = m.Groups[1].Value;
            }

            //Application Label
            reg = new Regex("application-label:'([^']+)'", options);
            // The colon must follow "label" directly, so this only matches the unqualified label
            // and not localized variants.
            m = reg.Match(data);
            if (m.Success && m.Groups.Count > 1)
            {
                Label = m.Groups[1].Value;
            }
            // The localized fallbacks run only while Label is still null or empty, so the
            // unqualified label has priority.
            if (String.IsNullOrEmpty(Label))
            {
                // Second choice: the label for the en-US locale.
                reg = new Regex("application-label-en-US:'([^']+)'", options);
                m = reg.Match(data);
                if (m.Success && m.Groups.Count > 1)
                {
                    Label = m.Groups[1].Value;
                }
            }
            // Reached only if neither earlier pattern produced a label.
            if (String.IsNullOrEmpty(Label))
            {
                // With IgnoreCase the alternation matches any casing of "en". Because the colon
                // must follow the language code, "application-label-en:" matches but "-en-GB:"
                // does not.
                reg = new Regex("application-label-(?:en|EN):'([^']+)'", options);
                m = reg.Match(data);
                if (m.Success && m.Groups.Count > 1)
                {
                    Label = m.Groups[1].Value;
                }
            }

            //SDK
            reg = new Regex("sdkVersion:'([^']+)'", options);
            // The pattern is unanchored and ignores case, so it also matches the tail of a
            // "targetSdkVersion:" entry; whichever of the two comes first in the text supplies
            // SdkVersion.
            m = reg.Match(data);
            if (m.Success && m.Groups.Count > 1)
            {
                SdkVersion = m.Groups[1].Value;
            }
            //Target SDK
            reg = new Regex("targetSdkVersion:'([^']+)'", options);
            // TargetSdkVersion stays null when the entry is absent, and SetShowValue then leaves
            // TargetSdkVersionShow unset.
            m = reg.Match(data);
            if (m.Success && m.Groups.Count > 1)
            {
                TargetSdkVersion = m.Groups[1].Value;
            }

            //Icon
            reg = new Regex("application-icon-[\\d]+:'([^']+)'", options);
            // Takes the first density-qualified icon entry in the text, e.g.
            // "application-icon-160:", whatever its number.
            m = reg.Match(data);
            if (m.Success && m.Groups.Count > 1)
            {
                Icon = m.Groups[1].Value;
            }


            //Path
            reg = new Regex("launchable-activity:\\ name='([^']+)'", options);
            // Only the first launchable activity is kept when the output lists several.
            m = reg.Match(data);
            if (m.Success && m.Groups.Count > 1)
            {
                // Stored raw first, then completed below when a package name is known.
                StartPath = m.Groups[1].Value;

                //补全包名全路径
                if (Package != null && !Package.Equals(""))
                {
                    // A bare class name gains a leading dot: with package "com.a.b", "Main"
                    // becomes ".Main" and then "com.a.b.Main". A name already containing a dot but
                    // not starting with one, such as "com.a.b.Main", is left unchanged.
                    if (StartPath.IndexOf(".") < 0)
                        StartPath = "." + StartPath;
                    // A name starting with a dot is relative to the package, so ".ui.Main" becomes
                    // "com.a.b.ui.Main".
                    if (StartPath.StartsWith(".")) StartPath = Package + StartPath;
                }
            }
        }

        /// <summary>
        /// 衍生数据
        /// </summary>
        public void SetShowValue()
        {
            // Must be called after construction, since the constructor does not run it. It maps
            // "16" to "Jelly Bean" and copies unknown levels such as "26" as they are; null SDK
            // values leave the display property untouched.
            if (SdkVersion != null)
                SdkVersionShow = SetVersionValue(SdkVersion);
            // The target level is mapped through the same version table as the minimum SDK level.
            if (TargetSdkVersion != null)
                TargetSdkVersionShow = SetVersionValue(TargetSdkVersion);
        }

    }
}
