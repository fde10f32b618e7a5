using System.Windows;
using Domain;
using Infrastructure;

namespace Galtenix.Client
{
    /// <summary>
    /// Creates the main window for the project logged in to; its title names the program, its
    /// version and the project.
    /// </summary>
    public sealed class ClientMainWindowFactory
    {
        private readonly IProject project;

        public ClientMainWindowFactory(IProject project)
        {
            this.project = project;
        }

        public Window Create()
        {
            return new ClientMainWindow($"galteNix {GaltenixInfo.GetVersion()} - {project.Id} ({project.DatabaseName}@{project.ServerName})");
        }
    }
}
