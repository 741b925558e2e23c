/*
 * Writes timestamped log lines into a folder per day under the user's local application data, and
 * prunes older day folders. ClearOldLog has to run first: it creates today's folder, sets the
 * shared static folder and file paths, and deletes sibling folders that CompareLogFile judges old.
 * Until then, Writelog returns without writing. On each call Writelog rebuilds the dated folder
 * path, creates the folder and file as needed, and appends one line. The level wrappers put plain
 * text, or an exception summary from GetMessageException, into a level template and then call
 * Writelog. Writelog itself swallows every failure.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace BRIDAZA.Common
{
    public class LogCtrl
    {
        /// <summary>
        /// Base name of the log file. ClearOldLog appends ".txt".
        /// </summary>
        public static string m_logFileName = "BRIDAZA";
        /// <summary>
        /// Stays empty until ClearOldLog has created today's folder. Writelog treats empty as
        /// "logging not started".
        /// </summary>
        public static string m_pathTempFolder = string.Empty;
        private static string m_fileName = string.Empty;
        private static string m_fullPathLocal = string.Empty;

        public static string ClearOldLog()
        {
            try
            {
                // The folder name is the current date in FORMAT_DATETIME, then LOG_SEPERATE, then
                // "Log". CompareLogFile parses this same shape back into a date.
                var tempPath = Path.Combine(Utils.GetUserPath(), "Torritix Printer Hub", DateTime.Now.ToString(Constant.FORMAT_DATETIME) + Constant.LOG_SEPERATE + "Log");
                var dirInfo = new DirectoryInfo(tempPath);
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                    // A new DirectoryInfo is made so the Exists check below reflects the folder
                    // just created, not the state read before Create.
                    dirInfo = new DirectoryInfo(tempPath);
                }
                m_pathTempFolder = tempPath;
                m_fileName = m_logFileName + ".txt";
                m_fullPathLocal = Path.Combine(tempPath, m_fileName);

                if (dirInfo.Exists)
                {
                    var parentPath = dirInfo.Parent.FullName;
                    // The pattern matches every sibling whose name ends in "Log", today's folder
                    // included. Today's folder survives because CompareLogFile returns false for
                    // the current date.
                    var folders = Directory.GetDirectories(parentPath, "*Log");
                    foreach (var folder in folders)
                    {
                        if (CompareLogFile(folder))
                        {
                            Utils.DeleteFolder(folder);
                        }
                    }
                }
                // On an exception the catch returns whatever path was set so far. This is empty if
                // the failure came before the fields were assigned.
                return m_fullPathLocal;
            }
            catch
            {
                return m_fullPathLocal;
            }
        }

        /// <summary>
        /// True means delete. A name with no separator or an unparsable date throws and is kept,
        /// so a matching folder with a foreign name stays.
        /// </summary>
        public static bool CompareLogFile(string path)
        {
            try
            {
                var folderName = System.IO.Path.GetFileName(path);
                var appNameIndexBegin = folderName.IndexOf(Common.Constant.LOG_SEPERATE, StringComparison.Ordinal);
                var sTmp = folderName.Substring(0, appNameIndexBegin);
                var dateFolder = DateTime.ParseExact(sTmp, Common.Constant.FORMAT_DATETIME, CultureInfo.InvariantCulture, DateTimeStyles.None);

                // Example: today is the 8th and a folder is dated the 5th of this month. 8 − 5 = 3
                // > 2, so it is deleted. A folder from the 6th gives 2 and is kept. Any folder
                // from an earlier year or an earlier month is deleted whatever its day.
                var yearTmp = dateFolder.Year;
                var monthTmp = dateFolder.Month;
                var dayTmp = dateFolder.Day;

                var yearCurrent = DateTime.Now.Year;
                var monthCurrent = DateTime.Now.Month;
                var dayCurrent = DateTime.Now.Day;

                if (yearTmp < yearCurrent)
                {
                    return true;
                }
                if (monthTmp < monthCurrent)
                {
                    return true;
                }
                if (dayCurrent - dayTmp > 2)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public static void Writelog(string logMessage)
        {
            try
            {
                // Nothing is written before ClearOldLog has set the folder.
                if (string.IsNullOrEmpty(m_pathTempFolder))
                {
                    return;
                }
                var date = DateTime.Now;
                // The expected folder name is recomputed from the current time. A process that
                // runs past midnight therefore starts writing into a new dated folder.
                var folderName = date.ToString(Constant.FORMAT_DATETIME) + Constant.LOG_SEPERATE + "Log\\";
                var dirTmp = new DirectoryInfo(m_pathTempFolder);
                string savedPath;
                if (dirTmp.Parent != null)
                {
                    savedPath = dirTmp.Parent.FullName + "\\";
                }
                else
                {
                    savedPath = m_pathTempFolder;
                }
                if (!savedPath.Equals(folderName))
                {
                    // The new folder is today's name under the same parent as the current folder.
                    // A folder at a drive root has no parent, so its path is kept.
                    m_pathTempFolder = dirTmp.Parent != null ? dirTmp.Parent.FullName + "\\" + folderName : m_pathTempFolder;
                    Utils.CreateFolderTemp(m_pathTempFolder);
                    // The two parts are joined with no separator. This relies on m_pathTempFolder
                    // ending in the backslash that folderName carries.
                    m_fullPathLocal = string.Format("{0}{1}", m_pathTempFolder, m_fileName);
                }
                if (!File.Exists(m_fullPathLocal))
                {
                    Utils.CreateFolderTemp(m_pathTempFolder);
                    // File.Create returns an open stream. Closing it releases the handle before
                    // AppendAllText opens the file again.
                    File.Create(m_fullPathLocal).Close();
                    // Each line is the local time, a colon, the milliseconds, LOG_SPACE, the
                    // message and LOG_NEW_LINE.
                    File.AppendAllText(m_fullPathLocal, DateTime.Now + ":" + DateTime.Now.Millisecond + Constant.LOG_SPACE + logMessage + Constant.LOG_NEW_LINE);
                }
                else
                {
                    // Waits in 500 ms steps, at most 10 times, while another handle holds the file.
                    // Then the append is tried anyway; if it fails, the catch drops the line
                    // rather than the caller waiting for ever.
                    int waitCount = 0;
                    while (Utils.IsFileLocked(new FileInfo(m_fullPathLocal)) && waitCount++ < 10)
                    {
                        Thread.Sleep(500);
                    }
                    File.AppendAllText(m_fullPathLocal, DateTime.Now + ":" + DateTime.Now.Millisecond + Constant.LOG_SPACE + logMessage + Constant.LOG_NEW_LINE);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports the last frame of the exception's trace, the outermost method on it, not the
        /// throw site. Line number is 0 when no debug symbols are present. Newlines are stripped
        /// so each entry stays on one line.
        /// </summary>
        public static string GetMessageException(Exception ex)
        {
            var stackTrace = new StackTrace(ex, true);
            var objParamsCheck = new object[4];
            // The last frame index is FrameCount − 1. For a trace of three frames that is frame 2,
            // the outermost caller.
            var idx = stackTrace.FrameCount > 0 ? stackTrace.FrameCount - 1 : 0;
            objParamsCheck[0] = stackTrace.GetFrame(idx).GetMethod().ReflectedType.Name;
            objParamsCheck[1] = stackTrace.GetFrame(idx).GetMethod().Name;
            var strError = string.Empty;
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strError = ex.Message;
                if (strError.Contains(Constant.LOG_NEW_LINE))
                {
                    strError = strError.Replace(Constant.LOG_NEW_LINE, "");
                }
            }
            objParamsCheck[2] = strError;
            objParamsCheck[3] = stackTrace.GetFrame(idx).GetFileLineNumber().ToString();

            // The four values fill LOG_FORMAT_MESSAGE slots 0 to 3 in this order: class name,
            // method name, message, line number.
            return string.Format(Common.Constant.LOG_FORMAT_MESSAGE, objParamsCheck);
        }

        #region Log
        /// <summary>
        /// Each level has a text overload and an exception overload. The exception overloads call
        /// GetMessageException before entering Writelog's try, so a failure while building the
        /// summary reaches the caller.
        /// </summary>
        public static void WritelogInfo(string logMessage)
        {
            Writelog(string.Format(Constant.LOG_INFO, logMessage));
        }

        public static void WritelogInfo(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_INFO, GetMessageException(ex)));
        }

        public static void WritelogDebug(string logMessage)
        {
            Writelog(string.Format(Constant.LOG_DEBUG, logMessage));
        }

        public static void WritelogDebug(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_DEBUG, GetMessageException(ex)));
        }

        public static void WritelogError(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_ERROR, GetMessageException(ex)));
        }

        public static void WritelogError(string logMessage)
        {
            Writelog(string.Format(Constant.LOG_ERROR, logMessage));
        }

        public static void WritelogWarning(string logMessage)
        {
            Writelog(string.Format(Constant.LOG_WARNING, logMessage));
        }

        public static void WritelogWarning(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_WARNING, GetMessageException(ex)));
        }
        #endregion
    }
}
