/*
 * Groups monitor control codes as nested enums. eVCPOpCode_E lists feature opcodes in hex (0x11,
 * 0x5B and so on), and some opcodes are followed by members for the values that feature takes. The
 * separate *_E enums each list the values for one opcode, named in hex brackets in the comment
 * above them. The class holds no state and no methods, only constants.
 */
using CSDDCHelperAPILib;

namespace CSDDCHelperAPILib.VCPCodeCmd
{
    /// <summary>
    /// 部分扩展的VCP编码及使用。
    /// </summary>
    public class BrisalioExtVcpCommands
    {
        /// <summary>
        /// Opcodes and value codes share this one enum, so many members have the same number:
        /// ECOMode_STANDARD, DCR_Off, LowBlueMode_Off and DCBOff all equal 0. Casting a number back
        /// to this enum or calling ToString cannot tell which member was meant, so treat the
        /// members only as numbers.
        /// </summary>
        public enum eVCPOpCode_E {


            /// <summary>
            /// Feature codes are written in hex and the value members after them in decimal. For
            /// example, ECOMode 0x11 with ECOMode_GAME 3 means feature 17 set to 3.
            /// </summary>
            ECOMode = 0x11,
            ECOMode_STANDARD =  0 ,
            ECOMode_TEXT =        1 ,
            ECOMode_INTERNET =    2 ,
            ECOMode_GAME =        3 ,
            ECOMode_MOVIE =       4 ,
            ECOMode_SPORT =       5 ,
            ECOMode_Reading =     6 ,

            Gamma = 0x12,

            DCR = 0x13,
            DCR_Off = 0,
            DCR_On = 1,

            OverDrive = 0x51,

            HDRMode = 0x52,

            LEDColor = 0x53,

            LEDIntensity = 0x54,

            /// <summary>
            /// LowInputLag through ShadowControl have no value members in this class.
            /// </summary>
            LowInputLag = 0x55,

            USBCharging= 0x56,

            GameColor= 0x57,

            ShadowControl= 0x58,

            LowBlueMode  = 0x59,
            LowBlueMode_Off = 0,
            LowBlueMode_Multimedia =1,
            LowBlueMode_Internet =2,
            LowBlueMode_Office =3,
            LowBlueMode_Reading =4,
            DialPoint = 0x5A,
            DialPoint_Off = 0,
            DialPoint_On = 1,
            /// <summary>
            /// FrameCounter values 1 to 4 name the screen corners clockwise from top right
            /// (RightUp, RightDown, LeftDown, LeftUp), with 0 for off.
            /// </summary>
            FrameCounter = 0x5B,
            FrameCounter_Off = 0,
            FrameCounter_RightUp = 1,
            FrameCounter_RightDown = 2,
            FrameCounter_LeftDown = 3,
            FrameCounter_LeftUp = 4,


            /// <summary>
            /// LightFX, LightFXMode and Pattern keep their values in LightFX_E, LightFXMode_E and
            /// Pattern_E below, not inline.
            /// </summary>
            LightFX = 0x60,
            LightFXMode = 0x61,
            Pattern = 0x62,
            /// <summary>
            /// These members have no opcode prefix. DCBOff shares 0 with the Off members above,
            /// while 0x21 to 0x26 match none of the opcodes listed here.
            /// </summary>
            DCBOff = 0x00,
            FullEnhance = 0x21,
            NatureSkin = 0x22,
            SkyBlue = 0x23,
            GreenField = 0x24,
            AutoDetect = 0x25,
            Demo = 0x26
        }

			// Gamma [12]
		public enum Gamma_E {
			Gamma1 = 0,
			Gamma2 = 1,
			Gamma3 = 2,
		}

		// Overdrive [51]
		public enum OverDrive_E {
			Off = 0,
			Weak = 1,
			Medium = 2,
			Strong = 3,
			Boost = 4,
		}

		// HDR Mode  [52]
		public enum HDRMode_E {
			Off = 0,
			Picture = 1,
			Movie = 2,
			Game = 3,
		}
		// LEDColor_E Mode  [53]
		public enum LEDColor_E {
			LEDColor_Red = 0,
			LEDColor_Green = 1,
			LEDColor_Blue = 2,
		}
		// LEDIntensity Mode  [54]
		public enum LEDIntensity {
			LEDIntensity_Off = 0,
			LEDIntensity_Low = 1,
			LEDIntensity_Medium = 2,
			LEDIntensity_Strong = 3,
		}

		// LightFX Mode  [60]
		public enum LightFX_E {
			LightFX_Off = 0,
			LightFX_Low = 1,
			LightFX_Medium = 2,
			LightFX_Strong = 3,
		}
		// LightFXMode Mode  [61]
		public enum LightFXMode_E {
			LightFXMode_Audio = 0,
			LightFXMode_Static = 1,
			LightFXMode_SimpleShift = 2,
			LightFXMode_GradientShift = 3,
			LightFXMode_SimpleFilling = 4,
			LightFXMode_1WayFilling = 5,
			LightFXMode_2WayFilling = 6,
			LightFXMode_Breathing = 7,
			LightFXMode_MotionPoint = 8,
			LightFXMode_Zoom = 9,
			LightFXMode_Discolor = 10,
			LightFXMode_WaterWave = 11,
			LightFXMode_Flashing = 12,
			LightFXMode_Demo = 13,
		}
		// Pattern Mode  [62]
		public enum Pattern_E {
			Pattern_Red = 0,
			Pattern_Green = 1,
			Pattern_Blue = 2,
			Pattern_RainBow = 3,
			Pattern_UserDefine = 4,
		}
		// Pattern User define value  [62]
		public enum PatternUserDefine_E {
			/// <summary>
			/// User-defined pattern colours use 99 to 104, above the 0 to 4 of Pattern_E, so the
			/// two code sets under the same bracketed opcode never overlap.
			/// </summary>
			ForegroundR = 99,
			ForegroundG = 100,
			ForegroundB = 101,
			BackgroundR = 102,
			BackgroundG = 103,
			BackgroundB = 104,
		}
	}
}
