/*
 * Picture settings; FrequentSet reads Brightness and Contrast back to learn whether a requested
 * write took effect.
 */
namespace I_Menu.Entities.DevicesConfig.DisplayConfig
{
    public class PictureConfig
    {
        public string PictureFormat { get; set; }
        public int Brightness { get; set; }
        public int Contrast { get; set; }
        public bool ResolutionNotifier { get; set; }
        public string curResolution { get; set; }
    }
}
