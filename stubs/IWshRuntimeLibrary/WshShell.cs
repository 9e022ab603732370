// Stand-in for the Windows Script Host COM interop (IWshRuntimeLibrary), which exists only on Windows.
// Only what CFilePath calls: WshShell.CreateShortcut(path) and IWshShortcut.TargetPath,
// read here out of the .lnk file itself (Shell Link header, LinkInfo: local base path + common path suffix).
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; }
    }

    public class WshShell
    {
        public object CreateShortcut(string sPathLink)
        {
            return new CWshShortcut(sPathLink);
        }
    }

    internal class CWshShortcut : IWshShortcut
    {
        private const int HeaderSize = 0x4C;
        private const uint HasLinkTargetIDList = 0x01;
        private const uint HasLinkInfo = 0x02;
        private const uint VolumeIDAndLocalBasePath = 0x01;

        public string TargetPath { get; }

        public CWshShortcut(string sPathLink)
        {
            TargetPath = File.Exists(sPathLink) ? fnReadTarget(File.ReadAllBytes(sPathLink)) : string.Empty;
        }

        private static string fnReadTarget(byte[] abLink)
        {
            if (abLink.Length < HeaderSize || BitConverter.ToUInt32(abLink, 0) != HeaderSize)
            {
                return string.Empty;
            }
            uint iLinkFlags = BitConverter.ToUInt32(abLink, 0x14);
            int iOffset = HeaderSize;
            if ((iLinkFlags & HasLinkTargetIDList) != 0)
            {
                iOffset += 2 + BitConverter.ToUInt16(abLink, iOffset);
            }
            if ((iLinkFlags & HasLinkInfo) == 0 || (BitConverter.ToUInt32(abLink, iOffset + 8) & VolumeIDAndLocalBasePath) == 0)
            {
                return string.Empty;
            }
            // Only links whose LinkInfo carries a local base path give a target here; the Windows
            // Script Host object also resolves links holding just an item ID list, where this stub
            // returns an empty string.
            string sBasePath = fnReadAnsi(abLink, iOffset + (int)BitConverter.ToUInt32(abLink, iOffset + 16));
            string sSuffix = fnReadAnsi(abLink, iOffset + (int)BitConverter.ToUInt32(abLink, iOffset + 24));
            return sBasePath + sSuffix;
        }

        private static string fnReadAnsi(byte[] abLink, int iStart)
        {
            int iEnd = Array.IndexOf(abLink, (byte)0, iStart);
            return Encoding.UTF8.GetString(abLink, iStart, (iEnd < 0 ? abLink.Length : iEnd) - iStart);
        }
    }
}
