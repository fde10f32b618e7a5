using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Graph.ViewModel
{
    /// <summary>
    /// The planner's tree of room levels and rooms; its items keep it (TreeViewItemViewModel), and
    /// nothing calls its members.
    /// </summary>
    public class TreeViewViewModel
    {
    }

    /// <summary>
    /// A room in the planner's tree.
    /// </summary>
    public class RoomItemViewModel : TreeViewItemViewModel
    {
        public RoomItemViewModel(TreeViewViewModel treeViewVM, TreeViewItemViewModel parent, Room room)
            : base(treeViewVM, parent, false)
        {
            Room = room;
        }

        public Room Room { get; }

        public override object DataObject => Room;

        public override string Label => Room.Label;
    }

    /// <summary>
    /// A room level in the planner's tree.
    /// </summary>
    public class RoomLevelItemViewModel : TreeViewItemViewModel
    {
        public RoomLevelItemViewModel(TreeViewViewModel treeViewVM, TreeViewItemViewModel parent, RoomLevel roomLevel)
            : base(treeViewVM, parent, false)
        {
            RoomLevel = roomLevel;
        }

        public RoomLevel RoomLevel { get; }

        public override object DataObject => RoomLevel;

        public override string Label => RoomLevel.Label;
    }
}
