/*
 * Writes the exception message to trace output, with the action as its category.
 */
using System;
using System.Diagnostics;

namespace ClonerMetro.Common
{
    public class HandleException
    {
        public static void ProcessException(Exception ex, string action)
        {
            Trace.WriteLine(ex.Message, action);
        }

    }
}
