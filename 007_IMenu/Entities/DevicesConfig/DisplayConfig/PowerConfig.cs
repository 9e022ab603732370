/*
 * Power options for a display. DisplaysService flips the two Check flags and writes IdleTimer,
 * PowerTimer and PowerOffTime straight into this object, while the weekday flags change through
 * the context's schedule call.
 */
namespace I_Menu.Entities.DevicesConfig.DisplayConfig
{
    public class PowerConfig
    {
        public bool PowerSavingCheck { get; set; }
        public int IdleTimer { get; set; }
        public int PowerTimer { get; set; }
        public bool PowerScheduleCheck { get; set; }
        public string PowerOffTime { get; set; }
        public bool Sunday { get; set; }
        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }
        public int PowerLED { get; set; }
    }
}
