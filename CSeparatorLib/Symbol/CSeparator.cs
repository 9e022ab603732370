/*
 * Holds the platform's directory separator character as a one-character string.
 */
using System.IO;

namespace CSeparatorLib.Symbol
{
    public class CSeparator
    {
        /// <summary>
        /// 路径分隔符（当前平台）
        /// </summary>
        public static string sPathDiv = Path.DirectorySeparatorChar.ToString();
    }
}
