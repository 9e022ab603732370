/*
 * Reports whether any process on the local machine has the given name, comparing case-sensitively
 * against each running process's name.
 */
using System.Diagnostics;
using System.IO;


namespace CSystemLib.DiagnosticSelf.ProcessSelf
{
    public class CProcess
    {
        //判斷程式是否有開啟
        public static bool fnJudgeProcessOpen(string sProcessName)
        {
            // A path ending in app.exe becomes app, the form in which process names are reported.
            sProcessName = Path.GetFileNameWithoutExtension(sProcessName);//去掉路徑與副檔名

            foreach (System.Diagnostics.Process p in Process.GetProcesses(System.Environment.MachineName))
            {
                try
                {
                    if (sProcessName.Equals(p.ProcessName))
                    {
                        return true;
                    }
                }
                catch (System.InvalidOperationException)
                {//程式已結束
                }
            }
            return false;
        }





    }
}
