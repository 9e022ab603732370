using CSDDCHelperAPILib.VCPCodeCmd;
using System.Runtime.InteropServices;


namespace CSDDCHelperAPILib
{
    /// <summary>
    /// 调用Monitor的函数启动后，把原始的返回报文解析得到用于通用。
    /// </summary>
    public struct stDDCAPIPackage_T
    {
        /// <summary>
        /// 原始的要发送的数据。GetVCPFeature可能有128位的EDID?没有的话，从第6位向后是报文。补齐在后面。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray,  SizeConst = 520)]
        public byte[] abSend;
        /// <summary>
        /// 原始的要发送的数据的长度。
        /// </summary>
        public byte iabSendLength;

        /// <summary>
        /// 原始的反馈的报文。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 520)]
        public byte[] abRecv;

        /// <summary>
        /// 原始的反馈的报文长度。
        /// </summary>
        public byte iabRecvLength;

        /// <summary>
        /// 当前显示器在DLL的设备库中的位置。
        /// </summary>
        public int curDispIndex;
        /// <summary>
        /// 命令类型。
        /// </summary>
        public byte Command;
        /// <summary>
        /// 命令对应的当前值。
        /// </summary>
        public int CurValue;

        /// <summary>
        /// The declaration order and field types set the marshaled layout. Adding or reordering a
        /// field shifts the offset of every field after it, including MaxValue.
        /// </summary>
        public int iFlag;
        /// <summary>
        /// 命令对应的最大值。
        /// </summary>
        public int MaxValue;
    }
}
