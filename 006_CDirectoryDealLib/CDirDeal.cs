/*
 * Wraps common folder and file operations as static methods: create, delete, delete by name and
 * extension, recursive copy, single copy, move and replace. Each public method catches every
 * exception, returns false, and logs the detail through CILogger.Logger only when a logger is set.
 * No state is shared beyond LOG_TAG. copyDirectory drives the recursive copy: it copies one
 * level's files through copyFile, then calls itself for each subfolder, and stops at the first
 * failure. DeleteFileInForderPathByName calls DeleteFile for every match, so one file that cannot
 * be deleted stops the scan.
 */
using System;
using System.IO;
using System.Reflection;
using CSeparatorLib.Symbol;
using ILoggerLib;

namespace CDirectoryDealLib
{
    public class CDirDeal
    {
        /// <summary>
        /// Resolves to CDirDeal itself during type initialization, and every log call in this class
        /// passes it as the source tag.
        /// </summary>
        private static Type LOG_TAG = MethodBase.GetCurrentMethod().DeclaringType;

        /// <summary>
        /// 건 명 : CreateFolder
        /// 기 능 : 지정된 폴더 경로 생성
        /// </summary>
        /// <param name="sFolderPath">폴더 경로</param>
        /// <returns></returns>
        public static bool CreateFolder(string sFolderPath)
        {
            try
            {
                // An existing folder is not an error: the method returns true without creating
                // anything or logging.
                if (false == Directory.Exists(sFolderPath))
                {
                    Directory.CreateDirectory(sFolderPath);
                    if (null != CILogger.Logger)
                        CILogger.Logger.LogInfo(LOG_TAG, "CreateFolder Pass");
                }
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());

                // Failures such as an invalid path or denied access end here, so callers only see
                // false and the detail is left in the log.
                return false;
            }
            return true;
        }

