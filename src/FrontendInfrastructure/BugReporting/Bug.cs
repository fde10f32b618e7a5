/*
 * Plain data carrier for one bug report: every value is a settable string filled by BugFactory and
 * read by JiraBugReporter when it creates or updates an issue.
 */
namespace Frontend.Infrastructure.BugReporting
{
    public class Bug : IBug
    {
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
        public string Environment { get; set; }
        public string ReporterEmail { get; set; }
        public string ReporterName { get; set; }
        public string Host { get; set; }
        public string Database { get; set; }
        public string Permissions { get; set; }
    }
}
