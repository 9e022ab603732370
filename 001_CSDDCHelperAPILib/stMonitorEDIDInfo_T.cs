/*
 * Holds monitor identity and EDID-derived values as text, one fixed 32-character string per field,
 * so the struct has a constant size when marshalled. Under the default sequential layout and ANSI
 * character set of a C# struct, the 16 fields take 16 × 32 = 512 bytes in declaration order.
 * Adding, removing or reordering fields therefore changes the layout that marshalling produces.
 */
using System.Runtime.InteropServices;

namespace CSDDCHelperAPILib
{
    /// <summary>
    /// EDID解析年月日需要再整理。
    /// </summary>
    public struct stMonitorEDIDInfo_T
    {
        /// <summary>
        /// 32
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string sManufacturer;
        /// <summary>
        /// 显示器通用名称。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string sMonitorName; 
        /// <summary>
        /// 设备的型号。一般带了字母。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string sModelName; 
        /// <summary>
        /// E显示器的序列号。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string sSerialNumber;
        /// <summary>
        /// EI的生产日期。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string sManufacturerDate;
        /// <summary>
        /// Like every field here, this one keeps at most 31 characters when marshalled, since the
        /// last of the 32 slots holds the terminating null. Longer text is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string sVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string TimingRecommandation;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Description; 
        ///<summary>
        ///显示器尺寸 unit mm mH= x cm
        ///</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ScreenSize;   
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string PlugAndPlayID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DisplayGamma; 
        /// <summary>
        /// The chromaticity, gamma and white point values arrive as text, so they must be parsed
        /// before any numeric use.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string RedChromaticity;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string GreenChromaticity;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string BlueChromaticity;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DisplayTypeAndSignal;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string WhitePoint;
    }
}
