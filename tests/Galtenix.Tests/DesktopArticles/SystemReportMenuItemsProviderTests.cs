using Desktop.Common;
using Desktop.Common.Events;
using Desktop.Common.Reports;
using Desktop.Common.Toolbar.Controls;
using Desktop.Reports.Configuration;
using Domain;
using Domain.Services.Reports;
using Frontend.Controls.WPF;
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.DesktopCommon;
using Infrastructure.ORM;
using Ninject;
using Ninject.Parameters;
using Xunit;
using static Frontend.Infrastructure.Notification.Messenger;

namespace Galtenix.Tests.DesktopArticles;

[Collection("RequestReportDialogTests")] // listens on the global messenger, as ReportRepositoryTests does
public class SystemReportMenuItemsProviderTests
{
    internal sealed class Reports : IItemCache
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

    [Fact]
    public async Task The_report_menu_lists_the_users_equipment_reports_and_runs_or_opens_the_options_of_the_one_picked()
    {
        using var server = new ReportServer.ReportServer("token-1");
        using var kernel = new StandardKernel();
        kernel.Load(new ReportsNinjectConfiguration(), new DesktopCommonModule());
        var errors = new ReportGeneratorTests.Errors();
        kernel.Bind<IReportSettings>().ToConstant(new ReportGeneratorTests.Settings { ReportServerName = server.Url + "jrxml" });
        kernel.Bind<ITokenHandler>().To<ReportGeneratorTests.Token>();
        kernel.Bind<IBackgroundProgressDialogService>().To<ReportGeneratorTests.NoWindow>();
        kernel.Bind<IErrorPresenter>().ToConstant(errors);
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
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("nb-NO");
        try
        {
            buttons[1].Command.Execute(null);
            buttons[0].Command.Execute(null);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
            GlobalMessenger.UnsubscribeFrom<RequestReportDialog>(listener);
        }

        // The report without filters is asked of the report server at once (which holds no
        // template for it), the other opens its option dialog.
        for (var wait = 0; errors.Shown.Count == 0 && wait < 100; wait++)
            await Task.Delay(100);
        var asked = Assert.Single(server.Requests);
        Assert.Equal(("1", "token-1"), (asked.Form["report-id"], asked.Token));
        Assert.Equal(new[] { "report 1 does not exist" }, errors.Shown);
        Assert.Equal(2, Assert.Single(requests).ReportId);
    }
}
