using System;
using System.Windows.Controls;
using System.Windows.Input;
using Frontend.WPF.View;

namespace Torvoza.Galtenix.Settings.View
{
    /// <summary>
    /// One entry of the settings menu (SettingsSubMenuEntryViewModel); tells of clicks and of the
    /// mouse entering or leaving it.
    /// </summary>
    public partial class SettingsSubMenuEntryView : UserControl, IView
    {
        public SettingsSubMenuEntryView()
        {
            InitializeComponent();
        }

        public event Action Clicked;
        public event Action<bool> Hover;

        private void OnClick(object sender, MouseButtonEventArgs e) => Clicked?.Invoke();

        private void OnMouseEnter(object sender, MouseEventArgs e) => Hover?.Invoke(true);

        private void OnMouseLeave(object sender, MouseEventArgs e) => Hover?.Invoke(false);
    }
}
