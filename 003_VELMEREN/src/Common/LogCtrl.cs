/*
 * Writes timestamped log lines to a text file inside a dated folder under the user's local
 * application data, and deletes older dated folders. ClearOldLog must run first: it creates the
 * current folder, fills the shared static path fields and returns the log file path. Until then
 * Writelog returns without writing, because m_pathTempFolder is still empty. Writelog switches to
 * a newly named folder when the computed date name differs, creates the file on the first write,
 * and waits a while if the file is locked. The level wrappers format either a message or a
 * one-line exception summary from GetMessageException into a level template, then call Writelog.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace VELMEREN.Common
{
    public class LogCtrl
    {
        #region Properties

        /// <summary>
        /// Public and writable from anywhere. Writelog treats an empty m_pathTempFolder as "not
        /// started yet" and otherwise as the folder it currently writes into.
        /// </summary>
        public static string m_logFileName = string.Empty;
        public static string m_pathTempFolder = string.Empty;
        /// <summary>
        /// Set by ClearOldLog. Writelog rewrites m_fullPathLocal whenever it moves to another
        /// folder.
        /// </summary>
        private static string m_fileName = string.Empty;
        private static string m_fullPathLocal = string.Empty;

        #endregion

        #region General methods

        /// <summary>
        /// Clear file log too old
        /// </summary>
        public static string ClearOldLog()
        {
            string path;
            try
            {
                // The folder is the user path, then AppDataFolder, then the current time formatted
                // with FORMAT_DATETIME, then LOG_SEPERATE and "Log". CompareLogFile later parses
                // that same shape back into a date.
                path = Path.Combine(Utils.GetUserPath(), Entity.AppSettings.CreateInstance().AppDataFolder, DateTime.Now.ToString(Constant.FORMAT_DATETIME) + Constant.LOG_SEPERATE + "Log");
                var dir = new DirectoryInfo(path);
                if (!dir.Exists)
                {
                    dir.Create();
                    // A fresh DirectoryInfo is built so the later Exists check reads the disk
                    // again, rather than a state cached before Create.
                    dir = new DirectoryInfo(path);
                }
                m_logFileName = Entity.AppSettings.CreateInstance().LogFileName;
                m_pathTempFolder = path;
                m_fileName = m_logFileName + ".txt";
                m_fullPathLocal = Path.Combine(path, m_fileName);
                if (dir.Exists)
                {

                    // Scans the parent, which is the AppDataFolder, for every sibling whose name
                    // ends in "Log", including the folder just created. That folder is kept,
                    // because its age is zero days.
                    var filePath = dir.Parent.FullName;
                    var dateSearch = "*Log";
                    var folders = Directory.GetDirectories(filePath, dateSearch);
                    foreach (var folder in folders)
                    {
                        if (CompareLogFile(folder))
                        {
                            Utils.DeleteFolder(folder);
                        }
                    }
                }
                return m_fullPathLocal;
            }
            catch (Exception ex)
            {
                // On failure the previous value is returned. On a first call that fails before
                // m_fullPathLocal is assigned, this is the empty string.
                return m_fullPathLocal;
            }
        }

        /// <summary>
        /// Compare file log too old
        /// </summary>
        /// <param name="path"> Path file </param>
        public static bool CompareLogFile(string path)
        {
            try
            {
                var folder = Path.GetFileName(path);
                // With no separator, IndexOf returns -1, Substring throws, and the catch keeps
                // the folder.
                var indexChars = folder.IndexOf(Constant.LOG_SEPERATE, StringComparison.Ordinal);
                var dateConvert = folder.Substring(0, indexChars);
                // ParseExact needs the prefix to match FORMAT_DATETIME exactly. Any other folder
                // ending in "Log" throws here and is kept.
                var date = DateTime.ParseExact(dateConvert, Constant.FORMAT_DATETIME, CultureInfo.InvariantCulture, DateTimeStyles.None);
                var yearFolder = date.Year;
                var monthFolder = date.Month;
                var dayFolder = date.Day;
                var nowYear = DateTime.Now.Year;
                var nowMonth = DateTime.Now.Month;
                var nowDay = DateTime.Now.Day;
                // The checks run in order: an earlier year, then an earlier month, then more than
                // two days apart. For example, with today on the 9th, a folder from the 5th gives
                // 9 - 5 = 4, which is greater than 2, so it is deleted. A folder from the 7th
                // gives 2, so it is kept.
                if (yearFolder < nowYear)
                {
                    return true;
                }
                if (monthFolder < nowMonth)
                {
                    return true;
                }
                return (nowDay - dayFolder) > 2;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Functions write log

        /// <summary>
        /// Write log
        /// </summary>
        public static void Writelog(string logMessage)
        {
            try
            {
                // This is the call-order rule: nothing is logged until ClearOldLog, or a direct
                // write to m_pathTempFolder, has set the folder.
                if (string.IsNullOrEmpty(m_pathTempFolder))
                {
                    return;
                }

                var datetimeNow = DateTime.Now;
                var pathCurrentFile = datetimeNow.ToString(Constant.FORMAT_DATETIME) + Constant.LOG_SEPERATE + "Log\\";
                var dir = new DirectoryInfo(m_pathTempFolder);
                var pathParentFile = dir.Parent != null ? dir.Parent.FullName + "\\" : m_pathTempFolder;
                if (!pathParentFile.Equals(pathCurrentFile))
                {
                    m_pathTempFolder = dir.Parent != null ? dir.Parent.FullName + "\\" + pathCurrentFile : m_pathTempFolder;
                    Utils.CreateFolderTemp(m_pathTempFolder);
                    m_fullPathLocal = string.Format(@"{0}{1}", m_pathTempFolder, m_fileName);
                }

                if (!File.Exists(m_fullPathLocal))
                {
                    Utils.CreateFolderTemp(m_pathTempFolder);
                    // File.Create returns an open FileStream. It is closed at once so that
                    // AppendAllText can open the file.
                    File.Create(m_fullPathLocal).Close();
                    File.AppendAllText(m_fullPathLocal, DateTime.Now + @":" + DateTime.Now.Millisecond + Constant.LOG_SPACE + logMessage + Constant.LOG_NEW_LINE);
                    return;
                }
                // Polls every 500 ms, at most 10 times, while another handle holds the file. Then the
                // append is tried anyway; if it fails, the catch drops the line rather than the
                // caller waiting for ever.
                int waitCount = 0;
                while (Utils.IsFileLocked(new FileInfo(m_fullPathLocal)) && waitCount++ < 10)
                {
                    System.Threading.Thread.Sleep(500);
                    continue;
                }
                // Each entry is DateTime.Now in the current culture, then ":", then the
                // milliseconds, LOG_SPACE, the message and LOG_NEW_LINE.
                File.AppendAllText(m_fullPathLocal, DateTime.Now + @":" + DateTime.Now.Millisecond + Constant.LOG_SPACE + logMessage + Constant.LOG_NEW_LINE);

            }
            catch { }
        }

        /// <summary>
        /// Get message exception to StackTrace 
        /// </summary>
        public static string GetMessageException(Exception ex)
        {
            var trace = new StackTrace(ex, true);
            var messageException = new string[4];
            // Uses the last frame of the exception's trace, not frame 0. With no file information,
            // GetFileLineNumber yields 0.
            var frameCount = trace.FrameCount > 0 ? trace.FrameCount - 1 : 0;

            //ClassName
            messageException[0] = trace.GetFrame(frameCount).GetMethod().ReflectedType.Name;

            //MethodName
            messageException[1] = trace.GetFrame(frameCount).GetMethod().Name;

            var errorMessage = string.Empty;
            if (!string.IsNullOrEmpty(ex.Message))
            {
                errorMessage = ex.Message;
                // Strips LOG_NEW_LINE from the message so the entry stays on one line in a file
                // whose entries are separated by that same sequence.
                if (errorMessage.Contains(Constant.LOG_NEW_LINE))
                {
                    errorMessage = errorMessage.Replace(Constant.LOG_NEW_LINE, "");
                }
            }
            messageException[2] = errorMessage;

            //Line error
            messageException[3] = trace.GetFrame(frameCount).GetFileLineNumber().ToString();

            // The string[] is passed directly as the params argument array, so its slots fill {0}
            // through {3}: class, method, message and line.
            return string.Format(Constant.LOG_FORMAT_MESSAGE, messageException);
        }

        /// <summary>
        /// Write log with definition 'info' message
        /// </summary>
        public static void WritelogInfo(string logMessage)
        {
            // Each wrapper only wraps its text in a level template. The Exception overloads call
            // GetMessageException outside any try, so an exception thrown there reaches the
            // caller.
            Writelog(string.Format(Constant.LOG_INFO, logMessage));
        }
        public static void WritelogInfo(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_INFO, GetMessageException(ex)));
        }
        /// <summary>
        /// Write log with definition 'debug' message
        /// </summary>
        public static void WritelogDebug(string logMessage)
        {
            Writelog(string.Format(Constant.LOG_DEBUG, logMessage));
        }

        public static void WritelogDebug(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_DEBUG, GetMessageException(ex)));
        }
        /// <summary>
        /// Write log with definition 'error' message
        /// </summary>
        public static void WritelogError(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_ERROR, GetMessageException(ex)));
        }

        public static void WritelogError(string logMessage)
        {
            Writelog(string.Format(Constant.LOG_ERROR, logMessage));
        }
        /// <summary>
        /// Write log with definition 'warning' message
        /// </summary>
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
