using Desktop.Common.Files;
using Domain;
using Domain.Services.Files;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>Adding a file to the selected file classifications.</summary>
public class AddFileAndLinkToCommandTests
{
    [Fact]
    public void Adding_a_file_to_classifications_needs_a_selected_classification_and_one_of_the_write_rights()
    {
        var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { RoomRights = PermissionLevel.Limited };
        var scope = new Frontend.Infrastructure.Notification.Mediator("files");
        var files = new GenericFileService(new GenericFileTypeService(DbItemMapperFactory.Instance), null!, DbItemMapperFactory.Instance);
        var command = new AddFileAndLinkToCommand(scope, user, new Lazy<IGenericFileService>(files), new Lazy<IFileService>(() => null!), () => null!);
        var refreshed = 0;
        command.CanExecuteChanged += (_, _) => refreshed++;

        var withoutSelection = command.CanExecute(null);
        scope.For<FileClassification>().Selection.Set(new FileClassification { Name = "Manuals" });
        var withSelection = command.CanExecute(null);
        user.RoomRights = PermissionLevel.Read;

        Assert.False(withoutSelection);
        Assert.True(refreshed > 0);
        Assert.True(withSelection);
        Assert.False(command.CanExecute(null));
    }
}
