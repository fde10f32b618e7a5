/*
 * Lets users with at least write room permission import or update room templates from Excel. Each
 * run builds a new import view titled with this command's title, creates a fresh view model
 * through the injection factory, and shows both as a modal dialog. After execution, a registered
 * handler publishes RefreshRoomTemplatesEvent on the global messenger.
 */
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common;
using Desktop.Common.Commands;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModel;
using Integration.Office.Import;
using Desktop.Common.Events;
using Desktop.Rooms.Import;
using Languages;

namespace Desktop.Rooms.RoomTemplates.Commands
{
    public class RoomTemplateImportCommand : AsyncDesktopCommand
    {
        private readonly IUserPermission userPermission;
        private readonly IDialogHelper dialogHelper;
        private readonly IInjectionFactory<ImportRoomTemplateFromExcelViewModel> importRoomTemplateFromExcelViewModel;

        public RoomTemplateImportCommand(Mediator scope, IUserPermission userPermission, IDialogHelper dialogHelper, IInjectionFactory<ImportRoomTemplateFromExcelViewModel> importRoomTemplateFromExcelViewModel) : base(scope)
        {
            // The getter-only Title is set here, so the localized text is looked up once when the
            // command is constructed.
            Title = Language.GetLang("LANG_IMPORT_OR_UPDATE_ROOM_TEMPLATES_FROM_EXCEL");
            this.userPermission = userPermission;
            this.dialogHelper = dialogHelper;
            this.importRoomTemplateFromExcelViewModel = importRoomTemplateFromExcelViewModel;
            // This overload's handler receives the execution's cancellation token and passes it on
            // to the publish call.
            RegisterAfterExecuteHandler((o, ct) => Messenger.GlobalMessenger.PublishAsync(new RefreshRoomTemplatesEvent(), ct));
        }

        public override string Title { get; }

        protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
        {
            // A new view is created on each execution, so no dialog window is reused between runs.
            var view = new ImportEntityFromExcelView { Title = Title };
            var viewmodel = this.importRoomTemplateFromExcelViewModel.Create();
            // ShowModal is called without awaiting anything, and the method then returns an
            // already completed task.
            dialogHelper.ShowModal(view, viewmodel);
            
            return Task.CompletedTask;
        }

        protected override System.Collections.Generic.IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            // A single check is returned, as a one-element collection expression.
            return [new Common.Commands.StaticRules.HasAtLeastWriteRoomPermission(this.userPermission)];
        }
    }
}
