using System;
using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Files
{
    /// <summary>
    /// Opens the file dialog on the file given as parameter (through RequestFileDialog).
    /// </summary>
    public class OpenFileDialogCommand : DesktopCommand
    {
        private readonly Lazy<IFileService> fileService;

        public OpenFileDialogCommand(Mediator scope, Lazy<IFileService> fileService) : base(scope)
        {
            this.fileService = fileService;
        }

        public override string Title => Languages.Language.GetLang("LANG_FILE");

        protected override bool CanExecuteCore(object parameter) => parameter is FileMeta;

        protected override void ExecuteCore(object parameter)
        {
            var file = (FileMeta)parameter;
            RequestFileDialog.ShowDialog(Scope, fileService.Value, ref file);
        }

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
    }
}
