using Desktop.Common.MainViews;

namespace Galtenix.Client.MainViews
{
    /// <summary>
    /// The module of a custom main view; ViewConfigurationType tells which configuration made it.
    /// </summary>
    public interface ICustomModule : IModule
    {
    }
}
