using System.Linq;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// A child article (article.parent_id) shows in its picture window (013 PictureWindow reads Article.Images) the
/// pictures of every article above it, read-only and first, then its own; it is a descendant of each of them.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ChildArticleTests
{
    [Fact]
    public void A_child_article_shows_its_ancestors_pictures_read_only_before_its_own()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        int Insert(string sql) => (int)executer.ExecuteScalar(sql, new ParamDictionary());
        var level = Insert("INSERT INTO article_func_structure (no, name) VALUES ('C45', 'Beds') RETURNING id");
        try
        {
            var bed = Insert($"INSERT INTO article (name, level_id) VALUES ('Bed', {level}) RETURNING article_id");
            var ward = Insert($"INSERT INTO article (name, level_id, parent_id) VALUES ('Ward bed', {level}, {bed}) RETURNING article_id");
            var child = Insert($"INSERT INTO article (name, level_id, parent_id) VALUES ('Child ward bed', {level}, {ward}) RETURNING article_id");
            executer.ExecuteNonQuery($"INSERT INTO article_image (article_id, note, position) VALUES ({bed}, 'bed', 1), ({ward}, 'ward', 1), ({child}, 'own', 1)", new ParamDictionary());
            var project = LegacyProject.Open(executer, "45", LegacyProject.Tester());

            var pictures = Functions.ToDotNetArray(new Article(child, project).Images).Cast<ArticlePicture>().ToList();

            Assert.Equal(new[] { ("bed", false), ("ward", false) }, pictures.Take(2).Select(p => (p.Note, p.Editable)).OrderBy(p => p.Note));
            Assert.Equal(("own", true), (pictures[2].Note, pictures[2].Editable));
            Assert.True(new Article(bed, project).IsDescendant(new Article(child, project)));
            Assert.False(new Article(child, project).IsDescendant(new Article(bed, project)));
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM article_image WHERE article_id IN (SELECT article_id FROM article WHERE level_id = {level}); DELETE FROM article WHERE level_id = {level}; DELETE FROM article_func_structure WHERE id = {level}", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
