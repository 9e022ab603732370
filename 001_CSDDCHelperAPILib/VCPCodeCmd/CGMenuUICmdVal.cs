/*
 * Holds constant tables for a monitor menu: a flag set with one bit per supported feature, on/off
 * and mute constants, display-scaling labels with their codes, and numeric codes for input source,
 * colour preset, game mode, power state and HDR. The scaling labels and codes are tied together by
 * position, as the array and DisplayScaling_E show. Nothing here holds state.
 */
using CSDDCHelperAPILib;
using System;

namespace CSDDCHelperAPILib.VCPCodeCmd
{
    public class CGMenuUICmdVal
    {
        /// <summary>
        /// Each feature has its own bit, so a support mask is the OR of members. For example,
        /// ECOMode|DCR|HDRMode = 0x1|0x4|0x20 = 0x25, and (0x25 &amp; Gamma) is 0, so Gamma is not
        /// supported.
        /// </summary>
        [Flags]
        public enum GMenuSupportFun_E : uint
        {
            ECOMode = 0x1,        Gamma = 0x2,        DCR = 0x4,        ColorBoost = 0x8,
            OverDrive = 0x10,     HDRMode = 0x20,     LEDColor = 0x40,  LEDIntensity = 0x80,
            LowInputLag = 0x100,  USBCharging = 0x200,GameColor = 0x400,ShadowControl = 0x800,
            LowBlueMode = 0x1000, LightFX = 0x2000, DialPoint = 0x4000, FrameCounter = 0x8000,
        }
        public const int FunFlag_On = 1;
        public const int FunFlag_Off = 0;


        /// <summary>
        /// Mute uses 1 for on and 2 for off, unlike the 1/0 of FunFlag_On/FunFlag_Off, so the two
        /// pairs are not interchangeable.
        /// </summary>
        public const int Mute_On = 1;
        public const int Mute_Off = 2;



        /// <summary>
        /// The 13 labels line up with the trailing __n of each DisplayScaling_E name. For example,
        /// Ratio_17_4_3__3 (code 0x0B) matches index 3, "17\"(4:3)".
        /// </summary>
        public static readonly string[] anDisplayScalingString = new string[]{ "1:1","Wide",
                      "4:3","17\"(4:3)","19\"(4:3)","19\"(5:4)","19\"W(16:10)","21.5\"(16:9)","22\"W(16:10)","23\"W(16:9)","23.6\"W(16:9)","24\"W (16:9)","27\"W (16:9)"};

        /// <summary>
        /// Codes jump from 0x01, 0x02 and 0x05 to the run 0x0B through 0x14, so a code is not an
        /// index into anDisplayScalingString. Only the __n suffix is.
        /// </summary>
        public enum DisplayScaling_E
        {
            Ratio_1_1__0 = 0x01,
            Ratio_FullScaleMax__1 = 0x02,
            Ratio_FullScaleRatio__2 = 0x05,
            Ratio_17_4_3__3 = 0x0B,
            Ratio_19_4_3__4 = 0x0C,
            Ratio_19_5_4__5 = 0x0D,
            Ratio_19W_16_10__6 = 0x0E,
            Ratio_215W_16_9__7 = 0x0F,
            Ratio_22W_16_10__8 = 0x10,
            Ratio_23W_16_9__9 = 0x11,
            Ratio_236_16_9__10 = 0x12,
            Ratio_24W_16_9__11 = 0x13,
            Ratio_27W_16_9__12 = 0x14
        }

        /// <summary>
        /// Source numbers have gaps (no 2, 4 to 14, or 20), so checking a value needs a membership
        /// test, not a range test.
        /// </summary>
        public enum Source_E
        {
            VGA_analog = 1,
            DVI1 = 3,
            DP1 = 15,
            DP2 = 16,
            HDMI1 = 17,
            HDMI2 = 18,
            USB_C_DP3 = 19,
            HDMI3 = 21
        }

        public enum LANRALINColorTemplate_E
        {
            Warm = 0x05, Normal = 0x06, Cool = 0x08,
            sRGB = 0x01,
            UserRGB = 0x0B,
            AdobeRGB = 0x0E
        }

        public enum GameModes_E
        {
            Off = 0,//off
            FPS = 0xB,
            RTS = 0xC,
            Racing = 0xD,
            Gamer1 = 0xE,
            Gamer2 = 0xF,
            Gamer3 = 0x10
        }
        public enum PowerMode_E
        {
            On = 1,
            Standby = 2,
            Suspend = 3,
            SleepWithNoLED = 4,
            SleepManualPowerOn = 5
        }

        /// <summary>
        /// These numbers differ from HDRMode_E in BrisalioExtVcpCommands: Movie is 3 here but 2
        /// there, so a value must not be cast from one enum to the other.
        /// </summary>
        public enum HDR_E
        {
            Off = 0,
            DisplayHDR = 1,
            Picture = 2,
            Movie = 3,
            Game = 4
        }
    }
}
