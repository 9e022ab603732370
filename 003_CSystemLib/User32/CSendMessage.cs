/*
 * Turns monitors off or on by sending WM_SYSCOMMAND with SC_MONITORPOWER to a window. An lParam of
 * 2 powers them off and -1 powers them on, and SendMessage waits until the window has handled the
 * message.
 */
using System;
using System.Runtime.InteropServices;

namespace CSystemLib.User32
{
    public class CSendMessage
    {
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MONITORPOWER = 0xF170;
        private const int MONITOR_ON = -1;
        private const int MONITOR_OFF = 2;

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 显示器电源消息：关闭或打开
        /// </summary>
        public static void fnDisplayState(IntPtr hWnd, bool bOff)
        {
            SendMessage(hWnd, WM_SYSCOMMAND, (IntPtr)SC_MONITORPOWER, (IntPtr)(bOff ? MONITOR_OFF : MONITOR_ON));
        }
    }
}
