using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;
using Xunit;

namespace Galtenix.Tests.InfrastructureTests;

public class OrmSupplier : DbParametricItem
{
    public int Id { get; set; }
    public string? Name { get; set; }
    public string? OrganizationNo { get; set; }
    public IList<OrmProduct>? Products { get; set; }
}

public class OrmProduct : DbParametricItem
{
    public int Id { get; set; }
    public string? Name { get; set; }
    public decimal? Price { get; set; }
    public OrmSupplier? Supplier { get; set; }
}

public class OrmSupplierMapper : DbItemMapper<OrmSupplier>
{
    public OrmSupplierMapper() : base(new Builder()) { }

    private sealed class Builder : DbItemMapperBuilderBase<OrmSupplier>
    {
        public Builder() : base("orm_supplier") { }

        public override void Build()
        {
            SerialId("id").BindTo(x => x.Id);
            Value("name").BindTo(x => x.Name).NotNullable();
            Value("organization_no").BindTo(x => x.OrganizationNo);
            HasMany(x => x.Products!, "supplier_id");
        }
    }
}

public class OrmProductMapper : DbItemMapper<OrmProduct>
{
    public OrmProductMapper() : base(new Builder()) { }

    private sealed class Builder : DbItemMapperBuilderBase<OrmProduct>
    {
        public Builder() : base("orm_product") { }

        public override void Build()
        {
            SerialId("id").BindTo(x => x.Id);
            Value("name").BindTo(x => x.Name);
            Value("price").BindTo(x => x.Price).WithAttributeType(AttributeDataType.Decimal);
            BelongsTo<OrmSupplier>("supplier_id").BindTo(x => x.Supplier!);
        }
    }
}

