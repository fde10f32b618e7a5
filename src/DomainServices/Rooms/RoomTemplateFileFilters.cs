using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services.Rooms
{
  public static class RoomTemplateFileFilters
  {
    /// <summary>
    /// Gets a filter for filtering RoomTemplateFile to only return files belonging to the template of the given room.
    /// </summary>
    public static DbFilter FilterByRoomTemplateId(this Room room) => FilterByRoomTemplateId(room.RdsTemplateId ?? -1);

    /// <summary>
    /// Gets a filter for filtering RoomTemplateFile to only return files belonging to the given room template.
    /// </summary>
    public static DbFilter FilterByRoomTemplateId(int roomTemplateId)
    {
      // Matches on room_id in the template map, which here holds the template id.
      return new DbFilter("standard_room_file.fileid IN (SELECT fileid from standard_room_file_map WHERE room_id = :id)",
        new ParamDictionary {{"id", roomTemplateId}});
    }
  }
}
