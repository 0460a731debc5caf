using System.Management;

namespace TorraDex.Platform.UpdateLib
{
    /// <summary>
    /// 说明：程序用到的常量定义
    /// </summary>
    static class Constants
    {
        /// <summary>
        /// 本地升级配置文件
        /// </summary>
        internal const string LOCALFILE = "update.xml";
        
        /// <summary>
        /// 服务器端升级配置文件
        /// </summary>
        internal const string SERVERFILE = "supdate.xml";
       
        /// <summary>
        /// 修改按钮上面的文字
        /// </summary>
        internal const string MODIFY = "修改";
       
        /// <summary>
        /// 保存按钮上面的文字
        /// </summary>
        internal const string SAVE = "保存";

        /// <summary>
        /// 监控可执行文件名称
        /// </summary>
        internal const string MONITOR_ZIP = "ImMonitor.zip";

        /// <summary>
        /// 监控
        /// </summary>
        internal const string MONITOR_SUBDIR = "ImMonitor";

        /// <summary>
        /// 监控所对应的window 服务名称
        /// </summary>
        internal const string MONITOR_SRV_NAME = "OAIM_Monitor";

        /// <summary>
        /// 监控所对应的windows服务exe名称
        /// </summary>
        internal const string MONITOR_EXE_NAME = "Torradex.Platform.ImMonitorSrv.exe";

        /// <summary>
        /// 中心服务器IP
        /// </summary>
        internal const string CenterServerIp = "center.example";
    }
}
