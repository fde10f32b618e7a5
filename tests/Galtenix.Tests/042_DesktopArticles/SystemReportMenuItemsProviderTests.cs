using Desktop.Common.Events;
using Desktop.Common.Reports;
using Desktop.Common.Toolbar.Controls;
using Desktop.Reports.Configuration;
using Domain;
using Domain.Services.Reports;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using Ninject;
using Ninject.Parameters;
using Xunit;
using static Frontend.Infrastructure.Notification.Messenger;

namespace Galtenix.Tests.DesktopArticles;

public class SystemReportMenuItemsProviderTests
{
    private sealed class Reports : IItemCache
    {
        public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => new[]
        {
            new Report { Id = 1, Name = "Equipment list", FlagNumber = "21", Module = "equipment", CreatedBy = "anna" },
            new Report { Id = 2, Name = "Equipment by level", FlagNumber = "20", Module = "equipment", Shared = true, CreatedBy = "bob" },
            new Report { Id = 3, Name = "Bob's list", FlagNumber = "21", Module = "equipment", CreatedBy = "bob" },
            new Report { Id = 4, Name = "Rooms", FlagNumber = "17", Module = "room", Shared = true },
        }.OfType<T>();
        public void Preload<T>() where T : DbParametricItem, new() { }
        public bool ClearCache<T>() where T : DbParametricItem, new() => true;
    }

    private sealed class Generator : IReportGenerator
    {
        public List<(int, string)> Built { get; } = new();
        public Task GenerateAsync(int reportId, Dictionary<string, string> optionList, bool doGet = false, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task GenerateAsync(int reportId, string options, bool doGet = false, CancellationToken cancellationToken = default)
        {
            Built.Add((reportId, options));
            return Task.CompletedTask;
        }
        public string GenerateFixedOptions(Dictionary<string, string> options) => throw new NotSupportedException();
    }

    [Fact]
    public void The_report_menu_lists_the_users_equipment_reports_and_runs_or_opens_the_options_of_the_one_picked()
    {
        using var kernel = new StandardKernel();
        kernel.Load(new ReportsNinjectConfiguration());
        var generator = new Generator();
        kernel.Rebind<IReportGenerator>().ToConstant(generator);
        kernel.Bind<IArticleReports>().To<ArticleReports>();
        kernel.Bind<IItemCache>().ToConstant(new Reports());
        var anna = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Read };
        kernel.Bind<IUserPermission>().ToConstant(anna);
        kernel.Bind<IUserIdentity>().ToConstant(anna);

        var menu = kernel.Get<ISystemReportMenuItemsProvider>(new ConstructorArgument("scope", new Mediator("systems")));

        var buttons = menu.MenuItems.Cast<ToolbarButtonViewModel>().ToList();
        Assert.Equal(new[] { "Equipment by level", "Equipment list" }, buttons.Select(b => b.Title));
        Assert.True(menu.CanBeVisible && menu.IsEnabled);

        var requests = new List<RequestReportDialog>();
        Action<RequestReportDialog> listener = requests.Add;
        GlobalMessenger.SubscribeTo(listener);
        try
        {
            buttons[1].Command.Execute(null);
            buttons[0].Command.Execute(null);
        }
        finally
        {
            GlobalMessenger.UnsubscribeFrom<RequestReportDialog>(listener);
        }

        Assert.Equal((1, string.Empty), Assert.Single(generator.Built));
        Assert.Equal(2, Assert.Single(requests).ReportId);
    }
}
