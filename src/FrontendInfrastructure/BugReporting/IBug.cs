/*
 * Bug-report fields, all read-only except Comment, covering summary, environment, reporter, host,
 * database and permissions.
 */
namespace Frontend.Infrastructure.BugReporting
{
    public interface IBug
    {
        string Summary { get; }

        string Description { get; }

        string Comment { get; set; }

        string Environment { get; }

        string ReporterEmail { get; }

        string ReporterName { get; }

        string Host { get; }

        string Database { get; }

        string Permissions { get; }
    }
}
