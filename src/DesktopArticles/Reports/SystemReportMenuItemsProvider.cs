/*
 * Gives system report menu items for articles by reusing the article report menu provider under
 * the system-report and menu-provider interfaces.
 */
using Desktop.Common.Reports;
using Desktop.Common.Toolbar.Controls;
using Domain;
using Domain.Services.Reports;
using Frontend.Infrastructure.Notification;

namespace Desktop.Articles.Reports
{
    class SystemReportMenuItemsProvider : ArticleReportMenuItemProvider, ISystemReportMenuItemsProvider, IMenuItemProvider
    {
        /// <summary>
        /// Every dependency is passed unchanged to the base class, which holds all behaviour.
        /// </summary>
        public SystemReportMenuItemsProvider(Mediator scope,
            IArticleReports reportRepository, IReportGenerator reportGenerator, IShowReportOptionWindow showOptionWindow, IUserIdentity userIdentity, IUserPermission userPermission
            ) : base(scope, reportRepository, reportGenerator, showOptionWindow, userIdentity, userPermission)
        {
        }
    }
}
