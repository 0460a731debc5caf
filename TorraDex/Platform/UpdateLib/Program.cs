using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TorraDex.Platform.UpdateLib.Helper;

namespace TorraDex.Platform.UpdateLib
{
    static class Program
    {
        /// <summary>
        /// 检测网络，从选中的服务器下载监控程序压缩包并解压。参数：服务器地址（可多个）
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure();
            IndexForm form = new IndexForm(new List<string>(args));
            // The dialog returns Yes only when a server answered; its Ip then selects which
            // argument to use.
            if (form.ShowDialog() != DialogResult.Yes)
            {
                Console.WriteLine("no update server answers");
                return 1;
            }
            // The download blocks this thread, so nothing it starts may wait to be posted back to the dialog's loop.
            SynchronizationContext.SetSynchronizationContext(null);
            // First throws when no argument's host equals form.Ip, and the Uri constructor throws
            // on an argument that is not an absolute URI.
            string url = args.First(u => new Uri(u).Host == form.Ip);
            Console.WriteLine("server: " + url);
            DownFileHelper helper = new DownFileHelper();
            helper.DownProcessChanged += (name, size, kb) => Console.WriteLine("{0}: {1} KB", name, kb);
            helper.DownProcessComplete += name => Console.WriteLine("downloaded " + name);
            try
            {
                // fileSize 0 is passed through, so progress shows only the KB received. The
                // download must finish before the zip is read from MONITOR_SUBDIR.
                helper.DownFile(url, Constants.MONITOR_ZIP, 0, Constants.MONITOR_SUBDIR);
                ZipHelper.UnZipFile(Path.Combine(Constants.MONITOR_SUBDIR, Constants.MONITOR_ZIP), Constants.MONITOR_SUBDIR);
            }
            catch (Exception e)
            {
                Console.WriteLine("update failed: " + e.Message);
                return 1;
            }
            Console.WriteLine("unpacked into " + Path.GetFullPath(Constants.MONITOR_SUBDIR));
            // 0 only after unpacking; every other path returns 1.
            return 0;
        }
    }
}
