/*
 * Holds fixed names for the updater: the local and server update XML files, two UI labels, the
 * monitor service's package, folder, service and executable names, and the central server host.
 */
namespace TorraDex.Framework.UpdateLib
{
    internal static class Constants
    {
        internal const string LOCALFILE = "update.xml";
        internal const string SERVERFILE = "supdate.xml";
        internal const string MODIFY = "修改";
        internal const string SAVE = "保存";

        internal const string MONITOR_ZIP = "ImMonitor.zip";//服务器的监听程序压缩包
        internal const string MONITOR_SUBDIR = "ImMonitor";//ImCenter下的监听模块存放的目录
        internal const string MONITOR_SRV_NAME = "OAIM_Monitor";//服务名称
        internal const string MONITOR_EXE_NAME = "TorraDex.Framework.ImMonitorSrv.exe";//服务可执行文件
        /// <summary>
        /// A bare host name with no scheme or port.
        /// </summary>
        internal const string CenterServerIp = "center.example";
    }
}
