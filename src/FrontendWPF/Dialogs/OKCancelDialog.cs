using System.Windows;
using System.Windows.Controls;
using Frontend.WPF.ViewModels;

namespace Frontend.WPF.Dialogs
{
    using ViewModel = Frontend.WPF.ViewModels.ViewModel;

    /// <summary>
    /// A dialog window showing a control above an OK and a Cancel button. OK sets the dialog result
    /// (of the window and of the control's view model) to true, Cancel to false.
    /// </summary>
    public class OKCancelDialog : DialogWindow
    {
        public OKCancelDialog(UserControl content)
        {
            var okButton = new Button { Content = "OK", IsDefault = true, MinWidth = 80, Margin = new Thickness(4) };
            var cancelButton = new Button { Content = Cancel, IsCancel = true, MinWidth = 80, Margin = new Thickness(4) };
            okButton.Click += (sender, args) => Finish(true);
            cancelButton.Click += (sender, args) => Finish(false);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);

            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(content);
            Content = panel;
        }

        private const string Cancel = "Cancel";

        private void Finish(bool result)
        {
            if (DataContext is ViewModel viewModel)
                viewModel.DialogResult = result;
            DialogResult = result;
        }
    }
}
