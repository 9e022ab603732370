/*
 * Adds or removes an entry for an existing file under the current user's Run registry key, which
 * Windows reads to launch programs at sign-in.
 */
namespace CSystemLib.Microsoft.Win32
{
    public class CRegistryKey
    {

        /// <summary>
        /// 小遊戲開機啟動方法
        /// </summary>
        /// <param name="R_startPath">小遊戲啟動路徑</param>
        /// <param name="bOpen">啟動開關</param>
        public static void BootStartUp(string R_startPath, bool bOpen)
        {
            if (!System.IO.File.Exists(R_startPath))
            {
                return;
            }

            // The value name is the file name with extension, so files with the same name in
            // different folders share one entry.
            string sKeyName = new System.IO.FileInfo(R_startPath).Name;
            //開啟登錄檔
            global::Microsoft.Win32.RegistryKey localKey = global::Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

            if (localKey == null)
            {
                localKey = global::Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            }
            if (bOpen)
            {
                localKey.SetValue(sKeyName, R_startPath);
            }
            else
            {
                // Passing false means no exception when the value is absent.
                localKey.DeleteValue(sKeyName, false);
            }
            localKey.Close();
        }


























    }
}
