using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Integration.Concepts.Import.ArticleImporter;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

/// <summary>
/// The responsibilities an article may be given in an import or a new-article dialog: the stored
/// ones the signed-in user may write to.
/// </summary>
public sealed class ResponsibilityProviderTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public ResponsibilityProviderTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    private sealed class Cache(ISqlExecuter executer) : IItemCache
    {
        public IEnumerable<T> Items<T>() where T : DbParametricItem, new() =>
            new DbItemBuilder<T>(DbItemMapperManager.GetInstance<T>(), executer).Get().ToList();

        public void Preload<T>() where T : DbParametricItem, new() { }

        public bool ClearCache<T>() where T : DbParametricItem, new() => false;
    }

    [Fact]
    public void Only_the_responsibilities_the_user_may_write_to_are_offered()
    {
        executer.ExecuteNonQuery("INSERT INTO responsibility (code, name) VALUES ('EL', 'Electrical'), ('VVS', 'Plumbing'), ('BYG', 'Building')", new ParamDictionary());
        var user = new User("anna",
            new Dictionary<string, PermissionLevel> { ["EL"] = PermissionLevel.Write, ["VVS"] = PermissionLevel.Read, ["BYG"] = PermissionLevel.FullAccess },
            new Dictionary<string, string>());

        var provider = new ArticleResponsibilityProvider(user, new Cache(executer));

        var offered = provider.GetWritableResponsibilitiesForCurrentUser().OrderBy(r => r.Code).ToList();
        Assert.Equal(new[] { "BYG", "EL" }, offered.Select(r => r.Code));
        Assert.Equal("Building", offered[0].Name);
    }
}
