namespace Domain.Services.Reports
{
    /// <summary>Which filter controls a room template report shows.</summary>
    public class RoomTemplateReportFilters
    {
        public bool HasRoomTemplateFilter { get; set; }

        public bool HasRoomGroupFilter { get; set; }
    }
}
