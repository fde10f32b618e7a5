using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.DesktopCommon;
using Galtenix.Tests.GaltenixClient;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DesktopRooms;

/// <summary>
/// The room and article commands of 027 and 042 as the client's container makes them (through its
/// ICommandFactory) for the main view shown: each gets that view's scope. No ribbon or toolbar of
/// the first commit names them, so this is how far the program's start reaches them. (The room-level
/// copy and move commands also need FrontendWpfModule's IWpfUtilWrapper, which loads on Windows only.)
/// </summary>
[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public class RoomAndArticleCommandsTests
{
    private sealed class Perspective : PerspectiveFake
    {
        public override IViewsHandler Views => null!;
    }

    [Theory]
    [InlineData(typeof(Desktop.Rooms.Commands.OpenRoomNameEditorDialogCommand))]
    [InlineData(typeof(Desktop.Rooms.RoomTemplates.Commands.RoomTemplateUpdateCommand))]
    [InlineData(typeof(Desktop.Rooms.RoomTemplates.Commands.RoomTemplateImportEquipmentCommand))]
    [InlineData(typeof(Desktop.Articles.Commands.OpenArticleCommand))]
    [InlineData(typeof(Desktop.Articles.Commands.OpenArticleForOccurrenceCommand))]
    [InlineData(typeof(Desktop.Articles.Commands.ArticleImportEquipmentCommand))]
    public void The_client_container_makes_the_command_for_the_main_view_shown(Type commandType)
    {
        MainViewScopeTests.WithClientContainer((kernel, modules) =>
        {
            var rooms = new Perspective();
            modules.AddModule(rooms);
            modules.ChangeModule(rooms);

            var factory = kernel.Get<ICommandFactory>();
            var create = typeof(ICommandFactory).GetMethod(nameof(ICommandFactory.Create))!.MakeGenericMethod(commandType);
            var command = Assert.IsAssignableFrom<DesktopCommand>(create.Invoke(factory, null));

            Assert.Same(MediatorList.Instance.GetOrAdd(rooms), command.Scope);
        });
    }
}
