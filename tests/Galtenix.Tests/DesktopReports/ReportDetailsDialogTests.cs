using System.Globalization;
using Desktop.Common;
using Desktop.Common.Events;
using Desktop.Common.Reports;
using Desktop.Common.Toolbar.Controls;
using Desktop.Reports;
using Desktop.Reports.Configuration;
using Domain;
using Domain.Services.Reports;
using Frontend.Controls.WPF;
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.DesktopArticles;
using Galtenix.Tests.DesktopCommon;
using Ninject;
using Ninject.Parameters;
using Xunit;
using static Frontend.Infrastructure.Notification.Messenger;

namespace Galtenix.Tests.DesktopReports;

/// <summary>
/// A report whose flag has filters, picked in the report menu (033 ArticleReportMenuItemProvider),
/// asks for the report details dialog; 015 DialogEventListener makes its view model through the container
/// and gives it the report and the request's options; its run command builds the report through the
/// generator the report module binds.
/// </summary>
[Collection("RequestReportDialogTests")] // listens on the global messenger, as SystemReportMenuItemsProviderTests does
public class ReportDetailsDialogTests
{
    [Fact]
    public async Task The_report_dialogs_run_asks_the_report_server_for_the_report_the_menu_picked()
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
        kernel.Bind<IItemCache>().ToConstant(new SystemReportMenuItemsProviderTests.Reports());
        var anna = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Read };
        kernel.Bind<IUserPermission>().ToConstant(anna);
        kernel.Bind<IUserIdentity>().ToConstant(anna);
        var menu = kernel.Get<ISystemReportMenuItemsProvider>(new ConstructorArgument("scope", new Mediator("systems")));
        var requests = new List<RequestReportDialog>();
        Action<RequestReportDialog> listener = requests.Add;
        GlobalMessenger.SubscribeTo(listener);
        try
        {
            menu.MenuItems.Cast<ToolbarButtonViewModel>().Single(button => button.Title == "Equipment by level").Command.Execute(null);
        }
        finally
        {
            GlobalMessenger.UnsubscribeFrom<RequestReportDialog>(listener);
        }
        var request = Assert.Single(requests);
        var dialog = kernel.Get<Func<PdfReportDetailsDialogViewModel>>()();
        dialog.Report = kernel.Get<IItemCache>().Items<Report>().Single(report => report.Id == request.ReportId);
        dialog.ContentVm.SetExtraFieldValues(request.Options);

        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("nb-NO");
        try
        {
            await dialog.RunCommand.ExecuteAsync(null, default);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }

        // The menu gives the dialog no options, so the report is asked for without any.
        var asked = Assert.Single(server.Requests);
        Assert.Equal(("2", "token-1"), (asked.Form["report-id"], asked.Token));
        Assert.Equal(new[] { "country", "galtenix-version", "language", "report-id" }, asked.Form.Keys.Order());
        Assert.Equal(new[] { "report 2 does not exist" }, errors.Shown);
    }
}
