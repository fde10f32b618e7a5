using Domain;
using Domain.Services.Reports;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DomainServices;

/// <summary>The reports a user may pick for articles or rooms.</summary>
public class ReportListTests
{
    private sealed class Reports(params Report[] reports) : IItemCache
    {
        public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => reports.Cast<T>();
        public void Preload<T>() where T : DbParametricItem, new() { }
        public bool ClearCache<T>() where T : DbParametricItem, new() => false;
    }

    private static readonly Reports Cache = new(
        new Report { Id = 2, Name = "Price list", FlagNumber = "20", Module = "equipment", CreatedBy = "bob" },
        new Report { Id = 3, Name = "Article sheet", FlagNumber = "23", Module = "equipment", CreatedBy = "anna" },
        new Report { Id = 4, Name = "Budget", FlagNumber = "26", Module = "equipment", CreatedBy = "bob", Shared = true },
        new Report { Id = 5, Name = "Other flag", FlagNumber = "99", Module = "equipment", CreatedBy = "anna" },
        new Report { Id = 6, Name = "Room sheet", FlagNumber = "17", Module = "room", CreatedBy = "anna" },
        new Report { Id = 1, Name = "Built-in room list", FlagNumber = "17", Module = "room", CreatedBy = "anna" });

    [Fact]
    public void A_user_gets_the_module_reports_of_known_flags_that_are_shared_or_own_and_an_admin_gets_all_of_them()
    {
        var anna = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Read, RoomRights = PermissionLevel.Read };
        var admin = new User("root", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Read, AdmRights = PermissionLevel.FullAccess };
        var noRights = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { AdmRights = PermissionLevel.FullAccess };

        Assert.Equal(new[] { "Article sheet", "Budget" }, new ArticleReports(Cache).GetReports("anna", anna).Select(r => r.Name));
        Assert.Equal(new[] { "Article sheet", "Budget", "Price list" }, new ArticleReports(Cache).GetReports("root", admin).Select(r => r.Name));
        Assert.Empty(new ArticleReports(Cache).GetReports("anna", noRights));
        Assert.Equal(new[] { "Room sheet" }, new RoomReports(Cache).GetReports("anna", anna).Select(r => r.Name));
    }
}
