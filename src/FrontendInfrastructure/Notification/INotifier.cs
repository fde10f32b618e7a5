/*
 * Contract for showing a text message at one of four severities: information, warning, success or
 * error.
 */
namespace Frontend.Infrastructure.Notification
{
    public interface INotifier
    {
        void NotifyInformation(string text);
        void NotifyWarning(string text);
        void NotifySuccess(string text);
        void NotifyError(string text);
    }
}
