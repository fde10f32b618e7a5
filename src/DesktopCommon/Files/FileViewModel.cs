using System;
using Desktop.Common.CommonDialogs;
using Desktop.Common.MainViews;
using Domain;
using Domain.Services;
using Domain.Services.Files;
using Domain.Services.Responsibilities;
using Frontend.Controls.WPF;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Utils;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Common.Files
{
    /// <summary>
    /// The view model of one stored file, shown in the modal file dialog or in the file properties
    /// pane (see DialogContext).
    /// </summary>
    public class FileViewModel
    {
        public FileViewModel(
            FileMeta file,
            Mediator scope,
            GetMainWindow getMainWindow,
            DialogContext dialogContext,
            IUiThreadMarshaller threadMarshaller,
            IFileService fileService,
            IGenericFileService genericFileService,
            IDesktopGenericFileService desktopGenericFileService,
            IDbItemBuilderFactory itemMapperBuilderFactory,
            IProjectService projectService,
            IUserPermission user,
            ICommonArticleDialogs articleDialog,
            ILegacyDialog legacyDialog,
            IErrorPresenter errorPresenter,
            IFilePersisterServiceFactory filePersisterServiceFactory,
            IItemPropertyMapperFactory propertyMapperFactory,
            IResponsibilityService responsibilityService,
            IColumnBuilderFactory columnBuilderFactory,
            IGaltenixClientApplication application,
            IPerspectiveModule module)
        {
            File = file;
            Scope = scope;
        }

        /// <summary>Raised when the dialog is to close with the file accepted.</summary>
        public event Action CloseDialog;

        /// <summary>Raised when the dialog is to close without the file.</summary>
        public event Action CancelDialog;

        public FileMeta File { get; }

        public Mediator Scope { get; }

        public string Title => File.Name;

        /// <summary>Lets go of the scope's handlers when the dialog or pane is dropped.</summary>
        public void Unload()
        {
            Scope.RemoveAllHandlersFor(this);
        }

        /// <summary>True: nothing keeps the file view model from being closed.</summary>
        public bool IsClosing() => true;
    }
}
