/*
 * Describes one room row in the room list and decides which filter types show it, using four
 * status values passed in at construction. Filter 1 reads nRFPStatus, 2 nEquipmentStatus, 3
 * nRoomCoreStatus and 4 nRoomSurfaceTreatmentStatus; the row passes when that value is above zero.
 */
using XSharp;
using XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
public class RoomlistItemDesc : ListItemDesc
    {
        protected int nRFPStatus;
        protected int nEquipmentStatus;
        protected int nRoomSurfaceTreatmentStatus;
        protected int nRoomCoreStatus;
        protected Room oRoom;
        protected __Usual lSkipChecksOnValidity;

        
        /// <summary>
        /// The row of a room in the room list: its name, and its requirements, equipment, surface
        /// finishes and room core statuses that the list's filters (IncludeItem) read.
        /// </summary>
        public RoomlistItemDesc(__Usual uRoom, string cName, int nRFPStatus, int nEquipmentStatus, int nRoomSurfaceTreatmentStatus, int nRoomCoreStatus)
            : base(cName)
        {
            // The room is unwrapped from a usual and cast, so uRoom must hold a Room.
            this.oRoom = (Room)__Usual.ToObject(uRoom);
            this.nRFPStatus = nRFPStatus;
            this.nEquipmentStatus = nEquipmentStatus;
            this.nRoomSurfaceTreatmentStatus = nRoomSurfaceTreatmentStatus;
            this.nRoomCoreStatus = nRoomCoreStatus;
        }

        public virtual Room Room { get { return this.oRoom; } }
        public virtual bool SkipChecksOnValidity { get { return (bool) this.lSkipChecksOnValidity; } }

        
        public override bool IncludeItem(int nType)
        {
            if (nType == 1)
            {
                if (this.nRFPStatus > 0)
                {
                    return true;
                }
                return false;
            }
            if (nType == 2)
            {
                if (this.nEquipmentStatus > 0)
                {
                    return true;
                }
                return false;
            }
            if (nType == 4)
            {
                if (this.nRoomSurfaceTreatmentStatus > 0)
                {
                    return true;
                }
                return false;
            }
            if (nType == 3)
            {
                if (this.nRoomCoreStatus > 0)
                {
                    return true;
                }
                return false;
            }
            // Any other filter type is reported through QOut and excludes the row.
            Functions.QOut("RoomListItemDesc:IncludeItem() unknown type: " + Functions.AsString((__Usual)nType));
            return false;
        }
    }
}
