using Desktop.Common.LazyTreeViews;
using Desktop.Common.ModuleRegistration;
using Desktop.Common.ViewModels;
using Domain;

namespace Desktop.Rooms.Configuration
{
    /// <summary>
    /// Links the room-level tree pane (which the room-level commands focus) to the room levels it
    /// shows.
    /// </summary>
    public class RegisterRoomsViewModelMappings : INeedToRegisterViewModelMappings
    {
        public void RegisterViewModelMappings()
        {
            ViewModelMapper.AddViewModelTypeMapping(typeof(RoomLevelTreeViewModel), typeof(RoomLevel));
        }
    }
}
