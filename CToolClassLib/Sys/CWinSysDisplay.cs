/*
 * Reads and changes a display's resolution, refresh rate and rotation through the user32
 * display-settings calls, passing data in a marshalled DEVMODE structure. Every structure comes
 * from fnNewDevMode so that its size field is set. Each change first loads the current mode,
 * overwrites only the fields being changed, flags them in dmFields, and applies them through
 * fnChange. fnChange refreshes the shared static CCurDisplaySetting_c after every attempt,
 * successful or not, so that object holds the last read mode as strings such as "1920x1080@60Hz"
 * and "90°".
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CToolClassLib.Sys
{
    /// <summary>
    /// 显示器分辨率、刷新率与旋转方向（user32 EnumDisplaySettings / ChangeDisplaySettingsEx）
    /// </summary>
    public class CWinSysDisplay
    {
        public class CCurDisplaySetting
        {
            public string curResolutionDisplayFrequency = string.Empty;
            public string curOrientation = string.Empty;
        }

        /// <summary>
        /// Updated in place by fnChange after each change attempt, so it shows the mode as of the
        /// last change or explicit read rather than live values.
        /// </summary>
        public static CCurDisplaySetting CCurDisplaySetting_c = new CCurDisplaySetting();

        /// <summary>
        /// The array index equals the DEVMODE orientation value 0 to 3, so Array.IndexOf maps a
        /// label to the value and indexing maps it back.
        /// </summary>
        private static readonly string[] asOrientation = { "0°", "90°", "180°", "270°" };

        #region user32
        private const int ENUM_CURRENT_SETTINGS = -1;
        private const int DISP_CHANGE_SUCCESSFUL = 0;
        private const uint DM_DISPLAYORIENTATION = 0x00000080;
        private const uint DM_PELSWIDTH = 0x00080000;
        private const uint DM_PELSHEIGHT = 0x00100000;
        private const uint DM_DISPLAYFREQUENCY = 0x00400000;

        /// <summary>
        /// The layout is sequential, so field order and sizes must match the native ANSI structure
        /// used by the A entry points; removing or reordering a field shifts every field after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct DEVMODE_T
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public ushort dmSpecVersion;
            public ushort dmDriverVersion;
            public ushort dmSize;
            public ushort dmDriverExtra;
            public uint dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public uint dmDisplayOrientation;
            public uint dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public ushort dmLogPixels;
            public uint dmBitsPerPel;
            public uint dmPelsWidth;
            public uint dmPelsHeight;
            public uint dmDisplayFlags;
            public uint dmDisplayFrequency;
            public uint dmICMMethod;
            public uint dmICMIntent;
            public uint dmMediaType;
            public uint dmDitherType;
            public uint dmReserved1;
            public uint dmReserved2;
            public uint dmPanningWidth;
            public uint dmPanningHeight;
        }

        [DllImport("user32.dll", EntryPoint = "EnumDisplaySettingsA", CharSet = CharSet.Ansi)]
        private static extern bool EnumDisplaySettings(string sDeviceName, int iModeNum, ref DEVMODE_T stDevMode_t);

        [DllImport("user32.dll", EntryPoint = "ChangeDisplaySettingsExA", CharSet = CharSet.Ansi)]
        private static extern int ChangeDisplaySettingsEx(string sDeviceName, ref DEVMODE_T stDevMode_t, IntPtr hWnd, uint iFlags, IntPtr lParam);
        #endregion

        private static DEVMODE_T fnNewDevMode()
        {
            DEVMODE_T stDevMode_t = new DEVMODE_T();
            // The API requires dmSize to be set so that it knows which structure size it has been
            // given.
            stDevMode_t.dmSize = (ushort)Marshal.SizeOf(typeof(DEVMODE_T));
            return stDevMode_t;
        }

        /// <summary>
        /// 分辨率与刷新率的字符串形式，如 "1920x1080@60Hz"
        /// </summary>
        private static string fnResolutionString(DEVMODE_T stDevMode_t)
        {
            return stDevMode_t.dmPelsWidth + "x" + stDevMode_t.dmPelsHeight + "@" + stDevMode_t.dmDisplayFrequency + "Hz";
        }

        public static bool getCurDisplaySetting(ref CCurDisplaySetting cCurDisplaySetting_c, string sDeviceName)
        {
            DEVMODE_T stDevMode_t = fnNewDevMode();
            // ENUM_CURRENT_SETTINGS asks for the mode in use rather than an indexed list entry; on
            // failure the caller's object is left unchanged.
            if (!EnumDisplaySettings(sDeviceName, ENUM_CURRENT_SETTINGS, ref stDevMode_t))
            {
                return false;
            }
            cCurDisplaySetting_c.curResolutionDisplayFrequency = fnResolutionString(stDevMode_t);
            // Taking the value modulo 4 keeps the index inside the four labels.
            cCurDisplaySetting_c.curOrientation = asOrientation[stDevMode_t.dmDisplayOrientation % 4];
            return true;
        }

        public static List<string> getAllDisplaySetting(string sDeviceName)
        {
            List<string> aListSetting = new List<string>();
            DEVMODE_T stDevMode_t = fnNewDevMode();
            // Mode indices count up from 0 until the API returns false, reusing one structure.
            // Modes that differ only in fields not shown, such as colour depth, give the same
            // string and are kept once, in first-seen order.
            for (int i = 0; EnumDisplaySettings(sDeviceName, i, ref stDevMode_t); i++)
            {
                string sSetting = fnResolutionString(stDevMode_t);
                if (!aListSetting.Contains(sSetting))
                {
                    aListSetting.Add(sSetting);
                }
            }
            return aListSetting;
        }

        public static bool ChangeScreenDisplaySetting(string sResolution, string sDeviceName)
        {
            // "1920x1080@60Hz" becomes "1920x1080@60" and then {"1920", "1080", "60"}. Anything
            // without exactly three parts returns false before any change, while a non-numeric
            // part makes uint.Parse throw.
            string[] asValue = sResolution.Replace("Hz", "").Split('x', '@');
            DEVMODE_T stDevMode_t = fnNewDevMode();
            if (asValue.Length != 3 || !EnumDisplaySettings(sDeviceName, ENUM_CURRENT_SETTINGS, ref stDevMode_t))
            {
                return false;
            }
            stDevMode_t.dmPelsWidth = uint.Parse(asValue[0]);
            stDevMode_t.dmPelsHeight = uint.Parse(asValue[1]);
            stDevMode_t.dmDisplayFrequency = uint.Parse(asValue[2]);
            // Only these flagged fields are applied; orientation and the other fields stay as
            // loaded from the current mode.
            stDevMode_t.dmFields = DM_PELSWIDTH | DM_PELSHEIGHT | DM_DISPLAYFREQUENCY;
            return fnChange(ref stDevMode_t, sDeviceName);
        }

        public static bool setOrientation(string sDegree, string sDeviceName)
        {
            // The label must match exactly, including the degree sign, so "90°" maps to 1.
            int iOrientation = Array.IndexOf(asOrientation, sDegree);
            DEVMODE_T stDevMode_t = fnNewDevMode();
            if (iOrientation < 0 || !EnumDisplaySettings(sDeviceName, ENUM_CURRENT_SETTINGS, ref stDevMode_t))
            {
                return false;
            }
            // An odd sum means a switch between landscape and portrait. From 0 to 1 the sum is 1,
            // so 1920x1080 becomes 1080x1920; from 0 to 2 the sum is 2, so nothing is swapped.
            if ((stDevMode_t.dmDisplayOrientation + iOrientation) % 2 == 1)
            {//横竖切换时交换宽高
                uint iWidth = stDevMode_t.dmPelsWidth;
                stDevMode_t.dmPelsWidth = stDevMode_t.dmPelsHeight;
                stDevMode_t.dmPelsHeight = iWidth;
            }
            stDevMode_t.dmDisplayOrientation = (uint)iOrientation;
            stDevMode_t.dmFields = DM_DISPLAYORIENTATION | DM_PELSWIDTH | DM_PELSHEIGHT;
            return fnChange(ref stDevMode_t, sDeviceName);
        }

        private static bool fnChange(ref DEVMODE_T stDevMode_t, string sDeviceName)
        {
            // Flags of 0 change the mode dynamically for the current session.
            bool bResult = ChangeDisplaySettingsEx(sDeviceName, ref stDevMode_t, IntPtr.Zero, 0, IntPtr.Zero) == DISP_CHANGE_SUCCESSFUL;
            // The refresh result is ignored, so the return value reflects only the change call.
            getCurDisplaySetting(ref CCurDisplaySetting_c, sDeviceName);
            return bResult;
        }
    }
}
