/*
 * Registers the ArchiCAD add-on through the shared Installer instance as a WPF command. It is
 * executable only while an installer exists and not every add-on is installed and up to date.
 * After registering, it calls the supplied refresh action so that bound commands re-query
 * CanExecute.
 */
#region

using Frontend.Infrastructure.Commands;
using Torvoza.Galtenix.Classes;
using System;
using System.Windows.Input;
using Action = System.Action;

#endregion

namespace Torvoza.Galtenix.AddOns.ArchiCAD
{
    public class InstallArchicadCommand : ICommand, ICanRaiseCanExecuteChanged
    {
        private readonly Action refreshAction;
        private readonly Installer archicadInstaller;
        public event EventHandler CanExecuteChanged;

        public InstallArchicadCommand(Action refreshAction)
        {
            this.refreshAction = refreshAction;
            archicadInstaller = Installer.GetInstance();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(object parameter)
        {
            return archicadInstaller != null && !archicadInstaller.AllAddOnInstalledAndUpToDate();
        }

        public void Execute(object parameter)
        {
            // Stops silently when there is no installer. If an add-on is already installed, it
            // continues only when EnsureArchiCADNotRunning returns true.
            if (archicadInstaller == null || (archicadInstaller.AnyAddOnInstalled() && !Installer.EnsureArchiCADNotRunning()))
            { return; }

            archicadInstaller.Register();
            refreshAction.Invoke(); // To update Commands CanExecute parameter
        }
    }
}
