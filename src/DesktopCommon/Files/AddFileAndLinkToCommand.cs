/*
 * Adds one file to every selected file classification and then opens it. The constructor registers
 * for classification selection changes, so whether the command is available is checked again each
 * time the selection moves. Availability needs a non-empty selection in which the user may edit
 * every item. Execution reads the selection again, shows a single-file dialog, creates one file
 * record tied to all selected classifications, and passes that record to a newly made open-file
 * command. An empty selection or a dialog that yields no file ends the command without side
 * effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Desktop.Common.Commands;
using Domain;
using Domain.Services.Files;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using StaticRules = Desktop.Common.Commands.StaticRules;

namespace Desktop.Common.Files
{
    public class AddFileAndLinkToCommand : AddFileCommandBase
    {
        private readonly IUserPermission userPermission;
        private readonly Lazy<IGenericFileService> genericFileService;
        private readonly Func<OpenFileDialogCommand> openFileDialogCommandFactory;

        public AddFileAndLinkToCommand(
            Mediator scope,
            IUserPermission userPermission,
            Lazy<IGenericFileService> genericFileService,
            Lazy<IFileService> fileService, Func<OpenFileDialogCommand> openFileDialogCommandFactory)
            : base(scope, genericFileService, fileService, FileSelectionMode.Single)
        {
            this.userPermission = userPermission;
            this.genericFileService = genericFileService;
            this.openFileDialogCommandFactory = openFileDialogCommandFactory;
            // Without this, the enabled state would keep the result computed for an earlier
            // selection.
            this.RefreshCanExecuteWhenSelectionChange<FileClassification>();
        }

        public override string Title => Languages.Language.GetLang("LANG_ADD");

        protected override bool CanExecuteCore(object parameter)
        {
            return HaveEditableSelection<FileClassification>(userPermission);
        }

        protected override void ExecuteCore(object parameter)
        {
            var selection = Scope.For<FileClassification>().Selection.Get();

            // The selection is read again here, so a selection that emptied after the last
            // availability check stops the command instead of creating an unlinked file.
            if (!selection.Any())
            {
                return;
            }
            AddFileForClassifications(selection);
        }

        protected override IEnumerable<Common.Commands.IStaticPermissionCheck> GetMinimumPermissions()
        {
            // Only one of the three permission checks has to pass: write access to systems, or
            // limited access to rooms or to equipment.
            return new Common.Commands.IStaticPermissionCheck[]
            {
                new StaticRules.HasOneOfPermission(
                    new StaticRules.HasAtLeastWriteSystemPermission(userPermission),
                    new StaticRules.HasAtLeastLimitedRoomPermission(userPermission),
                    new StaticRules.HasAtLeastLimitedEquipmentPermission(userPermission)
                )
            };
        }

        private void AddFileForClassifications(IEnumerable<FileClassification> fileClassifications)
        {
            // FirstOrDefault gives null when the dialog returns no files; the command was built
            // with single selection mode, so at most the first file is used.
            var file = OpenDialog(null).Files.FirstOrDefault();

            if (file == null)
            {
                return;
            }

            // A single record is created and linked to the whole selection, not one record per
            // classification.
            var fileMeta = genericFileService.Value.CreateFor(file.Name, file.PathAndFileName, fileClassifications);

            // The factory is called on each execution, so every file gets its own open command
            // instance.
            openFileDialogCommandFactory().Execute(fileMeta);
        }
    }
}
