/*
 * Implements that contract by passing each RoomNameDescription straight to an injected persister,
 * holding no other state.
 */
using Domain;
using Infrastructure.ORM.Persistence;

namespace Domain.Services.Rooms
{
    public class RoomNameDescriptionService : IRoomNameDescriptionService
    {
        private readonly IDbItemPersister<RoomNameDescription> persister;

        public RoomNameDescriptionService(IDbItemPersister<RoomNameDescription> persister)
        {
            this.persister = persister;
        }

        public bool CreateRoomNameDescription(RoomNameDescription itemToPersist)
        {
            // The result is whatever Save returns, and the item is not checked or altered first.
            return persister.Save(itemToPersist);
        }
    }
}
