using Domain;
using Infrastructure.ORM.DataAccessLayer;
using Infrastructure.ORM.Helpers;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.DataAccessLayer.PropertyRestriction;

namespace Domain.Services.Rooms
{
    /// <summary>
    /// Service contract for storing new room name and description records.
    /// </summary>
    public interface IRoomNameDescriptionService
    {
        /// <summary>
        /// Returns true when the record was saved.
        /// </summary>
        bool CreateRoomNameDescription(RoomNameDescription itemToPersist);
    }
}
