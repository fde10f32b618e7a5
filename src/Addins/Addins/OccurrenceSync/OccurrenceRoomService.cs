/*
 * Links an occurrence to a room's equipment list of a given type and saves the change. If the room
 * has no list of that type, one is created first. The reverse method clears the link and saves.
 * Both return the saved occurrence or a localized error.
 */
using Domain;
using Domain.Services.EquipmentLists;
using Infrastructure.Extensions;
using Infrastructure.ORM.Persistence;
using Infrastructure.Syntax;
using Integration.Concepts.Components.Services;
using Languages;
using System.Linq;


namespace AddIns.OccurrenceSync
{
  public class OccurrenceRoomService : IOccurrenceRoomService
  {
    private readonly EquipmentListService equipmentListService;
    private readonly IDbItemPersister<Occurrence> persister;
    private readonly IItemCache cache;


    public OccurrenceRoomService(EquipmentListService equipmentListService, IDbItemPersister<Occurrence> persister, IItemCache cache)
    {
      this.equipmentListService = equipmentListService;
      this.persister = persister;
      this.cache = cache;
    }


    public Result<Occurrence> SetRoomRelationForOccurrence(Occurrence occurrence, Room room, int equipmentListTypeId)
    {
      // Single throws if the cache holds no type with this id, or more than one.
      var type = cache.Items<EquipmentListType>().Single(t => t.Id == equipmentListTypeId);
      if (room.GetRoomEquipmentStatus(type) == EquipmentStatus.NoEquipmentList)
      {
        // Only a room with status NoEquipmentList gets a new list; other statuses go straight to
        // linking.
        if (!equipmentListService.CreateUnique(new[] {room}, type))
        {
          return Result<Occurrence>.Error(string.Format(Languages.Language.GetLang("LANG_CREATE_EQUIPMENT_LIST_FAILED_FORMAT"), type.Name, room.FunctionNumberAndName));
        }
      }
      
      occurrence.RoomEquipmentType = new RoomEquipmentType(room, type);

      // The link is persisted only here; if the save fails, the occurrence still holds the new
      // RoomEquipmentType in memory.
      if (!persister.Save(occurrence))
      {
        return Result<Occurrence>.Error(Languages.Language.GetLang("LANG_CREATE_OCCURRENCE_FAILED"));
      }

      return Result<Occurrence>.OK(occurrence);
    }


    public Result<Occurrence> RemoveRoomRelationForOccurrence(Occurrence occurrence)
    {
      // Setting null removes the room and type link; the save below persists it.
      occurrence.RoomEquipmentType = null;

      if (!persister.Save(occurrence))
      {
        return Result<Occurrence>.Error(Languages.Language.GetLang("LANG_CREATE_OCCURRENCE_FAILED"));
      }

      return Result<Occurrence>.OK(occurrence);
    }
  }
}
