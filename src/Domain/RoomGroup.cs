using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A room group (zone) of a room group type.</summary>
    public class RoomGroup : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>ARGB colour as "#AARRGGBB".</summary>
        public string Color { get; set; }

        public decimal PlannedGrossNetFactor { get; set; }

        public RoomGroupType GroupType { get; set; }
    }
}
