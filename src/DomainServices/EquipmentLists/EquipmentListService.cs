using System.Collections.Generic;
using Infrastructure.Data;

namespace Domain.Services.EquipmentLists
{
  /// <summary>
  /// Works on the equipment lists of rooms (room_equipment_type) through the database's own
  /// functions.
  /// </summary>
  public class EquipmentListService
  {
    private readonly ISqlExecuter executer;

    public EquipmentListService(ISqlExecuter executer)
    {
      this.executer = executer;
    }

    /// <summary>
    /// Gives each room a unique equipment list of the kind (create_unique_equipment). True when
    /// it succeeded for every room; it stops at the first room that fails.
    /// </summary>
    public bool CreateUnique(IEnumerable<Room> rooms, EquipmentListType type)
    {
      foreach (var room in rooms)
      {
        var result = executer.ExecuteQuery("SELECT create_unique_equipment(:room_id, :equipment_list_type_id)",
          new ParamDictionary { { "room_id", room.Id }, { "equipment_list_type_id", type.Id } });
        if (!result.Success)
          return false;
      }
      return true;
    }
  }
}
