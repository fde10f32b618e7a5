using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services.Rooms
{
  public static class RoomLevelFileFilters
  {
    /// <summary>
    /// Gets a filter for filtering RoomLevelFile to only return files belonging to the given room level.
    /// </summary>
    public static DbFilter FilterByRoomLevel(this RoomLevel roomLevel)
    {
      // The RoomLevel is dereferenced, so null throws.
      return FilterByRoomLevelId(roomLevel.Id);
    }

    /// <summary>
    /// Gets a filter for filtering RoomLevelFile to only return files belonging to the given room level.
    /// </summary>
    public static DbFilter FilterByRoomLevelId(int roomLevelId)
    {
      // The level id is bound as a parameter; an unknown id yields no files.
      return new DbFilter("fileid IN (SELECT fileid from room_function_structure_file_map WHERE level_id = :id)",
        new ParamDictionary { { "id", roomLevelId } });
    }
  }
}
