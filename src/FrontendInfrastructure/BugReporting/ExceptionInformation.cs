using System;

namespace Frontend.Infrastructure.BugReporting
{
    public class ExceptionInformation : IExceptionInformation
    {
        public Exception Exception { get; set; }

        public string CustomError { get; set; }

        public string Comment { get; set; }

        public bool AllowContinuation { get; set; }
    }
}
