using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.ProjectLibrary;
using Xunit;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The article view filters of the project's article manager (as the client sets it up): an
/// article takes the view type of the nearest level above it that has one, a level set afterwards is
/// read again once the manager is told, and an article with no such level gets no filter.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ArticleViewFilterTests
{
    [Fact]
    public void An_article_takes_the_view_filter_of_the_nearest_level_above_it_with_one()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int Insert(string sql) => (int)executer.ExecuteScalar(sql, new ParamDictionary());
        try
        {
            executer.ExecuteNonQuery("INSERT INTO article_view_type (type) VALUES ('Medical-47'), ('Plain-47')", new ParamDictionary());
            var medical = Insert("INSERT INTO article_func_structure (no, name, view_type) VALUES ('V47', 'Medical', 'Medical-47') RETURNING id");
            var monitors = Insert($"INSERT INTO article_func_structure (no, name, parent) VALUES ('V47.1', 'Monitors', {medical}) RETURNING id");
            var furniture = Insert("INSERT INTO article_func_structure (no, name) VALUES ('V47x', 'Furniture') RETURNING id");
            var monitor = Insert($"INSERT INTO article (no, name, level_id) VALUES ('M47', 'Monitor', {monitors}) RETURNING article_id");
            var chair = Insert($"INSERT INTO article (no, name, level_id) VALUES ('C47', 'Chair', {furniture}) RETURNING article_id");
            var project = LegacyProject.Open(executer, "47", LegacyProject.Tester());
            var filters = ((ArticleManager)project.ArticleManager).ArticleViewFilterManager;
            Article Load(int id) => new(id, project, null, true);

            Assert.Contains("Medical-47", filters.GetAllViewTypes());
            Assert.Equal("Medical-47", filters.GetViewFilter(Load(monitor)).ViewType);
            Assert.Null(filters.GetViewFilter(Load(chair)));

            executer.ExecuteNonQuery($"UPDATE article_func_structure SET view_type = 'Plain-47' WHERE id = {furniture}", new ParamDictionary());
            filters.NotifyViewFilterSet();
            var both = filters.GetViewFilter(new List<Article> { Load(monitor), Load(chair) });
            Assert.IsType<DynamicCacheFilterCollection>(both);
            Assert.Equal("Plain-47", filters.GetViewFilter(Load(chair)).ViewType);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM article WHERE no IN ('M47', 'C47')", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM article_func_structure WHERE no IN ('V47.1', 'V47x')", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM article_func_structure WHERE no = 'V47'", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM article_view_type WHERE type IN ('Medical-47', 'Plain-47')", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
