/*
 * Converts between Base64 text and the bytes StringDeal derives from, or renders into, a string;
 * each public UTF-8 method forwards to a private worker that does the work.
 */
using CToolClassLib.StrDeal;
using System;
using System.Text;

namespace SecurityLib.Base64
{
    class CBase64Helper
    {
        /// <summary>
        /// Base64编码，输入为16进制字符串
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string Base64EncodeUTF8(string source)
        {
            return Base64Encode(Encoding.UTF8, source);
        }
        /// <summary>
        /// Base64编码
        /// </summary>
        /// <param name="encodeType">编码方式</param>
        /// <param name="source">待编码的16进制字符串</param>
        /// <returns></returns>
        private static string Base64Encode(Encoding encodeType, string source)
        {
            string sBase64Code = string.Empty;
            byte[] bytIn = StringDeal.stringToabByte(source);
            try
            {
                // If Convert rejects the bytes, the catch hands back the caller's input unchanged
                // rather than an empty string.
                sBase64Code = Convert.ToBase64String(bytIn);
            }
            catch
            {
                sBase64Code = source;
            }
            return sBase64Code;
        }

        public static string Base64DecodeUTF8(string result)
        {
            return Base64Decode(Encoding.UTF8, result);
        }
        private static string Base64Decode(Encoding encodeType, string result)
        {
            string sResult = string.Empty;
            // Malformed Base64 throws a FormatException here, which is not caught, unlike the
            // encode path.
            byte[] bytOut = Convert.FromBase64String(result);
            sResult = StringDeal.byteToString(bytOut);
            return sResult;
        }
    }
}
