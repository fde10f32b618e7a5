using Domain;
using Domain.Services;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DomainServices;

public sealed class ArticleLevelServiceTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public ArticleLevelServiceTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    [Fact]
    public void A_level_has_children_when_another_level_names_it_parent_and_the_levels_holding_articles_are_found()
    {
        var top = (int)executer.ExecuteScalar("INSERT INTO article_func_structure (no, name) VALUES ('1', 'Furniture') RETURNING id", null!);
        var leaf = (int)executer.ExecuteScalar($"INSERT INTO article_func_structure (no, name, parent) VALUES ('1.1', 'Chairs', {top}) RETURNING id", null!);
        executer.ExecuteNonQuery($"INSERT INTO article (no, name, level_id) VALUES ('1.1.1', 'Office chair', {leaf}), ('1.1.2', 'Stool', {leaf})", null!);
        var service = new ArticleLevelService(DbItemBuilderFactory.CreateLegacy(() => executer, () => null!, DbItemMapperFactory.Instance));

        Assert.True(service.HasChildren(new ArticleLevel { Id = top }));
        Assert.False(service.HasChildren(new ArticleLevel { Id = leaf }));
        var withArticles = service.GetArticleLevelsWithArticles();
        Assert.Contains(leaf, withArticles);
        Assert.DoesNotContain(top, withArticles);
    }
}
