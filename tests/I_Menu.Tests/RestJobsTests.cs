/*
 * Starts the service through CServiceHost and drives its REST display jobs with HTTP GET and PUT,
 * checking the JSON replies and the register values of the simulated monitor. Each test creates
 * and disposes its own host inside a using block. Writes are checked in two places:
 * host.iMonitorValue reads a VCP register of monitor 0, and CurrentDisplay must report the same
 * value back. The restart test also reads the files the service keeps in host.sDir.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using SecurityLib.MD5Lib;
using Xunit;

namespace I_Menu.Tests
{
    /// <summary>The REST jobs, called with HTTP as curl would, against the started service.</summary>
    public class RestJobsTests
    {
        [Fact]
        public void CurrentDisplayReadsTheSimulatedMonitor()
        {
            using (CServiceHost host = new CServiceHost())
            {
                // CurrentDisplay returns one JSON object grouped into pictureConfig, colorConfig
                // and setupConfig, and these are the values the first monitor reports before any
                // PUT.
                JsonElement config = host.Get("CurrentDisplay");
                Assert.Equal("0-BRISALIO B27D", config.GetProperty("displayName").GetString());
                Assert.Equal("BRS27D0A123456", config.GetProperty("displayInfo").GetProperty("sSerialNumber").GetString());
                Assert.Equal("BRISALIO B27D", config.GetProperty("displayInfo").GetProperty("sMonitorName").GetString());
                Assert.Equal(70, config.GetProperty("pictureConfig").GetProperty("brightness").GetInt32());
                Assert.Equal("1_1", config.GetProperty("pictureConfig").GetProperty("pictureFormat").GetString());
                Assert.Equal("1920x1080@60Hz", config.GetProperty("pictureConfig").GetProperty("curResolution").GetString());
                Assert.Equal("6500K", config.GetProperty("colorConfig").GetProperty("colorTemplate").GetString());
                Assert.Equal("2_2", config.GetProperty("colorConfig").GetProperty("gamma").GetString());
                Assert.Equal("ENGLISH", config.GetProperty("setupConfig").GetProperty("language").GetString());
                Assert.Equal("0°", config.GetProperty("setupConfig").GetProperty("curOrientation").GetString());
            }
        }

        [Fact]
        public void DisplaySupportListsWhatTheMonitorOffers()
        {
            using (CServiceHost host = new CServiceHost())
            {
                JsonElement support = host.Get("DisplaySupport");
                // The name list is compared in full and in order, so each entry's numeric prefix
                // must match its position, while the support lists below only need to contain one
                // value each.
                Assert.Equal(new[] { "0-BRISALIO B27D", "1-BRISALIO V22A" }, support.GetProperty("G_aListDisplayName").EnumerateArray().Select(x => x.GetString()));
                Assert.Contains("1680x1050@60Hz", support.GetProperty("ResolutionSupportList").EnumerateArray().Select(x => x.GetString()));
                Assert.Contains("16_9", support.GetProperty("PictureFormatSupportList").EnumerateArray().Select(x => x.GetString()));
                Assert.Contains("9300K", support.GetProperty("ColorTemplateSupportList").EnumerateArray().Select(x => x.GetString()));
                Assert.Contains("2_6", support.GetProperty("GammaSupportList").EnumerateArray().Select(x => x.GetString()));
                Assert.Contains("SCHINESE", support.GetProperty("LanguageSupportList").EnumerateArray().Select(x => x.GetString()));
                // The first monitor reports no VGA input, and the switch test expects true once
                // the second one is chosen.
                Assert.False(support.GetProperty("VGA").GetBoolean());
            }
        }

        [Fact]
        public void BrightnessAndContrastReachTheMonitor()
        {
            using (CServiceHost host = new CServiceHost())
            {
                host.Put("Brightness?Brightness=33");
                // Until polls the register instead of asserting at once, so the check still holds
                // if the write reaches the monitor after Put returns; 0x10 is the register the
                // Brightness job writes and 0x12 the one Contrast writes.
                CServiceHost.Until(() => host.iMonitorValue(0, 0x10) == 33);
                host.Put("Contrast?Contrast=44");
                CServiceHost.Until(() => host.iMonitorValue(0, 0x12) == 44);
                JsonElement picture = host.Get("CurrentDisplay").GetProperty("pictureConfig");
                Assert.Equal(33, picture.GetProperty("brightness").GetInt32());
                Assert.Equal(44, picture.GetProperty("contrast").GetInt32());

                // Five rounds of 41 parallel PUTs: request 20 sets contrast to iContrast and the
                // other 40 set brightness to 20 + i, so for iContrast 71 the batch holds
                // Contrast=71 racing brightness values 20..39 and 41..60.
                for (int iContrast = 71; iContrast <= 75; iContrast++)
                {
                    Task.WaitAll(Enumerable.Range(0, 41).Select(i => host.client.PutAsync(host.sUrl + "/api/Devices/Displays/" + (i == 20 ? "Contrast?Contrast=" + iContrast : "Brightness?Brightness=" + (20 + i)), null)).ToArray());
                    // The contrast register must reach this round's value within the bound passed
                    // as the second argument, so the one contrast write isn't lost among the
                    // brightness writes.
                    CServiceHost.Until(() => host.iMonitorValue(0, 0x12) == iContrast, 5);
                }
                // Which brightness wins the race isn't fixed, so no number is asserted; after a
                // pause the reported brightness and the register only have to agree.
                Thread.Sleep(1000);
                Assert.Equal(host.Get("CurrentDisplay").GetProperty("pictureConfig").GetProperty("brightness").GetInt32(), host.iMonitorValue(0, 0x10));
            }
        }

        [Fact]
        public void SwitchDisplayChoosesAListedMonitorOnly()
        {
            using (CServiceHost host = new CServiceHost())
            {
                // %20 is the URL-encoded space in the listed name.
                host.Put("SwitchDisplay?stDisplayName=1-BRISALIO%20V22A");
                JsonElement config = host.Get("CurrentDisplay");
                Assert.Equal("1-BRISALIO V22A", config.GetProperty("displayName").GetString());
                // The VGA clock of 50 comes from the second monitor, so this confirms the reported
                // settings follow the switch and not just the name.
                Assert.Equal(50, config.GetProperty("setupConfig").GetProperty("vga").GetProperty("clock").GetInt32());
                Assert.True(host.Get("DisplaySupport").GetProperty("VGA").GetBoolean());

                // A name not in the list must leave the selection as it was.
                host.Put("SwitchDisplay?stDisplayName=NoSuchMonitor");
                Assert.Equal("1-BRISALIO V22A", host.Get("CurrentDisplay").GetProperty("displayName").GetString());
            }
        }

        [Fact]
        public void ColorTemplateSetsThePresetOfThatTemperature()
        {
            using (CServiceHost host = new CServiceHost())
            {
                // The parameter is a bare temperature, and the job stores preset value 0x08 in
                // register 0x14, which the reply then names 9300K.
                host.Put("ColorTemplate?iColorTemplate=9300");
                Assert.Equal(0x08, host.iMonitorValue(0, 0x14));
                Assert.Equal("9300K", host.Get("CurrentDisplay").GetProperty("colorConfig").GetProperty("colorTemplate").GetString());
            }
        }

        [Fact]
        public void ChosenMonitorIsKeptAcrossARestart()
        {
            using (CServiceHost host = new CServiceHost())
            {
                host.Put("SwitchDisplay?stDisplayName=1-BRISALIO%20V22A");
                // Switching writes the choice to I_Menu.xml in the service's folder, and Check.ini
                // must hold that file's MD5 digest as CMD5.checkMD5 computes it.
                string sXml = Path.Combine(host.sDir, "I_Menu.xml");
                Assert.Contains("1-BRISALIO V22A", File.ReadAllText(sXml));
                Assert.Contains(CMD5.checkMD5(sXml), File.ReadAllText(Path.Combine(host.sDir, "Check.ini")));
                // After the restart the name must come back, so the choice has to survive in the
                // saved files.
                host.Stop();
                host.Start();
                Assert.Equal("1-BRISALIO V22A", host.Get("CurrentDisplay").GetProperty("displayName").GetString());
            }
        }
    }
}
