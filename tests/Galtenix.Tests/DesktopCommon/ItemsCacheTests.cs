using Desktop.Common;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

// The cache hears of every mediator the program's MediatorList makes, so other tests' mediators
// would clear types under it: it runs alone.
[CollectionDefinition(nameof(ItemsCacheTests), DisableParallelization = true)]
public sealed class ItemsCacheCollection;

[Collection(nameof(ItemsCacheTests))]
public sealed class ItemsCacheTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public ItemsCacheTests()
    {
        executer.ExecuteNonQuery(
            "CREATE TEMP TABLE orm_supplier (id serial PRIMARY KEY, name text NOT NULL, organization_no text);" +
            "CREATE TEMP TABLE orm_product (id serial PRIMARY KEY, name text, price numeric(10,2), supplier_id int REFERENCES orm_supplier(id));" +
            "INSERT INTO orm_supplier (name) VALUES ('first');",
            null!);
    }

    public void Dispose() => executer.Dispose();

    [Fact]
    public void Items_are_read_once_and_read_again_after_their_type_is_cleared()
    {
        var cache = new ItemsCache(DbItemMapperFactory.Instance, new NpgsqlTestItemBuilderFactory(executer));
        var cleared = new List<Type>();
        Action<Type> onCleared = cleared.Add;
        cache.ItemCacheCleared.AddHandler(onCleared);

        Assert.Equal(new[] { "first" }, cache.Items<OrmSupplier>().Select(s => s.Name));
        executer.ExecuteNonQuery("INSERT INTO orm_supplier (name) VALUES ('second')", null!);
        Assert.Single(cache.Items<OrmSupplier>());

        // A type that was never loaded is not cleared and nobody hears of it.
        Assert.False(cache.ClearCache<OrmProduct>());
        Assert.True(cache.ClearCache<OrmSupplier>());
        Assert.Equal(new[] { typeof(OrmSupplier) }, cleared);
        Assert.Equal(2, cache.Items<OrmSupplier>().Count());
        GC.KeepAlive(onCleared);
    }
}
