/*
 * Reads and writes single Key=Value entries in an INI-style text file by loading every line,
 * locating the key with fnFindKey, and, for writes, saving the whole edited line list back.
 * Section and key names match without regard to case or surrounding spaces. A missing file reads
 * as empty and is created on the first write. Only the path is kept between calls, so each call
 * reads the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IniFileDealLib
{
    /// <summary>
    /// INI 文件读写（[Section] 下的 Key=Value）
    /// </summary>
    public class CIniFile
    {
        private readonly string sPath;

        public CIniFile(string sPath)
        {
            this.sPath = sPath;
        }

        public string ReadString(string sSection, string sKey, string sDefault)
        {
            List<string> aListLine = fnReadLines();
            int iIndex = fnFindKey(aListLine, sSection, sKey, out _);
            // The value is everything after the first '=', trimmed, so "Port = 80" gives "80" and
            // later '=' characters stay in the value.
            return iIndex < 0 ? sDefault : aListLine[iIndex].Substring(aListLine[iIndex].IndexOf('=') + 1).Trim();
        }

        public void WriteString(string sSection, string sKey, string sValue)
        {
            List<string> aListLine = fnReadLines();
            int iIndex = fnFindKey(aListLine, sSection, sKey, out int iSectionEnd);
            if (iIndex >= 0)
            {
                // The rewritten line uses sKey's casing and loses the original spacing.
                aListLine[iIndex] = sKey + "=" + sValue;
            }
            else if (iSectionEnd >= 0)
            {
                // The new entry goes right after the section's last non-blank line, so trailing
                // blank lines stay after it.
                aListLine.Insert(iSectionEnd, sKey + "=" + sValue);
            }
            else
            {
                // A missing section is appended at the end of the file.
                aListLine.Add("[" + sSection + "]");
                aListLine.Add(sKey + "=" + sValue);
            }
            File.WriteAllLines(sPath, aListLine);
        }

        private List<string> fnReadLines()
        {
            return File.Exists(sPath) ? new List<string>(File.ReadAllLines(sPath)) : new List<string>();
        }

        /// <summary>
        /// 返回 Key 所在行，没有时为 -1；iSectionEnd 为该 Section 最后一个有效行之后的位置，没有该 Section 时为 -1
        /// </summary>
        private static int fnFindKey(List<string> aListLine, string sSection, string sKey, out int iSectionEnd)
        {
            bool bInSection = false;
            iSectionEnd = -1;
            for (int i = 0; i < aListLine.Count; i++)
            {
                string sLine = aListLine[i].Trim();
                if (sLine.StartsWith("[") && sLine.EndsWith("]"))
                {
                    // Any header line switches the flag, so a later header ends the section and a
                    // repeated header for the same section resumes it.
                    bInSection = sLine.Substring(1, sLine.Length - 2).Trim().Equals(sSection, StringComparison.OrdinalIgnoreCase);
                    if (bInSection)
                    {
                        // For an empty section, the end is right after its header.
                        iSectionEnd = i + 1;
                    }
                }
                else if (bInSection && sLine.Length > 0)
                {
                    // Any non-blank line, even one without '=', moves the section end.
                    iSectionEnd = i + 1;
                    int iEqual = sLine.IndexOf('=');
                    // iEqual > 0 skips lines with no '=' or a leading '='; with duplicate keys,
                    // the first one wins.
                    if (iEqual > 0 && sLine.Substring(0, iEqual).Trim().Equals(sKey, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
