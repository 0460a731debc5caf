/*
 * Extracts each entry of a zip archive into a target directory, recreating its folder structure.
 * Each entry's directory and file path are resolved and checked by IsWithin against the normalized
 * target before anything is created for that entry. An entry pointing outside the target aborts
 * extraction with InvalidDataException, and files already written stay in place.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace TorraDex.Platform.UpdateLib.Helper
{
    /// <summary>
    /// 解压功能(解压压缩文件到指定目录)
    /// </summary>
    internal class ZipHelper
    {
        internal static void UnZipFile(string sourceZip, string targetPath)
        {
            // A null or empty target means the current directory. Trailing separators are trimmed
            // so the prefix test in IsWithin works, e.g. "C:\out\" becomes "C:\out".
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(targetPath) ? "." : targetPath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            using (ZipInputStream zipStream = new ZipInputStream(File.OpenRead(sourceZip)))
            {
                ZipEntry entry;
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    string directoryName = Path.GetDirectoryName(entry.Name);
                    string fileName = Path.GetFileName(entry.Name);

                    // create directory 
                    string target = Path.Combine(targetPath, directoryName);
                    string fullPath = Path.Combine(target, fileName);

                    // An entry such as "..\x.dll" resolves to the target's parent and is rejected
                    // here, before its directory is created.
                    if (!IsWithin(basePath, target) || !IsWithin(basePath, fullPath))
                        throw new InvalidDataException("Zip entry is outside the target directory: " + entry.Name);

                    if (!Directory.Exists(target))
                        Directory.CreateDirectory(target);

                    // Directory entries have names ending in a separator, which gives an empty
                    // file name, so only the folder is made.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        //创建目标文件stream，FileStream用于读写文件
                        FileStream streamWriter = null;
                        try
                        {
                            streamWriter = File.Create(fullPath);
                            streamWriter.Seek(0, SeekOrigin.Begin);

                            //分段写 break; If file size is negative or 0, EOF=> break;
                            long block = 2048;
                            // The length is split into 2048-byte blocks plus a remainder, e.g.
                            // 5000 gives two full blocks and a remainder of 904.
                            long blockCount = zipStream.Length / block;
                            long remain = zipStream.Length % block;

                            int blockIndex = 0;
                            // Reading continues until Read returns zero. After the full blocks,
                            // buffers of the remainder size are used, and a zero remainder gives
                            // an empty buffer that ends the loop.
                            while (true)
                            {
                                byte[] data = new byte[0];
                                if (blockCount > blockIndex)
                                    data = new byte[block];
                                else
                                    data = new byte[remain];

                                block = zipStream.Read(data, 0, data.Length);
                                if (block > 0)
                                {
                                    streamWriter.Write(data, 0, (int)block);
                                }
                                else
                                    break;
                                blockIndex++;
                            }
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }
                        finally
                        {
                            // Closes the output file whether the copy succeeded or threw.
                            if (streamWriter != null)
                                streamWriter.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares full paths case-insensitively. Appending the separator before StartsWith stops
        /// a sibling such as "C:\out2" from matching the base "C:\out".
        /// </summary>
        private static bool IsWithin(string basePath, string path)
        {
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return full.Equals(basePath, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
