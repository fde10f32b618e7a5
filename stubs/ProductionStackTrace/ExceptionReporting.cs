// Stands in for ProductionStackTrace.ExceptionReporting (a package no registry serves here):
// writes an exception report whose stack frames carry the IL offset and module of each method,
// so a trace from a build without symbols can still be mapped back to source later.
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ProductionStackTrace
{
    public static class ExceptionReporting
    {
        /// <summary>
        /// The exception's type and message, its stack trace, then each inner exception the same way.
        /// </summary>
        public static string GetExceptionReport(Exception ex)
        {
            if (ex == null) return string.Empty;

            var sb = new StringBuilder();
            var current = ex;
            var first = true;
            while (current != null)
            {
                if (!first) sb.AppendLine(" ---> ");
                sb.Append(current.GetType().FullName).Append(": ").AppendLine(current.Message);
                sb.Append(GetStackTraceEx(current));
                first = false;
                current = current.InnerException;
            }

            if (ex is AggregateException aggregate && aggregate.InnerExceptions.Count > 1)
            {
                foreach (var inner in aggregate.InnerExceptions.Skip(1))
                {
                    sb.AppendLine(" ---> (inner) ");
                    sb.Append(GetExceptionReport(inner));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// One line per frame: method, IL offset, module and, where symbols are present, file and line.
        /// </summary>
        public static string GetStackTraceEx(Exception ex)
        {
            if (ex == null) return string.Empty;

            var sb = new StringBuilder();
            foreach (var frame in new StackTrace(ex, true).GetFrames())
            {
                var method = frame.GetMethod();
                if (method == null)
                {
                    sb.AppendLine("   at <unknown method>");
                    continue;
                }

                sb.Append("   at ");
                if (method.DeclaringType != null)
                {
                    sb.Append(method.DeclaringType.FullName).Append('.');
                }
                sb.Append(method.Name);
                if (method.IsGenericMethod)
                {
                    sb.Append('[').Append(string.Join(",", method.GetGenericArguments().Select(a => a.Name))).Append(']');
                }
                sb.Append('(').Append(string.Join(", ", method.GetParameters().Select(FormatParameter))).Append(')');

                var ilOffset = frame.GetILOffset();
                if (ilOffset != StackFrame.OFFSET_UNKNOWN)
                {
                    sb.Append(" +0x").Append(ilOffset.ToString("x"));
                }

                var module = method.Module;
                sb.Append(" [").Append(module.Name).Append(' ').Append(module.ModuleVersionId.ToString("N")).Append(']');

                var file = frame.GetFileName();
                if (!string.IsNullOrEmpty(file))
                {
                    sb.Append(" in ").Append(file).Append(':').Append(frame.GetFileLineNumber());
                }

                sb.AppendLine();
            }

            return sb.ToString();
        }

        private static string FormatParameter(ParameterInfo parameter) => parameter.ParameterType.Name + " " + parameter.Name;
    }
}
