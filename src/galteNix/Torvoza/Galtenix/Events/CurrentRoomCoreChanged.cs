/*
 * Holds one AbstractRoom, passed to the constructor or assigned later through the settable Room
 * property.
 */
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Events
{
    public class CurrentRoomCoreChanged
    {
        public virtual AbstractRoom Room { get; set; }

        public CurrentRoomCoreChanged() { }
        public CurrentRoomCoreChanged(AbstractRoom oRoom) { Room = oRoom;  }
    }
}
