using Frontend.Infrastructure.DI;

namespace AddIns.UI.Configuration
{
    /// <summary>
    /// Registers no services; Load is intentionally empty.
    /// </summary>
    public class AddInsUiNinjectConfiguration : IoCModule
    {
        public override void Load()
        {
        }
    }
}
