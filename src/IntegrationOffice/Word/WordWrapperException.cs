using System;

namespace Integration.Word
{
    /// <summary>
    /// Word could not be started or written to; the message is a language key.
    /// </summary>
    public class WordWrapperException : Exception
    {
        public WordWrapperException(string message) : base(message)
        {
        }

        public WordWrapperException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
