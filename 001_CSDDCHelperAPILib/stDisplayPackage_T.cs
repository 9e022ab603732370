using System.Runtime.InteropServices;


namespace CSDDCHelperAPILib
{
    /// <summary>
    /// 对物理显示器的简单描述信息。用于设备清单读出。用于设备初始化。
    /// </summary>
    public struct stDisplayPackage_T
    {
        /// <summary>
        /// 名字一般是序列名字。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 520)]
        public string strName;

        /// <summary>
        /// 这是此显示器的物理编号，连接到这台电脑的dispIndex，有固定的编号。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 520)]
        public int[] DispIndexArray;

        /// <summary>
        /// 当前显示器在设备库中的位置。
        /// </summary>
        public int curDispIndex;
        /// <summary>
        /// 显示器的友好名称。
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 520)]
        public string strDeviceName;
    }
}
