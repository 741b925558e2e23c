using System;

namespace ClonerMetro.HandleException.Exceptions
{
    /// <summary>
    /// Carries at most a message; there is no constructor that takes an inner exception.
    /// </summary>
    [Serializable]
    public class InvalidURLException : Exception
    {
        public InvalidURLException()
        {
        }

        public InvalidURLException(string message)
            : base(message)
        {
        }
    }
}
