/*
 * Lists room reports for a user and permission set, and supplies filters for a report flag.
 */
namespace Domain.Services.Reports
{
    using global::System.Collections.Generic;

    public interface IRoomReports
    {
        IList<Report> GetReports(string userName, IUserPermission userPermission);

        RoomReportFilters GetReportFilters(string reportFlagNo);
    }
}
