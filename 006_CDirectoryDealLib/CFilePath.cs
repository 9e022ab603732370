using IWshRuntimeLibrary;

namespace CDirectoryDealLib
{
    public class CFilePath
    {
        public static string getShortCutTargetPath(string sShortPath)
        {
            IWshShortcut link;
            string strCONNECTIONPATH = string.Empty;

            if (System.IO.File.Exists(sShortPath))
            {
                WshShell shell = new WshShell();
                link = (IWshShortcut)shell.CreateShortcut(sShortPath);
                strCONNECTIONPATH = link.TargetPath; // -- Target 
            }
            return strCONNECTIONPATH;
        }
    }
}
