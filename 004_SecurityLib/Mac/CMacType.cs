/*
 * Enumerates MAC calculation types by number; in the MAC code only A2_X9_19 changes behaviour, by
 * selecting 0x80 padding bytes.
 */
namespace SecurityLib.Mac
{
    public class CMacType
    {
        public enum CType_E
        {
            A0_X9_9 = 0,
            A1_ = 1,
            A2_X9_19 = 2,
            A3_YinliangEBC = 3,
            A4_X9_19 = 4,
            A5_ZhongHang = 5,
            A6_X9_19 = 6,
            A7_OX3DES = 7,
            A8_SM4 = 8,
            A9_YinlinaECB = 9,
            B0_9606Mac = 10,
            B1_SM4ECB = 11,
            ZLastOne = 12,
        }
    }
}
