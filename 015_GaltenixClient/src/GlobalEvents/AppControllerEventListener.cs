using Desktop.Common.Events;
using Frontend.Infrastructure.Notification;
using Torvoza.Galtenix.Classes;

namespace Galtenix.Client.GlobalEvents
{
    /// <summary>
    /// Answers the dialog requests whose dialogs are windows of the legacy (VO) layer, which the
    /// legacy application controller used to open: each request runs the dialog's starter on the
    /// current project. The WPF dialogs are opened by DialogEventListener.
    /// </summary>
    public sealed class AppControllerEventListener
    {
        private readonly IMessenger messenger;

        public AppControllerEventListener(IMessenger messenger)
        {
            this.messenger = messenger;
        }

        private static Project CurrentProject => (Project)ProjectBase.CurrentInstance;

        public void Subscribe()
        {
            messenger.SubscribeTo<RequestImportRoomImageDialog>(OpenRoomImageImporter);
            messenger.SubscribeTo<RequestImportImagesToItemsDialog>(OpenArticleImageImporter);
            messenger.SubscribeTo<RequestImportDocumentsToItemsDialog>(OpenArticleDocumentImporter);
        }

        public void Unsubscribe()
        {
            messenger.UnsubscribeFrom<RequestImportRoomImageDialog>(this);
            messenger.UnsubscribeFrom<RequestImportImagesToItemsDialog>(this);
            messenger.UnsubscribeFrom<RequestImportDocumentsToItemsDialog>(this);
        }

        private void OpenRoomImageImporter(RequestImportRoomImageDialog request)
            => new RoomImageImporterDialogStarter().Start(CurrentProject);

        private void OpenArticleImageImporter(RequestImportImagesToItemsDialog request)
            => new ArticleImageImporterDialogStarter().Start(CurrentProject);

        private void OpenArticleDocumentImporter(RequestImportDocumentsToItemsDialog request)
            => new ArticleDocumentImporterDialogStarter().Start(CurrentProject);
    }
}
