/*
 * Writes timestamped lines to a text log kept in a dated folder under the app data folder, and
 * deletes older dated log folders. ClearOldLog must run first, because it sets the shared static
 * paths, and Writelog returns without writing while m_pathTempFolder is empty. Each level wrapper
 * fills a level template from Constant with a message or an exception and hands the result to
 * Writelog. GetMessageException turns an exception into its class, method, message and line.
 * ClearOldLog and Writelog catch every exception, so neither throws to its caller.
 */
using System;
using System.Linq;
using TORDETEC.Common;
using System.IO;
using System.Globalization;
using System.Diagnostics;

namespace TORDETEC.Common
{
    public class LogCtrl
    {
        #region Member Variables
        //private work : m_
        //private static work : s_

        public static string m_logFileName = string.Empty;
        /// <summary>
        /// Folder the log file is written into. ClearOldLog sets it, and Writelog moves it when it
        /// starts a new dated folder. While it is empty, nothing is logged.
        /// </summary>
        public static string m_pathTempFolder = string.Empty;

        
        /// <summary>
        /// Log file name with ".txt" added, kept so Writelog can rebuild the full path after
        /// changing folder.
        /// </summary>
        private static string m_fileName = string.Empty;

        /// <summary>
        /// Full path of the current log file. ClearOldLog returns it even on failure, when it still
        /// holds the value it had before.
        /// </summary>
        private static string m_fullPathLocal = string.Empty;

        #endregion

        #region  ClearOldLog
        /// <summary>    
        /// ClearOldLog    
        /// </summary> 
        /// <returns>full path of log</returns>  
        public static string ClearOldLog()
        {
            try
            {
                // The folder name is the current time in FORMAT_DATETIME, then LOG_SEPERATE, then
                // the log folder name. CompareLogFile later parses the text before the separator
                // back into a date.
                string strLogDateTime = DateTime.Now.ToString(Constant.FORMAT_DATETIME);
                string strDirLog = Path.Combine(AppSetting.gsAppDataFolder, strLogDateTime + Constant.LOG_SEPERATE + AppSetting.gsLogFolder);
                DirectoryInfo dirLog = new DirectoryInfo(strDirLog);

                if (!dirLog.Exists)
                {
                    // A fresh DirectoryInfo is made after Create because the old one keeps its
                    // first Exists answer. With the fresh one, the pruning below also runs on the
                    // first call.
                    dirLog.Create();
                    dirLog = new DirectoryInfo(strDirLog);
                }

                m_logFileName = AppSetting.gsLogFile;
                m_pathTempFolder = strDirLog;
                m_fileName = m_logFileName + ".txt";
                m_fullPathLocal = Path.Combine(strDirLog, m_fileName);

                //Delete old log folders
                if (dirLog.Exists)
                {  
                    string parentFolderLog = dirLog.Parent.FullName ;
                    // Lists sibling folders whose names end in "Log". Only those whose names parse
                    // to a date that CompareLogFile judges old are deleted, so a folder dated
                    // today is kept.
                    string[] folders = Directory.GetDirectories(parentFolderLog, "*Log");

                    foreach (string fo in folders)
                    {
                        if (CompareLogFile(fo))
                        {
                            Utilities.DeleteFolder(fo);
                        }
                        
                    }
                }
                
                return m_fullPathLocal;
            }
            catch
            {
                // On failure the caller still gets a path: the one from an earlier call, or an
                // empty string on the first.
                return m_fullPathLocal;
            }
        }
        #endregion

