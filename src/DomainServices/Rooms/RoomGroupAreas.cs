namespace Domain.Services.Rooms
{
    /// <summary>Room counts and area sums of one room group (a row of zone_type_sums_by_id).</summary>
    public class RoomGroupAreas
    {
        public int RoomGroupId { get; set; }

        public int RoomCount { get; set; }

        public int RoomTemplateCount { get; set; }

        public decimal SumProgrammedNetArea { get; set; }

        public decimal SumProgrammedGrossArea { get; set; }

        public decimal SumDesignedNetArea { get; set; }
    }
}
