/*
 * Lists room template reports for a user and permission set, and supplies filters for a report
 * flag.
 */
namespace Domain.Services.Reports
{
    using global::System.Collections.Generic;

    public interface IRoomTemplateReports
    {
        IList<Report> GetReports(string userName, IUserPermission userPermission);

        RoomTemplateReportFilters GetReportFilters(string reportFlagNo);
    }
}
