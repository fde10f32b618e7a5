using System;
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

        public string Code { get; set; }

        public string Supplier { get; set; }

        public DateTime? PurchaseDate { get; set; }

        /// <summary>Set when the item's specification differs from that of its article.</summary>
        public bool DifferentSpecificationStatus { get; set; }

        public string Comment { get; set; }

        public decimal? Price { get; set; }

        public decimal? TransferCost { get; set; }

        public decimal? UpgradeCost { get; set; }

        public decimal? Value { get; set; }

        /// <summary>Where the item stands now: building, two room levels and room, as text.</summary>
        public string CurrentBuilding { get; set; }

        public string CurrentRoomLevel1 { get; set; }

        public string CurrentRoomLevel2 { get; set; }

        public string CurrentRoom { get; set; }

        /// <summary>The article the item is reused as; null for none.</summary>
        public Article Article { get; set; }

        /// <summary>The room the item is placed in (among the rooms holding its article).</summary>
        public Room Room { get; set; }

        public GaltenixUser CreatedBy { get; set; }

        /// <summary>Existing equipment may be edited only by a user with write rights on items.</summary>
        public bool IsReadOnly(IUserPermission user)
        {
            return user.HasNot(Permission.ItemWrite);
        }
    }
}
