/*
 * Wraps .NET DES and triple-DES for keys and messages. Triple-DES comes in CBC with PKCS7 padding
 * and ECB with no padding. The ECB pair underlies the MAC code and the string helpers, which parse
 * key text through StringDeal, add or strip zero bytes, and compute key check values. Single-DES
 * ECB block helpers serve the retail MAC, and a string pair uses DES with the key text as both key
 * and IV. The triple-DES methods turn a CryptographicException into a console message and a null
 * result.
 */
using CToolClassLib.StrDeal;
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace WFCloudPayLocalSystem.Des
{
    class CDESHelper
    {
        /// <summary>
        /// Holds this class's Type, resolved by reflection once when the class is initialized.
        /// </summary>
        static Type LOG_TAG = MethodBase.GetCurrentMethod().DeclaringType;

        /// <summary>
        /// 3DES加密CBC
        /// </summary>
        /// <param name="key">密钥</param>
        /// <param name="iv">iv</param>
        /// <param name="data">加密数据</param>
        /// <returns>返回加密后数据</returns>
        public static byte[] Des3EncodeCBC(byte[] key, byte[] iv,byte[] data)
        {
            try
            {
                MemoryStream mStream = new MemoryStream();
                TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
                tdsp.Mode = CipherMode.CBC;
                // PKCS7 always adds 1 to 8 bytes, so 13 input bytes encrypt to 16 and 16 bytes
                // encrypt to 24.
                tdsp.Padding = PaddingMode.PKCS7;
                CryptoStream cStream = new CryptoStream(mStream, tdsp.CreateEncryptor(key, iv), CryptoStreamMode.Write);
                cStream.Write(data, 0, data.Length);
                // FlushFinalBlock must run before ToArray; otherwise the last padded block is not
                // yet in the memory stream.
                cStream.FlushFinalBlock();
                byte[] ret = mStream.ToArray();
                cStream.Close();
                mStream.Close();
                return ret;
            }
            catch (CryptographicException e)
            {
                // Only CryptographicException is caught and turned into null; other exceptions,
                // such as a null data array, reach the caller.
                Console.WriteLine("A Cryptographic error occurred: {0}",e.Message);
                return null;
            }
        }

        /// <summary>
        /// 3DES解密CBC
        /// </summary>
        /// <param name="key">密钥</param>
        /// <param name="iv">iv</param>
        /// <param name="data">解密数据</param>
        /// <returns>返回解密后数据</returns>
        public static byte[] Des3DecodeCBC(byte[] key,byte[] iv,byte[] data)
        {
            try
            {
                MemoryStream mStream = new MemoryStream(data);
                TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
                tdsp.Mode = CipherMode.CBC;
                tdsp.Padding = PaddingMode.PKCS7;
                CryptoStream cStream = new CryptoStream(mStream, tdsp.CreateDecryptor(key,iv),CryptoStreamMode.Read);
                MemoryStream tmp = new MemoryStream();
                // Reading through the decryptor strips the PKCS7 padding; a wrong key or corrupt
                // data usually surfaces as an invalid-padding CryptographicException and a null
                // result.
                cStream.CopyTo(tmp);
                cStream.Close();
                return tmp.ToArray();
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
                return null;
            }
        }

        /// <summary>
        /// 3DES加密
        /// </summary>
        /// <param name="key">密钥</param>
        /// <param name="iv">IV（当模式为ECB时，IV无用）</param>
        /// <param name="data"></param>
        /// <returns>加密后数据</returns>
        public static byte[] Des3EncodeECB(byte[] key, byte[] iv, byte[] data)
        {
            try
            {
                MemoryStream mStream = new MemoryStream();
                TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
                tdsp.Mode = CipherMode.ECB;
                // With no padding, the data length must be a multiple of 8, or the final flush
                // throws a CryptographicException and the method returns null; output length
                // equals input length.
                tdsp.Padding = PaddingMode.None;
                CryptoStream cStream = new CryptoStream(mStream, tdsp.CreateEncryptor(key, iv), CryptoStreamMode.Write);
                cStream.Write(data, 0, data.Length);
                cStream.FlushFinalBlock();
                byte[] ret = mStream.ToArray();
                cStream.Close();
                mStream.Close();
                return ret;
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
                return null;
            }
        }

        /// <summary>
        /// 3DES解密
        /// </summary>
        /// <param name="key">密钥</param>
        /// <param name="iv">IV（当模式为ECB时，IV无用）</param>
        /// <param name="data">数据</param>
        /// <returns>解密后数据</returns>
        public static byte[] Des3DecodeECB(byte[] key, byte[] iv, byte[] data)
        {
            try
            {
                MemoryStream mStream = new MemoryStream(data);
                TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
                tdsp.Mode = CipherMode.ECB;
                tdsp.Padding = PaddingMode.None;
                // Decryption removes nothing, so zero bytes added before encryption remain in the
                // result and must be trimmed by the caller.
                CryptoStream cStream = new CryptoStream(mStream, tdsp.CreateDecryptor(key, iv), CryptoStreamMode.Read);
                MemoryStream tmp = new MemoryStream();
                cStream.CopyTo(tmp);
                cStream.Close();
                return tmp.ToArray();
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
                return null;
            }
        }
        public  static void Test()
        {
            Encoding ed = Encoding.UTF8;

            byte[] rgbKey = Convert.FromBase64String("YWJjZGVmZ2hpamtsbW5vcHFyc3R1dnd4");
            byte[] rgbIV = { 0x1, 0x2, 0x3, 0x4, 0x5, 0x6, 0x7, 0x8 };
            byte[] inputByteArray = ed.GetBytes("中国ABCabc123");

            Console.WriteLine("ECB模式:");
            byte[] ecbInput = inputByteArray;
            // The UTF-8 test text is 15 bytes (6 for the two Chinese characters, 9 ASCII), so
            // Resize grows a new copy to 16 with a trailing zero; inputByteArray keeps 15 bytes
            // for the CBC run, which pads itself.
            Array.Resize(ref ecbInput, (ecbInput.Length + 7) / 8 * 8);
            byte[] ecb = Des3EncodeECB(rgbKey, rgbIV, ecbInput);
            byte[] ecbD = Des3DecodeECB(rgbKey, rgbIV, ecb);
            Console.WriteLine(Convert.ToBase64String(ecb));
            // The printed ECB plaintext still carries the zero byte added by the resize.
            Console.WriteLine(Encoding.UTF8.GetString(ecbD));
            Console.WriteLine();

            Console.WriteLine("CBC模式:");
            byte[] cbc = Des3EncodeCBC(rgbKey, rgbIV, inputByteArray);
            byte[] cbcD = Des3DecodeCBC(rgbKey, rgbIV, cbc);
            Console.WriteLine(Convert.ToBase64String(cbc));
            Console.WriteLine(ed.GetString(cbcD));
            Console.WriteLine();
        }
        /// <summary>
        /// 解密，输入解密key，解密数据，输出解密后的字符串
        /// </summary>
        /// <param name="sDataKey_TDK"></param>
        /// <param name="Encrypt3DesData"></param>
        /// <returns></returns>
        public static string Des3DecodeECBString(string sDataKey_TDK, string Encrypt3DesData)
        {
            ////////////****************终端密钥解密
            byte[] rgbDZKey = StringDeal.stringToabByte(sDataKey_TDK);
            // ECB does not use this IV; it only fills the argument.
            byte[] rgbIV = { 0x1, 0x2, 0x3, 0x4, 0x5, 0x6, 0x7, 0x8 };
            byte[] enDataEcode = StringDeal.stringToabByte(Encrypt3DesData);
            //解密报文
            byte[] deDataEcode = Des3DecodeECB(rgbDZKey, rgbIV, enDataEcode);
            if (null == deDataEcode)
            { return string.Empty; }

            // TrimEnd removes the zero bytes that Des3EncodeECBString appended, but it would also
            // remove zero bytes that ended the real plaintext.
            return Encoding.UTF8.GetString(deDataEcode).TrimEnd('\0');

        }
        public static string Des3EncodeECBString(string sKey, string Encrypt3DesData)
        {
            byte[] rgbDZKey = StringDeal.stringToabByte(sKey);
            byte[] rgbIV = { 0x1, 0x2, 0x3, 0x4, 0x5, 0x6, 0x7, 0x8 };
            byte[] enDataEcode = Encoding.UTF8.GetBytes(Encrypt3DesData);

            // Always adds 1 to 8 zero bytes, even when the length is already a multiple of 8: 13
            // bytes become 16, and 16 become 24.
            byte[] arrayInput = new byte[enDataEcode.Length + (8 - enDataEcode.Length % 8)];
            for (int i = 0; i < arrayInput.Length; i++)
            {
                if (i < enDataEcode.Length)
                {
                    arrayInput[i] = enDataEcode[i];
                }
                else
                {
                    // The fresh array is already zero, so this branch only makes the padding
                    // explicit.
                    arrayInput[i] = 0;
                }
            }
            byte[] deDataEcode = Des3EncodeECB(rgbDZKey, rgbIV, arrayInput);
            if (null == deDataEcode)
            { return string.Empty; }

            return StringDeal.byteToString(deDataEcode);

        }
        public static string Des3EncodeECBTMKKey(string sTMKKey, string Key)
        {
            string sKeyCheckV = string.Empty;
            try
            {
                byte[] rgbTMKKey = StringDeal.stringToabByte(sTMKKey);
                byte[] rgbKey = StringDeal.stringToabByte(Key);
                // Encrypts the parsed Key under the parsed TMK in ECB, with the key bytes also
                // filling the IV argument that ECB ignores; Key must parse to a multiple of 8
                // bytes for the unpadded cipher.
                sKeyCheckV = StringDeal.byteToString(Des3EncodeECB(rgbTMKKey, rgbKey, rgbKey));
            }
            catch (Exception)
            {
                
            }
            // Any exception is swallowed and the empty initial value is returned.
            return sKeyCheckV;
        }
        public static string Des3EncodeECBgetCheckValue(string sKey)
        {
            string sKeyCheckV = string.Empty;
            try
            {
                //已经转换界面明文
                byte[] rTMKKey = StringDeal.stringToabByte(sKey);
                byte[] rgbKey = StringDeal.stringToabByte("0000000000000000");

                // Produces a key check value: the block parsed from the fixed 16-digit string is
                // encrypted under the key, and only the first 6 characters of the formatted result
                // are kept.
                sKeyCheckV = StringDeal.byteToString(Des3EncodeECB(rTMKKey, rgbKey, rgbKey));
                if (sKeyCheckV.Length<6)
                {
                    //返回空，是因为防止正常密钥校验返回错误
                    return string.Empty;
                }
                sKeyCheckV=sKeyCheckV.Substring(0,6);
            }
            catch (Exception)
            {
                
            }
            return sKeyCheckV; 
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="key"></param>
        /// <param name="inputByteArray"></param>
        /// <returns></returns>
        public static byte[] EncryptByte(byte[] key, byte[] inputByteArray)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // The DES key must be exactly 8 bytes, and with no padding the input must be a
            // multiple of 8 bytes; the Key setter or the final flush throws to the caller
            // otherwise, unlike the triple-DES methods.
            des.Key = key;
            des.Mode = CipherMode.ECB;
            des.Padding =PaddingMode.None;
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();

            // getMacX919Byte calls this once per 8-byte block, so one 8-byte input gives one
            // 8-byte output.
            return ms.ToArray();
        }
        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="key"></param>
        /// <param name="inputByteArray"></param>
        /// <returns></returns>
        public static byte[] DecryptByte(byte[] key, byte[] inputByteArray)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.None;
            des.Key = key;
            MemoryStream ms = new MemoryStream();
            // A decryptor in write mode collects the plaintext in ms, just as encryption collects
            // ciphertext.
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();

            return ms.ToArray();
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="key"></param>
        /// <param name="pToEncrypt"></param>
        /// <returns></returns>
        public static String EncryptString(string key, string pToEncrypt)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            //使用DES加密方法，进行加解密需要两个密匙IV和Key，需要引入 System.Text名称空间
            byte[] inputByteArray = Encoding.UTF8.GetBytes(pToEncrypt);
            // The key text's UTF-8 bytes become both the key and the IV, so the text must encode
            // to exactly 8 bytes, e.g. 8 ASCII characters; the provider's default CBC mode and
            // PKCS7 padding apply.
            des.Key = System.Text.Encoding.UTF8.GetBytes(key);
            des.IV = System.Text.Encoding.UTF8.GetBytes(key);

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                // Each cipher byte becomes two upper-case hex digits, the format DecryptString
                // parses.
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }
        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="key"></param>
        /// <param name="pToDecrypt"></param>
        /// <returns></returns>
        public static String DecryptString(string key, string pToDecrypt)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
            // Integer division drops a trailing odd character, and a non-hex pair makes
            // Convert.ToInt32 throw FormatException.
            for (int x = 0; x < pToDecrypt.Length / 2; x++)
            {
                int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }

            des.Key = System.Text.Encoding.UTF8.GetBytes(key);
            des.IV = System.Text.Encoding.UTF8.GetBytes(key);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            // Decryption uses the same key-as-IV rule and default CBC/PKCS7 as EncryptString, so a
            // wrong key usually throws at FlushFinalBlock.
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

    }
}
