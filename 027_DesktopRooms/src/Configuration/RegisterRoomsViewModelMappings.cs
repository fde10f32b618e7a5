using Desktop.Common.LazyTreeViews;
using Desktop.Common.ModuleRegistration;
using Desktop.Common.ViewModels;
using Domain;

namespace Desktop.Rooms.Configuration
{
    /// <summary>
    /// Links the room-level tree pane (which the room-level commands focus) and the room-level
    /// navigation pane to the room levels they show.
    /// </summary>
    public class RegisterRoomsViewModelMappings : INeedToRegisterViewModelMappings
    {
        public void RegisterViewModelMappings()
        {
            ViewModelMapper.AddViewModelTypeMapping(typeof(RoomLevelTreeViewModel), typeof(RoomLevel));
            ViewModelMapper.AddViewModelTypeMapping(typeof(ViewModels.RoomLevelLazyNavigationPaneViewModel), typeof(RoomLevel));
        }
    }
}