/// <summary>
/// Items written and read through the ORM's mappers, reader and writer against PostgreSQL.
/// </summary>
public sealed class OrmTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public OrmTests()
    {
        executer.ExecuteNonQuery(
            "CREATE TEMP TABLE orm_supplier (id serial PRIMARY KEY, name text NOT NULL, organization_no text);" +
            "CREATE TEMP TABLE orm_product (id serial PRIMARY KEY, name text, price numeric(10,2), supplier_id int REFERENCES orm_supplier(id));",
            null!);
    }

    public void Dispose() => executer.Dispose();

    private DbItemPersisterBase<T> Persister<T>() where T : DbParametricItem => new(DbItemMapperManager.GetInstance<T>(), executer);

    private DbItemBuilder<T> Reader<T>() where T : DbParametricItem => new(DbItemMapperManager.GetInstance<T>(), executer);

    [Fact]
    public void Items_are_inserted_read_back_with_relations_updated_and_deleted()
    {
        var supplier = new OrmSupplier { Name = "Acme", OrganizationNo = "" };
        Assert.True(Persister<OrmSupplier>().Save(supplier));
        Assert.True(supplier.Id > 0);
        Assert.False(supplier.IsNew);

        var bolt = new OrmProduct { Name = "Bolt", Price = 1.25m, Supplier = supplier };
        var nut = new OrmProduct { Name = "Nut", Supplier = supplier };
        Assert.True(Persister<OrmProduct>().Save(bolt));
        Assert.True(Persister<OrmProduct>().Save(nut));

        // An empty text is written as NULL.
        Assert.Null(executer.ExecuteScalar("SELECT organization_no FROM orm_supplier", null!));

        var read = Reader<OrmProduct>().Including(p => p.Supplier).GetItem(bolt.Id);
        Assert.Equal("Bolt", read.Name);
        Assert.Equal(1.25m, read.Price);
        Assert.Equal("Acme", read.Supplier!.Name);

        var readSupplier = Reader<OrmSupplier>().GetItem(supplier.Id);
        Assert.Equal(new[] { "Bolt", "Nut" }, readSupplier.Products!.Select(p => p.Name).OrderBy(n => n));
        Assert.All(readSupplier.Products!, p => Assert.Same(readSupplier, p.Supplier));

        // Only the changed column is updated.
        read.Price = 2.5m;
        Assert.True(Persister<OrmProduct>().Save(read));
        Assert.Matches(@"^UPDATE orm_product SET price = :\w+ WHERE id = :\w+ RETURNING", executer.Statements.Last());
        Assert.Equal(2.5m, executer.ExecuteScalar($"SELECT price FROM orm_product WHERE id = {bolt.Id}", null!));

        Assert.True(Persister<OrmProduct>().Delete(nut));
        Assert.Equal(1L, executer.ExecuteScalar("SELECT count(*) FROM orm_product", null!));
    }

    [Fact]
    public void Items_saved_together_are_kept_all_or_none()
    {
        IDbItemPersister<OrmSupplier> persister = Persister<OrmSupplier>();

        Assert.True(persister.Save(new[] { new OrmSupplier { Name = "Acme" }, new OrmSupplier { Name = "Bolt & Co" } }));
        var failed = Record.Exception(() => Assert.False(persister.Save(new[] { new OrmSupplier { Name = "Nuts Ltd" }, new OrmSupplier() })));

        Assert.IsNotType<Xunit.Sdk.XunitException>(failed);
        Assert.Equal(new[] { "Acme", "Bolt & Co" }, Reader<OrmSupplier>().Get().Select(x => x.Name).OrderBy(n => n));
    }

    [Fact]
    public void A_value_may_be_set_only_through_a_writable_definition_and_the_key_names_the_item()
    {
        var mapper = DbItemMapperManager.GetInstance<OrmSupplier>();
        var supplier = new OrmSupplier { Name = "Acme" };
        Assert.True(Persister<OrmSupplier>().Save(supplier));

        Assert.False(supplier.CanSetValue(mapper.GetProperty(x => x.Id), 5));
        Assert.True(supplier.CanSetValue(mapper.GetProperty(x => x.Name), "Acme Ltd"));
        Assert.Equal(supplier.Id, supplier.GetObjectId());
    }

    [Fact]
    public void Filters_compare_properties_and_paths_through_relations_and_sort()
    {
        var acme = new OrmSupplier { Name = "Acme" };
        var other = new OrmSupplier { Name = "Other" };
        Persister<OrmSupplier>().Save(acme);
        Persister<OrmSupplier>().Save(other);
        foreach (var (name, supplier) in new[] { ("Bolt", acme), ("Washer", acme), ("Bolt M8", other), ("Pin", null) })
            Persister<OrmProduct>().Save(new OrmProduct { Name = name, Supplier = supplier });

        var bySupplierName = Reader<OrmProduct>()
            .Filter(f => f.Where(p => p.Supplier!.Name).IsEqualTo("Acme"))
            .SortBy(p => p.Name)
            .Get();
        Assert.Equal(new[] { "Bolt", "Washer" }, bySupplierName.Select(p => p.Name));

        var containsOrMissing = Reader<OrmProduct>()
            .Filter(f => f.Where(p => p.Name).Contains("bolt").Or(p => p.Supplier).IsNull())
            .SortBy(p => p.Name)
            .Get();
        Assert.Equal(new[] { "Bolt", "Bolt M8", "Pin" }, containsOrMissing.Select(p => p.Name));

        Assert.Empty(Reader<OrmProduct>().GetItems(DbFilter.NoMatch));
        Assert.Equal(2, Reader<OrmProduct>().GetCount(DbFilter.For<OrmProduct>(f => f.Where(p => p.Supplier).In(new[] { acme.Id }))));
    }

    [Fact]
    public void Property_mappers_offer_related_attributes_read_through_the_relation()
    {
        var supplier = new OrmSupplier { Name = "Acme" };
        Persister<OrmSupplier>().Save(supplier);
        Persister<OrmProduct>().Save(new OrmProduct { Name = "Bolt", Supplier = supplier });
        Persister<OrmProduct>().Save(new OrmProduct { Name = "Pin" });

        var products = ItemPropertyMapperFactory.CreateNew().Get<OrmProduct>();
        var supplierName = products.GetRelatedMapper(p => p.Supplier!).GetDbProperty(s => s.Name);

        var read = Reader<OrmProduct>().WithAttributes(new AttributeDefinition[] { supplierName }).GetItems(new DbFilter(new DbFilterAttribute(supplierName, "Acme")));
        Assert.Equal("Acme", Assert.Single(read).GetValue(supplierName));
        Assert.Same(products.GetProperty(p => p.Name), products.GetPropertyRecursiveById("name"));
        Assert.False(products.TryGetPropertyRecursiveById("no_such_attribute", out _));
    }
}
