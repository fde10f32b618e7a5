using Desktop.Common.Images.Services;
using Domain;
using Domain.Services.Images;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DomainServices;

/// <summary>
/// An item's pictures through the picture service the image commands' resolver picks
/// for the item's kind, over the builders of the domain services module.
/// </summary>
public sealed class ImageServiceTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly StandardKernel kernel;

    public ImageServiceTests()
    {
        executer.BeginTransaction();
        kernel = DomainServicesKernel.Create(executer);
    }

    public void Dispose()
    {
        kernel.Dispose();
        executer.Dispose();
    }

    private TService ServiceFor<TEntity, TService>() =>
        Assert.IsType<TService>(new ImageUploadServiceResolver(kernel.Get<IDbItemBuilderFactory>()).Resolve(typeof(TEntity)));

    private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null!));

    [Fact]
    public void An_articles_pictures_are_listed_in_their_order_and_read_only_for_a_user_who_may_not_edit()
    {
        var articleId = Scalar("INSERT INTO article (name) VALUES ('Bed') RETURNING article_id");
        executer.ExecuteNonQuery(
            $"INSERT INTO article_image (article_id, position, note) VALUES ({articleId}, 2, 'side'), ({articleId}, 1, 'front'), ({articleId + 1}, 0, 'other')",
            null!);
        var service = ServiceFor<Article, ArticleImageService>();

        var images = service.GetImagesMetadataById(service.GetEntityId(new Article { Id = articleId }), executer, canEdit: false);

        Assert.Equal(new[] { "front", "side" }, images.Select(i => i.Note));
        Assert.All(images, i => Assert.True(i.IsReadOnly));
        Assert.False(service.GetImagesMetadataById(articleId, executer, canEdit: true)[0].IsReadOnly);
    }

    [Fact]
    public void A_projects_pictures_are_found_by_its_text_id_in_their_order()
    {
        executer.ExecuteNonQuery(
            "INSERT INTO project_image (project_id, position, note) VALUES ('P1', 2, 'site'), ('P1', 1, 'logo'), ('P2', 0, 'other')",
            null!);

        var images = ServiceFor<ProjectEntity, ProjectImageService>().GetImagesMetadataById("P1", executer, canEdit: true);

        Assert.Equal(new[] { "logo", "site" }, images.Select(i => i.Note));
    }
}
