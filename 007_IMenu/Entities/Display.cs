using I_Menu.Entities.DevicesConfig.DisplayConfig;
using I_Menu.Entities.DevicesSupport;
using System;

namespace I_Menu.Entities
{
    public class Display
    {
        public IntPtr Handle { get; set; } = IntPtr.Zero;
        public I_Menu.Entities.DevicesSupport.DisplaySupport displaySupport = new I_Menu.Entities.DevicesSupport.DisplaySupport();
        public I_Menu.Entities.DevicesConfig.DisplayConfig.DisplayConfig displayConfig = new I_Menu.Entities.DevicesConfig.DisplayConfig.DisplayConfig();
        public I_Menu.Entities.DevicesConfig.DisplayConfig.DisplayConfig displayConfigBack = null;
    }
}
