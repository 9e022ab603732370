/*
 * Hashes a string with SHA-256 after encoding it as UTF-16 little-endian (Unicode) or UTF-8, and
 * returns the 32-byte digest as 64 lower-case hex characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SecurityLib.SHA256
{
    class CSHA256
    {
        public static string SHA256_Unicode(string str)
        {
            return SHA256(Encoding.Unicode, str);
        }
        public static string SHA256_UTF8(string str)
        {
            return SHA256(Encoding.UTF8, str);
        }
        private static string SHA256(Encoding encodeType,string str)
        {
            byte[] byt = encodeType.GetBytes(str);
            SHA256Managed sha256 = new SHA256Managed();
            // BitConverter joins the bytes with dashes, which are stripped before lower-casing.
            return BitConverter.ToString(sha256.ComputeHash(byt)).Replace("-","").ToLower();
        }
    }
}
