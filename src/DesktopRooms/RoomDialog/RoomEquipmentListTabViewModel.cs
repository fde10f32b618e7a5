using System.Collections.Generic;
using Desktop.Common.Events;
using Domain;
using Frontend.WPF.ViewModels;

namespace Desktop.Rooms.RoomDialog
{
    /// <summary>
    /// A room dialog tab showing the room's equipment list of one kind: the room's occurrences of that
    /// equipment list type (article and quantity). The dialog has one such tab a list type.
    /// </summary>
    public class RoomEquipmentListTabViewModel : ViewModel, ITabsViewModel, IEquipmentListTab
    {
        private readonly EquipmentListType listType;
        private IList<Occurrence> occurrences = new List<Occurrence>();

        public RoomEquipmentListTabViewModel(EquipmentListType listType)
        {
            this.listType = listType;
        }

        public RoomDialogTabType TabType => RoomDialogTabType.EquipmentList;

        public int EquipmentListId => listType.Id;

        public string Header => listType.Name;

        public IList<Occurrence> Occurrences
        {
            get => occurrences;
            set => SetProperty(ref occurrences, value);
        }
    }

    /// <summary>
    /// The room dialog's equipment-type list tab: each kind of equipment list with how the room holds
    /// it (none, unique, from its template).
    /// </summary>
    public class RoomEquipmentTypeListTabViewModel : ViewModel, ITabsViewModel
    {
        private readonly IList<EquipmentListType> listTypes;
        private IList<KeyValuePair<string, EquipmentStatus>> lists = new List<KeyValuePair<string, EquipmentStatus>>();

        public RoomEquipmentTypeListTabViewModel(IList<EquipmentListType> listTypes)
        {
            this.listTypes = listTypes;
        }

        public RoomDialogTabType TabType => RoomDialogTabType.EquipmentTypeList;

        public string Header => Languages.Language.GetLang("LANG_EQUIPMENT_LISTS");

        /// <summary>The list types by name, with the room's status of each.</summary>
        public IList<KeyValuePair<string, EquipmentStatus>> Lists
        {
            get => lists;
            private set => SetProperty(ref lists, value);
        }

        public Room Room
        {
            set
            {
                var shown = new List<KeyValuePair<string, EquipmentStatus>>();
                if (value != null)
                {
                    foreach (var listType in listTypes)
                        shown.Add(new KeyValuePair<string, EquipmentStatus>(listType.Name, value.GetRoomEquipmentStatus(listType)));
                }
                Lists = shown;
            }
        }
    }
}
