/*
 * Formats log messages into timestamped text and passes them to one shared sink. The public
 * writers format their message with string.Format. WriteLog then adds the time and a level tag,
 * appends any extra lines indented under it, and hands the block to Write, which forwards it to
 * Base. Exception logging walks the InnerException chain first and sends its details as extra
 * lines. Nothing is emitted while Base is null, and each public writer swallows its own
 * exceptions.
 */
namespace PelreLin.Common.Log
{
    using System;
    using System.Collections.Generic;
    using PelreLin.Common.Log.Entity;

    public class Logger
    {
        #region Const Members

        /// <summary>
        /// WriteLog right-aligns level tags to five characters, so "Info" and "Warn" get one
        /// leading space and "Error" gets none.
        /// </summary>
        private static readonly string SYMBOL_INFO = "Info";
        private static readonly string SYMBOL_WARNING = "Warn";
        private static readonly string SYMBOL_ERROR = "Error";
        private static readonly string LOG_SPACE = "    ";

        #endregion

        #region Public Properties

        /// <summary>
        /// Static sink shared by every caller. It must be assigned before anything is written, and
        /// setting it to null silences all logging.
        /// </summary>
        public static ILogger Base { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Write Info Log.
        /// </summary>
        /// <param name="str">Output Message.</param>
        /// <param name="args">For Formatted String.</param>
        public static void WriteInfo(string str, params object[] args)
        {
            // If the placeholders in str don't match args, string.Format throws FormatException,
            // and the catch drops the whole message.
            try
            {
                WriteLog(SYMBOL_INFO, string.Format(str, args));
            }
            catch
            {
                // Ignore.
            }
        }

        /// <summary>
        /// Write Warning Log.
        /// </summary>
        /// <param name="str">Output Message.</param>
        /// <param name="args">For Formatted String.</param>
        public static void WriteWarning(string str, params object[] args)
        {
            try
            {
                WriteLog(SYMBOL_WARNING, string.Format(str, args));
            }
            catch
            {
                // Ignore.
            }
        }

        /// <summary>
        /// Write Error Log.
        /// </summary>
        /// <param name="str">Output Message.</param>
        /// <param name="args">For Formatted String.</param>
        public static void WriteError(string str, params object[] args)
        {
            try
            {
                WriteLog(SYMBOL_ERROR, string.Format(str, args));
            }
            catch
            {
                // Ignore.
            }
        }

        /// <summary>
        /// Write Error Log.
        /// </summary>
        /// <param name="ex">Exception.</param>
        /// <param name="str">Output Message.</param>
        public static void WriteError(Exception ex, string str)
        {
            try
            {
                List<string> strOption = new List<string>();
                Exception exc = ex;
                int level = 0;
                // Level 0 is the exception passed in, level 1 is its inner exception, and so on.
                // Each level adds four lines, so a two-deep chain gives eight extra lines under
                // one error header.
                while (exc != null)
                {
                    strOption.Add(string.Format("----Exception info (level = {0})----", level++));
                    strOption.Add("Message: " + exc.Message);
                    strOption.Add("Source: " + exc.Source);
                    strOption.Add("StackTrace: " + exc.StackTrace);
                    WriteInfo("------------------------------------------");
                    exc = exc.InnerException;
                }
                // Here str is not run through string.Format, so any braces in it are logged
                // literally.
                WriteLog(SYMBOL_ERROR, str, strOption.ToArray());
            }
            catch
            {
                // Ignore.
            }
        }

        #endregion

        #region Non public static methods

        private static void WriteLog(string symbol, string str, params string[] strOption)
        {
            // Header is 24 characters long, e.g. "2024/01/05/ 09:03:07:123"; the continuation
            // indent depends on that length.
            string header = DateTime.Now.ToString("yyyy/MM/dd/ HH:mm:sss:fff");
            string msg = header + LOG_SPACE + string.Format("{0, 5}: ", symbol) + str;
            // The indent equals the header plus the four-space gap, so extra lines start in the
            // same column as the level tag.
            int indentCount = header.Length + LOG_SPACE.Length;
            foreach (string str2 in strOption)
            {
                msg += Environment.NewLine + new string(' ', indentCount) + str2;
            }
            Write(msg);
        }

        public static void Write(string str)
        {
            if (Base != null)
            {
                Base.Write(str);
            }
        }

        #endregion
    }

}
