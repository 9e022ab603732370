/*
 * Computes 8-byte message authentication codes. Both MAC methods first pad the input to whole
 * 8-byte blocks, with 0x80 bytes for A2_X9_19 and zero bytes otherwise. getMac then XORs all
 * blocks together and runs the result through two triple-DES ECB steps via CDESHelper.
 * getMacX919Byte instead chains single-DES encryptions under the left key half and finishes with
 * the retail MAC's decrypt-then-encrypt step.
 */
using CToolClassLib.StrDeal;
using System;
using System.Linq;
using System.Text;
using WFCloudPayLocalSystem.Des;

namespace SecurityLib.Mac
{
    /// <summary>
    /// 主密钥的KEYCHECKVALUE的获取方式
    /// 填入32位16进制的0，用3次DES的运算+填充值2次得到
    /// </summary>
    public class CMacEcbUtils
    {

        public static void mainTest()
        {
            string inputTmk = "00000000000000000000000000000000"; //32位

            string inputData = "A856D7477CDCEB1D0F9D9139DCAD657B3FFC3E2B7533A31501A0391570F49388"; //64位

            //新信安密钥一般不会出错           
            byte[] key = StringDeal.stringToabByte(inputTmk);

            byte[] input = StringDeal.stringToabByte(inputData);
        }

        /// <summary>
        /// 从指定位置起，将指定长度的字节填充为指定值
        /// </summary>
        /// <param name="bTmp"></param>
        /// <param name="iIndex"></param>
        /// <param name="iLenth"></param>
        /// <param name="bValue"></param>
        private static void memSet(byte[] bTmp, int iIndex, int iLenth, byte bValue)
        {
            // Writes iLenth copies of bValue starting at iIndex; a length of zero writes nothing,
            // and a range past the array end throws.
            for (int i = 0; i < iLenth; i++)
            {
                System.Buffer.SetByte(bTmp, iIndex + i, bValue);
            }
        }

        /// <summary>
        /// 由于采用的3DES加密的方式来获取MAC加密结果，会输出16的MAC值
        /// 
        /// 【采用直接取16字节中前8个字节的方法】
        /// </summary>
        /// <param name="CType_e">Mac计算方式</param>
        /// <param name="key">32位字节长度的密钥，主秘钥16字节，</param>
        /// <param name="Input">输入字符串，必要输入字段的拼接(MAC计算会在银联规范定义)</param>
        /// <returns></returns>
        public static byte[] getMac(CMacType.CType_E CType_e, byte[] key, byte[] Input)
        {
            /*前置操作*/
            int iMacDataLen = Input.Length;
            // Pads to the next multiple of 8: for 13 input bytes, 13 % 8 = 5, so add = 3 and the
            // working array holds 16 bytes; a length already divisible by 8 gets no padding.
            int iModiNum = (iMacDataLen) % 8;
            int add = 0;
            if (iModiNum != 0)  //补0
            {
                add = 8 - iMacDataLen % 8;
            }
            byte[] infoByteArray = new byte[iMacDataLen + add];
            if (CType_e == CMacType.CType_E.A2_X9_19)
            {
                // Every padding byte, not only the first, is set to 0x80; the zero branch leaves
                // the freshly allocated array as it already is.
                memSet(infoByteArray, iMacDataLen, add, 0x80);
            }
            else
            {
                memSet(infoByteArray, iMacDataLen, add, 0x00);
            }
            // The copy can follow the padding because memSet only touches positions from
            // iMacDataLen on, so input and padding never overlap.
            System.Array.Copy(Input, 0, infoByteArray, 0, iMacDataLen);
            //分组开始加密
            byte[] Block = new byte[8];
            // An empty Input gives a zero-length working array, and this copy throws
            // ArgumentException.
            System.Array.Copy(infoByteArray, 0, Block, 0, 8);
            //分组运算
            for (int i = 1, iIndex_offSet = 8; i < infoByteArray.Length / 8; i++)
            {
                byte[] Block_tmp = new byte[8];
                System.Array.Copy(infoByteArray, iIndex_offSet, Block_tmp, 0, 8);
                Block = bytesXOR(Block, Block_tmp);
                iIndex_offSet += 8;
            }
            // The XOR-folded block becomes 16 upper-case hex characters and their ASCII bytes, so
            // each half below is 8 characters of that text, not 8 raw bytes.
            byte[] BlockByteArraystring = Encoding.UTF8.GetBytes(bytesToHexString(Block));
            //截断，除去迭代后的Block运算
            byte[] BlockLeftByteArray = new byte[8];
            byte[] BlockRightByteArray = new byte[8];
            System.Array.Copy(BlockByteArraystring, 0, BlockLeftByteArray, 0, 8);
            System.Array.Copy(BlockByteArraystring, 8, BlockRightByteArray, 0, 8);

            // Des3EncodeECB returns null on a CryptographicException, and bytesXOR below then
            // throws on the null array.
            byte[] BlockLeftDES = CDESHelper.Des3EncodeECB(key, null, BlockLeftByteArray);

            byte[] DESXorBlockLeft = bytesXOR(BlockLeftDES, BlockRightByteArray);

            byte[] EncodeDESXorBlockLeft = CDESHelper.Des3EncodeECB(key, null, DESXorBlockLeft);

            byte[] MacByte = new byte[8];
            // The final triple-DES output is hex-encoded again, and only the ASCII bytes of its
            // first 8 characters are returned.
            byte[] Mactemp = Encoding.UTF8.GetBytes(bytesToHexString(EncodeDESXorBlockLeft));
            System.Array.Copy(Mactemp, 0, MacByte, 0, 8);
            return MacByte;
        }

