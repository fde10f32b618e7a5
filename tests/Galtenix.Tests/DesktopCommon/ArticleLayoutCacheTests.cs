using Desktop.Common.Connection.Infrastructure;
using Desktop.Common.DynGui.Manager;
using Domain.DynGui;
using Frontend.Infrastructure.Data;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.Helpers;
using Npgsql;
using System.Linq;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class ArticleLayoutCacheTests
{
    private sealed class Handler : ISqlQueryErrorHandler
    {
        public SqlQueryErrorHandling ErrorHandling => SqlQueryErrorHandling.Throw;
        public bool HandleError(System.Data.Common.DbException exception) => false;
    }

    [Fact]
    public void The_article_layout_splits_into_the_type_part_and_the_occurrence_part_by_element_type()
    {
        var builder = new NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString);
        using var connection = new SqlConnection();
        Assert.True(connection.Connect(builder, PasswordHelper.ConvertToSecureString(builder.Password ?? string.Empty)));
        var executer = new SqlExecuter(() => new SqlConnectionExecuter(() => connection, new Handler()), () => null!);
        var manager = new ArticleCacheManager(null!);
        var factory = new WindowCacheFactory(null!, executer, null!, () => null!);

        var window = manager.Build(executer);
        var flag = window.CreateFlag();
        flag.Name = "Specification";
        var group = flag.CreateGroup();
        group.Label = "Power";
        var typeElement = group.CreateGroupElement();
        typeElement.Label = "Rated power";
        typeElement.ElementType = ElementType.TypeOnly;
        var occurrenceElement = group.CreateGroupElement();
        occurrenceElement.Label = "Measured power";
        occurrenceElement.ElementType = ElementType.Input;

        try
        {
            Assert.True(manager.Save(window, executer));

            var typePart = factory.GetArticleTypeCache().GetFlag(flag.FlagNo);
            Assert.Equal("Rated power", Assert.Single(Assert.Single(typePart.Groups).GroupElements).Label);
            var occurrencePart = factory.GetArticleInstanceCache().GetFlag(flag.FlagNo);
            var measured = Assert.Single(Assert.Single(occurrencePart.Groups).GroupElements);
            Assert.Equal(ElementType.Input, measured.ElementType);
            Assert.Equal(2, Assert.Single(factory.GetArticleCache().GetFlag(flag.FlagNo).Groups).GroupElements.Count());
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM article_flag WHERE name = 'Specification'", new ParamDictionary());
        }
    }
}
