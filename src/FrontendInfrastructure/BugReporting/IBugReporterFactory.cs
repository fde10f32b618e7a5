/*
 * Contract whose Create method supplies an IBugReporter instance.
 */
namespace Frontend.Infrastructure.BugReporting
{
    public interface IBugReporterFactory
    {
        IBugReporter Create();
    }
}
