using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services.Rooms
{
  public static class RoomFileFilters
  {
    /// <summary>
    /// Gets a filter for filtering RoomFile to only return files belonging to the given room.
    /// </summary>
    public static DbFilter FilterByRoomId(int roomId)
    {
      // Prefixed with room_file, unlike the level and responsibility filters.
      return new DbFilter("room_file.fileid IN (SELECT fileid from room_file_map WHERE room_id = :id)",
        new ParamDictionary { { "id", roomId } });
    }
  }
}
