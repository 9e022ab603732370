using System.Runtime.InteropServices;


namespace CSDDCHelperAPILib
{
    /// <summary>
    /// 显示器能力标本。VESA文档很多英文的。
    /// </summary>
    public struct stMonitorCapPackage_T
    {
        /// <summary>
        /// 能力数据Capabilites的原始数据。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2600 )]
        public string strCapabilites;

        /// <summary>
        /// 这条数据 对应的是那个显示器的能力。
        /// </summary>
        public int curDispIndex;

        /// <summary>
        /// 长度。
        /// </summary>
        public int Length;
    }
}
