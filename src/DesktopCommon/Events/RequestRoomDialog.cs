using System.Collections.Generic;
using System.Linq;
using Domain;

namespace Desktop.Common.Events
{
    /// <summary>
    /// Requests the room dialog for a room (or room template), with the rooms it may step through
    /// and the tab to open on.
    /// </summary>
    public sealed class RequestRoomDialog<TRoom> where TRoom : AbstractRoom
    {
        public RequestRoomDialog(TRoom room, IEnumerable<TRoom> availableRooms)
            : this(room, availableRooms, RoomDialogTabType.GeneralInformation, 0, null)
        {
        }

        /// <param name="tabTypeId">For the equipment list tab: the id of the list to show.</param>
        /// <param name="occurrenceSelection">Occurrences to select once the dialog is shown, or null.</param>
        public RequestRoomDialog(TRoom room, IEnumerable<TRoom> availableRooms, RoomDialogTabType defaultTab, int tabTypeId, IList<Occurrence> occurrenceSelection)
        {
            Room = room;
            AvailableRooms = availableRooms?.ToList() ?? new List<TRoom>();
            DefaultTab = defaultTab;
            TabTypeId = tabTypeId;
            OccurrenceSelection = occurrenceSelection;
        }

        public TRoom Room { get; }
        public IEnumerable<TRoom> AvailableRooms { get; }
        public RoomDialogTabType DefaultTab { get; }
        public int TabTypeId { get; }
        public IList<Occurrence> OccurrenceSelection { get; }
    }

    /// <summary>
    /// Requests the room dialog by ids, for callers that hold no loaded rooms (the legacy windows);
    /// the listener loads the rooms and passes a <see cref="RequestRoomDialog{TRoom}"/> on.
    /// </summary>
    public sealed class RequestRoomDialogById<TRoom> where TRoom : AbstractRoom
    {
        public RequestRoomDialogById(int roomId, IEnumerable<int> availableRoomIds, RoomDialogTabType defaultTab, int tabTypeId, IList<Occurrence> occurrenceSelection)
        {
            RoomId = roomId;
            AvailableRoomIds = availableRoomIds;
            DefaultTab = defaultTab;
            TabTypeId = tabTypeId;
            OccurrenceSelection = occurrenceSelection;
        }

        public int RoomId { get; }
        /// <summary>Null when the dialog is not to step through rooms.</summary>
        public IEnumerable<int> AvailableRoomIds { get; }
        public RoomDialogTabType DefaultTab { get; }
        public int TabTypeId { get; }
        public IList<Occurrence> OccurrenceSelection { get; }
    }
}
