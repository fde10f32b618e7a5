/*
 * Files an exception report as a Jira issue and returns the new issue's key. ReportExceptionAsync
 * builds the issue through CreateJiraIssue, saves it, and then adds the optional comment. The
 * first saved key is kept in the static parentIssueKey, and every later issue in the process is
 * created under it with the sub-issue type. The summary is one truncated line, taken from the
 * supplied message or from the exception. The environment text combines the installation kind, the
 * reporter's details and OS and runtime data.
 */
using Atlassian.Jira;
using Infrastructure;
using Infrastructure.Extensions;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Cache;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Tasks;
using Npgsql;
using ProductionStackTrace;



namespace Frontend.Infrastructure.BugReporting
{
    [PublicAPI]
    public static class BugReporter
    {
        /// <summary>
        /// Both limits are passed to Truncate with a "..." marker: the first for descriptions, the
        /// second for summaries.
        /// </summary>
        private const int MaxJiraDescriptionLength = 32767;
        private const int MaxJiraSummaryLength = 200;
        private const string BugProject = "GALTENIX";
        /// <summary>
        /// Falls back to the executing assembly when GetEntryAssembly returns null, so the Location
        /// reads below always have an assembly.
        /// </summary>
        private static readonly Assembly ExecutingAssembly;
        private static readonly Assembly EntryAssembly;
        /// <summary>
        /// Empty until the first report is saved. From then on it sets the parent and the issue
        /// type of every later report.
        /// </summary>
        private static string parentIssueKey;
        private const string BugTypeAutoReported = "6";
        private const string BugTypeSubAutoReported = "10200";
        private const string AutoReportedExceptionPriority = "4";

        static BugReporter()
        {
            ExecutingAssembly = typeof(BugReporter).Assembly;
            EntryAssembly = Assembly.GetEntryAssembly() ?? ExecutingAssembly;
            JiraClient = new JiraClient();
        }

        /// <summary>
        /// Settable so callers can swap the client, but swapping it does not clear parentIssueKey.
        /// </summary>
        public static IJiraClient JiraClient { get; set; }

        public static string GetExceptionReport(Exception originalException) => ProductionStackTrace.ExceptionReporting.GetExceptionReport(originalException);

        /// <summary>
        /// reporterInformation may be null, and the issue then gets no custom fields. The key is
        /// read only after SaveChangesAsync, which is when the issue is stored.
        /// </summary>
        public static async Task<string> ReportExceptionAsync(ExceptionReportInformation reportInformation, ExceptionReporterInformation reporterInformation, CancellationToken cancellationToken = default)
        {
            reportInformation.ThrowIfNull(nameof(reportInformation));

            IJiraIssue issue = CreateJiraIssue(reportInformation, reporterInformation);
            await issue.SaveChangesAsync(cancellationToken).ConfigureAwait(false);

            // Only the first key is stored, so every later report becomes a child of that first
            // issue.
            if (string.IsNullOrWhiteSpace(parentIssueKey))
            {
                parentIssueKey = issue.Key;
            }

            if (!string.IsNullOrWhiteSpace(reportInformation.Comment))
            {
                // The comment call is limited to 1000 ms and runs after the save, because it needs
                // the saved issue.
                await AddCommentWithTimeOutAsync(issue, reportInformation, 1000, cancellationToken).ConfigureAwait(false);
            }

            return issue.Key;
        }

