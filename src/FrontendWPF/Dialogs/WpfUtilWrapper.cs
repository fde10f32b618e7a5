/*
 * Implements IWpfUtilWrapper by delegating to DialogHelper's static methods. A supplied
 * GetMainWindow delegate gives the owner for the view-model overload.
 */
using System.Windows;
using Frontend.Infrastructure;
using Frontend.WPF.ViewModels;

namespace Frontend.WPF.Dialogs
{
    using ViewModel = Frontend.WPF.ViewModels.ViewModel;

    public class WpfUtilWrapper : IWpfUtilWrapper
    {
        private readonly GetMainWindow mainWindowSource;

        public WpfUtilWrapper(GetMainWindow mainWindowSource)
        {
            this.mainWindowSource = mainWindowSource;
        }

        public bool ShowDialog(Window win)
        {
            return DialogHelper.ShowDialog(win).GetValueOrDefault();
        }

        public bool ShowDialog(Window win, ViewModel viewModel, bool setOwner)
        {
            return DialogHelper.ShowDialog(win, viewModel, setOwner);
        }

        public bool ShowDialog(Window win, ViewModel viewModel)
        {
            // The owner comes from the injected delegate, not from GaltenixClient.Current.
            win.Owner = mainWindowSource();
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Passes setOwner false so that DialogHelper keeps this owner. The fade darkens that
            // owner while the dialog is open.
            return FadeHelper.Show(() => DialogHelper.ShowDialog(win, viewModel, false), win, win.Owner);
        }
    }
}
