using AddIns.OccurrenceSync;
using Frontend.Infrastructure.DI;
using Integration.Concepts.Components.Services;

namespace AddIns.UI.Configuration
{
    /// <summary>
    /// The bindings of the add-ins' own services.
    /// </summary>
    public class AddInsUiNinjectConfiguration : IoCModule
    {
        public override void Load()
        {
            Bind<IOccurrenceRoomService>().To<OccurrenceRoomService>();
        }
    }
}
