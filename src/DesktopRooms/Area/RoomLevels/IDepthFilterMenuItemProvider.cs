/*
 * Contract for supplying the menu items of a depth filter.
 */
namespace Desktop.Rooms.Area.RoomLevels
{
    using System.Collections.Generic;

    public interface IDepthFilterMenuItemProvider
    {
        IList<object> MenuItems { get; }
    }
}
