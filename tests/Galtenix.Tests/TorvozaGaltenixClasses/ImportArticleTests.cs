using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// An article read from an import (ImportArticle; no importer window of the first commit makes
/// one) is inserted on its level under its running number, with empty texts stored as null, once.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ImportArticleTests
{
    [Fact]
    public void An_imported_article_is_inserted_on_its_level_once()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var levelId = (int)executer.ExecuteScalar("INSERT INTO article_func_structure (no, name) VALUES ('I49', 'Import 049') RETURNING id", new ParamDictionary());
        try
        {
            var project = LegacyProject.Open(executer, "49", LegacyProject.Tester());
            var id = Convert.ToInt32(executer.ExecuteScalar("SELECT nextval('article_article_id_seq')", new ParamDictionary()));
            var article = new ImportArticle(id, project, levelId) { Name = "Chair 049", _BimID = "BIM-49", Runno = "7" };

            Assert.True(article.Save());
            executer.ExecuteNonQuery($"UPDATE article SET name = 'Renamed' WHERE article_id = {id}", new ParamDictionary());
            Assert.True(article.Save());

            Assert.Equal(1L, executer.ExecuteScalar($"SELECT count(*) FROM article WHERE level_id = {levelId} AND article_id = {id} AND name = 'Renamed' AND no = '7' AND bim_id = 'BIM-49' AND responsibility IS NULL", new ParamDictionary()));
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM article WHERE level_id = {levelId}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM article_func_structure WHERE id = {levelId}", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
