/*
 * Keeps a per-application text log in a folder named from the current date, LOG_SEPERATE and
 * DATA_TEMP_FOLDER_LOG, with all state held in static fields. ClearOldLog must run first: it picks
 * the service or user base path, creates today's folder and sets the file path. It then deletes
 * sibling log folders that CompareLogFile judges old and removes Printer XML files from their
 * parent. Writelog re-derives today's folder on each call, creates the file if needed and appends
 * a timestamped line, waiting while another handle locks it. The level helpers format a message or
 * an exception and route it through Writelog.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace DLF0S001.Common
{
    /// <summary>
    /// Handle all action log to text file 
    /// </summary>
    public class LogCtrl
    {
        /// <summary>
        /// Shared by every caller in the process; m_pathTempFolder stays empty until ClearOldLog
        /// reaches its assignments, and while it is empty Writelog writes nothing.
        /// </summary>
        public static string m_logFileName = string.Empty;
        public static string m_pathTempFolder = string.Empty;
        private static string m_fileName = string.Empty;
        private static string m_fullPathLocal = string.Empty;

        /// <summary>
        /// Set up the log file path and delete old log folders
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="isService"></param>
        /// <returns></returns>
        public static string ClearOldLog(string appName, bool isService)
        {
            try
            {
                // In service mode the dated folder is built under Utility.GetAllUserPath of the
                // app data folder name, otherwise under Utility.GetUserPath plus GetFolderTemp.
                // Both names use date, separator and log constant, the layout CompareLogFile
                // parses back.
                if (isService)
                {
                    var appDatafolder = Utility.GetAppDataFolderName();
                    var pathTempFolder = Utility.GetAllUserPath(Path.Combine(appDatafolder, DateTime.Now.ToString(Constant.FORMAT_DATETIME) + Constant.LOG_SEPERATE + Constant.DATA_TEMP_FOLDER_LOG));
                    Utility.CreateFolderTemp(pathTempFolder);
                    m_logFileName = appName;
                    m_pathTempFolder = pathTempFolder;
                    m_fileName = m_logFileName + ".txt";
                    m_fullPathLocal = string.Format("{0}{1}",
                        m_pathTempFolder, m_fileName);
                }
                else
                {
                    var pathTempFolder = Utility.GetUserPath() + Utility.GetFolderTemp(DateTime.Now.ToString(Constant.FORMAT_DATETIME) + Constant.LOG_SEPERATE + Constant.DATA_TEMP_FOLDER_LOG);
                    Utility.CreateFolderTemp(pathTempFolder);
                    m_logFileName = appName;
                    m_pathTempFolder = pathTempFolder;
                    m_fileName = m_logFileName + ".txt";
                    m_fullPathLocal = string.Format("{0}{1}",
                        m_pathTempFolder, m_fileName);
                }

                // Dated log folders sit beside today's folder under its parent, and those whose
                // names end in Log are checked. A folder dated today gives a day difference of 0
                // in CompareLogFile, so it is kept.
                DirectoryInfo dirInfo = new DirectoryInfo(m_pathTempFolder);
                if (dirInfo.Parent != null)
                {
                    string folder = dirInfo.Parent.FullName;
                    string[] allFolderName = Directory.GetDirectories(folder, "*Log");
                    foreach (string path in allFolderName)
                    {
                        if (CompareLogFile(path))
                        {
                            Utility.DeleteFolder(path);
                        }
                    }

                    // The Printer XML cleanup runs on that same parent folder, not inside any log
                    // folder.
                    DeleteOldFile(folder);
                }
                return m_fullPathLocal;
            }
            catch 
            {
                return m_fullPathLocal;
            }

        }

        /// <summary>
        /// Deletes files matching the three Printer patterns from the top level of the folder only,
        /// one pattern after another. An exception stops the remaining deletions and is ignored.
        /// </summary>
        private static void DeleteOldFile(string folder)
        {
            try
            {
                var filePaths = FastDirectoryEnumerator.GetFiles(folder, "PrinterStatus*.xml", SearchOption.TopDirectoryOnly);
                foreach (var file in filePaths)
                {
                    Utility.DeleteFile(file.Path);
                }

                var filePaths1 = FastDirectoryEnumerator.GetFiles(folder, "PrinterInfo*.xml", SearchOption.TopDirectoryOnly);
                foreach (var file in filePaths1)
                {
                    Utility.DeleteFile(file.Path);
                }

                var filePaths2 = FastDirectoryEnumerator.GetFiles(folder, "PrinterList*.xml", SearchOption.TopDirectoryOnly);
                foreach (var file in filePaths2)
                {
                    Utility.DeleteFile(file.Path);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// True when the date before LOG_SEPERATE in the folder name falls in an earlier year or
        /// month than now, or more than two days earlier in the same month. For example, a log from
        /// day 3 checked on day 6 gives 6 - 3 = 3 &gt; 2, so true; from day 4 it gives false. A
        /// name without the separator makes Substring throw, and an unparsable date makes
        /// ParseExact throw; both return false, so such folders are kept.
        /// </summary>
        public static bool CompareLogFile(string path)
        {
            try
            {
                var folderName = Path.GetFileName(path);
                var index = folderName.IndexOf(Constant.LOG_SEPERATE, StringComparison.Ordinal);
                var dateTimetemp = folderName.Substring(0, index);

                DateTime convertedDate = DateTime.ParseExact(dateTimetemp, Constant.FORMAT_DATETIME,
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None);
                var yearLog = convertedDate.Year;
                var monthLog = convertedDate.Month;
                var dayLog = convertedDate.Day;

                var yearNow = DateTime.Now.Year;
                var monthNow = DateTime.Now.Month;
                var dayNow = DateTime.Now.Day;

                if (yearLog < yearNow)
                {
                    return true;
                }

                if (monthLog < monthNow)
                {
                    return true;
                }

                // Reached only when the log's year and month are not earlier than now, so the
                // plain difference of days decides. A later day in the same month gives a negative
                // number and the folder is kept.
                var numberDate = dayNow - dayLog;
                return numberDate > 2;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Write log to text file
        /// </summary>
        /// <param name="logMessage"></param>
        public static void Writelog(string logMessage)
        {
            try
            {
                if (string.IsNullOrEmpty(m_pathTempFolder))
                {
                    return;
                }

                // Today's folder name, built as in ClearOldLog, so the log follows the calendar
                // date of each write rather than the date of setup.
                var folderCurrect = DateTime.Now.ToString(Constant.FORMAT_DATETIME) + Constant.LOG_SEPERATE + Constant.DATA_TEMP_FOLDER_LOG;
                var di = new DirectoryInfo(m_pathTempFolder);
                var currectPath = di.Parent != null ? di.Parent.FullName + Path.DirectorySeparatorChar : m_pathTempFolder;
                if (!currectPath.Equals(folderCurrect))
                {
                    //Change folder logDate
                    m_pathTempFolder = di.Parent != null ? Path.Combine(di.Parent.FullName, folderCurrect) : m_pathTempFolder;
                    Utility.CreateFolderTemp(m_pathTempFolder);
                    m_fullPathLocal = Path.Combine(m_pathTempFolder, m_fileName);
                }

                // The new file's handle is closed at once so AppendAllText can open it; the first
                // line is then written in the same format as in the other branch.
                if (!File.Exists(m_fullPathLocal))
                {
                    Utility.CreateFolderTemp(m_pathTempFolder);
                    File.Create(m_fullPathLocal).Close();
                    File.AppendAllText(m_fullPathLocal, DateTime.Now + ":" + DateTime.Now.Millisecond + Constant.LOG_SPACE + logMessage + Constant.LOG_NEW_LINE);
                }
                else
                {
                    // Polls every 500 ms, at most 10 times, while another handle holds the file.
                    // Then the append is tried anyway; if it fails, the catch drops the line
                    // rather than the caller waiting for ever.
                    int waitCount = 0;
                    while (Utility.IsFileLocked(new FileInfo(m_fullPathLocal)) && waitCount++ < 10)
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
        #region Common
        /// <summary>
        /// Builds the text for one exception from the last frame of its stack trace, the one
        /// farthest from the throw point. It fills in the type name, method name, message with
        /// newlines removed and file line number (0 when no symbol information exists), then
        /// formats them with LOG_FORMAT_MESSAGE.
        /// </summary>
        public static string GetMessageException(Exception ex)
        {
            StackTrace stackTrace = new StackTrace(ex, true);
            var message = new[]
            {
                stackTrace.GetFrame(stackTrace.FrameCount > 0 ? stackTrace.FrameCount - 1 : 0).GetMethod().ReflectedType.Name,
                stackTrace.GetFrame(stackTrace.FrameCount > 0 ? stackTrace.FrameCount - 1 : 0).GetMethod().Name,
                string.Empty,
                stackTrace.GetFrame(stackTrace.FrameCount > 0 ? stackTrace.FrameCount - 1 : 0).GetFileLineNumber().ToString()
            };
            var contentExc = string.Empty;
            if (!string.IsNullOrEmpty(ex.Message))
            {
                contentExc = ex.Message;
                // Newlines are stripped so one exception stays on one log line.
                if (contentExc.Contains(Constant.LOG_NEW_LINE))
                {
                    contentExc = contentExc.Replace(Constant.LOG_NEW_LINE, "");
                }
            }
            message[2] = contentExc;
            message[3] = stackTrace.GetFrame(stackTrace.FrameCount > 0 ? stackTrace.FrameCount - 1 : 0).GetFileLineNumber().ToString();
            return string.Format(Constant.LOG_FORMAT_MESSAGE, message);
        }

        /// <summary>
        /// write log message infortmation (WritelogInfo)
        /// </summary>
        /// <param name="logMessage"></param>
        public static void WritelogInfo(string logMessage)
        {
            // Each level helper wraps its text in that level's Constant template and passes it to
            // Writelog, so all levels share one file. The exception overloads render the exception
            // with GetMessageException before Writelog is called.
            Writelog(string.Format(Constant.LOG_INFO, logMessage));
        }

        public static void WritelogInfo(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_INFO, GetMessageException(ex)));
        }


        /// <summary>
        /// write log message for debug (WritelogDebug)
        /// </summary>
        /// <param name="logMessage"></param>
        public static void WritelogDebug(string logMessage)
        {
            Writelog(string.Format(Constant.LOG_DEBUG, logMessage));
        }

        public static void WritelogDebug(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_DEBUG, GetMessageException(ex)));
        }

        /// <summary>
        /// write log message for error (WritelogError)
        /// </summary>
        /// <param name="ex"></param>
        public static void WritelogError(Exception ex)
        {
            // LoadDynamicDll.GetSWVersion uses this overload for exceptions raised while calling
            // the native library.
            Writelog(string.Format(Constant.LOG_ERROR, GetMessageException(ex)));
        }

        public static void WritelogError(string logMessage)
        {
            Writelog(string.Format(Constant.LOG_ERROR, logMessage));
        }

        /// <summary>
        /// write log message for warning (WritelogWarning)
        /// </summary>
        /// <param name="logMessage"></param>
        public static void WritelogWarning(string logMessage)
        {
            Writelog(string.Format(Constant.LOG_WARNING, logMessage));
        }

        /// <summary>
        /// Same route as WritelogError(Exception), but with the warning template.
        /// </summary>
        public static void WritelogWarning(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_WARNING, GetMessageException(ex)));
        }
        #endregion
    }
}
