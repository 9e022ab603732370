/*
 * Exercises the helper libraries one area per test: the upgrade manifest, app settings, timers,
 * ticks, process lookup, the Run registry key, font loading, display topology, hashes and MACs,
 * triple DES, file and folder jobs, DDC/CI calls and logging. Each test gets a fresh temp folder
 * from the constructor, and Dispose deletes it with its contents. Some tests also touch shared
 * places: the program's own config, the current user's registry, the font folder beside the test
 * assembly and the log file. The settings test uses a new key each run, and the font test moves
 * its folder back in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using CDirectoryDealLib;
using CSDDCHelperAPILib;
using CSDDCHelperAPILib.VCPCodeCmd;
using CStorageLib.ConfigSetting;
using CStorageLib.XMLConfig;
using CSystemLib.DiagnosticSelf.ProcessSelf;
using CSystemLib.Drawing.Text;
using CSystemLib.Kernel32.Tick;
using CSystemLib.Microsoft.Win32;
using CSystemLib.TimersSelf;
using CSystemLib.User32;
using ILoggerLib;
using Microsoft.Win32;
using SecurityLib.Mac;
using SecurityLib.MD5Lib;
using WFCloudPayLocalSystem.Des;
using Xunit;

namespace Libraries.Tests
{
    /// <summary>The helper libraries' jobs, called as a .NET Framework caller calls them, under Mono.</summary>
    public class LibraryJobsTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, and xUnit builds one instance per test, so tests don't share
        /// this folder.
        /// </summary>
        private readonly string sDir = Path.Combine(Path.GetTempPath(), "libjobs-" + Guid.NewGuid().ToString("N"));

        public LibraryJobsTests()
        {
            Directory.CreateDirectory(sDir);
        }

        public void Dispose()
        {
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void UpgradeManifestAddsSelectsAndFinds()
        {
            string sPath = Path.Combine(sDir, "Upgrade.xml");
            // Starts from an empty root element, which AddXMLNode then appends entries to.
            File.WriteAllText(sPath, "<Upgrade></Upgrade>");
            CXMLUpgrade cMenu = new CXMLUpgrade { FileName = "I_Menu.dll", Version = "1.2.0", Size = "20480", dateTime = "2026-12-01" };
            CXMLProduce.AddXMLNode(sPath, cMenu);
            CXMLProduce.AddXMLNode(sPath, new CXMLUpgrade { FileName = "CSystemLib.dll", Version = "1.0.3", Size = "10240", dateTime = "2026-11-20" });
            // SelectXML returns the entries keyed by FileName, so the two files give a count of 2.
            Hashtable hashTable = CXMLProduce.SelectXML(sPath);
            Assert.Equal(2, hashTable.Count);
            CXMLUpgrade cRead = (CXMLUpgrade)hashTable["CSystemLib.dll"];
            Assert.Equal(new[] { "1.0.3", "10240", "2026-11-20" }, new[] { cRead.Version, cRead.Size, cRead.dateTime });
            Assert.True(CXMLProduce.XMLNodeJudgeExist(sPath, cMenu));
            Assert.False(CXMLProduce.XMLNodeJudgeExist(sPath, new CXMLUpgrade { FileName = "Missing.dll", Version = "9.9", Size = "1", dateTime = "2000-01-01" }));
            // Same version, size and date but another FileName isn't a match, so the file name
            // takes part in the check.
            Assert.False(CXMLProduce.XMLNodeJudgeExist(sPath, new CXMLUpgrade { FileName = "New.dll", Version = "1.2.0", Size = "20480", dateTime = "2026-12-01" }));
        }

        [Fact]
        public void AppSettingsOfTheProgramAndOfAConfigFile()
        {
            // A fresh key each run, so a value left in the program's config by an earlier run
            // can't satisfy the asserts.
            string sKey = "sKey" + Guid.NewGuid().ToString("N");
            ConfigAppSettings.SetKeyValue(sKey, "Dark");
            Assert.Equal("Dark", ConfigAppSettings.GetKeyValue(sKey));
            string sValue = "kept";
            // With an empty third argument the stored value is read and returned; with a non-empty
            // one it is written and returned, as the later GetKeyValue confirms.
            Assert.Equal("Dark", ConfigAppSettings.MyKeyValue_GetSet(sKey, ref sValue, ""));
            Assert.Equal("Light", ConfigAppSettings.MyKeyValue_GetSet(sKey, ref sValue, "Light"));
            Assert.Equal("Light", ConfigAppSettings.GetKeyValue(sKey));

            string sPath = Path.Combine(sDir, "Other.config");
            File.WriteAllText(sPath, "<configuration><appSettings><add key=\"sPort\" value=\"5000\" /></appSettings></configuration>");
            // SetConfigValue adds a key that isn't present (sHost) and overwrites one that is
            // (sPort).
            ConfigAppSettings.SetConfigValue(sPath, "sHost", "127.0.0.1");
            ConfigAppSettings.SetConfigValue(sPath, "sPort", "5001");
            Assert.Equal("5001", ConfigAppSettings.GetConfigValue(sPath, "sPort"));
            // The long form names the section and the key and value attributes explicitly.
            Assert.Equal("127.0.0.1", ConfigAppSettings.GetConfigValue(sPath, "sHost", "appSettings", "key", "value"));
            // Missing keys read as empty strings in both kinds of config.
            Assert.Equal("", ConfigAppSettings.GetConfigValue(sPath, "sNone"));
            Assert.Equal("", ConfigAppSettings.GetKeyValue("sNone"));
        }

        [Fact]
        public void SystemTimerTickProcessRegistryFontAndTopology()
        {
            ManualResetEvent timeOut = new ManualResetEvent(false);
            int iCount = 0;
            // SetTimeOut must run the action exactly once: the wait allows 5000 ms, and the extra
            // 200 ms sleep gives a repeated call time to show up in iCount.
            TimerSelf.SetTimeOut(50, () => { iCount++; timeOut.Set(); });
            Assert.True(timeOut.WaitOne(5000));
            Thread.Sleep(200);
            Assert.Equal(1, iCount);

            int iTick = CTick.GetTickCount();
            Thread.Sleep(50);
            // The lower bound sits below the 50 ms slept to allow for tick granularity.
            Assert.InRange(CTick.GetTickCount() - iTick, 40, 5000);

            using (System.Diagnostics.Process sleep = System.Diagnostics.Process.Start("sleep", "30"))
            {
                // The started sleep process is looked up by this path, then killed inside the
                // using block so it doesn't run its full 30 seconds.
                Assert.True(CProcess.fnJudgeProcessOpen("/bin/sleep.exe"));
                sleep.Kill();
            }
            Assert.False(CProcess.fnJudgeProcessOpen("NoSuchProcess.exe"));

            string sProgram = Path.Combine(sDir, "Game.exe");
            File.WriteAllText(sProgram, "");
            // With true, a value named after the file is written under the current user's Run key
            // with the full path as data; a path whose file doesn't exist gets no entry, and false
            // removes the entry.
            CRegistryKey.BootStartUp(sProgram, true);
            CRegistryKey.BootStartUp(Path.Combine(sDir, "Missing.exe"), true);
            RegistryKey runKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            Assert.Equal(sProgram, runKey.GetValue("Game.exe"));
            Assert.Null(runKey.GetValue("Missing.exe"));
            CRegistryKey.BootStartUp(sProgram, false);
            Assert.Null(Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run").GetValue("Game.exe"));

            string sFontDir = AppDomain.CurrentDomain.BaseDirectory + "font";
            Directory.CreateDirectory(sFontDir);
            // The loader looks for Exo2-Bold.ttf in a font folder beside the test assembly, and
            // another font is copied under that name, so the family read back is the one inside
            // the file, not the file name.
            File.Copy("/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf", Path.Combine(sFontDir, "Exo2-Bold.ttf"), true);
            FontFamily fontFamily = null;
            CFont.fnFontIni(ref fontFamily, new Font(FontFamily.GenericSansSerif, 10));
            Assert.Equal("DejaVu Sans", fontFamily.Name);
            // With the folder moved away the loader sets fontFamily to null, and finally moves it
            // back even if the assert fails, so later runs find it.
            Directory.Move(sFontDir, sFontDir + ".away");
            try
            {
                CFont.fnFontIni(ref fontFamily, new Font(FontFamily.GenericSansSerif, 10));
                Assert.Null(fontFamily);
            }
            finally
            {
                Directory.Move(sFontDir + ".away", sFontDir);
            }

            // Topology mode 3 reads back as External and mode 1 as Clone.
            DisplayConfig.SetMonitorMode(3);
            Assert.Equal(DisplayConfig.DisplayConfigTopologyId.External, DisplayConfig.GetCurrentMonitorMode());
            DisplayConfig.SetMonitorMode(1);
            Assert.Equal(DisplayConfig.DisplayConfigTopologyId.Clone, DisplayConfig.GetCurrentMonitorMode());
        }

        [Fact]
        public void HashesAndMacsGiveTheKnownAnswers()
        {
            string sPath = Path.Combine(sDir, "abc.txt");
            File.WriteAllText(sPath, "abc");
            // The well-known MD5 digest of abc, in uppercase hex.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CMD5.checkMD5(sPath));

            // A 16-byte key and a 19-byte input, both given as hex text.
            byte[] abKey = CToolClassLib.StrDeal.StringDeal.stringToabByte("0123456789ABCDEFFEDCBA9876543210");
            byte[] abInput = CToolClassLib.StrDeal.StringDeal.stringToabByte("A87951C8A0AF49736AB027A4937A76440A09A5");
            // getMac returns ASCII hex characters, decoded here with Encoding.ASCII, and X9.9 and
            // X9.19 give different MACs for the same key and data.
            Assert.Equal("52184E60", Encoding.ASCII.GetString(CMacEcbUtils.getMac(CMacType.CType_E.A0_X9_9, abKey, abInput)));
            Assert.Equal("18EB1E4D", Encoding.ASCII.GetString(CMacEcbUtils.getMac(CMacType.CType_E.A2_X9_19, abKey, abInput)));
            // The string form takes the hex text directly and gives 16 hex characters here,
            // against 8 from getMac.
            Assert.Equal("F2D6ECD200A1214D", CMacEcbUtils.getMacX919String(CMacType.CType_E.A2_X9_19, "0123456789ABCDEFFEDCBA9876543210", "A87951C8A0AF49736AB027A4937A76440A09A5"));
        }

        [Fact]
        public void DesDecodesWhatItEncodes()
        {
            byte[] abKey = Convert.FromBase64String("YWJjZGVmZ2hpamtsbW5vcHFyc3R1dnd4");
            // 8 bytes, the DES block size that CBC needs for its IV.
            byte[] abIV = { 0x1, 0x2, 0x3, 0x4, 0x5, 0x6, 0x7, 0x8 };
            // UTF-8 text with multi-byte characters, so the round trip is compared as bytes.
            byte[] abText = Encoding.UTF8.GetBytes("中国ABCabc123");
            Assert.Equal(abText, CDESHelper.Des3DecodeCBC(abKey, abIV, CDESHelper.Des3EncodeCBC(abKey, abIV, abText)));
            string sKey = "0123456789ABCDEFFEDCBA9876543210";
            Assert.Equal("中国ABC", CDESHelper.Des3DecodeECBString(sKey, CDESHelper.Des3EncodeECBString(sKey, "中国ABC")));
            // The check value comes back as six hex characters, while a key of only four hex
            // characters gives an empty string.
            Assert.Equal("08D7B4", CDESHelper.Des3EncodeECBgetCheckValue(sKey));
            Assert.Equal("", CDESHelper.Des3EncodeECBgetCheckValue("0123"));
            // Test only has to complete without throwing.
            CDESHelper.Test();
        }

        [Fact]
        public void FilesAndFoldersAreCopiedMovedReplacedAndDeleted()
        {
            string sSrc = Path.Combine(sDir, "src"), sDest = Path.Combine(sDir, "dest");
            // CreateFolder makes the nested sub folder along with src.
            Assert.True(CDirDeal.CreateFolder(Path.Combine(sSrc, "sub")));
            Assert.True(CDirDeal.CreateFile(Path.Combine(sSrc, "a.log")));
            Assert.True(CDirDeal.CreateFile(Path.Combine(sSrc, "sub", "b.txt")));
            // copyDirectory copies the whole tree, sub folders included.
            Assert.True(CDirDeal.copyDirectory(sSrc, sDest));
            Assert.True(File.Exists(Path.Combine(sDest, "sub", "b.txt")));
            Assert.False(CDirDeal.copyDirectory(Path.Combine(sDir, "none"), sDest));
            // A directory named a.log stands where the copy of a.log must go, so copyDirectory
            // returns false.
            Directory.CreateDirectory(Path.Combine(sDir, "blocked", "a.log", "a.log"));
            Assert.False(CDirDeal.copyDirectory(sSrc, Path.Combine(sDir, "blocked")));

            // The copy folder doesn't exist yet, so copyOneFile has to create it.
            Assert.True(CDirDeal.copyOneFile(Path.Combine(sSrc, "a.log"), Path.Combine(sDir, "copy", "a.log")));
            Assert.False(CDirDeal.copyOneFile(Path.Combine(sSrc, "none.log"), Path.Combine(sDir, "copy", "none.log")));
            Assert.True(CDirDeal.moveOneFile(Path.Combine(sDir, "copy", "a.log"), Path.Combine(sDir, "copy", "moved.log")));
            Assert.True(File.Exists(Path.Combine(sDir, "copy", "moved.log")) && !File.Exists(Path.Combine(sDir, "copy", "a.log")));
            // Moving again and replacing from the now missing source both return false, and the
            // existing moved.log stays.
            Assert.False(CDirDeal.moveOneFile(Path.Combine(sDir, "copy", "a.log"), Path.Combine(sDir, "copy", "moved.log")));
            Assert.False(CDirDeal.replaceFile(Path.Combine(sDir, "copy", "a.log"), Path.Combine(sDir, "copy", "moved.log")));
            Assert.True(File.Exists(Path.Combine(sDir, "copy", "moved.log")));

            // Afterwards the sub folder lists only a.log: b.txt is gone and a file named after the
            // source takes its place.
            Assert.True(CDirDeal.replaceFile(Path.Combine(sSrc, "a.log"), Path.Combine(sDest, "sub", "b.txt")));
            Dictionary<string, string> dicFile;
            // fngetFileList fills a dictionary keyed by file name and returns false for a folder
            // that doesn't exist.
            Assert.True(CDirFileList.fngetFileList(Path.Combine(sDest, "sub"), out dicFile));
            Assert.Equal(new[] { "a.log" }, dicFile.Keys);
            Assert.False(CDirFileList.fngetFileList(Path.Combine(sDir, "none"), out dicFile));

            CDirDeal.CreateFile(Path.Combine(sDest, "keep.txt"));
            // Deletes by name and extension, so a.log goes and keep.txt stays.
            Assert.True(CDirDeal.DeleteFileInForderPathByName(sDest, "a", ".log"));
            CDirFileList.fngetFileList(sDest, out dicFile);
            Assert.Equal(new[] { "keep.txt" }, dicFile.Keys);
            Assert.True(CDirDeal.DeleteFile(Path.Combine(sDir, "copy", "moved.log")));
            Assert.False(File.Exists(Path.Combine(sDir, "copy", "moved.log")));
            Assert.True(CDirDeal.DelFolder(sDest));
            Assert.False(Directory.Exists(sDest));

            // Example.lnk is a shortcut placed beside the test assembly, and a missing shortcut
            // yields an empty string.
            Assert.Equal(@"C:\Program Files\I_Menu\I_Menu.exe", CFilePath.getShortCutTargetPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.lnk")));
            Assert.Equal("", CFilePath.getShortCutTargetPath(Path.Combine(sDir, "none.lnk")));
        }

        [Fact]
        public void DdcExtrasReachTheMonitor()
        {
            // Loads monitor 0's capabilities before the checks; the two-argument form is handed
            // the capability string explicitly, here the shared one.
            DDCHelperAPI.EnumMonitorCapabilitesStr_CS(0);
            Assert.True(DDCHelperAPI.judgeMornitorSupportOneCapabilites(0x10));
            Assert.False(DDCHelperAPI.judgeMornitorSupportOneCapabilites(0x0E));
            Assert.False(DDCHelperAPI.judgeMornitorSupportOneCapabilites(0x05, DDCHelperAPI.stMonitorCapPackage_t.strCapabilites));

            byte bLowBlue = (byte)BrisalioExtVcpCommands.eVCPOpCode_E.LowBlueMode;
            // Extended commands are addressed by two prefix codes and a sub code, and the low-blue
            // mode set here reads back as 3 from both the value and the support queries.
            DDCHelperAPI.setBRISALIOExternDDCCIValue_CS(0, StdVcpCommands.eVCPOpCode_E.OP_E3_NULL, StdVcpCommands.eVCPOpCode_E.OP_07_NULL, bLowBlue, (int)BrisalioExtVcpCommands.eVCPOpCode_E.LowBlueMode_Office);
            int iMax = 0;
            Assert.Equal(3, DDCHelperAPI.getBRISALIOExternDDCCIValue_CS(0, StdVcpCommands.eVCPOpCode_E.OP_E3_NULL, StdVcpCommands.eVCPOpCode_E.OP_07_NULL, bLowBlue, ref iMax));
            Assert.Equal(3u, DDCHelperAPI.getBRISALIOExternDDCCI_VCPSupportFun_CS(0, StdVcpCommands.eVCPOpCode_E.OP_E3_NULL, StdVcpCommands.eVCPOpCode_E.OP_07_NULL, bLowBlue));

            // Raw packets: five bytes are written with length 5, then a three-byte request with
            // length 3 reads into an 8-byte buffer; the call returns 8 and the first five bytes
            // echo the written packet.
            DDCHelperAPI.setExternDDCCIValue_CS(0, new byte[] { 0xE3, 0x07, 0x12, 0x01, 0x02 }, 5);
            byte[] abRecv = new byte[8];
            Assert.Equal(8, DDCHelperAPI.getExternDDCCIValue_CS(0, new byte[] { 0xE3, 0x07, 0x12 }, 3, abRecv));
            Assert.Equal(new byte[] { 0xE3, 0x07, 0x12, 0x01, 0x02 }, new[] { abRecv[0], abRecv[1], abRecv[2], abRecv[3], abRecv[4] });
        }

        [Fact]
        public void LoggerWritesThroughNLog()
        {
            string sMessage = "logged " + Guid.NewGuid().ToString("N");
            CILogger.Logger.LogInfo(typeof(LibraryJobsTests), sMessage);
            // Flush pushes buffered entries to the file before it is read.
            NLog.LogManager.Flush();
            Assert.Contains(sMessage, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "LibraryExample.log")));
        }
    }
}
