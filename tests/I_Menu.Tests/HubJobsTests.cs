/*
 * Drives display jobs through the hub's SetDevices method, each test on its own service host with
 * its own hub client. Each test checks the effect in one of four ways: the value written to the
 * simulated monitor's state file, lines the service writes to standard error, the CurrentDisplay
 * REST body, or the config and support pushes. Assertions made straight after SetDevices rely on
 * InvokeAsync returning after the job has run. Until and Next cover effects that arrive later.
 */
using System;
using System.Text.Json;
using System.Threading;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace I_Menu.Tests
{
    /// <summary>Every display job through DevicesHub.SetDevices from a SignalR client of the started service.</summary>
    public class HubJobsTests
    {
        /// <summary>
        /// Accepts either a config push or the CurrentDisplay body. GetProperty throws
        /// KeyNotFoundException if setupConfig or curOrientation is missing.
        /// </summary>
        private static string sOrientation(JsonElement config)
        {
            return config.GetProperty("setupConfig").GetProperty("curOrientation").GetString();
        }

        [Fact]
        public void PictureFormatNotifierAndResolution()
        {
            using (CServiceHost host = new CServiceHost())
            using (CHubClient hub = host.Connect())
            {
                // The test expects "16_9" to write 0x04 to code 0x86.
                hub.SetDevices("SetPictureFormat", "{\"stPictureFormat\":\"16_9\"}");
                Assert.Equal(0x04, host.iMonitorValue(0, 0x86));
                // An unknown format must leave code 0x86 at the value already there.
                hub.SetDevices("SetPictureFormat", "{\"stPictureFormat\":\"NoSuchFormat\"}");
                Assert.Equal(0x04, host.iMonitorValue(0, 0x86));
                // A false notifier is expected to write 0 to code 0xE9.
                hub.SetDevices("SetResolutionNotifier", "{\"bResolutionNotifier\":false}");
                Assert.Equal(0, host.iMonitorValue(0, 0xE9));
                hub.SetDevices("SetResolution", "{\"stResolution\":\"1680x1050@60Hz\"}");
                // Setting the resolution is checked through the stderr line that names the
                // \\.\DISPLAY1 device and the requested mode.
                Assert.Contains(@"ChangeDisplaySettingsEx \\.\DISPLAY1 1680x1050@60Hz", host.sStdErr);
                Assert.Equal("1680x1050@60Hz", host.Get("CurrentDisplay").GetProperty("pictureConfig").GetProperty("curResolution").GetString());
            }
        }

        [Fact]
        public void ColourTemplateGainsResetAndGamma()
        {
            using (CServiceHost host = new CServiceHost())
            using (CHubClient hub = host.Connect())
            {
                // The test expects "5000K" to write 0x04 to code 0x14.
                hub.SetDevices("SetColorTemplate", "{\"stColorTemplate\":\"5000K\"}");
                Assert.Equal(0x04, host.iMonitorValue(0, 0x14));
                // Each pair links a gain job to the code it writes, 0x16, 0x18 or 0x1A, and the
                // value it should store.
                foreach (var (sMethod, iCode, iValue) in new[] { ("SetRed", 0x16, 10), ("SetGreen", 0x18, 20), ("SetBlue", 0x1A, 30) })
                {
                    hub.SetDevices(sMethod, "{\"iValue\":" + iValue + "}");
                    // Each gain is awaited in the state file rather than asserted at once, and a
                    // 500 ms pause separates the three writes.
                    CServiceHost.Until(() => host.iMonitorValue(0, iCode) == iValue);
                    Thread.Sleep(500);
                }
                // After ResetRGB, all three gains are expected to read 50.
                hub.SetDevices("ResetRGB");
                Assert.Equal(new[] { 50, 50, 50 }, new[] { host.iMonitorValue(0, 0x16), host.iMonitorValue(0, 0x18), host.iMonitorValue(0, 0x1A) });
                hub.SetDevices("SetGamma", "{\"stGamma\":\"2_4\"}");
                // The test expects "2_4" to write 0x8C to code 0x72.
                Assert.Equal(0x8C, host.iMonitorValue(0, 0x72));
            }
        }

        [Fact]
        public void MuteVolumeAndLanguage()
        {
            using (CServiceHost host = new CServiceHost())
            using (CHubClient hub = host.Connect())
            {
                // Mute is expected as 1 at 0x8D, and volume 80 is expected as 80 at 0x62.
                hub.SetDevices("SetMute", "{\"bMute\":true}");
                Assert.Equal(1, host.iMonitorValue(0, 0x8D));
                hub.SetDevices("SetVolume", "{\"iVolume\":80}");
                Assert.Equal(80, host.iMonitorValue(0, 0x62));
                // The test expects FRENCH to write 0x03 to 0xCC and to be reported back as the
                // language in CurrentDisplay.
                hub.SetDevices("SetLanguage", "{\"stLanguage\":\"FRENCH\"}");
                Assert.Equal(0x03, host.iMonitorValue(0, 0xCC));
                Assert.Equal("FRENCH", host.Get("CurrentDisplay").GetProperty("setupConfig").GetProperty("language").GetString());
                // An unknown language leaves 0xCC at 0x03.
                hub.SetDevices("SetLanguage", "{\"stLanguage\":\"KLINGON\"}");
                Assert.Equal(0x03, host.iMonitorValue(0, 0xCC));
            }
        }

        [Fact]
        public void OrientationTurnsTheDesktopAndFollowsTheMonitor()
        {
            using (CServiceHost host = new CServiceHost())
            using (CHubClient hub = host.Connect())
            {
                // Rotating to 90° is expected to produce a config push and a mode line with width
                // and height swapped, 1080x1920.
                hub.SetDevices("SetOrientation", "{\"stOrientation\":\"90°\"}");
                CHubClient.Next(hub.configData, x => sOrientation(x) == "90°");
                Assert.Contains(@"\\.\DISPLAY1 1080x1920@60Hz orientation 90", host.sStdErr);

                // With automatic on, a value of 3 written at the monitor's 0xAA is expected to
                // give a 180° push and a 1920x1080 mode line.
                hub.SetDevices("SetAutomatic", "{\"bAutomatic\":true}");
                host.SetMonitorValue(0, 0xAA, 3);
                CHubClient.Next(hub.configData, x => sOrientation(x) == "180°");
                CServiceHost.Until(() => host.sStdErr.Contains(@"\\.\DISPLAY1 1920x1080@60Hz orientation 180"));

                // With automatic off, a change to 0xAA at the monitor is ignored: 5 seconds later
                // the orientation is still 180°.
                hub.SetDevices("SetAutomatic", "{\"bAutomatic\":false}");
                host.SetMonitorValue(0, 0xAA, 4);
                Thread.Sleep(5000);
                Assert.Equal("180°", sOrientation(host.Get("CurrentDisplay")));
            }
        }

        [Fact]
        public void VgaGeometryAutoSetupAndResets()
        {
            using (CServiceHost host = new CServiceHost())
            using (CHubClient hub = host.Connect())
            {
                // Selecting the second monitor makes the next writes land under monitor 1 in the
                // state file.
                hub.SetDevices("SetMonitor", "{\"MonitorName\":\"1-BRISALIO V22A\"}");
                hub.SetDevices("SetClock", "{\"iClock\":70}");
                hub.SetDevices("SetPhase", "{\"iPhase\":60}");
                hub.SetDevices("SetHPosition", "{\"iHPosition\":40}");
                hub.SetDevices("SetVPosition", "{\"iVPosition\":30}");
                Assert.Equal(new[] { 70, 60, 40, 30 }, new[] { host.iMonitorValue(1, 0x0E), host.iMonitorValue(1, 0x3E), host.iMonitorValue(1, 0x20), host.iMonitorValue(1, 0x30) });

                // Clearing first makes the first config push after AutoVGA the one that carries
                // its result.
                hub.Clear();
                hub.SetDevices("AutoVGA");
                // AutoVGA is expected to report 50 for clock, phase and both positions.
                JsonElement vga = CHubClient.Next(hub.configData, x => true).GetProperty("setupConfig").GetProperty("vga");
                Assert.Equal(new[] { 50, 50, 50, 50 }, new[] { vga.GetProperty("clock").GetInt32(), vga.GetProperty("phase").GetInt32(), vga.GetProperty("hPosition").GetInt32(), vga.GetProperty("vPosition").GetInt32() });

                // The values are set again so the four separate resets each have something to
                // undo, and each one is expected to bring its value back to 50.
                hub.SetDevices("SetClock", "{\"iClock\":70}");
                hub.SetDevices("SetPhase", "{\"iPhase\":60}");
                hub.SetDevices("SetHPosition", "{\"iHPosition\":40}");
                hub.SetDevices("SetVPosition", "{\"iVPosition\":30}");
                foreach (string sMethod in new[] { "ResetClock", "ResetPhase", "ResetHPosition", "ResetVPosition" })
                {
                    hub.SetDevices(sMethod);
                }
                Assert.Equal(new[] { 50, 50, 50, 50 }, new[] { host.iMonitorValue(1, 0x0E), host.iMonitorValue(1, 0x3E), host.iMonitorValue(1, 0x20), host.iMonitorValue(1, 0x30) });
            }
        }

        [Fact]
        public void PowerSavingAfterIdleTime()
        {
            // This host starts with USER32_IDLE_MS at 600000 instead of the default 0.
            using (CServiceHost host = new CServiceHost("600000"))
            using (CHubClient hub = host.Connect())
            {
                hub.SetDevices("SetDisplayPowerIdleTimer", "{\"iIdleTimer\":5}");
                hub.SetDevices("SetDisplayPowerSaving");
                // Power saving is expected to send WM_SYSCOMMAND (0x0112) with SC_MONITORPOWER
                // (0xF170) and lParam 2, which is the same off message CSendMessage sends.
                CServiceHost.Until(() => host.sStdErr.Contains("SendMessage hwnd=(nil) msg=0x0112 wParam=0xF170 lParam=2"));
                // The power timer is expected to write 0x05 to 0xD6 eventually.
                hub.SetDevices("SetDisplayPowerTimer", "{\"iPowerTimer\":5}");
                CServiceHost.Until(() => host.iMonitorValue(0, 0xD6) == 0x05);
            }
        }

        [Fact]
        public void PowerScheduleAtTimeOnTheTickedDay()
        {
            using (CServiceHost host = new CServiceHost())
            using (CHubClient hub = host.Connect())
            {
                // Late in a minute, the test waits into the next one. For example, at second 55 it
                // sleeps (61 - 55) * 1000 = 6000 ms and lands at second 1, so the time string sent
                // next still names the current minute.
                if (DateTime.Now.Second > 50)
                {
                    Thread.Sleep((61 - DateTime.Now.Second) * 1000);
                }
                // ToShortTimeString follows the current culture's time format.
                hub.SetDevices("SetDisplayPowerOffTime", "{\"stPowerOffTime\":\"" + DateTime.Now.ToShortTimeString() + "\"}");
                // DayOfWeek is sent as its enum name, so today's day is the one ticked.
                hub.SetDevices("SetDisplayPowerScheduleWeek", "{\"stWeek\":\"" + DateTime.Now.DayOfWeek + "\",\"bWeekCheck\":true}");
                hub.SetDevices("SetDisplayPowerSchedule");
                // The off time is the current minute, so the 8-second limit allows for a check
                // that runs a few seconds later.
                CServiceHost.Until(() => host.iMonitorValue(0, 0xD6) == 0x05, 8);
            }
        }

        [Fact]
        public void PowerOffAndStandby()
        {
            using (CServiceHost host = new CServiceHost())
            using (CHubClient hub = host.Connect())
            {
                // Power-off is expected to write 0x05 to 0xD6 by the time the call returns.
                hub.SetDevices("SetDisplayPowerOff");
                Assert.Equal(0x05, host.iMonitorValue(0, 0xD6));
                hub.SetDevices("SetDisplayPowerStandby");
                // Standby is checked by its monitor-off message only, with any window handle.
                CServiceHost.Until(() => host.sStdErr.Contains("msg=0x0112 wParam=0xF170 lParam=2"));
            }
        }

        [Fact]
        public void MonitorsSwitchRescanAndFactoryReset()
        {
            using (CServiceHost host = new CServiceHost())
            using (CHubClient hub = host.Connect())
            {
                // Each tuple pairs a job with the displayName its config push must carry. Rescan
                // keeps monitor 0 because SetMonitor chose it just before.
                foreach (var (sMethod, sParams, sName) in new[] {
                    ("SwitchDisplay", "{\"stDisplayName\":\"1-BRISALIO V22A\"}", "1-BRISALIO V22A"),
                    ("SetMonitor", "{\"MonitorName\":\"0-BRISALIO B27D\"}", "0-BRISALIO B27D"),
                    ("Rescan", "{}", "0-BRISALIO B27D") })
                {
                    // Stale pushes are drained so only this job's config and support pushes are
                    // matched.
                    hub.Clear();
                    hub.SetDevices(sMethod, sParams);
                    CHubClient.Next(hub.configData, x => x.GetProperty("displayName").GetString() == sName);
                    CHubClient.Next(hub.supportData, x => true);
                }
                hub.SetDevices("SetVolume", "{\"iVolume\":80}");
                hub.Clear();
                // Reset runs after volume 80 has been set, so a value of 30 afterwards shows the
                // reset worked.
                hub.SetDevices("Reset");
                // The push and the state file must both show volume 30.
                Assert.Equal(30, CHubClient.Next(hub.configData, x => true).GetProperty("setupConfig").GetProperty("volume").GetInt32());
                CHubClient.Next(hub.supportData, x => true);
                Assert.Equal(30, host.iMonitorValue(0, 0x62));
            }
        }

        [Fact]
        public void HubsPushOnConnectAndRelayMessages()
        {
            using (CServiceHost host = new CServiceHost())
            using (CHubClient devices = host.Connect())
            using (CHubClient sender = host.Connect("DisplaysHub"))
            using (CHubClient receiver = host.Connect("DisplaysHub"))
            {
                // On connect, DevicesHub is expected to push monitor 0's config and a support
                // string that includes ResolutionSupportList.
                Assert.Equal("0-BRISALIO B27D", CHubClient.Next(devices.configData, x => true).GetProperty("displayName").GetString());
                Assert.Contains("ResolutionSupportList", CHubClient.Next(devices.supportData, x => true).GetString());
                // The receiver's first push on connect is an object. It is consumed so later
                // string relays can be matched.
                CHubClient.Next(receiver.configData, x => x.ValueKind == JsonValueKind.Object);

                // SendMessage on DisplaysHub is expected to relay its two strings to the other
                // client as a config push and a support push.
                sender.connection.InvokeAsync("SendMessage", "config-text", "support-text").Wait();
                CHubClient.Next(receiver.configData, x => x.ValueKind == JsonValueKind.String && x.GetString() == "config-text");
                CHubClient.Next(receiver.supportData, x => x.ValueKind == JsonValueKind.String && x.GetString() == "support-text");

                // Jobs naming an unknown service or an unknown method must not break the
                // connection.
                devices.connection.InvokeAsync("SetDevices", "{\"ServiceID\":\"NoSuchService\",\"MethodID\":\"Rescan\"}").Wait();
                devices.connection.InvokeAsync("SetDevices", "{\"ServiceID\":\"Displays\",\"MethodID\":\"NoSuchMethod\"}").Wait();
                Assert.Equal(HubConnectionState.Connected, devices.connection.State);
                // A valid job after the bad ones still works.
                devices.SetDevices("SetVolume", "{\"iVolume\":55}");
                Assert.Equal(55, host.iMonitorValue(0, 0x62));
            }
        }
    }
}
