using Desktop.Common.Events;
using Desktop.Common.Reports;
using Desktop.Reports.Configuration;
using Desktop.Reports.ReportViewModels;
using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Ninject;
using Xunit;
using static Frontend.Infrastructure.Notification.Messenger;

namespace Galtenix.Tests.DesktopReports
{
    /// <summary>
    /// The reports and favourites as the report module (ReportsNinjectConfiguration) binds their
    /// repository, read from the test database for the signed-in user.
    /// </summary>
    [Collection("RequestReportDialogTests")] // listens on the global messenger, as SystemReportMenuItemsProviderTests does
    public sealed class ReportRepositoryTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
        private readonly StandardKernel kernel = new();

        public ReportRepositoryTests()
        {
            executer.BeginTransaction();
            kernel.Load(new ReportsNinjectConfiguration());
            kernel.Bind<IDbItemBuilderFactory>().ToConstant(new NpgsqlTestItemBuilderFactory(executer));
            kernel.Bind<IUser>().ToConstant(new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        }

        public void Dispose()
        {
            kernel.Dispose();
            executer.Dispose();
        }

        private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null));

        [Fact]
        public void The_user_sees_his_own_and_the_shared_favourites_and_the_project_reports_of_a_level()
        {
            var level = Scalar("INSERT INTO report_level (name) VALUES ('Rooms') RETURNING id");
            var own = Scalar($"INSERT INTO report (name, parent_id) VALUES ('Own', {level}) RETURNING id");
            var shared = Scalar($"INSERT INTO report (name, parent_id) VALUES ('Shared', {level}) RETURNING id");
            var others = Scalar($"INSERT INTO report (name, parent_id, built_in) VALUES ('Others', {level}, true) RETURNING id");
            Scalar($"INSERT INTO report_favorite (report_id, username) VALUES ({own}, 'ANNA') RETURNING id");
            Scalar($"INSERT INTO report_favorite (report_id, username, shared) VALUES ({shared}, 'bob', true) RETURNING id");
            Scalar($"INSERT INTO report_favorite (report_id, username) VALUES ({others}, 'bob') RETURNING id");
            var export = Scalar("INSERT INTO excel_export (name) VALUES ('Rooms export') RETURNING id");
            Scalar($"INSERT INTO excel_export_favorite (excel_export_id, username) VALUES ({export}, 'anna') RETURNING id");

            var repository = kernel.Get<IReportRepository>();

            Assert.Equal(new[] { own, shared }, repository.GetAvailablePdfFavorites().Select(f => f.ReportId).Order());
            Assert.Equal("Own", repository.GetFavorite<Report>(own).Name);
            Assert.Null(repository.GetFavorite<Report>(shared));
            Assert.Equal("Shared", repository.GetSharedFavorite<Report>(shared).Name);
            Assert.False(repository.IsFavorite<Report>(others));
            Assert.Equal("Rooms export", repository.GetFavorite<ExcelExport>(export).Name);
            Assert.Equal(new[] { own, shared }, repository.GetPdfProjectReports(level).Select(r => r.Id).Order());
            Assert.Equal(3, repository.GetPdfReportsByParentId(level).Count());
        }

        [Fact]
        public void Picking_a_report_requests_its_option_dialog_with_the_options_given()
        {
            var requests = new List<RequestReportDialog>();
            Action<RequestReportDialog> listener = requests.Add;
            GlobalMessenger.SubscribeTo(listener);
            try
            {
                kernel.Get<IShowReportOptionWindow>().Show(12, new Dictionary<string, string> { ["room_ids"] = "3,4" });
            }
            finally
            {
                GlobalMessenger.UnsubscribeFrom<RequestReportDialog>(listener);
            }

            var request = Assert.Single(requests);
            Assert.Equal((12, "3,4"), (request.ReportId, request.Options["room_ids"]));
        }
    }
}
