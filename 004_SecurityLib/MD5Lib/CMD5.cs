/*
 * Computes the MD5 digest of a file by streaming it from disk and returns the 16 hash bytes as
 * text formatted by StringDeal.
 */
using CToolClassLib.StrDeal;
using System.IO;
using System.Security.Cryptography;

namespace SecurityLib.MD5Lib
{
    /// <summary>
    /// M5校验算法
    /// </summary>
    public class CMD5
    {
        /// <summary>
        /// 读取文件 MD5 值
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string checkMD5(string filename)
        {
            string ret = string.Empty;
            using (MD5 md5 = MD5.Create())
            {
                // A missing or locked file throws here and the exception reaches the caller; both
                // using blocks still dispose their objects.
                using (FileStream fs = File.OpenRead(filename))
                {
                    ret = StringDeal.byteToString(md5.ComputeHash(fs));
                }
            }
            return ret;
        }
    }
}
