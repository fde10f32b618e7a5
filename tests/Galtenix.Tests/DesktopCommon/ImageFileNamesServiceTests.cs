using Desktop.Common.Images.Services;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class ImageFileNamesServiceTests
{
    [Fact]
    public void An_image_file_name_gives_the_item_identifier_and_its_running_number()
    {
        var service = new ImageFileNamesService();

        var whole = service.GetIdFromFilename("/pictures/A12_3.jpg");
        Assert.Equal("A12_3", whole.Identifier);
        Assert.Null(whole.Error);

        var split = service.GetIdFromFilename("/pictures/A12_3.jpg", "_");
        Assert.Equal(("A12", "3", "/pictures/A12_3.jpg"), (split.Identifier, split.RunNo, split.FilePath));
    }

    [Fact]
    public void A_name_with_no_or_several_separators_gives_an_error_and_no_identifier()
    {
        var service = new ImageFileNamesService();

        foreach (var path in new[] { "A12.jpg", "A_12_3.jpg" })
        {
            var result = service.GetIdFromFilename(path, "_");
            Assert.NotNull(result.Error);
            Assert.Null(result.Identifier);
        }
    }
}
