/*
 * Reports the milliseconds since the last keyboard or mouse input by subtracting that input's tick
 * stamp from the current system tick count.
 */
using System.Runtime.InteropServices;

namespace CToolClassLib.Sys
{
    public class CWinSysWithoutOperate
    {
        private struct LASTINPUTINFO_T
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO_T stLastInputInfo_t);

        [DllImport("kernel32.dll")]
        private static extern uint GetTickCount();

        /// <summary>
        /// 距离用户上次输入的毫秒数
        /// </summary>
        public static long GetLastInputTime()
        {
            LASTINPUTINFO_T stLastInputInfo_t = new LASTINPUTINFO_T();
            // cbSize must be set before the call.
            stLastInputInfo_t.cbSize = (uint)Marshal.SizeOf(stLastInputInfo_t);
            if (!GetLastInputInfo(ref stLastInputInfo_t))
            {
                // A failed call reads as 0, the same as input just now.
                return 0;
            }
            // Unsigned wrap-around keeps the result right across the 32-bit tick rollover: a tick
            // count of 5 minus a stamp of 0xFFFFFFFB gives 10.
            return unchecked(GetTickCount() - stLastInputInfo_t.dwTime);
        }
    }
}
