/*
 * Abstract command base that adds no members and only forwards the scope and module to
 * ViewCommandBase.
 */
namespace Desktop.Rooms.Ifc
{
    using Desktop.Common.MainViews;
    using Desktop.Common.Commands;
    using Frontend.Infrastructure.Notification;

    public abstract class IShowRoomInIfcViewerCommand : ViewCommandBase
    {
        protected IShowRoomInIfcViewerCommand(Mediator scope, IPerspectiveModule currentModule) : base(scope, currentModule)
        {
        }
    }
}
