using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Commands;
using Desktop.Common.Toolbar.Controls;
using Desktop.Reports.Toolbar;
using Domain;
using Domain.Services.Reports;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Reports
{
    /// <summary>
    /// The report drop-down over the equipment reports: one button per report the user may see.
    /// A report whose flag has filters opens its option window, so the filters can be set; the
    /// others are built at once.
    /// </summary>
    public class ArticleReportMenuItemProvider : ReportMenuItemProviderBase
    {
        private readonly Mediator scope;
        private readonly IArticleReports reportRepository;
        private readonly IReportGenerator reportGenerator;
        private readonly IShowReportOptionWindow showOptionWindow;
        private readonly IUserIdentity userIdentity;
        private readonly IUserPermission userPermission;

        public ArticleReportMenuItemProvider(Mediator scope,
            IArticleReports reportRepository, IReportGenerator reportGenerator, IShowReportOptionWindow showOptionWindow, IUserIdentity userIdentity, IUserPermission userPermission)
        {
            this.scope = scope;
            this.reportRepository = reportRepository;
            this.reportGenerator = reportGenerator;
            this.showOptionWindow = showOptionWindow;
            this.userIdentity = userIdentity;
            this.userPermission = userPermission;
        }

        protected override IList<object> GetMenuItems()
        {
            return reportRepository.GetReports(userIdentity.UserName, userPermission)
                .Select(report => (object)new ToolbarButtonViewModel(scope, new RunReportCommand(scope, report, this)))
                .ToList();
        }

        private void Run(Report report)
        {
            var filters = reportRepository.GetReportFilters(report.FlagNumber);
            if (filters.HasArticleFilter || filters.HasArticleLevelFilter)
            {
                showOptionWindow.Show(report.Id, new Dictionary<string, string>());
                return;
            }

            _ = reportGenerator.GenerateAsync(report.Id, string.Empty);
        }

        private sealed class RunReportCommand : DesktopCommand
        {
            private readonly Report report;
            private readonly ArticleReportMenuItemProvider provider;

            public RunReportCommand(Mediator scope, Report report, ArticleReportMenuItemProvider provider)
                : base(scope)
            {
                this.report = report;
                this.provider = provider;
            }

            public override string Title => report.Name;

            protected override void ExecuteCore(object parameter) => provider.Run(report);

            // The reports listed are already those the user may run.
            protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
        }
    }
}
