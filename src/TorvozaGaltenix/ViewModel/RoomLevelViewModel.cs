/*
 * Tree node wrapping one RoomLevel, which it exposes as its data object and labels by its
 * NameAndNumber.
 */
using Domain;
using Frontend.Controls.WPF.TreeView;

namespace Torvoza.Galtenix.ViewModel
{
    public class RoomLevelViewModel : TreeViewItemViewModel
    {
        private readonly RoomLevel level;

        public RoomLevelViewModel(RoomLevel level)
        {
            this.level = level;
        }

        public override object DataObject => level;

        public override string Label => level.NameAndNumber;
    }
}
