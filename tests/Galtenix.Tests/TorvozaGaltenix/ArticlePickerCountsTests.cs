using Domain;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.ORM;
using Xunit;
using ArticleLevel = Domain.ArticleLevel;

namespace Galtenix.Tests.TorvozaGaltenix;

/// <summary>
/// The article pickers of the MIDAFEN2 dialogs (ArticleMultipleWithPermission) show each article
/// level with the number of articles the user may pick there, and bold the levels with any.
/// </summary>
[Collection(nameof(ProjectBaseTests))]
public sealed class ArticlePickerCountsTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly ISqlTransaction transaction;
    private readonly ProjectBase previous = ProjectBase.CurrentInstance;

    public ArticlePickerCountsTests()
    {
        transaction = executer.BeginTransaction();
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);
        if (Container.NinjectInstance != null)
            Container.NinjectInstance.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
    }

    public void Dispose()
    {
        Container.NinjectInstance?.Unbind<ISqlExecuter>();
        QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        ProjectBase.CurrentInstance = previous;
        transaction.Rollback();
        executer.Dispose();
    }

    [Fact]
    public void A_level_counts_only_the_articles_of_the_asked_responsibilities_the_user_may_write()
    {
        executer.ExecuteNonQuery("INSERT INTO users (username) VALUES (current_user) ON CONFLICT DO NOTHING; " +
            "INSERT INTO responsibility (code) VALUES ('EL-71'), ('VVS-71'), ('RI-71'); " +
            "INSERT INTO user_responsibility (username, responsibility, rights) VALUES (current_user, 'EL-71', 2), (current_user, 'VVS-71', 1), (current_user, 'RI-71', 4)",
            new ParamDictionary());
        var level = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO article_func_structure (no, name) VALUES ('71', 'Lighting') RETURNING id", new ParamDictionary()));
        executer.ExecuteNonQuery("INSERT INTO article (no, name, level_id, responsibility) VALUES " +
            "('71.1', 'Lamp', :level, 'EL-71'), ('71.2', 'Sink', :level, 'VVS-71'), ('71.3', 'Shade', :level, 'RI-71'), ('71.4', 'Socket', :level, NULL)",
            new ParamDictionary { { "level", level } });
        var mapper = (ArticleLevelMapper)DbItemMapperManager.GetInstance<ArticleLevel>();
        var count = mapper.GetArticleCountByResponsibilitiesWithPermissionAttributeDefinition(new List<string> { "EL-71", "RI-71" }, PermissionLevel.Write);

        var lighting = DbItemMapperBuilder.Create<ArticleLevel>().WithRuntimeAttribute(count).Get().Single(l => l.Id == level);

        Assert.Equal(1, (int)lighting.GetValue(count));
    }
}
