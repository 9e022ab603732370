/*
 * Checks the helper rules the display jobs depend on by calling library code directly, without the
 * service. The tests cover cutting sections out of a capabilities string, string and hex
 * conversions, CommonContext's mapping between VCP values and enum names, INI keys and the
 * simulated modes and rotation of one display device. CommonContext reads capabilities from the
 * static DDCHelperAPI.stMonitorCapPackage_t.strCapabilites, so that test sets this shared field
 * before its first check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CSDDCHelperAPILib;
using CSDDCHelperAPILib.VCPCodeCmd;
using CSDDCHelperLib.VCPCodeCmd;
using CToolClassLib.StrDeal;
using CToolClassLib.Sys;
using I_Menu.Data;
using IniFileDealLib;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace I_Menu.Tests
{
    /// <summary>The rules the display jobs rest on: capabilities parsing, enum names, the INI check, display modes.</summary>
    public class RulesTests
    {
        /// <summary>
        /// A copy target with one instance list and one static field of its own type, cDefault; the
        /// DeepCopy test expects the list to be copied, not shared.
        /// </summary>
        public class CNode
        {
            public static CNode cDefault = new CNode();
            public List<string> aListName = new List<string>();
        }

        /// <summary>
        /// A capabilities string with nested parentheses: top-level codes inside vcp( such as 02,
        /// 10 and CC, some followed by a value list like 14(01 05 08), plus codes in cmds( that
        /// aren't VCP codes.
        /// </summary>
        private const string sCaps = "(prot(monitor)cmds(01 F3)vcp(02 10 14(01 05 08) 60(0F 11) 86(01 02 04) CC(02 03)) mccs_ver(2.2))";

        [Fact]
        public void CapabilitiesPartsAndCodes()
        {
            // The section runs from the key to its matching closing parenthesis, inner lists
            // included, as the expected string shows.
            string sVcp = StringDeal.CapabilitesStringGetVCPString(sCaps, "vcp(");
            Assert.Equal("vcp(02 10 14(01 05 08) 60(0F 11) 86(01 02 04) CC(02 03))", sVcp);
            Assert.Equal("14(01 05 08)", StringDeal.CapabilitesStringGetVCPString(sVcp, "14("));
            // A code absent from the section gives an empty string, not null.
            Assert.Equal("", StringDeal.CapabilitesStringGetVCPString(sVcp, "72("));
            Assert.True(StringDeal.VCPStringSupportFunVCPCode(sVcp, "14"));
            // Matching ignores case (cc finds CC) and counts only top-level codes: 05 sits in 14's
            // value list and F3 is only in cmds(, outside the section passed in.
            Assert.True(StringDeal.VCPStringSupportFunVCPCode(sVcp, "cc"));
            Assert.False(StringDeal.VCPStringSupportFunVCPCode(sVcp, "05"));
            Assert.False(StringDeal.VCPStringSupportFunVCPCode(sVcp, "F3"));
            Assert.False(StringDeal.VCPStringSupportFunVCPCode("", "10"));
        }

        [Fact]
        public void DevicePathsAndHexStrings()
        {
            // Returns the text before the Nth separator counted from the end: for a/b/c/d with N 2
            // the cut falls before c, giving a/b, and with no separator the input comes back
            // whole.
            Assert.Equal(@"\\.\DISPLAY2", StringDeal.BeforCountBackTheNCWithoutC(@"\\.\DISPLAY2/Monitor0", "/", 1));
            Assert.Equal("a/b", StringDeal.BeforCountBackTheNCWithoutC("a/b/c/d", "/", 2));
            Assert.Equal("abc", StringDeal.BeforCountBackTheNCWithoutC("abc", "/", 1));
            // Each byte becomes two uppercase hex digits, and parsing accepts lowercase.
            Assert.Equal("00FF7A", StringDeal.byteToString(new byte[] { 0x00, 0xFF, 0x7A }));
            Assert.Equal(new byte[] { 0x00, 0xFF, 0x7A }, StringDeal.stringToabByte("00ff7a"));
        }

        [Fact]
        public void CommonContextMapsNamesAndSupportLists()
        {
            CommonContext commonContext = new CommonContext(NullLogger<CommonContext>.Instance);
            // Shared static state that every CommonContext call below reads as the monitor's vcp
            // section.
            DDCHelperAPI.stMonitorCapPackage_t.strCapabilites = StringDeal.CapabilitesStringGetVCPString(sCaps, "vcp(");

            Assert.True(commonContext.CheckSupport(CGMenuStdVCPCmd.eVCPOpCode_E._0x10_BrightnessSet));
            Assert.False(commonContext.CheckSupport(CGMenuStdVCPCmd.eVCPOpCode_E._0x12_ContrastSet));
            List<string> aListColor = new List<string>();
            // The value list 01 05 08 of code 14 maps through Color_E to names in list order; code
            // 72 isn't in the section, so the gamma lookup fails.
            Assert.True(commonContext.CheckSupportAndGet<CSmartControlBRISALIOExtCmd.Color_E>(CGMenuStdVCPCmd.eVCPOpCode_E._0x14_ColorSetting_SelectColorPresetSet, ref aListColor));
            Assert.Equal(new[] { "sRGB", "6500K", "9300K" }, aListColor);
            List<string> aListGamma = new List<string>();
            Assert.False(commonContext.CheckSupportAndGet<CSmartControlBRISALIOExtCmd.Gamma_E>(CGMenuStdVCPCmd.eVCPOpCode_E._0x72_GammaSet, ref aListGamma));

            string sParam = "16_9";
            // A bare value is turned into its enum member name, here with the PictureFormat__
            // prefix; a value with no member returns false.
            Assert.True(commonContext.CheckParam<CSmartControlBRISALIOExtCmd.PictureFormat_E>(ref sParam));
            Assert.Equal("PictureFormat__16_9", sParam);
            sParam = "Klingon";
            Assert.False(commonContext.CheckParam<CSmartControlBRISALIOExtCmd.Language_E>(ref sParam));
            Assert.Equal("FRENCH", commonContext.GetEnumName(typeof(CSmartControlBRISALIOExtCmd.Language_E), 0x03));
            // A value with no enum member yields an empty string.
            Assert.Equal("", commonContext.GetEnumName(typeof(CSmartControlBRISALIOExtCmd.Language_E), 0x99));
        }

        [Fact]
        public void CommonContextDeepCopiesListsWithoutStatics()
        {
            CNode cNode = new CNode();
            cNode.aListName.Add("B27D");
            CNode cCopy = new CommonContext(NullLogger<CommonContext>.Instance).DeepCopy(cNode);
            // Changing the original after the copy must not reach cCopy.
            cNode.aListName[0] = "V22A";
            Assert.Equal(new[] { "B27D" }, cCopy.aListName);
        }

        [Fact]
        public void IniFileKeepsKeysPerSection()
        {
            string sPath = Path.Combine(Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N") + ".ini");
            CIniFile ini = new CIniFile(sPath);
            // A file that doesn't exist yet gives the default.
            Assert.Equal("none", ini.ReadString("Check", "Value", "none"));
            ini.WriteString("Check", "Value", "AB12");
            ini.WriteString("Other", "Value", "CD34");
            // Writing the same key again replaces it, while the same key in another section stays
            // separate; fresh instances read from disk, so the writes must have been saved.
            ini.WriteString("Check", "Value", "EF56");
            Assert.Equal("EF56", new CIniFile(sPath).ReadString("Check", "Value", ""));
            Assert.Equal("CD34", new CIniFile(sPath).ReadString("Other", "Value", ""));
            Assert.Equal("none", new CIniFile(sPath).ReadString("Check", "Missing", "none"));
            File.Delete(sPath);
        }

        [Fact]
        public void DisplayModesAndOrientation()
        {
            CWinSysDisplay.CCurDisplaySetting cSetting = new CWinSysDisplay.CCurDisplaySetting();
            // The simulated DISPLAY2 accepts only modes it lists: 1280x1024@75Hz is listed,
            // 800x600@60Hz isn't.
            Assert.Contains("1280x1024@75Hz", CWinSysDisplay.getAllDisplaySetting(@"\\.\DISPLAY2"));
            Assert.True(CWinSysDisplay.ChangeScreenDisplaySetting("1280x1024@75Hz", @"\\.\DISPLAY2"));
            Assert.False(CWinSysDisplay.ChangeScreenDisplaySetting("800x600@60Hz", @"\\.\DISPLAY2"));
            // Rotation accepts right angles only, so 45° is refused.
            Assert.True(CWinSysDisplay.setOrientation("270°", @"\\.\DISPLAY2"));
            Assert.False(CWinSysDisplay.setOrientation("45°", @"\\.\DISPLAY2"));
            Assert.True(CWinSysDisplay.getCurDisplaySetting(ref cSetting, @"\\.\DISPLAY2"));
            // At 270° width and height swap, so 1280x1024 reads back as 1024x1280, and turning to
            // 180° restores the landscape order.
            Assert.Equal("1024x1280@75Hz", cSetting.curResolutionDisplayFrequency);
            Assert.Equal("270°", cSetting.curOrientation);
            Assert.True(CWinSysDisplay.setOrientation("180°", @"\\.\DISPLAY2"));
            Assert.True(CWinSysDisplay.getCurDisplaySetting(ref cSetting, @"\\.\DISPLAY2"));
            Assert.Equal("1280x1024@75Hz", cSetting.curResolutionDisplayFrequency);
        }
    }
}
