using System;
using System.Diagnostics;
using System.IO;

namespace ClonerMetro.Common.Logger.TraceLog
{
    /// <summary>
    /// Trace listener that starts every written line with the local date and time.
    /// </summary>
    public class TextWriterTraceListenerWithTime : TextWriterTraceListener
    {
        public TextWriterTraceListenerWithTime(Stream stream)
            : base(stream)
        {
        }

        /// <summary>
        /// Trace.WriteLine(object) and Trace.WriteLine(message, category) all end here.
        /// </summary>
        public override void WriteLine(string message)
        {
            base.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + message);
        }
    }
}
