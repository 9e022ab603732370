/*
 * Runs once through each helper library and prints every result to the console. The order is XML
 * config, upgrade manifest, app settings, system calls, hashes and MACs, files, DDC extras, then
 * logging. All file work happens in a "work" folder under the base directory, which is emptied
 * first. The run needs a "font" folder and Example.lnk beside the executable, and it changes the
 * machine: it adds and then removes a Run registry entry, sets the display topology and writes DDC
 * values to monitor 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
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
using SecurityLib.Mac;
using SecurityLib.MD5Lib;

namespace LibraryExample
{
    /// <summary>
    /// A caller's part for each job of the helper libraries: calls it with its own input and prints what came back.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// This is the object saved to XML and loaded back. Both of its properties are public and
        /// settable, so each one takes part in the comparison.
        /// </summary>
        [Serializable]
        public class CExampleConfig
        {
            public string sName { get; set; }
            public int iBrightness { get; set; }
        }

        /// <summary>
        /// The path is fixed per install, so a second run reuses and clears the same folder.
        /// </summary>
        static string sDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "work");

        public static void Main()
        {
            // Deleting and then recreating the folder means every run starts with it empty, so no
            // files are left over from an earlier run.
            CDirDeal.DelFolder(sDir);
            CDirDeal.CreateFolder(sDir);

            Console.WriteLine("1. XML config");
            string sXml = Path.Combine(sDir, "Example.xml");
            CExampleConfig cConfig = new CExampleConfig { sName = "B27D", iBrightness = 70 };
            CXMLConfigManage.SaveXMLConfig(cConfig, sXml);
            CExampleConfig cLoaded = new CExampleConfig();
            // LoadXMLConfig fills cLoaded through ref, which lets the printed name and brightness
            // be checked against 70.
            CXMLConfigManage.LoadXMLConfig(ref cLoaded, sXml);
            Console.WriteLine("loaded " + cLoaded.sName + " " + cLoaded.iBrightness);
            // The first comparison uses a loaded copy that should match. The second uses an object
            // with a different name and iBrightness left at 0.
            Console.WriteLine("equal " + CXMLConfigManage.serializeObjToStrCompare(cConfig, cLoaded));
            Console.WriteLine("different " + CXMLConfigManage.serializeObjToStrCompare(cConfig, new CExampleConfig { sName = "V22A" }));

            Console.WriteLine("2. Upgrade manifest");
            string sUpgrade = Path.Combine(sDir, "Upgrade.xml");
            // The manifest starts as an empty Upgrade root, so AddXMLNode has a file to add its
            // two nodes to.
            File.WriteAllText(sUpgrade, "<Upgrade></Upgrade>");
            CXMLProduce.AddXMLNode(sUpgrade, new CXMLUpgrade { FileName = "I_Menu.dll", Version = "1.2.0", Size = "20480", dateTime = "2026-12-01" });
            CXMLProduce.AddXMLNode(sUpgrade, new CXMLUpgrade { FileName = "CSystemLib.dll", Version = "1.0.3", Size = "10240", dateTime = "2026-11-20" });
            // Each entry's Value is cast to CXMLUpgrade; any other type there throws
            // InvalidCastException.
            foreach (DictionaryEntry entry in CXMLProduce.SelectXML(sUpgrade))
            {
                CXMLUpgrade cUpgrade = (CXMLUpgrade)entry.Value;
                Console.WriteLine(entry.Key + " " + cUpgrade.Version + " " + cUpgrade.Size + " " + cUpgrade.dateTime);
            }
            // The first query repeats every field of a node that was added. The second names a
            // file that was never added.
            Console.WriteLine("exists " + CXMLProduce.XMLNodeJudgeExist(sUpgrade, new CXMLUpgrade { FileName = "I_Menu.dll", Version = "1.2.0", Size = "20480", dateTime = "2026-12-01" }));
            Console.WriteLine("missing " + CXMLProduce.XMLNodeJudgeExist(sUpgrade, new CXMLUpgrade { FileName = "Missing.dll", Version = "9.9", Size = "1", dateTime = "2000-01-01" }));

            Console.WriteLine("3. App settings");
            ConfigAppSettings.SetKeyValue("sTheme", "Dark");
            Console.WriteLine("sTheme " + ConfigAppSettings.GetKeyValue("sTheme"));
            string sLanguage = "FRENCH";
            // sLanguage is passed by ref, so the call can replace "FRENCH" before the return value
            // is printed.
            Console.WriteLine("sLanguage " + ConfigAppSettings.MyKeyValue_GetSet("sLanguage", ref sLanguage, ""));
            string sOtherConfig = Path.Combine(sDir, "Other.config");
            // Other.config starts with only sPort=5000, which lets sHost show whether
            // SetConfigValue adds a key to a file other than the app's own.
            File.WriteAllText(sOtherConfig, "<configuration><appSettings><add key=\"sPort\" value=\"5000\" /></appSettings></configuration>");
            ConfigAppSettings.SetConfigValue(sOtherConfig, "sHost", "127.0.0.1");
            // The second read names the section ("appSettings") and the key and value attribute
            // names explicitly, instead of relying on the shorter overload.
            Console.WriteLine("sPort " + ConfigAppSettings.GetConfigValue(sOtherConfig, "sPort") + " sHost " + ConfigAppSettings.GetConfigValue(sOtherConfig, "sHost", "appSettings", "key", "value"));
            // The quotes make an empty result visible for a key that does not exist.
            Console.WriteLine("missing '" + ConfigAppSettings.GetConfigValue(sOtherConfig, "sNone") + "'");

            Console.WriteLine("4. System");
            // The event starts unsignalled, so only the callback can set it.
            ManualResetEvent timeOut = new ManualResetEvent(false);
            TimerSelf.SetTimeOut(100, () => timeOut.Set());
            // WaitOne returns true if the 100 ms timeout fired within 5 seconds, and false
            // otherwise.
            Console.WriteLine("timeout fired " + timeOut.WaitOne(5000));
            Console.WriteLine("tick " + CTick.GetTickCount());
            // The current process's own name should be found, and a made-up name should not.
            Console.WriteLine("process open " + CProcess.fnJudgeProcessOpen(Process.GetCurrentProcess().ProcessName) + " " + CProcess.fnJudgeProcessOpen("NoSuchProcess"));
            string sExe = System.Reflection.Assembly.GetEntryAssembly().Location;
            // The Run value is looked up by the executable's file name, both after adding the
            // entry and after removing it.
            CRegistryKey.BootStartUp(sExe, true);
            using (Microsoft.Win32.RegistryKey runKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run"))
            { Console.WriteLine("run entry " + runKey.GetValue(Path.GetFileName(sExe))); }
            // GetValue returns null for a missing value, so "True" on the next line means the
            // entry was removed.
            CRegistryKey.BootStartUp(sExe, false);
            using (Microsoft.Win32.RegistryKey runKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run"))
            { Console.WriteLine("run entry removed " + (runKey.GetValue(Path.GetFileName(sExe)) == null)); }
            FontFamily fontFamily = null;
            // The Font passed in goes to fnFontIni along with fontFamily, which it fills by ref.
            CFont.fnFontIni(ref fontFamily, new Font(FontFamily.GenericSansSerif, 10));
            Console.WriteLine("font " + (fontFamily == null ? "null" : fontFamily.Name));
            string sFontDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "font");
            // The font folder is renamed aside and then back around the second call, so that call
            // runs without it. Directory.Move throws if "font" is missing or "font.away" already
            // exists.
            Directory.Move(sFontDir, sFontDir + ".away");
            // fontFamily is not reset first, so it enters this call holding the first call's
            // result.
            CFont.fnFontIni(ref fontFamily, new Font(FontFamily.GenericSansSerif, 10));
            Directory.Move(sFontDir + ".away", sFontDir);
            Console.WriteLine("font without the file " + (fontFamily == null ? "null" : fontFamily.Name));
            // Mode 1 is requested and the current mode is read back to show the effect.
            DisplayConfig.SetMonitorMode(1);
            Console.WriteLine("topology " + DisplayConfig.GetCurrentMonitorMode());

            Console.WriteLine("5. Hashes and MACs");
            // File.WriteAllText writes UTF-8 without a BOM, so the hashed file holds exactly the
            // three bytes "abc".
            File.WriteAllText(Path.Combine(sDir, "abc.txt"), "abc");
            Console.WriteLine("md5 " + CMD5.checkMD5(Path.Combine(sDir, "abc.txt")));
            // The key and input hex strings are turned into bytes once and shared by both
            // byte-array MAC calls.
            byte[] abKey = CToolClassLib.StrDeal.StringDeal.stringToabByte("0123456789ABCDEFFEDCBA9876543210");
            byte[] abInput = CToolClassLib.StrDeal.StringDeal.stringToabByte("A87951C8A0AF49736AB027A4937A76440A09A5");
            // getMac's result bytes are printed as ASCII characters, not as hex.
            Console.WriteLine("mac x9.9 " + System.Text.Encoding.ASCII.GetString(CMacEcbUtils.getMac(CMacType.CType_E.A0_X9_9, abKey, abInput)));
            Console.WriteLine("mac x9.19 " + System.Text.Encoding.ASCII.GetString(CMacEcbUtils.getMac(CMacType.CType_E.A2_X9_19, abKey, abInput)));
            // The string overload takes the same hex strings, so its output can be compared with
            // the line above.
            Console.WriteLine("mac x9.19 string " + CMacEcbUtils.getMacX919String(CMacType.CType_E.A2_X9_19, "0123456789ABCDEFFEDCBA9876543210", "A87951C8A0AF49736AB027A4937A76440A09A5"));

            Console.WriteLine("6. Files");
            string sSrc = Path.Combine(sDir, "src"), sDest = Path.Combine(sDir, "dest");
            // Creating src\sub also creates src, which gives the tree one nested file to copy.
            CDirDeal.CreateFolder(Path.Combine(sSrc, "sub"));
            CDirDeal.CreateFile(Path.Combine(sSrc, "a.log"));
            CDirDeal.CreateFile(Path.Combine(sSrc, "sub", "b.txt"));
            // Checking dest\sub\b.txt shows whether copyDirectory copied the nested folder.
            Console.WriteLine("copyDirectory " + CDirDeal.copyDirectory(sSrc, sDest) + " " + File.Exists(Path.Combine(sDest, "sub", "b.txt")));
            // The "copy" folder does not exist yet, so the result shows whether copyOneFile
            // creates it.
            Console.WriteLine("copyOneFile " + CDirDeal.copyOneFile(Path.Combine(sSrc, "a.log"), Path.Combine(sDir, "copy", "a.log")));
            // The move renames the file within one folder, and moved.log is deleted later.
            Console.WriteLine("moveOneFile " + CDirDeal.moveOneFile(Path.Combine(sDir, "copy", "a.log"), Path.Combine(sDir, "copy", "moved.log")));
            // After the replace, the check looks for a.log in the folder that held b.txt.
            Console.WriteLine("replaceFile " + CDirDeal.replaceFile(Path.Combine(sSrc, "a.log"), Path.Combine(sDest, "sub", "b.txt")) + " " + File.Exists(Path.Combine(sDest, "sub", "a.log")));
            Dictionary<string, string> dicFile;
            // The keys of the filled dictionary are printed as the file list of dest.
            CDirFileList.fngetFileList(sDest, out dicFile);
            Console.WriteLine("files " + string.Join(",", dicFile.Keys));
            // This deletes files in dest matched by the name part "a" and the extension ".log".
            CDirDeal.DeleteFileInForderPathByName(sDest, "a", ".log");
            CDirDeal.DeleteFile(Path.Combine(sDir, "copy", "moved.log"));
            CDirFileList.fngetFileList(sDest, out dicFile);
            // The quotes make an empty list visible once the files are gone.
            Console.WriteLine("files after delete '" + string.Join(",", dicFile.Keys) + "'");
            // The second value is Directory.Exists, so "False" confirms the folder was removed.
            Console.WriteLine("DelFolder " + CDirDeal.DelFolder(sDest) + " " + Directory.Exists(sDest));
            // Example.lnk has to sit beside the executable. The second call uses a path that does
            // not exist.
            Console.WriteLine("shortcut " + CFilePath.getShortCutTargetPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.lnk")));
            Console.WriteLine("missing shortcut '" + CFilePath.getShortCutTargetPath(Path.Combine(sDir, "none.lnk")) + "'");

            Console.WriteLine("7. DDC extras");
            // Capabilities are enumerated for monitor 0 before the two support checks, which take
            // only a VCP code and no monitor index.
            DDCHelperAPI.EnumMonitorCapabilitesStr_CS(0);
            Console.WriteLine("supports 0x10 " + DDCHelperAPI.judgeMornitorSupportOneCapabilites(0x10) + ", 0x0E " + DDCHelperAPI.judgeMornitorSupportOneCapabilites(0x0E));
            // The extended opcode is cast to a byte once and reused by the set, get and support
            // calls.
            byte bLowBlue = (byte)BrisalioExtVcpCommands.eVCPOpCode_E.LowBlueMode;
            // All three extended calls pass the same E3 and 07 opcode pair, and LowBlueMode_Office
            // is written as an int.
            DDCHelperAPI.setBRISALIOExternDDCCIValue_CS(0, StdVcpCommands.eVCPOpCode_E.OP_E3_NULL, StdVcpCommands.eVCPOpCode_E.OP_07_NULL, bLowBlue, (int)BrisalioExtVcpCommands.eVCPOpCode_E.LowBlueMode_Office);
            int iMax = 0;
            // iMax is passed by ref so the get call can also return a maximum.
            Console.WriteLine("LowBlueMode " + DDCHelperAPI.getBRISALIOExternDDCCIValue_CS(0, StdVcpCommands.eVCPOpCode_E.OP_E3_NULL, StdVcpCommands.eVCPOpCode_E.OP_07_NULL, bLowBlue, ref iMax));
            Console.WriteLine("support fun " + DDCHelperAPI.getBRISALIOExternDDCCI_VCPSupportFun_CS(0, StdVcpCommands.eVCPOpCode_E.OP_E3_NULL, StdVcpCommands.eVCPOpCode_E.OP_07_NULL, bLowBlue));
            // The length argument equals the number of bytes sent: 5 here and 3 below.
            DDCHelperAPI.setExternDDCCIValue_CS(0, new byte[] { 0xE3, 0x07, 0x12, 0x00, 0x02 }, 5);
            byte[] abRecv = new byte[8];
            // Three request bytes go out, and the reply lands in an 8-byte buffer that starts all
            // zeros.
            DDCHelperAPI.getExternDDCCIValue_CS(0, new byte[] { 0xE3, 0x07, 0x12 }, 3, abRecv);
            // BitConverter.ToString prints the eight bytes as hyphen-separated hex, such as
            // "00-00-00-00-00-00-00-00" when nothing arrived.
            Console.WriteLine("extern recv " + BitConverter.ToString(abRecv));

            Console.WriteLine("8. Logging");
            CILogger.Logger.LogInfo(typeof(Program), "LibraryExample logged through NLog");
            // Flushing pushes any buffered NLog output to the file before it is read.
            NLog.LogManager.Flush();
            // ReadAllText throws if the log file does not exist, so "log missing" is printed only
            // when the file exists without the text.
            Console.WriteLine(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "LibraryExample.log")).Contains("LibraryExample logged through NLog") ? "log written" : "log missing");
        }
    }
}
