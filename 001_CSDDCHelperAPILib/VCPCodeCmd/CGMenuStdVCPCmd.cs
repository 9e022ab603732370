/*
 * Names the MCCS VCP code bytes that GMenu sends over DDC/CI, and the values it writes for input
 * select and power mode. Each member's numeric value is the code itself, so the hex in a member's
 * name has to stay equal to its value when entries are added or changed.
 */
namespace CSDDCHelperAPILib.VCPCodeCmd
{
    /// <summary>
    /// GMenu 使用的标准VCP码口（名称中的十六进制即MCCS码口）
    /// </summary>
    public class CGMenuStdVCPCmd
    {
        public enum eVCPOpCode_E
        {
            _0x04_RestoreFactoryDefaults = 0x04,
            _0x0E_ClockSet = 0x0E,
            _0x10_BrightnessSet = 0x10,
            _0x12_ContrastSet = 0x12,
            _0x14_ColorSetting_SelectColorPresetSet = 0x14,
            _0x16_VideoGainRedSet = 0x16,
            _0x18_VideoGainGreenSet = 0x18,
            _0x1A_VideoGainBlueSet = 0x1A,
            _0x1E_AutoVGASet = 0x1E,
            _0x20_HPositionSet = 0x20,
            _0x30_VPositionSet = 0x30,
            _0x3E_Phase = 0x3E,
            _0x60_SetInputSelect = 0x60,
            _0x62_AudioSpeakerVolumeSet = 0x62,
            _0x72_GammaSet = 0x72,
            _0x86_DisplayScaling = 0x86,
            _0x8D_AudioMuteSet = 0x8D,
            _0xAA_ScreenOrientation = 0xAA,
            _0xCC_OSDLanguage = 0xCC,
            _0xD6_PowerModeSet = 0xD6,
            _0xE9_DisplayResolutionNotifierSet = 0xE9
        }

        /// <summary>
        /// These are values written to code 0x60. They are not codes themselves.
        /// </summary>
        public enum InputSelect_E
        {
            _01_VGA = 0x01,
            _02_VGA2 = 0x02
        }

        /// <summary>
        /// These are values written to code 0xD6. The hub tests read 0x05 back at 0xD6 after
        /// power-off and after the power timer runs.
        /// </summary>
        public enum PowerMode_E
        {
            _01_ON = 0x01,
            _05_StandBy = 0x05
        }
    }
}
