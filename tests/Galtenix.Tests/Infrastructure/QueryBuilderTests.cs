using System.Runtime.CompilerServices;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Relations;
using Xunit;

namespace Galtenix.Tests.InfrastructureTests;

/// <summary>
/// The SQL rules of the ORM's query builder: order, limit and keyed paging, joins, aliases.
/// </summary>
public class QueryBuilderTests
{
    private static readonly FormattableString Empty = FormattableStringFactory.Create("");

    private static DbValueAttributeDefinition Column(string name, AttributeDataType type, string alias = "orm_product")
        => new(name, Empty, alias, name, false, true, new AttributeType(type));

    private static RelatedItemDefinition<OrmSupplier> SupplierOf(string productAlias)
        => new(new[] { Column("supplier_id", AttributeDataType.ForeignKeyId, productAlias) },
            new[] { (DbValueAttributeDefinition)DbItemMapperManager.GetInstance<OrmSupplier>().GetKeys().Single() },
            DbItemMapperManager.GetInstance<OrmSupplier>(), null, typeof(OrmProduct).GetProperty(nameof(OrmProduct.Supplier)), false);

    [Fact]
    public void Order_puts_empty_values_with_nulls_and_limit_without_pager_follows_the_order()
    {
        var name = Column("name", AttributeDataType.Text);
        var price = Column("price", AttributeDataType.Decimal);
        var id = Column("id", AttributeDataType.Id);
        var order = new[] { new OrderByAttribute(name, OrderByDirection.Ascending), new OrderByAttribute(price, OrderByDirection.Descending), new OrderByAttribute(id) };

        var query = new QueryBuilder(new[] { id, name, price }, null, "FROM orm_product", null, order, new[] { id }, 10, 20, false, new Dictionary<string, object>());

        Assert.Equal(
            "SELECT orm_product.id as f0, orm_product.name as f1, orm_product.price as f2 FROM orm_product " +
            " ORDER BY NULLIF(orm_product.name,'') ASC NULLS FIRST, NULLIF(orm_product.price,NULL) DESC NULLS LAST, orm_product.id  LIMIT 10 OFFSET 20",
            query.Query);
    }

    [Fact]
    public void Keyed_paging_selects_one_page_of_keys_and_joins_the_rows_back()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        executer.ExecuteNonQuery(
            "CREATE TEMP TABLE orm_product (id serial PRIMARY KEY, name text);" +
            "INSERT INTO orm_product (name) VALUES ('d'), ('a'), (''), ('c'), ('b');", null!);
        var id = Column("id", AttributeDataType.Id);
        var name = Column("name", AttributeDataType.Text);
        var parameters = new Dictionary<string, object>();
        var filter = new DbFilter(new DbFilterAttribute(name, "<>", "d"));

        var query = new QueryBuilder(new[] { id, name }, filter, "FROM orm_product", null,
            new[] { new OrderByAttribute(name, OrderByDirection.Ascending) }, new[] { id }, 2, 1, true, parameters);

        Assert.StartsWith("WITH limit_page AS (SELECT orm_product.id FROM orm_product  WHERE (", query.Query);
        Assert.Contains("JOIN limit_page ON (orm_product.id = limit_page.id)", query.FromPart);
        var names = new List<string>();
        executer.ExecuteToReader(query.Query, r => { while (r.Read()) names.Add(r.GetString(1)); }, new global::Infrastructure.Data.ParamDictionary(parameters));
        // The empty name sorts with the nulls, first; the page is the 2nd and 3rd row.
        Assert.Equal(new[] { "a", "b" }, names);
    }

    [Fact]
    public void Paging_needs_keys_and_an_order_and_joins_are_capped()
    {
        var id = Column("id", AttributeDataType.Id);
        var order = new[] { new OrderByAttribute(id) };
        Assert.Throws<ArgumentException>(() => new QueryBuilder(new[] { id }, null, "FROM orm_product", null, order, Array.Empty<DbAttributeDefinition>(), 5, 0, true, new Dictionary<string, object>()));
        Assert.Throws<ArgumentException>(() => new QueryBuilder(new[] { id }, null, "FROM orm_product", null, null, new[] { id }, 5, 0, true, new Dictionary<string, object>()));

        DbAttributeDefinition[] Joined(int count) => Enumerable.Range(0, count)
            .Select(i => (DbAttributeDefinition)new DbContextExternalSelectAttributeDefinition(Empty, Empty, "", a => $"t{i}.x", $"x{i}", new AttributeType(AttributeDataType.Int)) { FromPartFunc = _ => $"t{i} ON true" })
            .ToArray();
        var atLimit = new QueryBuilder(Joined(QueryBuilder.MaximumNumberOfJoins), null, "FROM orm_product", null, new Dictionary<string, object>());
        Assert.Equal(QueryBuilder.MaximumNumberOfJoins, atLimit.FromPart.Split("LEFT JOIN").Length - 1);
        Assert.Throws<TooManyJoinsException>(() => new QueryBuilder(Joined(QueryBuilder.MaximumNumberOfJoins + 1), null, "FROM orm_product", null, new Dictionary<string, object>()));
    }

    [Fact]
    public void Relation_aliases_longer_than_30_characters_are_renamed_in_every_clause()
    {
        var relation = SupplierOf("orm_product_with_a_long_alias");
        var supplierName = relation.WrapAttributeDefinition(DbItemMapperManager.GetInstance<OrmSupplier>().GetProperty(s => s.Name));
        var parameters = new Dictionary<string, object>();

        var query = new QueryBuilder(new[] { supplierName }, new DbFilter(new DbFilterAttribute(supplierName, "Acme")), "FROM orm_product orm_product_with_a_long_alias", null, parameters);

        Assert.Equal("orm_product_with_a_long_alias_supplier", relation.RelationAlias);
        Assert.Equal("SELECT rel_1.name as f0", query.SelectPart);
        Assert.Contains("LEFT JOIN orm_supplier rel_1 ON (rel_1.id = orm_product_with_a_long_alias.supplier_id)", query.FromPart);
        Assert.StartsWith(" WHERE (rel_1.name = :", query.WherePart);
        Assert.Equal("Acme", Assert.Single(parameters).Value);
    }

    /// <summary>
    /// The paging WITH takes its FROM and order from a query of the ids and the order, renamed there; its list
    /// of ids takes the same aliases, whatever the outer query's renames number them.
    /// </summary>
    [Fact]
    public void The_paging_WITH_selects_its_ids_under_the_aliases_its_FROM_gives_them()
    {
        var firstName = SupplierOf("orm_product_with_a_long_alias").WrapAttributeDefinition(DbItemMapperManager.GetInstance<OrmSupplier>().GetProperty(s => s.Name));
        var secondId = SupplierOf("orm_product_with_b_long_alias").WrapAttributeDefinition(DbItemMapperManager.GetInstance<OrmSupplier>().GetKeys().Single());

        var query = new QueryBuilder(new[] { firstName, secondId }, null, "FROM orm_product", null,
            new[] { new OrderByAttribute(secondId, OrderByDirection.Ascending) }, new[] { secondId }, 2, 0, true, new Dictionary<string, object>());

        Assert.StartsWith("WITH limit_page AS (SELECT rel_1.id FROM orm_product LEFT JOIN orm_supplier rel_1 ON", query.WithPart);
    }
}
