/*
 * Plain holder for a display's color settings: template name, red, green and blue levels, and
 * gamma.
 */
namespace I_Menu.Entities.DevicesConfig.DisplayConfig
{
    public class ColorConfig
    {
        public string ColorTemplate { get; set; }
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        public string Gamma { get; set; }
    }
}
