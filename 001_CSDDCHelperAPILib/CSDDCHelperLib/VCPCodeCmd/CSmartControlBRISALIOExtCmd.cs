/*
 * Groups nested enums that give fixed numeric values to SmartImage, gamma, color, picture format,
 * source, power mode, resolution notifier and language settings. The enums declare no methods, so
 * each member's value is all it carries. Any code that converts between a raw byte and one of
 * these enums depends only on the numbers listed here.
 */
using CSeparatorLib;

namespace CSDDCHelperLib.VCPCodeCmd
{
    /// <summary>
    /// Holds only nested enum types and keeps no instance or static state.
    /// </summary>
    public class CSmartControlBRISALIOExtCmd
    {
   
        /// <summary>
        /// The three SmartImage enums overlap. LowBlueMode is 0x0B and EasyRead is 0x0E in each of
        /// them, but 0x05 is Game in SmartImage_E1 and SmartImage_E3 and Game1 in SmartImage_E2, so
        /// the same number names different members depending on the enum it is cast to.
        /// </summary>
        public enum SmartImage_E1
        {
            SmartImage__Off = 0x00,
            SmartImage__Office = 0x01,
            SmartImage__Photo = 0x02,
            SmartImage__Movie = 0x03,
            SmartImage__Game = 0x05,
            SmartImage__Economy = 0x08,
            SmartImage__LowBlueMode = 0x0B,
            SmartImage__EasyRead = 0x0E,
            SmartImage__SmartUniformity = 0x1F
        }

        public enum SmartImage_E2
        {
            SmartImage__Off = 0x00,
            SmartImage__FPS = 0x01,
            SmartImage__Game2 = 0x04,
            SmartImage__Game1 = 0x05,
            SmartImage__Racing = 0x06,
            SmartImage__RTS = 0x07,
            SmartImage__LowBlueMode = 0x0B,
            SmartImage__EasyRead = 0x0E
        }

        /// <summary>
        /// Unlike the other two SmartImage enums, value 0x00 here is named Standard rather than
        /// Off.
        /// </summary>
        public enum SmartImage_E3
        {
            SmartImage__Standard = 0x00,
            SmartImage__Internet = 0x01,
            SmartImage__Game = 0x05,
            SmartImage__LowBlueMode = 0x0B,
            SmartImage__EasyRead = 0x0E

        }

        /// <summary>
        /// Values rise by 0x14 per member, from 0x50 to 0xA0. A number in between, such as 0x6E,
        /// casts to an unnamed Gamma_E value without any error.
        /// </summary>
        public enum Gamma_E
        {
            Gamma__1_8 = 0x50,
            Gamma__2_0 = 0x64,
            Gamma__2_2 = 0x78,
            Gamma__2_4 = 0x8C,
            Gamma__2_6 = 0xA0
        }
     
        /// <summary>
        /// Values 0x02, 0x03 and 0x09 have no member. Casting them still succeeds, but
        /// Enum.IsDefined returns false for them.
        /// </summary>
        public enum Color_E
        {
            Color__sRGB = 0x01,
            Color__5000K = 0x04,
            Color__6500K = 0x05,
            Color__7500K = 0x06,
            Color__8200K = 0x07,
            Color__9300K = 0x08,
            Color__11500K = 0x0A,
            Color__User1 = 0x0B
        }

  
        public enum PictureFormat_E
        {
            PictureFormat__1_1 = 0x01,
            PictureFormat__4_3 = 0x02,
            PictureFormat__16_9 = 0x04,
            PictureFormat__Wide = 0x08,
            PictureFormat__Movie1 = 0x21,
            PictureFormat__Movie2 = 0x22
        }

        /// <summary>
        /// Normal__ members sit below 0x20 and PIPPBP__ members run from 0x21 to 0x31.
        /// Normal_Nothing, spelled with a single underscore, is 0x00.
        /// </summary>
        public enum Source_E
        {
            Normal_Nothing = 0x00,
            Normal__VGA1 = 0x01,
            Normal__DSub  = 0x02,
            Normal__DisplayPort1 = 0x0F,
            Normal__DisplayPort2 = 0x10,
            Normal__DigitalHDMI1 = 0x11,
            Normal__DigitalHDMI2 = 0x12,
            PIPPBP__DigitalHDMI1 = 0x21,
            PIPPBP__DigitalHDMI2 = 0x22,
            PIPPBP__DigitalDVI1 = 0x23,
            PIPPBP__DisplayPort1 = 0x2F,
            PIPPBP__DisplayPort2 = 0x30,
            PIPPBP__VGA1 = 0x31,
        }

        public enum PowerMode_E
        {
            PowerMode__On = 0x01,
            PowerMode__OffWithRecovery = 0x04,
            PowerMode__Off  = 0x05
        }


        /// <summary>
        /// On is 0x02, not 0x01, so a cast of 1 gives an unnamed value.
        /// </summary>
        public enum ResolutionNotifier_E
        {
            ResolutionNotifier__Off = 0x00,
            ResolutionNotifier__On  = 0x02
        }


        /// <summary>
        /// Values are contiguous from 0x01 to 0x25, except INDONESIAN, which jumps to 0xEF.
        /// </summary>
        public enum Language_E
        {
            Language__TCHINESE     = 0x01,
            Language__ENGLISH      = 0x02,
            Language__FRENCH       = 0x03,
            Language__GERMAN       = 0x04,
            Language__ITALIAN      = 0x05,
            Language__JAPANESE     = 0x06,
            Language__KOREAN       = 0x07,
            Language__PORTUGUESE   = 0x08,
            Language__RUSSIAN      = 0x09,
            Language__SPANISH      = 0x0A,
            Language__SWEDISH      = 0x0B,
            Language__TURKISH      = 0x0C,
            Language__SCHINESE     = 0x0D,
            Language__BRPORTUGUESE = 0x0E,
            Language__ARABIC       = 0x0F,
            Language__BULGARIAN    = 0x10,
            Language__CROATIAN     = 0x11,
            Language__CZECH        = 0x12,
            Language__DANISH       = 0x13,
            Language__DUTCH        = 0x14,
            Language__ESTONIAN     = 0x15,
            Language__FINNISH      = 0x16,
            Language__GREEK        = 0x17,
            Language__HEBREW       = 0x18,
            Language__HINDI        = 0x19,
            Language__HUNGARIAN    = 0x1A,
            Language__LATVIAN      = 0x1B,
            Language__LITHUANIAN   = 0x1C,
            Language__NORWEGIAN    = 0x1D,
            Language__POLISH       = 0x1E,
            Language__ROMANIAN     = 0x1F,
            Language__SERBIAN      = 0x20,
            Language__SLOVAK       = 0x21,
            Language__SLOVENIAN    = 0x22,
            Language__THAI         = 0x23,
            Language__UKRAINIAN    = 0x24,
            Language__VIETNAMESE   = 0x25,
            Language__INDONESIAN   = 0xEF
        }

    }
}
