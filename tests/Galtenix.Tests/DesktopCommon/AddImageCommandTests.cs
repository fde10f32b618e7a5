using Desktop.Common.Images.Commands;
using Desktop.Common.Images.Services;
using Domain;
using Domain.Entities;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>Uploading pictures to the selected items of the focused kind.</summary>
public sealed class AddImageCommandTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public void Dispose() => executer.Dispose();

    [Fact]
    public void Pictures_go_to_the_focused_kind_that_has_pictures_and_are_stored_after_the_items_other_pictures()
    {
        executer.BeginTransaction();
        var builders = new NpgsqlTestItemBuilderFactory(executer);
        var articleId = (int)executer.ExecuteScalar("INSERT INTO article (name) VALUES ('Lamp') RETURNING article_id", null!);
        executer.ExecuteNonQuery($"INSERT INTO article_image (article_id, position, note) VALUES ({articleId}, 4, 'front')", null!);
        var article = new Article { Id = articleId };
        var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Limited };
        var scope = new Frontend.Infrastructure.Notification.Mediator("images");
        var resolver = new ImageUploadServiceResolver(builders);
        var command = new AddImageCommandBase(scope, user, executer, null!, resolver, null!, builders);
        var picture = Path.GetTempFileName();
        File.WriteAllBytes(picture, new byte[] { 1, 2, 3 });

        scope.Focus.Set<object, Article>();
        scope.For<Article>().Selection.Set(article);
        var onArticles = command.CanExecute(null);
        scope.Focus.Set<object, TemplateOccurrence>();
        scope.For<TemplateOccurrence>().Selection.Set(new TemplateOccurrence());
        var onTemplateOccurrences = command.CanExecute(null);
        Image? uploaded = null;
        resolver.Resolve(typeof(Article)).UploadNewImage(picture, article, image => uploaded = image, executer);
        File.Delete(picture);

        Assert.True(onArticles);
        Assert.False(onTemplateOccurrences);
        Assert.IsType<ArticleImage>(uploaded);
        Assert.Equal(5, uploaded!.Position);
        Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])executer.ExecuteScalar($"SELECT image FROM article_image WHERE id = {uploaded.Id}", null!));
    }
}
