using Desktop.Rooms.Services;
using Frontend.Infrastructure.DI;

namespace Desktop.Rooms
{
    /// <summary>
    /// The bindings of the room services (found by Configure.DiscoverAndConfigure like every
    /// IoCModule of the program).
    /// </summary>
    public class DesktopRoomsModule : IoCModule
    {
        public override void Load()
        {
            Bind<ICompareOccurrencesService>().To<CompareOccurrencesService>();
            Bind<IMergeOccurrencesService>().To<MergeOccurrencesService>();
            Bind<Dialogs.ICopyOrMoveRoomLevelDialogService>().To<Dialogs.CopyOrMoveRoomLevelDialogService>();
        }
    }
}
