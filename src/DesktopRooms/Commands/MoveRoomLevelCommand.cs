/*
 * Moves the one selected room level under another room level or to the root of a project,
 * following the same path as the copy command. ExecuteCoreAsync reads the selection and the
 * dialog's target. MoveRoomLevelAsync rejects invalid targets and asks for a new number when the
 * current one is empty or taken. MoveRoomLevelInternalAsync moves the level inside an Edit
 * operation of the scope. Only a successful move into the open project completes that operation,
 * focuses the room level tree and reselects the moved level.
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
    public sealed class MoveRoomLevelCommand : AsyncDesktopCommand
    {
        private readonly IUserPermission userPermission;
        private readonly IProject project;
        private readonly IRoomLevelService roomLevelService;

        private readonly ICopyOrMoveRoomLevelDialogService dialogService;
        private readonly IWpfUtilWrapper wpfUtilWrapper;
        private readonly IMessageBoxService messageBoxService;
        
        public MoveRoomLevelCommand(
            Mediator scope,
            IUserPermission userPermission,
            IProject project,
            IRoomLevelService roomLevelService,
            ICopyOrMoveRoomLevelDialogService dialogService,
            IWpfUtilWrapper wpfUtilWrapper,
            IMessageBoxService messageBoxService) : base(scope)
        {
            this.userPermission = userPermission;
            this.project = project;
            this.roomLevelService = roomLevelService;
            this.dialogService = dialogService;
            this.wpfUtilWrapper = wpfUtilWrapper;
            this.messageBoxService = messageBoxService;

            // Availability depends only on the RoomLevel selection, so it has to follow changes to
            // it.
            RefreshCanExecuteWhenSelectionChange<RoomLevel>();
        }

        public override string Title => Language.GetLang("LANG_MOVE_ROOM_LEVEL");

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            yield return new Common.Commands.StaticRules.HasAtLeastWriteRoomPermission(userPermission);
        }

        protected override bool CanExecuteCore(object parameter)
        {
            var selectedItems = Scope.For<RoomLevel>().Selection.Get();
            // The command is enabled only for exactly one selected level, the one to move.
            return selectedItems.Count == 1;
        }

        protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
        {
            // If the selection is empty, FirstOrDefault gives null, and MoveRoomLevelAsync then
            // returns without moving.
            var roomLevelSource = Scope.For<RoomLevel>().Selection.Get().FirstOrDefault();
            var entityTarget = dialogService.ShowCopyOrMoveRoomLevelDialog();

            return MoveRoomLevelAsync(roomLevelSource, entityTarget, cancellationToken);
        }

        private Task MoveRoomLevelAsync(RoomLevel roomLevelSource, object entityTarget, CancellationToken cancellationToken)
        {
            if (roomLevelSource == null || entityTarget == null)
            {
                return Task.CompletedTask;
            }

            // Exactly one of these casts succeeds for a valid target, and the null one decides
            // between nesting under a level and moving to the project root.
            var entityTargetRoomLevel = entityTarget as RoomLevel;
            var entityTargetProjectEntity = entityTarget as ProjectEntity;

            if (entityTargetRoomLevel == null && entityTargetProjectEntity == null)
            {
                // Target objects of any other type raise an exception.
                throw new ArgumentException(Language.GetLang("LANG_INVALID_OBJECT"));
            }

            if (entityTargetRoomLevel != null)
            {
                // A level that already holds rooms cannot take a child level, so the move is
                // refused with a message.
                if (entityTargetRoomLevel.Rooms.Count > 0)
                {
                    messageBoxService.Error(Language.GetLang("LANG_SELECTED_ROOM_LEVEL_HAS_ROOMS"));
                    return Task.CompletedTask;
                }

                // prevent to move a roomLevel into itself
                if (roomLevelSource.Id == entityTargetRoomLevel.Id)
                {
                    messageBoxService.Error(Language.GetLang("LANG_CANT_COPY_ROOMLEVEL_TO_ITSELF"));
                    return Task.CompletedTask;
                }
            }

            var roomLevelNumber = roomLevelSource.Number;
            // Example: moving level "B" to the root of a project that already has a root "B" makes
            // NumberExistsInTarget true. The dialog, listing that project's root numbers, then
            // supplies the number used for the move.
            if (string.IsNullOrEmpty(roomLevelNumber) || NumberExistsInTarget(entityTargetRoomLevel, entityTargetProjectEntity, roomLevelNumber))
            {
                var setRoomLevelNumberView = new SetRoomLevelNumberView(GetExistingLevelNumbersInTarget(entityTargetRoomLevel, entityTargetProjectEntity));
                // Cancelling the number dialog ends the command without moving.
                if (wpfUtilWrapper.ShowDialog(setRoomLevelNumberView))
                {
                    roomLevelNumber = setRoomLevelNumberView.GetNumber();
                }
                else
                {
                    return Task.CompletedTask;
                }
            }

            return MoveRoomLevelInternalAsync(roomLevelSource, roomLevelNumber, entityTargetRoomLevel, entityTargetProjectEntity, cancellationToken);
        }

        private async Task MoveRoomLevelInternalAsync(RoomLevel roomLevelSource, string roomLevelNumber, RoomLevel entityTargetRoomLevel, ProjectEntity entityTargetProjectEntity, CancellationToken cancellationToken)
        {
            // The target's project id decides below whether the UI is updated for the open
            // project.
            var entityProjectId = entityTargetRoomLevel != null 
                ? entityTargetRoomLevel.ProjectId : entityTargetProjectEntity.Id;

            // The Edit operation starts with a blank RoomLevel, and the moved source level is
            // passed only at completion.
            using (var operation = await Scope.For<RoomLevel>().Edit.BeginAsync(new RoomLevel(), cancellationToken))
            {
                var result = entityTargetRoomLevel != null ?
                    roomLevelService.MoveRoomLevelIntoRoomLevel(roomLevelSource, entityTargetRoomLevel, roomLevelNumber) :
                    roomLevelService.MoveRoomLevelIntoProject(roomLevelSource, entityTargetProjectEntity, roomLevelNumber);

                // If the move fails or goes into another project, the operation is disposed
                // without being completed, and focus and selection are left unchanged.
                if (result && entityProjectId == this.project.Id)
                {
                    await operation.CompleteAsync(roomLevelSource, cancellationToken);

                    // set focus on the room level tree when we are in current project
                    await Scope.Focus.SetAsync<Desktop.Rooms.ViewModels.RoomLevelLazyNavigationPaneViewModel, RoomLevel>(cancellationToken);
                    // The same source instance is reselected, because unlike a copy the move keeps
                    // the object and nothing is reloaded.
                    await Scope.For<RoomLevel>().Selection.SetAsync(roomLevelSource, cancellationToken);
                }
            }
        }

        private bool NumberExistsInTarget(RoomLevel entityTargetRoomLevel, ProjectEntity entityTargetProjectEntity, string roomLevelNumber)
        {
            if (entityTargetRoomLevel == null)
            {
                // With no target level, the number is checked against the project's root levels.
                return roomLevelService.ExistsRoomLevelNumberAsRootInProject(roomLevelNumber, entityTargetProjectEntity);
            }

            return roomLevelService.ExistsRoomLevelNumberInRoomLevel(roomLevelNumber, entityTargetRoomLevel);
        }

        private IReadOnlyList<string> GetExistingLevelNumbersInTarget(RoomLevel entityTargetRoomLevel, ProjectEntity entityTargetProjectEntity)
        {
            if (entityTargetRoomLevel == null)
            {
                // The list shown in the number dialog comes from the same target that
                // NumberExistsInTarget checked.
                return roomLevelService.GetProjectRootChildLevelNumbers(entityTargetProjectEntity);
            }

            return roomLevelService.GetRoomChildLevelNumbers(entityTargetRoomLevel);
        }       
    }
}
