/*
 * Carries a serial number of up to 31 characters, with its format code and its read and valid
 * lengths.
 */
using System.Runtime.InteropServices;

namespace CSDDCHelperAPILib
{
    public struct stMonitorSNDeal_T
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string sSerialNumber;
        
        public byte extCode;//序列码的扩展定义，控制序列码的书写格式。

        public int iReadLength;
        public int iSNLength;//读出的实际的Serial Number的长度。总的有效长度。

    }
}
