/*
 * Timeout exception with message constructors, plus a static check that recognizes a timeout in
 * any exception by its message text.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    class ClonerTimeOutException : Exception
    {
        public ClonerTimeOutException()
        {
        }

        public ClonerTimeOutException(string message)
            : base(message)
        {
        }

        public ClonerTimeOutException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }

        public static bool IsClonerTimeOutException(Exception ex)
        {
            // The comparison is exact and case-sensitive after trimming, so messages with other
            // wording do not match.
            return (ex.Message.Trim() == "The operation has timed out");
        }
    }
}
