using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The article tree through the legacy article manager as the client sets it up, and the
/// article chooser's tree with the articles' classification codes.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ArticleManagerTests
{
    private static object Scalar(NpgsqlTestExecuter executer, string sql, params object[] values)
    {
        var parameters = new ParamDictionary();
        for (var i = 0; i < values.Length; i++)
            parameters.Add("p" + i, values[i]);
        return executer.ExecuteScalar(sql, parameters);
    }

    private static Project OpenProject(NpgsqlTestExecuter executer, string number, PermissionLevel equipmentRights)
    {
        var user = LegacyProject.Tester();
        user.EquipmentRights = equipmentRights;
        return LegacyProject.Open(executer, number, user);
    }

    private static void Close(NpgsqlTestExecuter executer, string prefix)
    {
        Scalar(executer, "DELETE FROM article WHERE level_id IN (SELECT id FROM article_func_structure WHERE no LIKE @p0)", prefix + "%");
        Scalar(executer, "DELETE FROM article_func_structure WHERE no LIKE @p0", prefix + "%");
        Container.NinjectInstance?.Unbind<ISqlExecuter>();
        VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
    }

    [Fact]
    public void A_new_article_on_a_level_is_numbered_by_the_database_and_moved_to_another_level()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = OpenProject(executer, "41", PermissionLevel.Write);
            var manager = (ArticleManager)project.ArticleManager;
            var factory = new ArticleLevelItemFactory(project);
            var top = manager.BuildLevelTree();
            var chairs = (ArticleLevel)factory.CreateChild(top, project);
            chairs.Number = "A41";
            chairs.Name = "Chairs";
            Assert.True(chairs.Save());
            var tables = (ArticleLevel)factory.CreateChild(top, project);
            tables.Number = "A42";
            tables.Name = "Tables";
            Assert.True(tables.Save());

            // What NewArticle saves before it opens the article dialog (WPF, absent here).
            var article = new Article(0, project, (SQLQuery)null, false) { ArticleFuncLevel = chairs.ID };
            Assert.True(article.Save());
            Assert.Equal("A41.1", article.ArticleNumber);
            manager.MoveArticle(article.ID, tables.ID);

            var tree = manager.BuildLevelTree();
            int Count(int id) => ((ArticleLevel)tree.FindChildByID(id)).NoMembers;
            Assert.Equal((0, 1), (Count(chairs.ID), Count(tables.ID)));
            Assert.True(chairs.Remove());
            Assert.Null(manager.BuildLevelTree().FindChildByID(chairs.ID));
        }
        finally
        {
            Close(executer, "A4");
        }
    }

    [Fact]
    public void The_article_choosers_tree_holds_the_articles_under_their_level_with_their_classification_code()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var listType = 0;
        try
        {
            var project = OpenProject(executer, "42", PermissionLevel.Write);
            Scalar(executer, "INSERT INTO nkkn_group (code, name, description) VALUES ('N42', 'Seating', 'Chairs and benches') ON CONFLICT DO NOTHING");
            var level = (int)Scalar(executer, "INSERT INTO article_func_structure (no, name) VALUES ('B42', 'Seating') RETURNING id");
            Scalar(executer, "INSERT INTO article (name, level_id, nkkn_group) VALUES ('Bench', @p0, 'N42')", level);

            // As ArticleChooseDialog builds its choose tab.
            var tree = new ArticleLevelChooseTreeWindow(null, project, "", null);

            var items = tree.GetLevelItems().Select(u => __Usual.ToObject(u)).ToList();
            var seating = items.OfType<ArticleLevel>().Single(l => l.ID == level);
            var bench = items.OfType<ArticleLevelItem>().Single(a => a.ParentID == level).Article;
            Assert.Equal(1, seating.NoMembers);
            Assert.Equal(("Bench", "B42.1", "Seating", "Chairs and benches"), (bench.Name, bench.ArticleNumber, bench.NKKNGroup, bench.NKKNDescription));

            // Chosen for an equipment list type that names no responsibility, the tree takes every article.
            listType = (int)Scalar(executer, "INSERT INTO equipment_list_type (name) VALUES ('Seating list') RETURNING id");
            var forList = new ArticleLevelChooseTreeWindow(null, project, "", new Domain.EquipmentListType { Id = listType });
            Assert.Equal(1, forList.GetLevelItems().Select(u => __Usual.ToObject(u)).OfType<ArticleLevel>().Single(l => l.ID == level).NoMembers);
        }
        finally
        {
            Scalar(executer, "DELETE FROM equipment_list_type WHERE id = @p0", listType);
            Scalar(executer, "DELETE FROM nkkn_group WHERE code = 'N42'");
            Close(executer, "B4");
        }
    }
}