        private static IJiraIssue CreateJiraIssue(ExceptionReportInformation reportInformation, ExceptionReporterInformation reporterInformation)
        {
            string singleLineSummary;
            string description;

            // With no supplied message, the summary comes from InnerException (which falls back to
            // OriginalException) and the description from OriginalException plus Info.
            if (reportInformation.ExceptionMessage == null)
            {
                singleLineSummary = CreateSingleLineSummary(reportInformation.InnerException);
                description = CreateDescription(reportInformation.OriginalException, reportInformation.Info);
            }
            else
            {
                description = reportInformation.ExceptionMessage;
                // An empty first line is used if the message holds only line breaks, because empty
                // entries are removed.
                string firstLine = reportInformation.ExceptionMessage.Split(new[] {"\r", "\n"}, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
                // For the first line "System.InvalidOperationException: Sequence contains no
                // elements", the last case-insensitive "Exception" is the one in the type name, so
                // the summary becomes "Exception: Sequence contains no elements". A later
                // "exception" in the text would move the cut there.
                int lastIndexOfException = firstLine.LastIndexOf("Exception", StringComparison.InvariantCultureIgnoreCase);
                singleLineSummary = lastIndexOfException == -1 ? CreateSingleLineSummary(firstLine) : CreateSingleLineSummary(firstLine.Substring(lastIndexOfException));
            }
            return CreateJiraIssue(JiraClient, singleLineSummary, description, reporterInformation);
        }

        private static IJiraIssue CreateJiraIssue(IJiraClient client, string singleLineSummary, string description, ExceptionReporterInformation reporterInformation)
        {
            // The parent key goes in at creation, so the first issue is created with an empty
            // parent key.
            IJiraIssue issue = client.CreateIssue(BugProject, GaltenixInfo.GetVersion(), parentIssueKey);
            issue.Summary = singleLineSummary;
            issue.Description = description;
            issue.Priority = AutoReportedExceptionPriority;
            issue.Environment = CreateEnvironmentInfo(reporterInformation);
            // The first report gets the top-level type; later ones get the sub-issue type.
            issue.Type = string.IsNullOrWhiteSpace(parentIssueKey) ? BugTypeAutoReported : BugTypeSubAutoReported;

            // The environment text has already been built with fallback texts, so a null reporter
            // only skips the custom fields.
            if (reporterInformation == null) return issue;

            issue["Reported by"] = reporterInformation.FullName + " <" + reporterInformation.Email + ">";
            issue["Host"] = reporterInformation.ServerName;
            issue["Database"] = reporterInformation.DatabaseName;
            issue["Permissions"] = reporterInformation.UserPermissions;

            return issue;
        }

        private static async Task AddCommentWithTimeOutAsync(IJiraIssue issue, ExceptionReportInformation reportInformation, int millisecondsDelay, CancellationToken cancellationToken = default)
        {
            // The token source from CancelAfter is disposed once the comment call finishes or is
            // cancelled.
            using (CancellationTokenSource timedTokenSource = cancellationToken.CancelAfter(millisecondsDelay))
            {
                await issue.AddCommentAsync(reportInformation.Comment, timedTokenSource.Token);
            }
        }

        private static string CreateDescription(Exception originalException, string info)
        {
            // Other exception types get a single description.
            if (!(originalException is ReflectionTypeLoadException loadException))
            {
                return CreateDescriptionFromException(originalException, info);
            }
            // For a ReflectionTypeLoadException, the outer exception comes first, then its loader
            // exceptions. Union drops duplicates, and the joined text is truncated again as a
            // whole.
            IEnumerable<Exception> exceptions = new List<Exception> {loadException}.Union(loadException.LoaderExceptions);
            return string.Join(" & ", exceptions.Select(le => CreateDescriptionFromException(le, info))).Truncate(MaxJiraDescriptionLength, "...");
        }
        private static string CreateDescriptionFromException(Exception originalException, string info)
        {
            var sb = new StringBuilder();
            // Info, when present, comes before the exception text.
            if (!string.IsNullOrEmpty(info))
            {
                sb.AppendLine(info);
            }

            // Npgsql exceptions get their per-error server fields; all others get the builder's
            // summary, exception data and stack trace with line numbers.
            if (originalException is NpgsqlException npgException)
            {
                sb.AppendLine(NpgsqlExceptionToString(npgException));
            }
            else
            {
                string descriptionFromException =
                    new ExceptionDescriptionBuilder().AppendSummaryWithExceptionData().AppendStackTraceWithLineNumbers().Build(originalException);
                sb.AppendLine(descriptionFromException);
            }
            return sb.ToString().Truncate(MaxJiraDescriptionLength, "...");
        }

        private static string CreateSingleLineSummary(Exception innerException)
        {
            // Recursion unwraps any nesting of TargetInvocationException down to the first
            // exception that is not one.
            if (innerException is TargetInvocationException && innerException.InnerException != null) return CreateSingleLineSummary(innerException.InnerException);

            if (!(innerException is ReflectionTypeLoadException loadException)) return CreateSingleLineSummary(innerException.Message);

            Exception[] loaderExceptions = loadException.LoaderExceptions;

            // Loader messages are joined with " & ", for example "A & B", and then reduced to one
            // line.
            return CreateSingleLineSummary(string.Join(" & ", loaderExceptions.Select(le=>le.Message)));
        }

        /// <summary>
        /// Truncation runs before the line breaks are replaced, so "\r\n" turns into two spaces and
        /// the length stays within the limit.
        /// </summary>
        private static string CreateSingleLineSummary(string exceptionString) => exceptionString.Truncate(MaxJiraSummaryLength, "...").Replace("\r", " ").Replace("\n", " ");

        private static string CreateEnvironmentInfo(ExceptionReporterInformation reporterInfo)
        {
            string installationType = IsInstalledBySquirrel() ? "Squirrel" : "MSI / Other";
            FileVersionInfo assemblyInfo = FileVersionInfo.GetVersionInfo(EntryAssembly.Location);
            // Entries sharing a tag are separated by ", ", each tag gets the suffix ": ", and tag
            // groups are separated by new lines.
            var sb = new TaggedStringBuilder("", "", "")
            {
                TagSuffix = ": ",
                EntrySeparator = ", ",
                TagSeparator = Environment.NewLine
            };
            sb.Add("Client", assemblyInfo.ProductName + "(" + assemblyInfo.ProductVersion + ") " + installationType);
            // The fallback texts appear only when reporterInfo is null or the property was set to
            // null, because the properties default to "Not set".
            sb.Add("Client", reporterInfo?.ServerVersion ?? "No Server Version");
            sb.Add("Client", reporterInfo?.ExtraEnvironmentInfo ?? "No Extra Environment Info");
            sb.Add("Client", reporterInfo?.Module ?? "No Module");
            sb.Add("OS", RuntimeInformation.OSDescription);
            sb.Add("OS", $"OS Architecture {RuntimeInformation.OSArchitecture}");
            sb.Add("OS", $"Process Architecture {RuntimeInformation.ProcessArchitecture}");
            sb.Add("OS", RuntimeInformation.FrameworkDescription);
            return sb.ToString();
        }

        private static bool IsInstalledBySquirrel()
        {
            // A Squirrel install is recognized by an Update.exe one directory above the entry
            // assembly's directory.
            string assemblyDir = Path.GetDirectoryName(EntryAssembly.Location);
            if (string.IsNullOrEmpty(assemblyDir))
            {
                // When no directory can be derived, the error is logged and the install is treated
                // as "MSI / Other".
                GaltenixLogger.LogError(typeof(BugReporter), "Cannot get directory name from assembly location '{0}'.", new object[] { EntryAssembly.Location });
                return false;
            }
            string updateExe = Path.Combine(assemblyDir, "..", "Update.exe");
            return File.Exists(updateExe);
        }

        private static string NpgsqlExceptionToString(NpgsqlException exception)
        {
            using (var sw = new StringWriter())
            {
                // Writes the exception's type name, then each error's fields, then the full
                // ProductionStackTrace report.
                sw.WriteLine("{0}:", exception.GetType().FullName);
                foreach (NpgsqlError npe in exception.Errors)
                {
                    AppendString(sw, "{0}", npe.Message);
                    AppendString(sw, "Severity: {0}", npe.Severity);
                    AppendString(sw, "Code: {0}", npe.Code);
                    AppendString(sw, "Detail: {0}", npe.Detail);
                    AppendString(sw, "ErrorSql: {0}", npe.ErrorSql);
                    AppendString(sw, "Hint: {0}", npe.Hint);
                    AppendString(sw, "Where: {0}", npe.Where);
                }
                sw.Write(ProductionStackTrace.ExceptionReporting.GetExceptionReport(exception));
                return sw.ToString();
            }
        }

        private static void AppendString(TextWriter stream, string format, string str)
        {
            // An empty value writes no line, so absent fields leave no blank labels.
            if (str.Length == 0) return;
            stream.WriteLine(format, str);
        }
    }

    /// <summary>
    /// Supplies the reporter and environment data for a report: the user and server fields become
    /// Jira custom fields, and the version, extra info and module go into the environment text.
    /// </summary>
    [PublicAPI]
    public class ExceptionReporterInformation
    {
        public string ServerName { get;  set; }
        public string DatabaseName { get;  set; }
        public string Email { get;  set; }
        public string FullName { get;  set; }
        public string UserPermissions { get;  set; }
        public string ExtraEnvironmentInfo { get;  set; } = "Not set";
        public string ServerVersion { get;  set; } = "Not set";
        /// <summary>
        /// GetModule is called again on each read, and "&lt;No Module&gt;" is returned when no
        /// delegate is set.
        /// </summary>
        public string Module => GetModule == null ? "<No Module>" : GetModule();
        public Func<string> GetModule { get;  set; }
    }
}
