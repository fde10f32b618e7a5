using System.Collections.Generic;
using System.Linq;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Rooms.RoomDialog
{
    /// <summary>
    /// The room dialog of a room: the general information tab with the room's data sheet, one
    /// equipment list tab a list type, and the equipment-type list.
    /// </summary>
    public class RoomDialogViewModel : AbstractRoomDialogViewModel<Room>
    {
        private readonly IDbItemBuilderFactory items;
        private readonly List<RoomEquipmentListTabViewModel> equipmentLists;
        private readonly RoomEquipmentTypeListTabViewModel equipmentTypes;

        public RoomDialogViewModel(IDbItemBuilderFactory items, IWindowCacheProvider windowCaches, IRoomRdsFieldDataManager dataSheet)
            : base(Language.GetLang("LANG_ROOM"), windowCaches.RdsWindowCache, dataSheet)
        {
            this.items = items;
            var listTypes = items.Get<EquipmentListType>().Get().OrderBy(t => t.Id).ToList();
            equipmentLists = listTypes.Select(t => new RoomEquipmentListTabViewModel(t)).ToList();
            equipmentTypes = new RoomEquipmentTypeListTabViewModel(listTypes);
            equipmentLists.ForEach(Tabs.Add);
            Tabs.Add(equipmentTypes);
        }

        protected override void OnRoomLoaded(Room roomToShow)
        {
            var occurrences = roomToShow == null
                ? new List<Occurrence>()
                : items.Get<Occurrence>().Filter(f => f.Where(o => o.RoomId).IsEqualTo(roomToShow.Id)).Including(o => o.Article).Get();
            foreach (var list in equipmentLists)
                list.Occurrences = occurrences.Where(o => o.EquipmentListTypeId == list.EquipmentListId).ToList();
            equipmentTypes.Room = roomToShow;
        }
    }
}
