/*
 * Static string helpers for hex encoding and decoding of byte arrays, for cutting a string before
 * its Nth-from-last separator, and for parsing a monitor capability string. The capability parsing
 * works in two steps: CapabilitesStringGetVCPString extracts a bracketed section by its key, and
 * that result can be passed to VCPStringSupportFunVCPCode, which strips a leading "vcp(" itself
 * and then looks only at top-level codes.
 */
using System;
using System.Text;

namespace CToolClassLib.StrDeal
{
    /// <summary>
    /// 字符串处理
    /// </summary>
    public class StringDeal
    {
        public static bool bIsNullOrEmptyString(string sValue)
        {
            return string.IsNullOrEmpty(sValue);
        }

        /// <summary>
        /// Byte[] 转为16进制字符串
        /// </summary>
        public static string byteToString(byte[] abValue)
        {
            // Each byte takes two characters, and "X2" gives uppercase, zero-padded digits, so
            // {0x0A, 0xFF} becomes "0AFF".
            StringBuilder sbValue = new StringBuilder(abValue.Length * 2);
            foreach (byte bValue in abValue)
            {
                sbValue.Append(bValue.ToString("X2"));
            }
            return sbValue.ToString();
        }

        /// <summary>
        /// 16进制字符串 转为Byte[]
        /// </summary>
        public static byte[] stringToabByte(string sHex)
        {
            // Spaces are removed first so that "0A FF" parses. An odd length drops the last digit
            // because Length / 2 truncates, so "ABC" gives {0xAB}. A non-hex pair makes
            // Convert.ToByte throw.
            sHex = sHex.Replace(" ", "");
            byte[] abValue = new byte[sHex.Length / 2];
            for (int i = 0; i < abValue.Length; i++)
            {
                abValue[i] = Convert.ToByte(sHex.Substring(i * 2, 2), 16);
            }
            return abValue;
        }

        /// <summary>
        /// 从后往前数第N个分隔符之前的部分（不含分隔符），没有找到时返回原字符串
        /// </summary>
        public static string BeforCountBackTheNCWithoutC(string sValue, string sC, int iN)
        {
            // The search starts past the end, and each round looks strictly before the previous
            // hit. For "a/b/c" with "/" and 2, the first round finds 3 and the second finds 1, so
            // the result is "a". When iN is 0 or less, the whole string is returned.
            int iIndex = sValue.Length;
            for (int i = 0; i < iN; i++)
            {
                // Once a hit is at index 0 nothing lies before it, so -1 is set directly; calling
                // LastIndexOf with a start index of -1 would throw.
                iIndex = iIndex > 0 ? sValue.LastIndexOf(sC, iIndex - 1, StringComparison.Ordinal) : -1;
                if (iIndex < 0)
                {
                    return sValue;
                }
            }
            return sValue.Substring(0, iIndex);
        }

        /// <summary>
        /// Capabilites 中从 sKey（如 "vcp(" "86("）开始到与之匹配的 ")" 的部分，没有时返回空
        /// </summary>
        public static string CapabilitesStringGetVCPString(string sCapabilites, string sKey)
        {
            if (bIsNullOrEmptyString(sCapabilites))
            {
                return string.Empty;
            }
            // Only the first occurrence of sKey is used.
            int iStart = sCapabilites.IndexOf(sKey, StringComparison.Ordinal);
            if (iStart < 0)
            {
                return string.Empty;
            }
            int iDepth = 0;
            // The scan starts on the last character of sKey, so a key ending in "(" counts its own
            // bracket. For "x vcp(10 14(05 08)) y" with "vcp(", the result is "vcp(10 14(05 08))".
            for (int i = iStart + sKey.Length - 1; i < sCapabilites.Length; i++)
            {
                if (sCapabilites[i] == '(')
                {
                    iDepth++;
                }
                else if (sCapabilites[i] == ')' && --iDepth == 0)
                {
                    return sCapabilites.Substring(iStart, i - iStart + 1);
                }
            }
            // When the brackets never balance, everything from the key to the end is returned.
            return sCapabilites.Substring(iStart);
        }

        /// <summary>
        /// vcp(...) 中是否列出了该码口，码口自身 "( )" 内的值不算码口
        /// </summary>
        public static bool VCPStringSupportFunVCPCode(string sVCPString, string sVCPCode)
        {
            if (bIsNullOrEmptyString(sVCPString))
            {
                return false;
            }
            // The prefix check ignores case. After the strip, the outer closing bracket only
            // drives the depth to -1 at the end, which compares an empty token.
            if (sVCPString.StartsWith("vcp(", StringComparison.OrdinalIgnoreCase))
            {
                sVCPString = sVCPString.Substring(4);
            }
            int iDepth = 0;
            StringBuilder sbCode = new StringBuilder();
            // The appended space flushes the last token; without it, "14" in "10 14" would never
            // be compared.
            foreach (char cValue in sVCPString + " ")
            {
                if (cValue == '(' || cValue == ')' || char.IsWhiteSpace(cValue))
                {
                    // The depth is tested before it is updated, so a token ended by "(" counts as
                    // a code while values inside brackets do not. For "10 14(05 08))", "14" gives
                    // true and "05" gives false, and "0a" matches "0A".
                    if (iDepth == 0 && sbCode.ToString().Equals(sVCPCode, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    sbCode.Clear();
                    iDepth += cValue == '(' ? 1 : (cValue == ')' ? -1 : 0);
                }
                else
                {
                    sbCode.Append(cValue);
                }
            }
            return false;
        }
    }
}