        #region  Compare logfile
        /// <summary>    
        /// CompareLogFile   
        /// Check datetime create log folder.
        /// </summary> 
        /// <param name="path">full path of log folder</param>
        /// <returns>true if the log folder is old</returns>  
        public static bool CompareLogFile(string path)
        {
            // Decides age from the folder name alone. A name with no separator, or a date not in
            // FORMAT_DATETIME, throws, and the catch turns that into false, so such folders are
            // kept.
            try
            {
                    DateTime logTime;

                    string fileFolder = Path.GetFileName(path);
                    int sperateIntex = fileFolder.IndexOf(Constant.LOG_SEPERATE, StringComparison.Ordinal);
                    string strTime = fileFolder.Substring(0, sperateIntex);

                    logTime = DateTime.ParseExact(strTime, Constant.FORMAT_DATETIME, CultureInfo.InvariantCulture, DateTimeStyles.None);

                    int fYear = logTime.Year;
                    int fMonth = logTime.Month;
                    int fDay = logTime.Day;

                    int cYear = DateTime.Now.Year;
                    int cMonth = DateTime.Now.Month;
                    int cDay = DateTime.Now.Day;
                    // The checks run in order: year, then month alone, then the day gap. Example:
                    // today is the 13th and a folder is dated the 10th of the same month and year,
                    // so 13 - 10 = 3 > 2 and the folder is old. Dated the 11th, the gap is 2 and
                    // the folder is kept.
                    if (fYear < cYear)
                    {
                        return true;
                    }
                    else if (fMonth < cMonth)
                    {
                        return true;
                    }
                    else if (cDay - fDay > 2)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region  Writelog
        /// <summary>    
        /// WriteLog   
        /// Write LOG file.
        /// </summary> 
        /// <param name="logMessage">Message log</param>
        public static void Writelog(string logMessage)
        {
            try
            {
                if (String.IsNullOrEmpty(m_pathTempFolder))
                {
                    return;
                }

                // Expected name of the current dated folder, with a trailing backslash so a file
                // name can be appended directly.
                string strLogDateTime = DateTime.Now.ToString(Constant.FORMAT_DATETIME) + Constant.LOG_SEPERATE + AppSetting.gsLogFolder + "\\";
                DirectoryInfo dirInfo = new DirectoryInfo(m_pathTempFolder);
                // Parent of the log folder as text with a trailing backslash, or the log folder
                // itself when it has no parent.
                string strFullPathLogCurent = dirInfo.Parent != null ? dirInfo.Parent.FullName + "\\" : m_pathTempFolder;

                //Need create new Folder.
                if (!strFullPathLogCurent.Equals(strLogDateTime))
                {
                    // When that text differs from the expected name, the log folder becomes a new
                    // folder under the same parent, named for the current time. The file path is
                    // then rebuilt by plain concatenation, which relies on the trailing backslash
                    // in strLogDateTime.
                    m_pathTempFolder = dirInfo.Parent != null ? dirInfo.Parent.FullName + "\\" + strLogDateTime : m_pathTempFolder;
                    Utilities.CreateFolderTemp(m_pathTempFolder);
                    m_fullPathLocal = string.Format("{0}{1}", m_pathTempFolder, m_fileName);
                }
                // A missing file is created along with its folder and gets the line at once,
                // without waiting on a lock.
                if (!File.Exists(m_fullPathLocal))
                {

                    Utilities.CreateFolderTemp(m_pathTempFolder);  
                    // Close releases the handle that File.Create opens, so the append below can
                    // open the file.
                    File.Create(m_fullPathLocal).Close();
                    //Create log
                    File.AppendAllText(m_fullPathLocal, DateTime.Now + ":" + DateTime.Now.Millisecond + Constant.LOG_SPACE + logMessage + Constant.LOG_NEW_LINE);
                }
                else
                {
                    // Waits in 500 ms steps, at most 10 times, while another writer holds the file.
                    // Then the append is tried anyway; if it fails, the catch drops the line
                    // rather than the caller waiting for ever.
                    int waitCount = 0;
                    while (Utilities.IsFileLocked(new FileInfo(m_fullPathLocal)) && waitCount++ < 10)
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                    // Each line is the current time, a colon, the milliseconds, LOG_SPACE, the
                    // message and LOG_NEW_LINE.
                    File.AppendAllText(m_fullPathLocal, DateTime.Now + ":" + DateTime.Now.Millisecond + Constant.LOG_SPACE + logMessage + Constant.LOG_NEW_LINE);
                }

            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Fills LOG_FORMAT_MESSAGE with four values: class name, method name, message and source
        /// line number. The StackTrace is built with true to ask for file and line data; without
        /// debug symbols the line number reads 0.
        /// </summary>
        public static string GetMessageException(Exception ex)
        {
            //print stacktrace
            StackTrace st = new StackTrace(ex, true);

            string[] pars = new string[4];
            // use the last frame of the exception stack
            int frameIndex = st.FrameCount > 0 ? st.FrameCount - 1 : 0;

            // ReflectedType.Name gives the bare class name, without its namespace.
            pars[0] = st.GetFrame(frameIndex).GetMethod().ReflectedType.Name;
            pars[1] = st.GetFrame(frameIndex).GetMethod().Name;
            string strmerr = string.Empty;
            if (!string.IsNullOrEmpty(ex.Message))
            {
                strmerr = ex.Message;
                // Newlines are removed so the whole entry stays on one log line.
                if (strmerr.Contains(Constant.LOG_NEW_LINE))
                {
                    strmerr = strmerr.Replace(Constant.LOG_NEW_LINE, "");
                }
            }
            pars[2] = strmerr;
            pars[3] = st.GetFrame(frameIndex).GetFileLineNumber().ToString();

            return string.Format(Constant.LOG_FORMAT_MESSAGE, pars);
        }

        /// <summary>
        /// Write messageInfo log
        /// </summary>
        /// <param name="logMessage"></param>
        public static void WritelogInfo(string logMessage)
        {
            // The exception overloads of these wrappers run GetMessageException before Writelog,
            // so anything it throws is outside Writelog's catch.
            Writelog(string.Format(Constant.LOG_INFO, logMessage));
        }

        public static void WritelogInfo(Exception ex)
        {
            Writelog(string.Format(Constant.LOG_INFO, GetMessageException(ex)));
        }

        /// <summary>
        /// Write messageDebug log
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
