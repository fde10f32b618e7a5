using System.Collections.Generic;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>An occurrence of an article (equipment) in a room.</summary>
    public class Occurrence : AbstractOccurrence, ISupportImage, ISupportFile<OccurrenceFile>
    {
        private RoomEquipmentType roomEquipmentType;
        private Article article;
        private Room room;

        public int Id { get; set; }

        public string ClassificationNumber { get; set; }

        public int ArticleId { get; set; }

        /// <summary>The article the occurrence is of; setting it sets <see cref="ArticleId"/>, which is what is saved.</summary>
        public override Article Article
        {
            get => article;
            set
            {
                article = value;
                ArticleId = value?.Id ?? 0;
            }
        }

        public int? RoomId { get; set; }

        /// <summary>The room the occurrence is in, when read with it; setting it sets <see cref="RoomId"/>, which is what is saved.</summary>
        public Room Room
        {
            get => room;
            set
            {
                room = value;
                RoomId = value?.Id;
            }
        }

        /// <summary>The equipment list of the room the occurrence is on (with <see cref="RoomId"/>).</summary>
        public int? EquipmentListTypeId { get; set; }

        /// <summary>The occurrence this one was split off from; null for an occurrence of its own.</summary>
        public int? ParentOccurrenceId { get; set; }

        public decimal Quantity { get; set; }

        public decimal ExistingQuantity { get; set; }

        /// <summary>The id of the occurrence's primary system; 0 when it has none.</summary>
        public int PrimarySystemId { get; set; }

        /// <summary>
        /// The systems the occurrence was made a member of (rows of system_occurrence_map, which
        /// the caller writes); not read with the occurrence.
        /// </summary>
        public List<System> MemberOfSystems { get; set; }

        /// <summary>Whether a system stands for this occurrence (tdb_system.system_component_id); read only.</summary>
        public bool IsSystemComponent { get; set; }

        public bool IsSubOccurrence => ParentOccurrenceId.HasValue;

        /// <summary>The text that names the occurrence to the user: its number.</summary>
        public string Label => ClassificationNumber;

        /// <summary>
        /// The room and equipment list the occurrence is on; setting it sets (or, with null, clears)
        /// <see cref="RoomId"/> and <see cref="EquipmentListTypeId"/>, which are what is saved.
        /// </summary>
        public RoomEquipmentType RoomEquipmentType
        {
            get => roomEquipmentType;
            set
            {
                roomEquipmentType = value;
                RoomId = value?.Room.Id;
                EquipmentListTypeId = value?.EquipmentListType.Id;
            }
        }
    }
}
