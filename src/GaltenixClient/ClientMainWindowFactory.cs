using System.Windows;
using Desktop.Common.MainViews;
using Domain;
using Infrastructure;
using Frontend.Infrastructure.DI;

namespace Galtenix.Client
{
    /// <summary>
    /// Creates the main window for the project logged in to; its title names the program, its
    /// version and the project; it shows the main views the module registration added.
    /// </summary>
    public sealed class ClientMainWindowFactory
    {
        private readonly IProject project;
        private readonly IModuleManager moduleManager;

        public ClientMainWindowFactory(IProject project, IModuleManager moduleManager)
        {
            this.project = project;
            this.moduleManager = moduleManager;
        }

        public Window Create()
        {
            return new ClientMainWindow($"galteNix {GaltenixInfo.GetVersion()} - {project.Id} ({project.DatabaseName}@{project.ServerName})",
                moduleManager, viewType => (UIElement)Container.Instance.Get(viewType));
        }
    }
}
