/*
 * Copies the one selected room level into a target chosen in a dialog: either under another room
 * level or as a root level of a project. ExecuteCoreAsync reads the selection and the dialog
 * result. CopyRoomLevelAsync checks the target and settles the level number.
 * CopyRoomLevelInternalAsync copies inside an Add operation of the scope. If the source number is
 * empty or already used in the target, the user must enter another, and cancelling stops the copy.
 * Only a copy into the currently open project is reloaded, announced and selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Commands;
using Desktop.Rooms.Dialogs;
using Desktop.Rooms.Services;
using Domain;
using Domain.Services.Rooms;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;
using Frontend.Infrastructure.Notification;
using Languages;

namespace Desktop.Rooms.Commands
{
    public sealed class CopyRoomLevelCommand : AsyncDesktopCommand
    {
        private readonly IUserPermission userPermission;
        private readonly IProject project;
        private readonly IRoomLevelService roomLevelService;

        private readonly ICopyOrMoveRoomLevelDialogService copyOrMoveRoomLevelDialogService;
        private readonly IWpfUtilWrapper wpfUtilWrapper;
        private readonly IMessageBoxService messageBoxService;
        
        public CopyRoomLevelCommand(
            Mediator scope,
            IUserPermission userPermission,
            IProject project,
            IRoomLevelService roomLevelService,
            ICopyOrMoveRoomLevelDialogService copyOrMoveRoomLevelDialogService,
            IWpfUtilWrapper wpfUtilWrapper,
            IMessageBoxService messageBoxService) : base(scope)
        {
            this.userPermission = userPermission;
            this.project = project;
            this.roomLevelService = roomLevelService;
            this.copyOrMoveRoomLevelDialogService = copyOrMoveRoomLevelDialogService;
            this.wpfUtilWrapper = wpfUtilWrapper;
            this.messageBoxService = messageBoxService;

            // CanExecuteCore depends only on the RoomLevel selection, so the command's
            // availability has to follow changes to that selection.
            RefreshCanExecuteWhenSelectionChange<RoomLevel>();
        }

        public override string Title => Language.GetLang("LANG_COPY_ROOM_LEVEL");

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            yield return new Common.Commands.StaticRules.HasAtLeastWriteRoomPermission(userPermission);
        }

        protected override bool CanExecuteCore(object parameter)
        {
            var selectedItems = Scope.For<RoomLevel>().Selection.Get();
            // The command is disabled when no level or several levels are selected, because
            // exactly one source is copied.
            return selectedItems.Count == 1;
        }

        protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
        {
            // FirstOrDefault gives null rather than throwing if the selection is empty at run
            // time, and CopyRoomLevelAsync treats a null source as nothing to do.
            var roomLevelSource = Scope.For<RoomLevel>().Selection.Get().FirstOrDefault();
            // The dialog returns an untyped object, and a null result also ends the command
            // without copying.
            var entityTarget = copyOrMoveRoomLevelDialogService.ShowCopyOrMoveRoomLevelDialog();

            return CopyRoomLevelAsync(roomLevelSource, entityTarget, cancellationToken);
        }

        private Task CopyRoomLevelAsync(RoomLevel roomLevelSource, object entityTarget, CancellationToken cancellationToken)
        {
            if (roomLevelSource == null || entityTarget == null)
            {
                return Task.CompletedTask;
            }

            // The target is either a room level, meaning nest under it, or a project entity,
            // meaning add as a root level. The as-casts leave the other variable null, and later
            // methods use that null to pick the branch.
            var entityTargetRoomLevel = entityTarget as RoomLevel;
            var entityTargetProjectEntity = entityTarget as ProjectEntity;

            if (entityTargetRoomLevel == null && entityTargetProjectEntity == null)
            {
                // Any other object type from the dialog is treated as invalid input and thrown,
                // not shown in a message box.
                throw new ArgumentException(Language.GetLang("LANG_INVALID_OBJECT"));
            }

            if (entityTargetRoomLevel != null)
            {
                // A target level that already holds rooms cannot receive a child level, so the
                // user is told and nothing is copied.
                if (entityTargetRoomLevel.Rooms.Count > 0)
                {
                    messageBoxService.Error(Language.GetLang("LANG_SELECTED_ROOM_LEVEL_HAS_ROOMS"));
                    return Task.CompletedTask;
                }

                // prevent to copy a roomLevel into itself
                if (roomLevelSource.Id == entityTargetRoomLevel.Id)
                {
                    messageBoxService.Error(Language.GetLang("LANG_CANT_COPY_ROOMLEVEL_TO_ITSELF"));
                    return Task.CompletedTask;
                }
            }

            // Example: the source number "2" goes to a target that already has a level "2".
            // NumberExistsInTarget returns true, so the dialog lists the target's existing
            // numbers, and its entry replaces "2". An empty number opens the dialog without asking
            // the service.
            var roomLevelNumber = roomLevelSource.Number;
            if (string.IsNullOrEmpty(roomLevelNumber) || NumberExistsInTarget(entityTargetRoomLevel, entityTargetProjectEntity, roomLevelNumber))
            {
                var setRoomLevelNumberView = new SetRoomLevelNumberView(GetExistingLevelNumbersInTarget(entityTargetRoomLevel, entityTargetProjectEntity));
                // If ShowDialog returns false, the command ends without copying.
                if (wpfUtilWrapper.ShowDialog(setRoomLevelNumberView))
                {
                    roomLevelNumber = setRoomLevelNumberView.GetNumber();
                }
                else
                {
                    return Task.CompletedTask;
                }
            }

            return CopyRoomLevelInternalAsync(roomLevelSource, roomLevelNumber, entityTargetRoomLevel, entityTargetProjectEntity, cancellationToken);
        }

        private async Task CopyRoomLevelInternalAsync(RoomLevel roomLevelSource, string roomLevelNumber, RoomLevel entityTargetRoomLevel, ProjectEntity entityTargetProjectEntity, CancellationToken cancellationToken)
        {
            // A blank instance is handed to the Add operation and is replaced only when the copy
            // is reloaded below.
            var roomLevelCopied = new RoomLevel();

            // This is the target's project: the target level's ProjectId, otherwise the project
            // entity's own Id. It decides whether the copy lands in the open project.
            var entityProjectId = entityTargetRoomLevel != null 
                ? entityTargetRoomLevel.ProjectId : entityTargetProjectEntity.Id;

            using (var operation = await Scope.For<RoomLevel>().Add.BeginAsync(roomLevelCopied, cancellationToken))
            {
                // The service returns the id of the new level, which is needed to reload it.
                var roomLevelId = entityTargetRoomLevel != null ?
                    roomLevelService.CopyRoomLevelIntoRoomLevel(roomLevelSource, entityTargetRoomLevel, roomLevelNumber) :
                    roomLevelService.CopyRoomLevelIntoProject(roomLevelSource, entityTargetProjectEntity, roomLevelNumber);

                // Reload room level from DB when copying in current project
                if (entityProjectId == this.project.Id)
                {
                    // For copies into another project, roomLevelCopied stays the blank
                    // placeholder.
                    roomLevelCopied = roomLevelService.Get(roomLevelId);
                }

                // The operation is completed only with a level that is not new. Otherwise the
                // using block just disposes it.
                if (!roomLevelCopied.IsNew)
                {
                    await operation.CompleteAsync(roomLevelCopied, cancellationToken);
                }

                if (entityProjectId == this.project.Id)
                {
                    // set focus on the room level tree
                    await Scope.Focus.SetAsync<Desktop.Rooms.ViewModels.RoomLevelLazyNavigationPaneViewModel, RoomLevel>(cancellationToken);
                    // The order is: focus the room level tree, fire the Add After event with the
                    // copy, then select it.
                    await Scope.For<RoomLevel>().Add.After.FireAsync(new[] { roomLevelCopied }, cancellationToken);
                    await Scope.For<RoomLevel>().Selection.SetAsync(roomLevelCopied, cancellationToken);
                }
            }
        }

        private bool NumberExistsInTarget(RoomLevel entityTargetRoomLevel, ProjectEntity entityTargetProjectEntity, string roomLevelNumber)
        {
            if (entityTargetRoomLevel == null)
            {
                // With no target level, the check is against the project's root-level numbers.
                return roomLevelService.ExistsRoomLevelNumberAsRootInProject(roomLevelNumber, entityTargetProjectEntity);
            }

            return roomLevelService.ExistsRoomLevelNumberInRoomLevel(roomLevelNumber, entityTargetRoomLevel);
        }

        private IReadOnlyList<string> GetExistingLevelNumbersInTarget(RoomLevel entityTargetRoomLevel, ProjectEntity entityTargetProjectEntity)
        {
            if (entityTargetRoomLevel == null)
            {
                // This uses the same target split as NumberExistsInTarget, so the dialog lists
                // numbers from the same place the clash was found.
                return roomLevelService.GetProjectRootChildLevelNumbers(entityTargetProjectEntity);
            }

            return roomLevelService.GetRoomChildLevelNumbers(entityTargetRoomLevel);
        }       
    }
}
