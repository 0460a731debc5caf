using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Torradex.Winform.Contorls.Util
{
    public class ImageBase64
    {
        /// <summary>
        /// 生成 MD5 码
        /// </summary>
        /// <param name="input">需要生成的字符串</param>
        /// <returns></returns>
        public static string GenerateMD5(string input)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            // UTF-8 keeps every character distinct and gives ASCII text its ASCII bytes.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(input);
            bytes = md5.ComputeHash(bytes);

            string hex = "";
            foreach (byte b in bytes)
            {
                // Two lowercase hex digits per byte, giving a 32-character string for the 16-byte
                // MD5 hash.
                hex = hex + b.ToString("x2");
            }
            return hex;
        }
        /// <summary>
        /// 将 base64 字符串转保存成文件
        /// </summary>
        /// <param name="fileName">文件路径</param>
        /// <param name="base64String">base64String 字符串</param>
        public static void Base64StringToFile(string fileName, string base64String)
        {
            try
            {
                byte[] data = Convert.FromBase64String(base64String);
                File.WriteAllBytes(fileName, data);
            }
            catch(Exception ex)
            {
                // Both bad base64 and write failures surface as ControlInnerException, with the
                // original exception kept inside.
                throw new ControlInnerException(ex);
            }
        }

        /// <summary>
        /// 将 图片 转成 base64 字符串
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public static string ImageToBase64String(string fileName, out string contentType)
        {
            // contentType is set for any image-type name even if the file is missing, for example
            // "photo.PNG" gives "image/png".
            contentType = string.Empty;
            if (FileHelper.GetFileType(fileName) == FileTypeEnum.Image)
            {
                contentType = @"image/" + Path.GetExtension(fileName).TrimStart('.').ToLower();
                if (File.Exists(fileName))
                {
                    byte[] data = File.ReadAllBytes(fileName);
                    //图片转成 base64 字符串
                    return Convert.ToBase64String(data);
                }

            }
            // Non-images and missing files return the name unchanged rather than base64, so
            // callers cannot tell the two results apart by type.
            return fileName;
        }
    }
}
