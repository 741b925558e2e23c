using System;

namespace ClonerMetro.HandleException
{
    public static class HandleExceptionHelper
    {
        /// <summary>
        /// Traces the message under the action as its category (same as Common.HandleException).
        /// </summary>
        public static void ProcessException(Exception ex, string action)
        {
            Common.HandleException.ProcessException(ex, action);
        }
    }
}
