/*
 * Lists what the current display supports. Each flag starts false and each list starts empty, so a
 * display offers no feature or choice until something fills them in.
 * DisplaysService.GetDisplaySupport serializes the whole object into the JSON string that clients
 * receive as support data, so member names here, including the plain fields, become the keys
 * clients read.
 */
using I_Menu.Entities.DevicesConfig.DisplayConfig;
using System.Collections.Generic;

namespace I_Menu.Entities.DevicesSupport
{
    public class DisplaySupport
    {
        public bool Brightness { get; set; } = false;
        public bool Contrast { get; set; } = false;
        public bool ResolutionNotifier { get; set; } = false;
        public bool Gamma { get; set; } = false;
        public bool PictureFormat { get; set; } = false;
        public bool ColorTemplate { get; set; } = false;
        public bool Volume { get; set; } = false;
        public bool VGA { get; set; } = false;
        public bool AutoOrientation { get; set; } = false;
        public List<string> G_aListDisplayName = new List<string>() { };

        public List<string> ResolutionSupportList = new List<string>();
        public List<string> GammaSupportList = new List<string>();
        public List<string> PictureFormatSupportList = new List<string>();
        public List<string> ColorTemplateSupportList = new List<string>();
        public List<string> LanguageSupportList = new List<string>();
    }
}
