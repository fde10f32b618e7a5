using System.Globalization;
using Desktop.Common;
using Desktop.Common.Reports;
using Desktop.Reports;
using Desktop.Reports.Configuration;
using Domain;
using Frontend.Controls.WPF;
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.Identity;
using Galtenix.Tests.DesktopCommon;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DesktopReports;

/// <summary>
/// J113: a report whose flag has filters opens the report details dialog (015 DialogEventListener
/// makes its view model through the container and gives it the report and the request's options, none
/// from the report menu, 033 ArticleReportMenuItemProvider); its run command builds the report through
/// the generator the report module binds.
/// </summary>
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
        var dialog = kernel.Get<Func<PdfReportDetailsDialogViewModel>>()();
        dialog.Report = new Report { Id = 2, Name = "Equipment by level", FlagNumber = "20" };
        dialog.ContentVm.SetExtraFieldValues(new Dictionary<string, string>());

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

        var asked = Assert.Single(server.Requests);
        Assert.Equal(("2", "token-1"), (asked.Form["report-id"], asked.Token));
        Assert.Equal(new[] { "report 2 does not exist" }, errors.Shown);
    }
}
