namespace Domain.Services.Rooms
{
    using global::System.Collections.Generic;

    public interface IRoomDeletionService
    {
        /// <summary>
        /// Deletes the given rooms as one call and reports success as a bool.
        /// </summary>
        bool DeleteRooms(IEnumerable<Room> rooms);
    }
}
