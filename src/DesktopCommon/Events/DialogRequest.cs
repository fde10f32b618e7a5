using System.Threading;
using System.Threading.Tasks;
using static Frontend.Infrastructure.Notification.Messenger;

namespace Desktop.Common.Events
{
    /// <summary>
    /// Publishes a dialog request on the global messenger; the listener that handles the request
    /// opens the dialog. A request nobody listens to opens nothing.
    /// </summary>
    public static class DialogRequest
    {
        public static void Show<TRequest>() where TRequest : new()
        {
            GlobalMessenger.Publish(new TRequest());
        }

        public static Task ShowAsync<TRequest>(CancellationToken cancellationToken) where TRequest : new()
        {
            return GlobalMessenger.PublishAsync(new TRequest(), cancellationToken);
        }

        public static Task ShowRoomNameEditorAsync(CancellationToken cancellationToken)
        {
            return ShowAsync<RequestRoomNameEditorDialog>(cancellationToken);
        }

        public static Task ShowArticleLogDialogAsync(int articleId, CancellationToken cancellationToken)
        {
            return GlobalMessenger.PublishAsync(new RequestArticleLogDialog(articleId), cancellationToken);
        }
    }
}
