/*
 * Pairs a display handle with its support flags and live settings. It also holds
 * displayConfigBack, which stays null until set and which the DisplaysService Reset methods read.
 */
using I_Menu.Entities.DevicesConfig.DisplayConfig;
using I_Menu.Entities.DevicesSupport;
using System;

namespace I_Menu.Entities
{
    public class Display
    {
        public IntPtr Handle { get; set; } = IntPtr.Zero;
        public DisplaySupport displaySupport = new DisplaySupport();
        public DisplayConfig displayConfig = new DisplayConfig();
        public DisplayConfig displayConfigBack = null;
    }
}
