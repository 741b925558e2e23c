/*
 * Fixed marker lines for the trace log, bracketing each phase of the work. Each subclass only
 * returns its message text, and ToString wraps that text in ===== marks, so Trace.WriteLine(new
 * AutoUpdateStartLogData()) writes "===== Start auto update =====". The classes come in
 * Start/Finish pairs, seven pairs in all, and hold no state, so one instance can be written any
 * number of times.
 */
namespace ClonerMetro.Common.Logger.LogData
{
    /// <summary>
    /// One log line, written with Trace.WriteLine(object); the line is the object's text.
    /// </summary>
    public abstract class BaseLogData
    {
        /// <summary>
        /// Only the text between the marks; each subclass returns a constant, so every instance of
        /// one class yields the same line.
        /// </summary>
        protected abstract string Message { get; }

        /// <summary>
        /// The marks are added here rather than in each Message, so all marker lines share one
        /// format, and a subclass that overrides only Message keeps the ===== marks.
        /// </summary>
        public override string ToString()
        {
            return "===== " + Message + " =====";
        }
    }

    public class LocalWidgetListStartLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Start getting the local widget list"; }
        }
    }

    public class LocalWidgetListFinishLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Finish getting the local widget list"; }
        }
    }

    public class ServerWidgetListStartLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Start getting the server widget list"; }
        }
    }

    public class ServerWidgetListFinishLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Finish getting the server widget list"; }
        }
    }

    public class AutoUpdateStartLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Start auto update"; }
        }
    }

    public class AutoUpdateFinishLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Finish auto update"; }
        }
    }

    public class AutoUpdateCheckNewVersionStartLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Start checking for a new version"; }
        }
    }

    public class AutoUpdateCheckNewVersionFinishLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Finish checking for a new version"; }
        }
    }

    public class AutoUpdateGetUpdatedFilesStartLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Start getting the updated files"; }
        }
    }

    public class AutoUpdateGetUpdatedFilesFinishLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Finish getting the updated files"; }
        }
    }

    public class WidgetManagementStartLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Start widget management"; }
        }
    }

    public class WidgetManagementFinishLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Finish widget management"; }
        }
    }

    /// <summary>
    /// One pair covers install, uninstall and update alike, so the logged line does not say which
    /// of the three the command file carried.
    /// </summary>
    public class WidgetInstallUninstallUpdateSendingFileStartLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Start sending the install/uninstall/update command file to the printer"; }
        }
    }

    public class WidgetInstallUninstallUpdateSendingFileFinishLogData : BaseLogData
    {
        protected override string Message
        {
            get { return "Finish sending the install/uninstall/update command file to the printer"; }
        }
    }
}
