using Infrastructure.Extensions;
using Infrastructure.ORM.Persistence;
using System.Collections.Generic;

namespace Domain.Services.Rooms
{
    /// <summary>
    /// Deletes room rows in one transaction: either all of them go or none does (the room's
    /// equipment-list rows and file links go with it; a room still holding occurrences is refused
    /// by the database).
    /// </summary>
    public class RoomDeletionService : IRoomDeletionService
    {
        private readonly IMultiDbItemPersisterFactory persisterFactory;

        public RoomDeletionService(IMultiDbItemPersisterFactory persisterFactory)
        {
            this.persisterFactory = persisterFactory;
        }

        public bool DeleteRooms(IEnumerable<Room> rooms)
        {
            if (rooms == null || rooms.Empty())
            {
                return false;
            }

            return persisterFactory.Get<Room>().Delete(rooms);
        }
    }
}
