/*
 * Groups one display's settings and identity into color, picture, setup and power sections plus an
 * info block. Each section object is created when a DisplayConfig is constructed, so none is null
 * unless a caller replaces it.
 */
using I_Menu.Entities.DevicesConfig.DisplayConfig;
using System;

namespace I_Menu.Entities.DevicesConfig.DisplayConfig
{
    [Serializable]
    public class DisplayConfig
    {
        public string DisplayName { get; set; }
        public ColorConfig colorConfig {get;set;} = new ColorConfig();
        public PictureConfig pictureConfig { get; set; } = new PictureConfig();
        public SetupConfig setupConfig { get; set; } = new SetupConfig();
        public PowerConfig powerConfig { get; set; } = new PowerConfig();
        public DisplayInfo displayInfo { get; set; } = new DisplayInfo();

    }
}
