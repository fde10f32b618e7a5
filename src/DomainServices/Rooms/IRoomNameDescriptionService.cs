/*
 * Declares the contract for storing a new RoomNameDescription and getting back a bool result.
 */
using Domain;
using Infrastructure.ORM.Persistence;

namespace Domain.Services.Rooms
{
    public interface IRoomNameDescriptionService
    {
        bool CreateRoomNameDescription(RoomNameDescription itemToPersist);
    }
}
