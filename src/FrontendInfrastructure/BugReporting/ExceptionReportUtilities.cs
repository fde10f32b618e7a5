/*
 * Thin static wrappers over ProductionStackTrace's ExceptionReporting, returning a full exception
 * report or an extended stack trace as text.
 */
using System;

using ProductionStackTrace;

namespace Frontend.Infrastructure.BugReporting
{
    public static class ExceptionReportUtilities
    {
        public static string GetExceptionReport(Exception exception)
        {
            return ExceptionReporting.GetExceptionReport(exception);
        }

        public static string GetStackTrace(Exception exception)
        {
            return ExceptionReporting.GetStackTraceEx(exception);
        }
    }
}
