/*
 * Groups static file utilities for the controls. They classify a file name by its extension,
 * format byte counts or transfer speeds with B/KB/MB/GB units, and open a file through the shell.
 * They also load an image into memory so the file is not held open, and test whether a file is
 * locked. The static constructor builds the extension table before any member is used, and
 * GetFileType reads that table; the other methods work on their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace Torradex.Winform.Contorls.Util
{
    /// <summary>
    /// 文件帮助类
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Filled from the executing assembly's version on first access and cached after that; an
        /// empty value causes the lookup to run again.
        /// </summary>
        private static string _version = string.Empty;
        internal static string Version
        {
            get
            {
                if (string.IsNullOrEmpty(_version))
                {
                    _version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                }
                return _version;
            }
        }

        /// <summary>
        /// Every extension is lowercase with a leading dot, the same form GetFileType produces from
        /// Path.GetExtension followed by ToLower.
        /// </summary>
        private static string[] _documentExtensions = new string[] { ".txt", ".rtf", ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".xml", ".chm" };
        private static string[] _imageExtensions = new string[] { ".png", ".gif", ".jpg", ".bmp", ".jpeg", ".tif", ".tiff" };
        private static string[] _audioExtensions = new string[] { ".wav", ".mp3", ".mid", ".ape", ".acc", ".mmf", ".amr", ".mv", ".wma" };
        private static string[] _videoExtensions = new string[] { ".avi", ".mpeg", ".rm", ".rmvb", ".mtv", ".mov", ".3gp", ".amv", ".mp4", ".dmv", ".asf", ".wmv" };
        private static string[] _webExtensions = new string[] { ".htm", ".html", ".mht" };
        private static string[] _compressionExtensions = new string[] { ".zip", ".rar", ".7z", ".cab" };
        private static string[] _exeExtensions = new string[] { ".exe", ".msi", ".hta" };

        /// <summary>
        /// 文件类型字典
        /// </summary>
        private static Dictionary<FileTypeEnum, string[]> _dictFileType;

        static FileHelper()
        {
            _dictFileType = new Dictionary<FileTypeEnum, string[]>();
            _dictFileType.Add(FileTypeEnum.Document, _documentExtensions);
            _dictFileType.Add(FileTypeEnum.Image, _imageExtensions);
            _dictFileType.Add(FileTypeEnum.Audio, _audioExtensions);
            _dictFileType.Add(FileTypeEnum.Video, _videoExtensions);
            _dictFileType.Add(FileTypeEnum.Webpage, _webExtensions);
            _dictFileType.Add(FileTypeEnum.Compression, _compressionExtensions);
            _dictFileType.Add(FileTypeEnum.Executable, _exeExtensions);
        }

        /// <summary>
        /// 获取文件类型
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>文件类型</returns>
        public static FileTypeEnum GetFileType(string fileName)
        {
            //文件名不为空时
            if (!string.IsNullOrEmpty(fileName))
            {
                //文件扩展名
                string fileExtension = System.IO.Path.GetExtension(fileName).ToLower();

                // A name with no extension gives an empty string, which matches no list and falls
                // through to Unknown. So does a null or empty file name, which skips the search
                // entirely.
                foreach (FileTypeEnum fileType in _dictFileType.Keys)
                {
                    //当数组元素包含该扩展名时
                    if (_dictFileType[fileType].Contains(fileExtension))
                    {
                        //返回匹配到的文件类型
                        return fileType;
                    }
                }
            }

            //返回未知文件类型
            return FileTypeEnum.Unknown;
        }

        /// <summary>
        /// 格式化文件大小
        /// </summary>
        /// <param name="length">文件长度</param>
        /// <returns>文件长度格式字符串</returns>
        public static string FormatFileSize(long length)
        {
            // The long is widened to double and formatted as a size, not a speed. For example, 500
            // gives "500 B". 1536 is not below 1024 but is below 1048576, so it is divided by 1024
            // and gives "1.50 KB".
            return FormatFileSize(length, false);
        }
        /// <summary>
        /// 格式化文件大小
        /// </summary>
        /// <param name="length">文件长度</param>
        /// <param name="isSpeed">是否速度</param>
        /// <returns>文件长度格式字符串</returns>
        public static string FormatFileSize(double length, bool isSpeed)
        {
            //当小于1024时,返回B类型
            if (length < 1024)
            {
                //返回B类型
                return string.Format(isSpeed ? "{0}B/S" : "{0} B", length.ToString("F0"));
            }
            //当小于1048576时,返回KB类型
            else if (length < 1048576)
            {
                //返回KB类型
                return string.Format(isSpeed ? "{0}KB/S" : "{0} KB", (length / 1024).ToString("F2"));
            }
            //当小于1073741824时,返回MB类型
            else if (length < 1073741824)
            {
                //返回MB类型
                return string.Format(isSpeed ? "{0}MB/S" : "{0} MB", (length / 1024 / 1024).ToString("F2"));
            }
            //返回GB类型
            return string.Format(isSpeed ? "{0}GB/S" : "{0} GB", (length / 1024 / 1024 / 1024).ToString("F2"));
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        internal static void OpenFile(string fileName)
        {
            //文件名不为空，并且文件存在
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                //创建进程
                Process process = new Process();
                // Shell execution lets the handler registered for the file type open it, instead
                // of starting the file as a program. The path is prefixed to form a file URI.
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.FileName = @"file:///" + fileName;
                process.Start();
            }
            else
            {
                //抛出异常，提示找不到文件
                throw new FileNotFoundException("找不到文件");
            }
        }

        /// <summary>
        /// 复制图片到内存流
        /// </summary>
        /// <param name="imgPath">图片路径</param>
        /// <returns>图片</returns>
        internal static Image CopyImage(string imgPath)
        {
            //如果图片文件存在，复制到内存流
            if (System.IO.File.Exists(imgPath))
            {
                using (FileStream fs = File.OpenRead(imgPath))
                {
                    // The whole file is read into a byte array and the image is built from a
                    // memory stream, so the image keeps no hold on the file once the using block
                    // closes it. The memory stream is left open because Image.FromStream needs its
                    // stream for the life of the image. The int cast restricts this to files under
                    // 2 GB.
                    byte[] byteArray = new byte[(int)fs.Length];
                    fs.Read(byteArray, 0, (int)fs.Length);
                    return System.Drawing.Image.FromStream(new MemoryStream(byteArray));
                }
            }
            // A missing file, or a null or empty path, gives null rather than an exception.
            return null;
        }

        /// <summary>
        /// 判断文件是否正在被使用
        /// </summary>
        /// <param name="fileName">被判断的文件名称，含完整路径</param>
        /// <returns>true表示正被使用，false表示没有</returns>
        internal static bool IsBeingUsed(string fileName)
        {
            try
            {
                // Opening for write while letting others only read fails if another handle already
                // has the file open in a conflicting way. The handle is closed at once, so the
                // test itself leaves no lock behind.
                using (File.Open(fileName, FileMode.Open, FileAccess.Write, FileShare.Read))
                {
                }

                return false;
            }
            catch (IOException ex)
            {
                // An IOException is reported as in use, unless the file or path is missing.
                return !(ex is FileNotFoundException || ex is DirectoryNotFoundException);
            }
            catch (UnauthorizedAccessException)
            {
                // A lack of write permission, such as a read-only file, is also reported as in
                // use.
                return true;
            }
        }
    }
}
