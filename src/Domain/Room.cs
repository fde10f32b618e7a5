using System;
using System.Linq;

namespace Domain
{
    /// <summary>A room of the project, placed on a room level (a room found only in Bimplus is made on none).</summary>
    public class Room : GenericRoom, ISupportImage, ISupportFile<RoomFile>
    {
        public int? LevelId { get; set; }

        /// <summary>
        /// The project the room belongs to, read through its level (room_function_structure);
        /// a room without a level keeps its project itself (room_project_id).
        /// </summary>
        public string ProjectId { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// Whether the room is part of the room programme: the programme gives it its programmed
        /// area (programmed_sqm); a room taken only from a model has none.
        /// </summary>
        public bool InRoomProgram { get; set; }

        /// <summary>The room's actual (designed) area in sqm (actual_sqm).</summary>
        public decimal? DesignedArea { get; set; }

        /// <summary>
        /// The room's equipment lists as read: "listTypeId:status" pairs joined with commas
        /// (room_equipment_type), null when it has none.
        /// </summary>
        public string EquipmentLists { get; set; }

        public string FunctionNumberAndName => RoomFunctionNumber + " " + Name;

        /// <summary>How the room has an equipment list of the given kind, as it was read.</summary>
        public EquipmentStatus GetRoomEquipmentStatus(EquipmentListType type)
        {
            var entry = (EquipmentLists ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(':'))
                .FirstOrDefault(pair => pair[0] == type.Id.ToString());
            return entry == null ? EquipmentStatus.NoEquipmentList : (EquipmentStatus)int.Parse(entry[1]);
        }
    }
}
