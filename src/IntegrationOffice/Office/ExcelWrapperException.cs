using System;

namespace Integration.Office
{
    /// <summary>
    /// A spreadsheet could not be started, read or written; the inner exception, when there is
    /// one, tells why.
    /// </summary>
    public class ExcelWrapperException : Exception
    {
        public ExcelWrapperException(string message) : base(message)
        {
        }

        public ExcelWrapperException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
