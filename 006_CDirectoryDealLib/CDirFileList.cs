/*
 * Collects the files directly inside one folder into a dictionary keyed by bare file name, with
 * each full path as the value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ILoggerLib;

namespace CDirectoryDealLib
{
    public class CDirFileList
    {
        private static Type LOG_TAG = MethodBase.GetCurrentMethod().DeclaringType;

        public static bool fngetFileList(string sourceDirectory, out Dictionary<string, string> dicFile)
        {
            // Assigned before the try, so callers always receive a dictionary, which may be empty
            // or partly filled when listing fails.
            dicFile = new Dictionary<string, string>();
            try
            {
                foreach (var file in Directory.GetFiles(sourceDirectory))
                {
                    string fileName = Path.GetFileName(file);
                    dicFile.Add(fileName, file);
                }
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.Message + ex.StackTrace);

                return false;
            }
            return true;
        }
    }
}
