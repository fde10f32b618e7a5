/*
 * Contract that turns exception information into an IBug report.
 */
namespace Frontend.Infrastructure.BugReporting
{
    public interface IBugFactory
    {
        IBug Create(IExceptionInformation exceptionInformation);
    }
}
