using System.Runtime.InteropServices;

namespace CSystemLib.User32
{
    public partial class DisplayConfig
    {
        /// <summary>
        /// DISPLAYCONFIG_PATH_INFO，只作为 QueryDisplayConfig 的缓冲使用
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 72)]
        public struct DisplayConfigPathInfo
        {
        }

        /// <summary>
        /// DISPLAYCONFIG_MODE_INFO，只作为 QueryDisplayConfig 的缓冲使用
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 64)]
        public struct DisplayConfigModeInfo
        {
        }
    }
}
