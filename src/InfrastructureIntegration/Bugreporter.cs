/*
 * Turns an exception report into a Jira issue and returns its key. ReportException builds a
 * one-line summary and a description, CreateIssue fills a new issue through the replaceable
 * JiraClient with environment text and reporter fields, and the issue is saved before an optional
 * comment is added. The text comes either from a ready-made message or from the exceptions
 * themselves: a ReflectionTypeLoadException is expanded into its loader exceptions, and a
 * PostgresException gets its server fields listed. The key of the first saved issue is kept in
 * static state, and every later report in the process is created under it as a sub-issue.
 */
using Atlassian.Jira;
using Frontend.Infrastructure.BugReporting;
using Infrastructure.Extensions;
using Npgsql;
using ProductionStackTrace;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Infrastructure.Integration
{
    public static class Bugreporter
    {
        /// <summary>
        /// Caps for the description and summary text; CreateDescription caps the joined text again,
        /// because the separate pieces are each capped but their join can exceed the limit.
        /// </summary>
        private const int MaxJiraDescriptionLength = 32767;
        private const int MaxJiraSummaryLength = 200;

        private const string BUG_PROJECT = "GALTENIX";
        private const string BUG_TYPE_AUTOREPORTED = "6";
        private const string BUG_TYPE_SUB_AUTOREPORTED = "10200";
        private const string AutoReportedExceptionPriority = "4";
        /// <summary>
        /// Shared by every report in the process. CreateIssue reads it before ReportException sets
        /// it, so the first report is created without a parent and only the reports after it get
        /// this key.
        /// </summary>
        private static string parentIssueKey = null;

        /// <summary>
        /// Falls back to this assembly when there is no managed entry assembly. Its location drives
        /// both the version lookup and the installer check.
        /// </summary>
        private static readonly Assembly EntryAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();


        /// <summary>
        /// The getter is private, so callers can only swap in another client.
        /// </summary>
        public static IJiraClient JiraClient { private get; set; } = new JiraClient();

        public static string GetExceptionReport(Exception originalException)
        {
            return ExceptionReporting.GetExceptionReport(originalException);
        }

        public static string ReportException(ExceptionReportInformation reportInformation, ExceptionReporterInformation reporterInformation)
        {
            string singleLineSummary;
            string description;
            if (reportInformation.ExceptionMessage != null)
            {
                // The caller's message is used unchanged as the description; Info and the
                // exception objects are ignored on this path.
                description = reportInformation.ExceptionMessage;
                // Only the first non-empty line is used for the summary. An all-blank message
                // leaves no entries and gives an empty first line.
                var exceptionMessage = reportInformation.ExceptionMessage.Split(new []{"\r","\n"}, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
                // If "Exception" is not found, the whole line is used.
                // For "Foo: NullReferenceException: x", the summary starts at "Exception: x".
                var indexException = exceptionMessage.LastIndexOf("Exception", StringComparison.InvariantCultureIgnoreCase);
                singleLineSummary = CreateSingleLineSummary(indexException == -1 ? exceptionMessage : exceptionMessage.Substring(indexException));
            }
            else
            {
                singleLineSummary = CreateSingleLineSummary(reportInformation.InnerException);
                // The summary comes from InnerException, but the description comes from
                // OriginalException. InnerException falls back to OriginalException when it was
                // never set.
                description = CreateDescription(reportInformation.OriginalException, reportInformation.Info);
            }

            var issue = CreateIssue(JiraClient, singleLineSummary, description, reporterInformation);

            // Saving comes before the key is read, so the issue has a key both for the parent
            // bookkeeping and for the return value.
            issue.SaveChanges();

            if (string.IsNullOrWhiteSpace(parentIssueKey))
            {
                parentIssueKey = issue.Key;
            }

            if (!string.IsNullOrWhiteSpace(reportInformation.Comment))
            {
                try
                {
                    // Waits at most one second and does not cancel the call. A faulted comment
                    // raises an AggregateException, which is swallowed so the already saved issue
                    // key is still returned.
                    issue.AddCommentAsync(reportInformation.Comment).Wait(1000);
                }
                catch (AggregateException)
                {
                }
            }

            return issue.Key;
        }

        private static string CreateDescription(Exception originalException, string info)
        {
            if (!(originalException is ReflectionTypeLoadException re))
            {
                return CreateDescriptionFromException(originalException, info);
            }

            // Union puts the outer exception first and drops repeated entries, and each exception
            // is described in full with the same Info.
            var exceptions = new List<Exception> { re }.Union(re.LoaderExceptions);
            return string.Join(" & ", exceptions.Select(le => CreateDescriptionFromException(le, info))).Truncate(MaxJiraDescriptionLength);
        }

        private static string CreateDescriptionFromException(Exception originalException, string info)
        {
            string description;
            if (originalException is PostgresException npge)
            {
                description = NpgsqlExceptionToString(npge);
            }
            else
            {
                // The full exception report is followed by the exception's custom data.
                description = ExceptionReporting.GetExceptionReport(originalException) + ". Custom exception info: " + originalException.JoinExceptionCustomData();
            }

            // Info goes on its own line above the exception text, and the length cap applies to
            // the combined string.
            if (!string.IsNullOrEmpty(info)) { description = info + "\n" + description; }
            return description.Truncate(MaxJiraDescriptionLength);
        }

        private static string CreateSingleLineSummary(Exception innerException)
        {
            if (!(innerException is ReflectionTypeLoadException re))
            {
                return CreateSingleLineSummary(innerException.Message);
            }

            var exceptions = re.LoaderExceptions;
            // For a load failure the summary is the loader messages joined by " & ", rather than
            // the outer message.
            return CreateSingleLineSummary(string.Join(" & ", exceptions.Select(le => le.Message)));
        }

        private static string CreateSingleLineSummary(string exceptionString)
        {
            // Truncating before replacing line breaks keeps the 200-character cap, because each
            // break becomes exactly one space. For example, "a\r\nb" becomes "a  b" with two
            // spaces.
            return exceptionString.Truncate(MaxJiraSummaryLength).Replace("\r", " ").Replace("\n", " ");
        }

        private static string CreateEnvironmentInfo(ExceptionReporterInformation reporterInfo)
        {
            // The install is reported as Squirrel when Update.exe sits in the parent of the entry
            // assembly's folder.
            var installationTypeDescription = IsInstalledBySquirrel() ? "Squirrel" : "MSI / Other";
            var fileVersion = FileVersionInfo.GetVersionInfo(EntryAssembly.Location);

            // Entries under one tag are joined by ", ", and the tags are separated by new lines,
            // giving one "Client: ..." line and one "OS: ..." line.
            var info = new TaggedStringBuilder(tagSuffix: ": ", entrySeparator: ", ", tagSeparator: Environment.NewLine);
            info.Add("Client", fileVersion.ProductName + "(" + fileVersion.ProductVersion + ") " + installationTypeDescription);
            // The "No ..." texts appear only when reporterInfo is null or a property was set to
            // null, because ExceptionReporterInformation defaults these properties to "Not set".
            info.Add("Client", reporterInfo?.ServerVersion ?? "No Server Version");
            info.Add("Client", reporterInfo?.ExtraEnvironmentInfo ?? "No Extra Environment Info");
            info.Add("Client", reporterInfo?.Module ?? "No Module");
            info.Add("OS", RuntimeInformation.OSDescription);
            info.Add("OS", $"OS Architecture {RuntimeInformation.OSArchitecture}");
            info.Add("OS", $"Process Architecture {RuntimeInformation.ProcessArchitecture}");
            info.Add("OS", RuntimeInformation.FrameworkDescription);

            return info.ToString();
        }

        private static bool IsInstalledBySquirrel()
        {
            return File.Exists(Path.Combine(Path.GetDirectoryName(EntryAssembly.Location), "..", "Update.exe"));
        }

        /// <summary>
        /// Writes a header with the exception's type name, then one line for each non-empty server
        /// field, and ends with the standard exception report.
        /// </summary>
        private static string NpgsqlExceptionToString(PostgresException npge)
        {
            using (var stream = new StringWriter())
            {
                stream.WriteLine("{0}:", npge.GetType().FullName);

                AppendString(stream, "{0}", npge.MessageText);
                AppendString(stream, "Severity: {0}", npge.Severity);
                AppendString(stream, "Code: {0}", npge.SqlState);
                AppendString(stream, "Detail: {0}", npge.Detail);
                AppendString(stream, "ErrorSql: {0}", npge.GetErrorSql());
                AppendString(stream, "Hint: {0}", npge.Hint);

                stream.Write(ExceptionReporting.GetExceptionReport(npge));
                return stream.ToString();
            }
        }

        private static void AppendString(TextWriter stream, string format, string str)
        {
            // Null or empty fields are skipped, so missing fields leave no empty label lines.
            if (string.IsNullOrEmpty(str)) { return; }
            stream.WriteLine(format, str);
        }

        private static IJiraIssue CreateIssue(IJiraClient client, string singleLineSummary, string description, ExceptionReporterInformation reporterInformation)
        {
            // The stored parent key is passed on, so the client can create a sub-issue. The same
            // key also chooses the issue type below.
            var jiraIssue = client.CreateIssue(BUG_PROJECT, GaltenixInfo.GetVersion(), parentIssueKey);
            jiraIssue.Summary = singleLineSummary;
            jiraIssue.Description = description;
            jiraIssue.Priority = AutoReportedExceptionPriority;
            jiraIssue.Environment = CreateEnvironmentInfo(reporterInformation);
            jiraIssue.Type = string.IsNullOrWhiteSpace(parentIssueKey)
                ? BUG_TYPE_AUTOREPORTED
                : BUG_TYPE_SUB_AUTOREPORTED;

            // The custom fields are only set when reporter details were given. The environment
            // text handles a null reporter on its own.
            if (reporterInformation != null)
            {
                jiraIssue["Reported by"] = $"{reporterInformation.FullName} <{reporterInformation.Email}>";
                jiraIssue["Host"] = reporterInformation.ServerName;
                jiraIssue["Database"] = reporterInformation.DatabaseName;
                jiraIssue["Permissions"] = reporterInformation.UserPermissions;
            }

            return jiraIssue;
        }
    }

    public class ExceptionReporterInformation
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public string UserPermissions { get; set; }
        /// <summary>
        /// The delegate runs every time Module is read, so the value is taken at report time.
        /// </summary>
        public string Module => GetModule == null ? "<No Module>" : GetModule();
        public Func<string> GetModule { get; set; }
        public string ExtraEnvironmentInfo { get; set; } = "Not set";
        public string ServerVersion { get; set; } = "Not set";
    }

    public class ExceptionReportInformation
    {
        private Exception innerException;

        public Exception OriginalException { get; set; }
        /// <summary>
        /// Falls back to OriginalException when no inner exception was set, so the summary always
        /// has an exception to read.
        /// </summary>
        public Exception InnerException { get { return innerException ?? OriginalException; } set { innerException = value; } }
        public string ExceptionMessage { get; set; }
        public string Comment { get; set; }
        public string Info { get; set; }
        public string ExtraExceptionMessage { get; set; }
        public bool AllowContinuation { get; set; }
    }
}