        public static string getMacX919String(CMacType.CType_E CType_e, string sKey, string sInput)
        {
            byte[] tmp = getMacX919Byte(CType_e, StringDeal.stringToabByte(sKey), StringDeal.stringToabByte(sInput));

            return StringDeal.byteToString(tmp);
        }
        private static byte[] getMacX919Byte(CMacType.CType_E CType_e, byte[] key, byte[] Input)
        {
            byte[] Key1A = new byte[8];//左侧密钥
            byte[] Key2A = new byte[8];//右侧密钥

            // The key must hold at least 16 bytes: bytes 0–7 become the left DES key and bytes
            // 8–15 the right; a shorter key makes Array.Copy throw.
            System.Array.Copy(key, 0, Key1A, 0, 8);
            System.Array.Copy(key, 8, Key2A, 0, 8);
            /*前置操作*/
            int iMacDataLen = Input.Length;
            int iModiNum = (iMacDataLen) % 8;
            int add = 0;
            if (iModiNum != 0)  //补0
            {
                add = 8 - iMacDataLen % 8;
            }
            byte[] infoByteArray = new byte[iMacDataLen + add];
            if (CType_e == CMacType.CType_E.A2_X9_19)
            {
                memSet(infoByteArray, iMacDataLen, add, 0x80);
            }
            System.Array.Copy(Input, 0, infoByteArray, 0, iMacDataLen);

            //分组开始加密
            byte[] Block = new byte[8];
            //分组运算
            for (int i = 0, iIndex_offSet = 0; i < infoByteArray.Length / 8; i++)
            {
                byte[] Block_tmp = new byte[8];
                System.Array.Copy(infoByteArray, iIndex_offSet, Block_tmp, 0, 8);
                Block = bytesXOR(Block, Block_tmp);
                // CBC chaining from a zero start block: each chunk is XORed into the running
                // block, which is then DES-encrypted under the left key; an empty Input skips the
                // loop and keeps the zero block.
                Block = CDESHelper.EncryptByte(Key1A, Block);

                iIndex_offSet += 8;
            }

            // Final step: decrypt with the right key half, then encrypt again with the left half,
            // giving an 8-byte MAC.
            byte[] BlockRightSingleDecodeBytes = CDESHelper.DecryptByte(Key2A, Block);
            byte[] Mac16Temp = CDESHelper.EncryptByte(Key1A, BlockRightSingleDecodeBytes);


            return Mac16Temp;

        }

        /// <summary>
        /// 字节异或
        /// </summary>
        /// <param name="src1"></param>
        /// <param name="src2"></param>
        /// <returns></returns>
        public static byte byteXOR(byte src1, byte src2)
        {
            return (byte)((src1 & 0XFF) ^ (src2 & 0XFF));
        }

        /// <summary>
        /// 字节数组异或
        /// </summary>
        /// <param name="src1"></param>
        /// <param name="src2"></param>
        /// <returns></returns>
        public static byte[] bytesXOR(byte[] src1, byte[] src2)
        {
            int len = src1.Length;
            if (len != src2.Length)
            {
                // Arrays of different lengths yield null instead of an exception, so callers
                // passing the result on must expect null.
                return null;
            }
            byte[] temp = new byte[len];
            for (int i = 0; i < len; i++)
            {
                temp[i] = byteXOR(src1[i], src2[i]);
            }
            return temp;
        }
        /// <summary>
        /// Byte[]数组转换为16进制表示的字符串
        /// </summary>
        /// <param name="bArray"></param>
        /// <returns></returns>
        public static string bytesToHexString(byte[] bArray)
        {
            StringBuilder sb = new StringBuilder(bArray.Length);
            string sTemp = String.Empty;
            for (int i = 0; i < bArray.Length; i++)
            {
                // The X2 format always produces two upper-case digits, so the padding branch and
                // ToUpper leave the text as it is; each byte adds exactly two characters.
                sTemp = (0xFF & bArray[i]).ToString("X2");
                if (sTemp.Length < 2)
                    sb.Append(0);
                sb.Append(sTemp.ToUpper());
            }
            return sb.ToString();
        }
    }
}
