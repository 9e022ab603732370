/*
 * Reads a shortcut file's target path through the COM Windows Script Host, returning an empty
 * string when the file is missing.
 */
using IWshRuntimeLibrary;

namespace CDirectoryDealLib
{
    public class CFilePath
    {
        public static string getShortCutTargetPath(string sShortPath)
        {
            IWshShortcut link;
            string sTargetPath = string.Empty;

            if (System.IO.File.Exists(sShortPath))
            {
                WshShell shell = new WshShell();
                link = (IWshShortcut)shell.CreateShortcut(sShortPath);
                sTargetPath = link.TargetPath; // -- Target 
            }
            return sTargetPath;
        }
    }
}
