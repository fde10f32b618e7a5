using Domain;
using Domain.DynGui;
using Domain.Services.Logs.Products;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.ORM.Property.Mapper;
using Xunit;

namespace Galtenix.Tests.DomainServices;

public sealed class ProductLegacyLogManagerTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public void Dispose() => executer.Dispose();

    private sealed class User(bool canSeePrice) : IUserPermission
    {
        public bool IsAdmin => false;
        public bool IsAddonAdmin => false;
        public PermissionLevel RoomRights => PermissionLevel.None;
        public PermissionLevel EquipmentRights => PermissionLevel.None;
        public PermissionLevel SystemRights => PermissionLevel.None;
        public PermissionLevel TenderRights => PermissionLevel.None;
        public PermissionLevel ConsignationRights => PermissionLevel.None;
        public PermissionLevel TdbRights => PermissionLevel.None;
        public PermissionLevel ModelStoreRights => PermissionLevel.None;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags => new List<string>();
        public IList<string> ArticleSpecificationFlags => new List<string>();
        public bool Has(Permission permission) => permission == Permission.ItemCanSeePrice && canSeePrice;
    }

    /// <summary>A model with the one text field 1/1/1/1, labelled "Colour".</summary>
    private static DynGuiModel ColourModel()
    {
        var flagCache = new FlagCache(null!, "Flag", "1", true, 1, "");
        var groupCache = new GroupCache(flagCache, "1", false, "", "", 1, 1, "");
        var element = new GroupElementCache(groupCache, "1", "", "", 1, "", 0);
        element.AddField(new FieldCache(element, "1", "", FieldDataType.Text, 0, false, "", new object[0], new string[0], 0, false, "", false, false, "Colour", 1, 1, "", 0, 0, 0, "", 0));
        groupCache.AddGroupElement(element);
        var flag = new Flag(new DynGuiFlag { FlagNo = "1", Name = "Flag" });
        flag.Groups.Add(new Group(flag, groupCache));
        var model = new DynGuiModel();
        model.Flags.Add(flag);
        return model;
    }

    [Fact]
    public void Two_saves_of_a_product_log_its_creation_and_each_changed_field_newest_first_without_prices_for_a_user_who_may_not_see_them()
    {
        executer.BeginTransaction();
        var supplierId = (int)executer.ExecuteScalar("INSERT INTO supplier (name) VALUES ('Acme') RETURNING supplier_id", null!);
        var productId = (int)executer.ExecuteScalar("INSERT INTO offered_article (article_no, article_name, price) VALUES ('P1', 'Chair', 100) RETURNING offered_article_id", null!);
        executer.ExecuteNonQuery($"INSERT INTO offered_article_data VALUES ({productId}, '1', '1', '1', '1', 'red')", null!);
        executer.ExecuteNonQuery($"UPDATE offered_article SET article_name = 'Armchair', price = 120, supplier_id = {supplierId} WHERE offered_article_id = {productId}", null!);
        executer.ExecuteNonQuery($"UPDATE offered_article_data SET text_data = 'blue' WHERE offered_article_id = {productId}", null!);
        var manager = new ProductLegacyLogManager(ColourModel, ItemPropertyMapperFactory.CreateNew());

        var entries = manager.GetLogsForProductId(productId, new User(canSeePrice: false), executer, new ProductLegacyLogManagerGetLogOptions { GetAll = true }).ToList();

        Assert.Equal(
            new[] { ("red", "blue"), ("Chair", "Armchair"), ("", "Acme"), ("", "red"), ("", "") },
            entries.Select(e => (e.OldValue, e.NewValue)));
        Assert.Contains("Colour", entries[0].Field);
        Assert.All(entries, e => Assert.Equal("postgres", e.UserInfo));
        Assert.True(entries.Zip(entries.Skip(1)).All(p => p.First.Time >= p.Second.Time));

        var withPrices = manager.GetLogsForProductId(productId, new User(canSeePrice: true), executer, new ProductLegacyLogManagerGetLogOptions { GetCore = true });
        Assert.Contains(withPrices, e => e.OldValue == "100" && e.NewValue == "120");
    }
}
