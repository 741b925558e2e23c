/*
 * Serializable exception for client errors; its third constructor builds the message with
 * string.Format from a format and arguments.
 */
using System;

namespace ClonerMetro.HandleException.Exceptions
{
    [Serializable]
    public class ClientErrorException : Exception
    {
        public ClientErrorException()
        {
        }

        public ClientErrorException(string message)
            : base(message)
        {
        }

        public ClientErrorException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
