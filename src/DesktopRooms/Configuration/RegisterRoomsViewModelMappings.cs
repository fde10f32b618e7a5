using Desktop.Common.ModuleRegistration;
using Desktop.Common.ViewModels;
using Domain;

namespace Desktop.Rooms.Configuration
{
    /// <summary>
    /// Links the room-level navigation pane (which the room-level commands focus) and the room and
    /// room-template lists to the items they show.
    /// </summary>
    public class RegisterRoomsViewModelMappings : INeedToRegisterViewModelMappings
    {
        public void RegisterViewModelMappings()
        {
            ViewModelMapper.AddViewModelTypeMapping(typeof(ViewModels.RoomLevelLazyNavigationPaneViewModel), typeof(RoomLevel));
            ViewModelMapper.AddViewModelTypeMapping(typeof(ViewModels.RoomListViewModel), typeof(Room));
            ViewModelMapper.AddViewModelTypeMapping(typeof(ViewModels.RoomTemplateListViewModel), typeof(RoomTemplate));
        }
    }
}
