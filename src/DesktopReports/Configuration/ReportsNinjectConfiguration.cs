/*
 * Registers the reports feature's services in the Ninject kernel. The report and favorite
 * services, the repository and the API configuration are registered as singletons. It also
 * registers a typed HttpClient for ReportApiClient in the native service collection. That client
 * reads its base address from the kernel's report API configuration and sends each request through
 * TokenHttpMessageHandler. Because the two containers are linked both ways, the kernel must
 * already hold ITokenHandler and IReportApiConfiguration when the client is built.
 */
using Desktop.Common.Reports;
using Desktop.Reports.ApiClients;
using Desktop.Reports.Commands;
using Desktop.Reports.Commands.ContextMenuItemsCommands;
using Desktop.Reports.ReportViewModels;
using Domain.Services.ExcelExports;
using Domain.Services.Reports;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Oidc;
using Microsoft.Extensions.DependencyInjection;
using Ninject;

namespace Desktop.Reports.Configuration
{
    public class ReportsNinjectConfiguration : IoCModule
    {
        public override void Load()
        {
            Bind<IReportGenerator>().To<ReportGenerator>();
            Bind<IShowReportOptionWindow>().To<ShowReportOptionWindow>();
            // The systems' report drop-down; the ribbon asking for it gives its selection scope.
            Bind<ISystemReportMenuItemsProvider>().To<Desktop.Articles.Reports.SystemReportMenuItemsProvider>();

            Bind<IReportContextMenuCommandFactory>().To<ReportContextMenuCommandFactory>();
            Bind<IReportCommandFactory>().To<ReportCommandFactory>();
            Bind<IExcelExportFavoriteService>().To<ExcelExportFavoriteService>().InSingletonScope();
            Bind<IPdfReportFavoriteService>().To<PdfReportFavoriteService>().InSingletonScope();
            Bind<IReportRepository>().To<ReportRepository>().InSingletonScope();

            // As a singleton, the address is read from preferences only once, on first resolution.
            // A later change to the server URL is not picked up while this instance lives.
            Bind<IReportApiConfiguration>().To<ReportApiConfiguration>().InSingletonScope();
            NativeServices.AddTransient<TokenHttpMessageHandler>();
            // The token handler of the message handler is bound in the kernel only.
            NativeServices.AddTransient(_ => Kernel.Get<ITokenHandler>());
            // If the kernel or the address is null, BaseAddress is left null. In that case the
            // client's requests need absolute URIs.
            NativeServices.AddHttpClient<ReportApiClient>(httpClient =>
                    httpClient.BaseAddress = Kernel?.Get<IReportApiConfiguration>()?.Address)
               .AddHttpMessageHandler<TokenHttpMessageHandler>();
            BindViaServiceProvider<ReportApiClient>();
        }
    }
}
