using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A kind of measurement that rooms have (its value is kept per room).</summary>
    public class RoomMeasurementField : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Position { get; set; }

        public bool ReadOnly { get; set; }
    }
}
