using System;

namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// What is reported about an error: the exception (or a text when there is none), the user's
    /// comment, and whether the program may go on.
    /// </summary>
    public interface IExceptionInformation
    {
        Exception Exception { get; }

        string CustomError { get; }

        string Comment { get; set; }

        bool AllowContinuation { get; }
    }
}