        // 폴더삭제
        public static bool DelFolder(string sFolderPath)
        {
            try
            {
                if (Directory.Exists(sFolderPath))
                {
                    // The true argument deletes all files and subfolders. A missing folder skips
                    // this block and still returns true.
                    Directory.Delete(sFolderPath, true);
                    if (null != CILogger.Logger)
                        CILogger.Logger.LogInfo(LOG_TAG, "DelFolder Pass");
                }
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());

                return false;
            }
            return true;
        }

        public static bool CreateFile(string sFilePath)
        {
            try
            {
                // An existing file is left as it is and is not truncated.
                if (false == File.Exists(sFilePath))
                {
                    // File.Create returns an open stream, and the empty using block closes it at
                    // once so the new zero-length file is not left locked.
                    using (FileStream fs = File.Create(sFilePath)) { }
                    if (null != CILogger.Logger)
                        CILogger.Logger.LogInfo(LOG_TAG, "CreateFile Pass");
                }
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());

                return false;
            }
            return true;
        }

        /// <summary>
        /// 건 명 : DeleteFileInForderPathByName
        /// 기 능 : FolderPath 하위에 확장자가 같고 이름이 포함된 파일이면 삭제.
        /// </summary>
        /// <param name="sFolderPath">폴더경로</param>
        /// <param name="sNameContain">포함 문자열</param>
        /// <param name="sSuffix">확장자</param>
        /// <returns>true:정상 false:비정상</returns>
        public static bool DeleteFileInForderPathByName(string sFolderPath, string sNameContain, string sSuffix)
        {
            try
            {
                if (Directory.Exists(sFolderPath))
                {
                    // Only the folder's direct files are scanned, and subfolders are never
                    // searched.
                    foreach (var item in Directory.GetFiles(sFolderPath))
                    {
                        string sExtension = Path.GetExtension(item);
                        string sFileName = Path.GetFileNameWithoutExtension(item);

                        // Path.GetExtension keeps the leading dot and string.Equals is ordinal, so
                        // sSuffix must be ".log" rather than "log" and must match case. The name
                        // test is a substring check, so "abc" matches x_abc_1.log, and an empty
                        // sNameContain matches every name. A null sSuffix throws, and the catch
                        // below turns that into false.
                        if (true == sSuffix.Equals(sExtension) && sFileName.Contains(sNameContain))
                        {
                            // Returns at the first failed delete. Files matched earlier are
                            // already gone and later ones are untouched.
                            if (false == DeleteFile(item))
                                return false;
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());

                return false;
            }
            return true;
        }

        /// <summary>
        /// DeleteFile
        /// 지정한 파일을 삭제한다.
        /// </summary>
        /// <param name="sFilePath">파일경로</param>
        /// <returns>true:정상 false:비정상</returns>
        public static bool DeleteFile(string sFilePath)
        {
            try
            {
                // A missing file counts as success, so deleting the same path twice is harmless.
                if (true == File.Exists(sFilePath))
                {
                    File.Delete(sFilePath);
                    if (null != CILogger.Logger)
                        CILogger.Logger.LogInfo(LOG_TAG, "DeleteFile Pass");
                }
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());

                return false;
            }
            return true;
        }

        /// <summary>
        /// 디렉토리내 파일들 복사, 하위폴더 재귀 복사
        /// </summary>
        /// <param name="sourceDirectory">원본경로</param>
        /// <param name="destDirectory">대상경로</param>
        public static bool copyDirectory(string sourceDirectory, string destDirectory)
        {
            try
            {
                // A missing source is reported as a failure instead of producing an empty
                // destination tree.
                if (!Directory.Exists(sourceDirectory))
                {
                    if (null != CILogger.Logger)
                        CILogger.Logger.LogError(LOG_TAG, "InputPathNotExist Error");

                    return false;
                }

                if (!Directory.Exists(destDirectory))
                {
                    // Directory가 없다면 생성
                    Directory.CreateDirectory(destDirectory);
                }
                // This level's files are copied before any descent, so a failure here stops the
                // copy before any subfolder is visited.
                if (false == copyFile(sourceDirectory, destDirectory)) // 파일 원본폴더 -> 대상폴더 복사
                    return false;

                // 하위 폴더 리스트
                foreach (var directory in Directory.GetDirectories(
                    sourceDirectory))
                {
                    // The destination subfolder keeps the source subfolder's name: source folder B
                    // under any parent and destination D give D, then CSeparator.sPathDiv, then B.
                    // The recursive call creates that folder.
                    string dstList = destDirectory + CSeparator.sPathDiv +
                        Path.GetFileName(directory);
                    if (false == copyDirectory(directory, dstList)) // 하위 폴더들을 인자로 재귀...
                        return false;
                }
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());

                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies only the top-level files of sourceDirectory and overwrites any that already
        /// exist. It expects destDirectory to exist, which copyDirectory ensures before calling.
        /// </summary>
        private static bool copyFile(string sourceDirectory, string destDirectory)
        {
            try
            {
                //원본파일 리스트
                foreach (var file in Directory.GetFiles(sourceDirectory))
                {
                    string dstList = destDirectory + CSeparator.sPathDiv
                        + Path.GetFileName(file);

                    if (File.Exists(dstList))
                        File.Copy(file, dstList, true);  // 파일이 있는지 확인하고 원본 파일 덮어쓰기
                    else
                        File.Copy(file, dstList);
                }
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());

                return false;
            }
            return true;
        }

        public static bool copyOneFile(string sSrcFilePath, string destFilePath)
        {
            try
            {
                // Both source checks log the same message, so the log does not tell a missing
                // folder from a missing file.
                if (false == Directory.Exists(Path.GetDirectoryName(sSrcFilePath)))
                {
                    if (null != CILogger.Logger)
                        CILogger.Logger.LogError(LOG_TAG, "copyOneFile(): sSrcFilePath Error");

                    return false;
                }

                if (false == File.Exists(sSrcFilePath))
                {
                    if (null != CILogger.Logger)
                        CILogger.Logger.LogError(LOG_TAG, "copyOneFile(): sSrcFilePath Error");

                    return false;
                }

                // Unlike a missing source, a missing destination folder is created and logged at
                // info level rather than treated as an error.
                if (false == Directory.Exists(Path.GetDirectoryName(destFilePath)))
                {
                    if (null != CILogger.Logger)
                        CILogger.Logger.LogInfo(LOG_TAG, "copyOneFile(): destFilePath Not Exists");

                    Directory.CreateDirectory(Path.GetDirectoryName(destFilePath));
                }

                if (File.Exists(destFilePath))
                    File.Copy(sSrcFilePath, destFilePath, true);  // 파일이 있는지 확인하고 원본 파일 덮어쓰기
                else
                    File.Copy(sSrcFilePath, destFilePath);

                return true;
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());

                return false;
            }
        }

        public static bool moveOneFile(string sSrcFilePath, string destFilePath)
        {
            try
            {
                // A missing source returns false here without any log entry.
                if (false == File.Exists(sSrcFilePath))
                    return false;

                // The existing target is removed first because File.Move without an overwrite flag
                // throws when the destination exists.
                if (File.Exists(destFilePath))
                    File.Delete(destFilePath);

                if (File.Exists(sSrcFilePath))
                    File.Move(sSrcFilePath, destFilePath);
                return true;
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());

                return false;
            }
        }

        public static bool replaceFile(string sSrcFilePath, string destFilePath)
        {
            try
            {
                if (false == File.Exists(sSrcFilePath))
                    return false;

                if (File.Exists(destFilePath))
                    File.Delete(destFilePath);

                if (File.Exists(sSrcFilePath))
                {
                    // The copy keeps the folder of destFilePath but takes the file name of
                    // sSrcFilePath. With source X\new.txt and destination Y\old.txt, Y\old.txt is
                    // deleted and Y\new.txt is written, while the source stays in place.
                    string sDestFilePath = Path.GetDirectoryName(destFilePath) + CSeparator.sPathDiv + Path.GetFileName(sSrcFilePath);
                    File.Copy(sSrcFilePath, sDestFilePath, true);
                }

                return true;
            }
            catch (Exception ex)
            {
                if (null != CILogger.Logger)
                    CILogger.Logger.LogError(LOG_TAG, ex.ToString());
                return false;
            }
        }
    }
}
