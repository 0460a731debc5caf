/*
 * Downloads one named file from a download service at a given address into a local directory and
 * reports progress through events. DownFile opens a client stream and copies it in 4096-byte
 * chunks into a file of the same name. It raises DownProcessChanged during the copy and
 * DownProcessComplete once both streams are closed.
 */
using System;
using TorraDex.Platform.UpdateLib.ClientDownSrv;
using System.IO;
using System.ServiceModel;
using ICSharpCode.SharpZipLib.Zip;

namespace TorraDex.Platform.UpdateLib.Helper
{
    /// <summary>
    /// 文件下载器
    /// </summary>
    internal class DownFileHelper
    {
        /// <summary>
        /// Arguments are the file name, the caller-supplied fileSize passed through unchanged, and
        /// the kilobytes written so far.
        /// </summary>
        internal event Action<string, int, int> DownProcessChanged;
        internal event Action<string> DownProcessComplete;

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="serverFileName">服务器端文件名称</param>
        /// <param name="dirPath">下载目录</param>
        internal void DownFile(string serverUrl, string serverFileName, int fileSize, string dirPath)
        {
            ClientDownSrvClient client = null;
            try
            {
                // The first argument names the endpoint configuration, and serverUrl supplies its
                // address.
                client = new ClientDownSrvClient("BasicHttpBinding_IClientDownSrv", serverUrl);

                using (Stream stream = client.DownFile(serverFileName))
                {
                    var buffer = new byte[4096];
                    //指定目录
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }
                    // FileMode.Create replaces any existing file of that name.
                    using (FileStream fs = new FileStream(Path.Combine(dirPath, serverFileName), FileMode.Create))
                    {
                        int bytesRead; //已经下载的缓存大小
                        int totalLen = 0; //总共已经下载的字符数
                        // This starts at the download start time, so no progress is reported
                        // during the first second.
                        var lastReport = DateTime.Now; //开始下载时间
                        var now = DateTime.Now; //目前下载时间
                        while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            now = DateTime.Now;
                            fs.Write(buffer, 0, bytesRead);
                            totalLen += bytesRead; //文件已下载长度
                            // Reports are limited to at most one per second, and bytes after the
                            // last report are covered only by the completion event. Integer
                            // division below truncates, e.g. 5000 bytes gives 4.
                            if ((now - lastReport).TotalSeconds > 1)
                            {
                                if (DownProcessChanged != null)
                                {
                                    DownProcessChanged(serverFileName, fileSize, totalLen / 1024);//文件总长度，文件当前已下长度
                                }
                                lastReport = now;
                            }
                        }

                        fs.Flush();
                    }
                }

                // Raised only after the file has been flushed and closed; a failed download
                // rethrows instead.
                if (DownProcessComplete != null)
                {
                    DownProcessComplete(serverFileName);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
