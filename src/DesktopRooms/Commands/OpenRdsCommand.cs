/*
 * Opens a room dialog for a room kind given by the type parameters. The command is enabled while
 * at least one TRoom is selected, and it re-checks this whenever the selection changes. Running it
 * takes the first selected room and the rooms listed in the shown TViewModel view. It then
 * publishes a dialog request for both on the global messenger. Read permission on rooms is the
 * minimum.
 */
namespace Desktop.Rooms.Commands
{
    using Desktop.Common.Commands;
    using Desktop.Common.Commands.StaticRules;
    using Desktop.Common.Events;
    using Desktop.Common.Lists;
    using Desktop.Common.MainViews;
    using Domain;
    using Frontend.Infrastructure.Notification;
    using Infrastructure.Extensions;
    using System.Collections.Generic;
    using System.Linq;
    using Desktop.Common.Notification;

    public class OpenRdsCommand<TRoom, TViewModel> : DesktopCommand where TRoom : AbstractRoom, new()
        where TViewModel : ListViewModel<TRoom>
    {
        private readonly IUserPermission userPermission;
        private readonly IViewsHandler viewsHandler;

        public OpenRdsCommand(Mediator scope, IUserPermission userPermission, IPerspectiveModule viewsHandler) : base(scope)
        {
            this.userPermission = userPermission;
            this.viewsHandler = viewsHandler.Views;
            RefreshCanExecuteWhenSelectionChange<TRoom>();
        }

        public override string Title => Languages.Language.GetLang("LANG_OPEN");

        protected override bool CanExecuteCore(object parameter)
        {
            return Scope.For<TRoom>().Selection.Get().Any();
        }

        protected override void ExecuteCore(object parameter)
        {
            // With several rooms selected, only the first in the selection's own order is opened.
            var room = Scope.For<TRoom>().Selection.Get().First();
            // Unwraps each list row to its TRoom, giving the dialog the listed rooms alongside the
            // chosen one.
            var rooms = viewsHandler.GetIfShown<TViewModel>().Items.Select(x => x.Item).ToList();
            Messenger.GlobalMessenger.Publish(new RequestRoomDialog<TRoom>(room, rooms));
        }

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            return new List<IStaticPermissionCheck>
            {
                new HasAtLeastReadRoomPermission(userPermission)
            };
        }
    }
}
