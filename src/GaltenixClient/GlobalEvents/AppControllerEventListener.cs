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
            messenger.SubscribeTo<RequestImportRoomDocumentDialog>(OpenRoomDocumentImporter);
            messenger.SubscribeTo<RequestImportImagesToItemsDialog>(OpenArticleImageImporter);
            messenger.SubscribeTo<RequestImportDocumentsToItemsDialog>(OpenArticleDocumentImporter);
            messenger.SubscribeTo<RequestImportRoomTemplateEquipmentDialog>(OpenStandardRoomEquipmentImporter);
            messenger.SubscribeTo<RequestArticleDynGuiEditorDialog>(OpenArticleDynGuiEditor);
            messenger.SubscribeTo<RequestFunctionProgramDynGuiEditorDialog>(OpenFunctionProgramDynGuiEditor);
            messenger.SubscribeTo<RequestOccurrenceDynGuiEditorDialog>(OpenOccurrenceDynGuiEditor);
            messenger.SubscribeTo<RequestMidafenDynGuiEditorDialog>(OpenMidafenDynGuiEditor);
            messenger.SubscribeTo<RequestRdsDynGuiEditorDialog>(OpenRdsDynGuiEditor);
            messenger.SubscribeTo<RequestSystemDynGuiEditorDialog>(OpenSystemDynGuiEditor);
            messenger.SubscribeTo<RequestReportDynGuiEditorDialog>(OpenReportDynGuiEditor);
            messenger.SubscribeTo<RequestProcurementDynGuiEditorDialog>(OpenProcurementDynGuiEditor);
            messenger.SubscribeTo<RequestIntegrityRuleDialog>(OpenIntegrityRuleList);
            messenger.SubscribeTo<RequestRoomNameEditorDialog>(OpenRoomNameEditor);
            messenger.SubscribeTo<RequestImportExistingItemsDialog>(OpenExistingArticleImporter);
            messenger.SubscribeTo<RequestUpdateRoomTemplateDialog>(OpenRoomTemplateUpdater);
            messenger.SubscribeTo<RequestArticleLogDialog>(OpenArticleLog);
        }

        public void Unsubscribe()
        {
            messenger.UnsubscribeFrom<RequestImportRoomImageDialog>(this);
            messenger.UnsubscribeFrom<RequestImportRoomDocumentDialog>(this);
            messenger.UnsubscribeFrom<RequestImportImagesToItemsDialog>(this);
            messenger.UnsubscribeFrom<RequestImportDocumentsToItemsDialog>(this);
            messenger.UnsubscribeFrom<RequestImportRoomTemplateEquipmentDialog>(this);
            messenger.UnsubscribeFrom<RequestArticleDynGuiEditorDialog>(this);
            messenger.UnsubscribeFrom<RequestFunctionProgramDynGuiEditorDialog>(this);
            messenger.UnsubscribeFrom<RequestOccurrenceDynGuiEditorDialog>(this);
            messenger.UnsubscribeFrom<RequestMidafenDynGuiEditorDialog>(this);
            messenger.UnsubscribeFrom<RequestRdsDynGuiEditorDialog>(this);
            messenger.UnsubscribeFrom<RequestSystemDynGuiEditorDialog>(this);
            messenger.UnsubscribeFrom<RequestReportDynGuiEditorDialog>(this);
            messenger.UnsubscribeFrom<RequestProcurementDynGuiEditorDialog>(this);
            messenger.UnsubscribeFrom<RequestIntegrityRuleDialog>(this);
            messenger.UnsubscribeFrom<RequestRoomNameEditorDialog>(this);
            messenger.UnsubscribeFrom<RequestImportExistingItemsDialog>(this);
            messenger.UnsubscribeFrom<RequestUpdateRoomTemplateDialog>(this);
            messenger.UnsubscribeFrom<RequestArticleLogDialog>(this);
        }

        private void OpenRoomImageImporter(RequestImportRoomImageDialog request)
            => new RoomImageImporterDialogStarter().Start(CurrentProject);

        private void OpenRoomDocumentImporter(RequestImportRoomDocumentDialog request)
            => new RoomDocumentImporterDialogStarter().Start(CurrentProject);

        private void OpenArticleImageImporter(RequestImportImagesToItemsDialog request)
            => new ArticleImageImporterDialogStarter().Start(CurrentProject);

        private void OpenArticleDynGuiEditor(RequestArticleDynGuiEditorDialog request)
            => new ArticleDynGuiEditorDialogStarter().Start(CurrentProject);

        private void OpenFunctionProgramDynGuiEditor(RequestFunctionProgramDynGuiEditorDialog request)
            => new FunctionProgramDynGuiEditorDialogStarter().Start(CurrentProject);

        private void OpenOccurrenceDynGuiEditor(RequestOccurrenceDynGuiEditorDialog request)
            => new OccurrenceDynGuiEditorDialogStarter().Start(CurrentProject);

        private void OpenMidafenDynGuiEditor(RequestMidafenDynGuiEditorDialog request)
            => new MidafenDynGuiEditorDialogStarter().Start(CurrentProject);

        private void OpenRdsDynGuiEditor(RequestRdsDynGuiEditorDialog request)
            => new RdsDynGuiEditorDialogStarter().Start(CurrentProject);

        private void OpenSystemDynGuiEditor(RequestSystemDynGuiEditorDialog request)
            => new SystemDynGuiEditorDialogStarter().Start(CurrentProject);

        private void OpenReportDynGuiEditor(RequestReportDynGuiEditorDialog request)
            => new ReportDynGuiEditorDialogStarter().Start(CurrentProject);

        private void OpenProcurementDynGuiEditor(RequestProcurementDynGuiEditorDialog request)
            => new ProcurementDynGuiEditorDialogStarter().Start(CurrentProject);

        private void OpenStandardRoomEquipmentImporter(RequestImportRoomTemplateEquipmentDialog request)
            => new galteNix.Scheduling.StandardRoomEquipmentExcelImportDialogStarter().Start(CurrentProject);

        private void OpenArticleDocumentImporter(RequestImportDocumentsToItemsDialog request)
            => new ArticleDocumentImporterDialogStarter().Start(CurrentProject);

        private void OpenIntegrityRuleList(RequestIntegrityRuleDialog request)
            => new IntegrityRuleListWindowStarter().Start(CurrentProject);

        private void OpenRoomNameEditor(RequestRoomNameEditorDialog request)
            => new RoomNameEditorViewWindowStarter().Start(CurrentProject);

        private void OpenExistingArticleImporter(RequestImportExistingItemsDialog request)
            => new ExistingArticleExcelImporterDialogStarter().Start(CurrentProject);

        private void OpenRoomTemplateUpdater(RequestUpdateRoomTemplateDialog request)
            => new RoomTemplateExcelImporterDialogStarter().Start(CurrentProject);

        private void OpenArticleLog(RequestArticleLogDialog request)
            => new LogViewWindowItemStarter().Start(CurrentProject, "ENUM_LOG_VIEW_TYPE_ARTICLE", request.ArticleId);
    }
}
