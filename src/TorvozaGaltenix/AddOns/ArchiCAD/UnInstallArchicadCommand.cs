/*
 * Implements a WPF command that unregisters the ArchiCAD add-ons through the installer fetched
 * once at construction, then calls the caller's refresh callback. It is enabled only while some
 * add-on is installed, and the owner calls RaiseCanExecuteChanged so that bound controls query
 * this again.
 */
using System;
using System.Windows.Input;
using Frontend.Controls.WPF.Buttons;
using Frontend.Infrastructure.Commands;

namespace Torvoza.Galtenix.AddOns.ArchiCAD
{
    public class UnInstallArchicadCommand : ICommand, ICanRaiseCanExecuteChanged
    {
        private readonly Action refreshAction;
        private readonly Installer archicadInstaller;

        public UnInstallArchicadCommand(Action refreshAction)
        {
            this.refreshAction = refreshAction;
            archicadInstaller = Installer.GetInstance();
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(object parameter)
        {
            return archicadInstaller != null && archicadInstaller.AnyAddOnInstalled();
        }

        public void Execute(object parameter)
        {
            // Stops when add-ons are installed but the running-ArchiCAD check fails; with nothing
            // installed, it goes on to UnRegister without that check.
            if (archicadInstaller == null || (archicadInstaller.AnyAddOnInstalled() && !Installer.EnsureArchiCADNotRunning()))
            {
                return;
            }

            archicadInstaller.UnRegister();
            refreshAction.Invoke();
        }
    }
}
