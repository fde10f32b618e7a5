using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// An article's sub-articles on the legacy project (Article.CreateOccurrence, SubArticles and
/// SubArticleOccurrence.Save; 042's make-child command is out): a sub-article is linked with its
/// quantity, listed with it, its quantity changed, and unlinked.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class SubArticleTests
{
    [Fact]
    public void A_sub_article_is_linked_listed_with_its_quantity_changed_and_unlinked()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int Insert(string sql) => (int)executer.ExecuteScalar(sql, new ParamDictionary());
        var level = Insert("INSERT INTO article_func_structure (no, name) VALUES ('S45', 'Beds') RETURNING id");
        try
        {
            var bedId = Insert($"INSERT INTO article (no, name, level_id) VALUES ('B45', 'Bed', {level}) RETURNING article_id");
            var mattressId = Insert($"INSERT INTO article (no, name, level_id) VALUES ('M45', 'Mattress', {level}) RETURNING article_id");
            var user = LegacyProject.Tester();
            user.EquipmentRights = PermissionLevel.Write;
            var project = LegacyProject.Open(executer, "45", user);
            var bed = new Article(bedId, project, null, true);
            object Stored() => executer.ExecuteScalar($"SELECT quantity FROM article_sub_article WHERE parent_id = {bedId} AND sub_id = {mattressId}", new ParamDictionary());

            var link = (SubArticleOccurrence)bed.CreateOccurrence(new Article(mattressId, project, null, true), bed, null);
            link.Quantity = 2;
            Assert.True(link.Save());
            Assert.Equal(2m, Stored());

            var listed = Assert.Single(bed.SubArticles);
            Assert.Equal((mattressId, 2), (listed.Article.ID, listed.Quantity));
            listed.Quantity = 3;
            Assert.True(listed.Save());
            Assert.Equal(3m, Stored());

            listed.Delete();
            Assert.True(listed.Save());
            Assert.Null(Stored());
            Assert.Empty(bed.SubArticles);
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM article WHERE level_id = {level}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM article_func_structure WHERE id = {level}", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
