using Domain;
using Domain.Services.Images;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DomainServices;

public sealed class ImageServiceTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public void Dispose() => executer.Dispose();

    [Fact]
    public void An_articles_pictures_are_listed_in_their_order_and_read_only_for_a_user_who_may_not_edit()
    {
        executer.BeginTransaction();
        var articleId = (int)executer.ExecuteScalar("INSERT INTO article (name) VALUES ('Bed') RETURNING article_id", null!);
        executer.ExecuteNonQuery(
            $"INSERT INTO article_image (article_id, position, note) VALUES ({articleId}, 2, 'side'), ({articleId}, 1, 'front'), ({articleId + 1}, 0, 'other')",
            null!);
        var service = new ArticleImageService(new NpgsqlTestItemBuilderFactory(executer));

        var images = service.GetImagesMetadataById(service.GetEntityId(new Article { Id = articleId }), executer, canEdit: false);

        Assert.Equal(new[] { "front", "side" }, images.Select(i => i.Note));
        Assert.All(images, i => Assert.True(i.IsReadOnly));
        Assert.False(service.GetImagesMetadataById(articleId, executer, canEdit: true)[0].IsReadOnly);
    }
}
