namespace Domain.Services.Reports
{
    /// <summary>Which filter controls a room report shows.</summary>
    public class RoomReportFilters
    {
        public bool HasRoomLevelFilter { get; set; }

        public bool HasRoomFilter { get; set; }

        public bool HasRoomGroupFilter { get; set; }

        public bool HasRoomGroupTypeFilter { get; set; }
    }
}
