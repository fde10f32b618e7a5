using Desktop.Common.Files;
using Domain;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>A new document is saved as the kind of file its first kind of items asks for.</summary>
public class FileServiceTests
{
    [Fact]
    public void A_new_file_takes_the_kind_of_the_first_items_in_order_and_with_only_a_responsibility_becomes_a_responsibility_file()
    {
        var service = new FileService(null!, null!, null!, null!, null!, null!, null!);
        var room = new Room();
        var forRoomsAndLevels = new FileData(new FileMeta { Name = "plan.pdf", IsNew = true });
        forRoomsAndLevels.RoomLevels.Add(new RoomLevel());
        forRoomsAndLevels.Rooms.Add(room);
        var electrical = new Responsibility { Code = "E" };
        var forResponsibility = new FileData(new FileMeta { Name = "spec.pdf", IsNew = true }) { Responsibility = electrical };

        var roomFile = Assert.IsType<RoomFile>(service.PrepareSaveFile(forRoomsAndLevels.File, forRoomsAndLevels));
        var responsibilityFile = Assert.IsType<ResponsibilityFile>(service.PrepareSaveFile(forResponsibility.File, forResponsibility));

        Assert.Equal(new[] { room }, roomFile.Rooms);
        Assert.Equal("plan.pdf", roomFile.Name);
        Assert.Same(electrical, responsibilityFile.Responsibility);
        Assert.Equal("spec.pdf", responsibilityFile.Name);
    }
}
