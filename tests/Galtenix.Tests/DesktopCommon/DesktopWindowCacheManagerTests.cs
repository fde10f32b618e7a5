using Desktop.Common.DynGui;
using Desktop.Common.DynGui.Manager;
using Domain;
using Domain.DynGui;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

[Collection(nameof(DesktopWindowCacheManagerTests))]
public class DesktopWindowCacheManagerTests
{
    private sealed class User : IUserPermission
    {
        public bool IsAdmin { get; init; }
        public bool IsAddonAdmin => false;
        public PermissionLevel RoomRights => PermissionLevel.None;
        public PermissionLevel EquipmentRights => PermissionLevel.None;
        public PermissionLevel SystemRights => PermissionLevel.None;
        public PermissionLevel TenderRights { get; init; } = PermissionLevel.None;
        public PermissionLevel ConsignationRights { get; init; } = PermissionLevel.None;
        public PermissionLevel TdbRights => PermissionLevel.None;
        public PermissionLevel ModelStoreRights => PermissionLevel.None;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags => new List<string>();
        public IList<string> ArticleSpecificationFlags => new List<string>();
        public bool Has(Permission permission) => false;
    }

    /// <summary>Names each layout it loads after the module and counts the loads.</summary>
    private sealed class Factory : IWindowCacheFactory
    {
        public List<string> Loaded { get; } = new();
        private WindowCache Load(string name) { Loaded.Add(name); return new WindowCache(name, true); }
        public WindowCache GetArticleCache() => Load("article");
        public WindowCache GetArticleInstanceCache() => Load("article instance");
        public WindowCache GetArticleTypeCache() => Load("article type");
        public WindowCache GetFunctionProgramCache() => Load("function program");
        public WindowCache GetRdsCache() => Load("rds");
        public WindowCache GetReportCache() => Load("report");
        public WindowCache GetPurchaseAndConsignationCache() => Load("purchase and consignation");
        public WindowCache GetPurchaseOnlyCache() => Load("purchase");
        public WindowCache GetConsignationOnlyCache() => Load("consignation");
        public WindowCache GetMidafenCache() => Load("midafen");
        public WindowCache GetSystemCache() => Load("system");
    }

    [Fact]
    public void The_tender_form_follows_the_users_rights_and_is_loaded_again_after_a_full_cache_clear()
    {
        var factory = new Factory();
        var manager = new DesktopWindowCacheManager(factory, new User { TenderRights = PermissionLevel.Read });

        Assert.Equal("purchase", manager.TenderWindowCache.Label);
        Assert.Same(manager.TenderWindowCache, manager.TenderWindowCache);
        Assert.Single(factory.Loaded);

        Messenger.GlobalMessenger.PublishSynchronously(CacheClearEvent.GetEvent(CacheClearEventTypes.All));
        Assert.Equal("purchase", manager.TenderWindowCache.Label);
        Assert.Equal(2, factory.Loaded.Count);
        GC.KeepAlive(manager);
    }

    [Fact]
    public void Without_tender_or_consignation_rights_the_tender_form_is_empty_and_an_admin_gets_both()
    {
        Assert.Same(WindowCache.Empty, new DesktopWindowCacheManager(new Factory(), new User()).TenderWindowCache);
        Assert.Equal("consignation", new DesktopWindowCacheManager(new Factory(), new User { ConsignationRights = PermissionLevel.Write }).TenderWindowCache.Label);
        Assert.Equal("purchase and consignation", new DesktopWindowCacheManager(new Factory(), new User { IsAdmin = true }).TenderWindowCache.Label);
    }
}
