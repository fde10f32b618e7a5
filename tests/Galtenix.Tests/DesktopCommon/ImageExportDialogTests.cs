using Desktop.Common;
using Desktop.Common.Images;
using Desktop.Common.Images.Dialogs;
using Domain;
using Domain.Entities;
using Domain.Services;
using Frontend.WPF.Services;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Ninject;
using Torvoza.Galtenix.Configuration;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>
/// The image export dialog, made by the container from the common module's
/// bindings, writes the chosen articles' pictures to a folder as "number-position" with the
/// picture's own format.
/// </summary>
public sealed class ImageExportDialogTests : IDisposable
{
    private static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 1 };
    private static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 2 };

    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly StandardKernel kernel = new();
    private readonly string folder = Directory.CreateTempSubdirectory("img-export").FullName;
    private readonly string number = "ie-" + Guid.NewGuid().ToString("N")[..8];
    private readonly ImageExportDialogViewModel<Article, ArticleImage> dialog;
    private readonly Article article;

    public ImageExportDialogTests()
    {
        executer.BeginTransaction();
        kernel.Load(new DesktopCommonModule(), new DomainServicesModule(), new OrmNinjectModule());
        kernel.Bind<ISqlExecuter>().ToConstant(executer);
        kernel.Bind<IMessageBoxService>().To<MessageBoxService>();
        kernel.Bind<Infrastructure.TypeDiscovery.ITypeDiscoverer>().To<Infrastructure.TypeDiscovery.TypeDiscoverer>();
        dialog = kernel.Get<ImageExportDialogViewModel<Article, ArticleImage>>();
        var id = Convert.ToInt32(executer.ExecuteScalar($"INSERT INTO article (no, name) VALUES ('{number}', 'Lamp') RETURNING article_id", null));
        article = kernel.Get<IDbItemBuilderFactory>().Get<Article>().GetItem(id);
    }

    public void Dispose()
    {
        kernel.Dispose();
        executer.Dispose();
        Directory.Delete(folder, true);
    }

    private ImageOfEntity<Article, ArticleImage> Picture(int position, byte[]? data)
    {
        var id = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO article_image (article_id, position, image) VALUES (:a, :p, :i) RETURNING id",
            new ParamDictionary { { "a", article.Id }, { "p", position }, { "i", data } }));
        return new ImageOfEntity<Article, ArticleImage>(article, kernel.Get<IDbItemBuilderFactory>().Get<ArticleImage>().GetItem(id));
    }

    private string FileOf(int position, string extension) => Path.Combine(folder, $"{number}-{position}{extension}");

    [Fact]
    public async Task The_chosen_pictures_are_written_to_the_folder_named_by_article_number_and_position()
    {
        dialog.SetImagesToExport(new[] { Picture(1, Png), Picture(2, Jpeg) });
        Assert.False(dialog.CanExport);
        dialog.SelectedFolder = folder;
        Assert.True(dialog.CanExport);

        await dialog.ExportCommand.ExecuteAsync(null, CancellationToken.None);

        Assert.Equal(Png, File.ReadAllBytes(FileOf(1, ".png")));
        Assert.Equal(Jpeg, File.ReadAllBytes(FileOf(2, ".jpg")));
        Assert.Equal(2, dialog.NumberOfImagesExported);
        Assert.False(dialog.HasErrors);
        Assert.All(dialog.Logs, log => Assert.False(log.IsError));
    }

    /// <summary>Without "continue on errors" the export stops at the first picture that fails (no message box then).</summary>
    [Fact]
    public async Task A_picture_without_data_fails_and_stops_the_export()
    {
        dialog.SetImagesToExport(new[] { Picture(1, null), Picture(2, Jpeg) });
        dialog.SelectedFolder = folder;

        await dialog.ExportCommand.ExecuteAsync(null, CancellationToken.None);

        Assert.True(dialog.HasErrors);
        Assert.Equal("LANG_EXPORT_FAILED_FOR_IMAGE_X_OF_X. LANG_IMAGE_DATA_IS_MISSING.", Assert.Single(dialog.Logs).Message);
        Assert.Empty(Directory.GetFiles(folder));
    }

    [Theory]
    [InlineData(false, new byte[] { 7 }, true)]
    [InlineData(true, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1 }, false)]
    public async Task An_existing_file_is_replaced_only_when_overwriting_is_chosen(bool overwrite, byte[] expected, bool isError)
    {
        File.WriteAllBytes(FileOf(1, ".png"), new byte[] { 7 });
        dialog.SetImagesToExport(new[] { Picture(1, Png) });
        dialog.SelectedFolder = folder;
        dialog.ExportPreferences.OverwriteExistingFiles = overwrite;

        await dialog.ExportCommand.ExecuteAsync(null, CancellationToken.None);

        Assert.Equal(expected, File.ReadAllBytes(FileOf(1, ".png")));
        Assert.Equal(isError, Assert.Single(dialog.Logs).IsError);
    }
}
