/*
 * Holds the exception, texts and flags for one report. InnerException returns OriginalException
 * when no inner exception is set.
 */
using System;
using JetBrains.Annotations;

namespace Frontend.Infrastructure.BugReporting
{
    [PublicAPI]
    public class ExceptionReportInformation
    {
        private Exception innerException;
        public Exception OriginalException { get;  set; }

        public Exception InnerException
        {
            get => innerException ?? OriginalException;
            set => innerException = value;
        }

        /// <summary>
        /// When not null, this replaces the generated description, and the summary comes from its
        /// first non-empty line.
        /// </summary>
        public string ExceptionMessage { get;  set; }
        public string Comment { get;  set; }
        public string Info { get; set; }
        public string ExtraExceptionMessage { get;  set; }
        public bool AllowContinuation { get;  set; }
    }
}
