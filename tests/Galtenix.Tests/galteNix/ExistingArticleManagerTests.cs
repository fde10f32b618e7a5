using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>The project's existing (reused) equipment as the legacy manager lists and counts it.</summary>
[Collection("VoQueryLegacyTests")]
public class ExistingArticleManagerTests
{
    [Fact]
    public void The_list_holds_only_the_projects_equipment_by_name_with_the_article_it_becomes()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO article_existing_equipment_status (name) VALUES ('reuse-51') ON CONFLICT DO NOTHING", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO article (article_id, name, article_func_no, price) VALUES (5101, 'Office chair', '51.01', 120)", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO article_existing_equipment (project_id, status, article_name, article_id) VALUES " +
                "('51', 'reuse-51', 'Table', NULL), ('51', 'reuse-51', 'Chair', 5101), ('52', 'reuse-51', 'Bench', NULL)", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "51", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var manager = new ExistingArticleManager(project);

            var all = manager.GetAll()!;

            Assert.Equal(2, manager.GetNoItems());
            Assert.Equal(2, all.Length);
            var chair = (ExistingArticle)__Usual.ToObject(all[0]);
            Assert.Equal("Chair", chair.Name);
            Assert.Equal("reuse-51", chair.Status);
            Assert.Equal("51.01", chair.Article.ArticleNumber);
            Assert.Equal("Table", ((ExistingArticle)__Usual.ToObject(all[1])).Name);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM article_existing_equipment WHERE status = 'reuse-51'", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM article WHERE article_id = 5101", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM article_existing_equipment_status WHERE name = 'reuse-51'", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
