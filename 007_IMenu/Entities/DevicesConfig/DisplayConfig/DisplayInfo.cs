/*
 * Describes a connected monitor: manufacturer, names, serial number, dates, size, chromaticity and
 * white point. Every member is a string except the single leading flag.
 * DisplaysService.GetDisplayInfo serializes this object to JSON unchanged, so these property names
 * become the JSON keys.
 */
namespace I_Menu.Entities.DevicesConfig.DisplayConfig
{
    public class DisplayInfo
    {
        public bool G_bSupportDDCCICommand { get; set; }
        public string sManufacturer { get; set; }
        public string sMonitorName { get; set; }
        public string sModelName { get; set; }
        public string sSerialNumber { get; set; }
        public string sManufacturerDate { get; set; }
        public string sVersion { get; set; }
        public string TimingRecommandation { get; set; }
        public string Description { get; set; }
        public string ScreenSize { get; set; }
        public string PlugAndPlayID { get; set; }
        public string DisplayGamma { get; set; }
        public string RedChromaticity { get; set; }
        public string GreenChromaticity { get; set; }
        public string BlueChromaticity { get; set; }
        public string DisplayTypeAndSignal { get; set; }
        public string WhitePoint { get; set; }
    }
}
