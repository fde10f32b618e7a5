using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// A piece of existing (reused) equipment: an inventory entry with its maker, model and
    /// registration number, and the occurrence (quantity) of the room it is placed in.
    /// </summary>
    public class ExistingEquipment : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Model { get; set; }

        public string Manufacturer { get; set; }

        public string RegistrationNumber { get; set; }

        public ExistingEquipmentStatus Status { get; set; }

        /// <summary>The room occurrence the item is counted in; 0 for none.</summary>
        public int QuantityId { get; set; }
    }
}
