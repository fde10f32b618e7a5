// Stands in for TaskDialogInterop.TaskDialog (no registry serves it here): the task dialog shown as
// a plain WPF window with icon, main instruction, content, expandable details, verification check
// box, common and custom buttons.
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace TaskDialogInterop
{
    public static class TaskDialog
    {
        public static TaskDialogResult Show(TaskDialogOptions options)
        {
            var result = TaskDialogSimpleResult.None;
            int? customResult = null;

            var window = new Window
            {
                Title = options.Title ?? string.Empty,
                SizeToContent = SizeToContent.WidthAndHeight,
                MinWidth = 320,
                MaxWidth = 640,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = options.Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Owner = options.Owner ?? ActiveWindow()
            };

            var root = new DockPanel { Margin = new Thickness(12) };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);

            CheckBox verification = null;
            if (!string.IsNullOrEmpty(options.VerificationText))
            {
                verification = new CheckBox { Content = options.VerificationText, Margin = new Thickness(0, 12, 0, 0) };
                DockPanel.SetDock(verification, Dock.Bottom);
                root.Children.Add(verification);
            }

            var icon = CreateIcon(options.MainIcon);
            if (icon != null)
            {
                icon.Margin = new Thickness(0, 0, 12, 0);
                icon.VerticalAlignment = VerticalAlignment.Top;
                DockPanel.SetDock(icon, Dock.Left);
                root.Children.Add(icon);
            }

            var texts = new StackPanel();
            if (!string.IsNullOrEmpty(options.MainInstruction))
            {
                texts.Children.Add(new TextBlock { Text = options.MainInstruction, FontWeight = FontWeights.Bold, FontSize = 14, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) });
            }
            if (!string.IsNullOrEmpty(options.Content))
            {
                texts.Children.Add(new TextBlock { Text = options.Content, TextWrapping = TextWrapping.Wrap });
            }
            if (!string.IsNullOrEmpty(options.ExpandedInfo))
            {
                texts.Children.Add(new Expander
                {
                    Header = "Details",
                    Margin = new Thickness(0, 8, 0, 0),
                    Content = new TextBox { Text = options.ExpandedInfo, IsReadOnly = true, TextWrapping = TextWrapping.Wrap, MaxHeight = 300, VerticalScrollBarVisibility = ScrollBarVisibility.Auto }
                });
            }
            root.Children.Add(texts);

            void AddButton(string text, TaskDialogSimpleResult buttonResult, int? customIndex, bool isDefault, bool isCancel)
            {
                var button = new Button { Content = text, MinWidth = 75, Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(8, 2, 8, 2), IsDefault = isDefault, IsCancel = isCancel };
                button.Click += (sender, args) =>
                {
                    result = buttonResult;
                    customResult = customIndex;
                    window.DialogResult = buttonResult != TaskDialogSimpleResult.Cancel;
                };
                buttons.Children.Add(button);
            }

            var customButtons = options.CustomButtons ?? new string[0];
            for (var i = 0; i < customButtons.Length; i++)
            {
                AddButton(customButtons[i], TaskDialogSimpleResult.Command, i, i == 0, false);
            }

            foreach (var (text, buttonResult) in CommonButtons(options.CommonButtons, customButtons.Length > 0))
            {
                AddButton(text, buttonResult, null, customButtons.Length == 0 && buttons.Children.Count == 0,
                    buttonResult == TaskDialogSimpleResult.Cancel || buttonResult == TaskDialogSimpleResult.Close);
            }

            window.Content = root;
            window.ShowDialog();

            return new TaskDialogResult(result, verification?.IsChecked ?? false, customResult);
        }

        /// <summary>
        /// With custom buttons and no common ones the dialog still gets a way out (Close in
        /// TaskDialogInterop's own form); with neither it gets OK.
        /// </summary>
        private static IEnumerable<(string, TaskDialogSimpleResult)> CommonButtons(TaskDialogCommonButtons commonButtons, bool hasCustomButtons)
        {
            switch (commonButtons)
            {
                case TaskDialogCommonButtons.Ok:
                    yield return ("OK", TaskDialogSimpleResult.Ok);
                    break;
                case TaskDialogCommonButtons.OkCancel:
                    yield return ("OK", TaskDialogSimpleResult.Ok);
                    yield return ("Cancel", TaskDialogSimpleResult.Cancel);
                    break;
                case TaskDialogCommonButtons.YesNo:
                    yield return ("Yes", TaskDialogSimpleResult.Yes);
                    yield return ("No", TaskDialogSimpleResult.No);
                    break;
                case TaskDialogCommonButtons.YesNoCancel:
                    yield return ("Yes", TaskDialogSimpleResult.Yes);
                    yield return ("No", TaskDialogSimpleResult.No);
                    yield return ("Cancel", TaskDialogSimpleResult.Cancel);
                    break;
                case TaskDialogCommonButtons.RetryCancel:
                    yield return ("Retry", TaskDialogSimpleResult.Retry);
                    yield return ("Cancel", TaskDialogSimpleResult.Cancel);
                    break;
                case TaskDialogCommonButtons.Close:
                    if (!hasCustomButtons) yield return ("Close", TaskDialogSimpleResult.Close);
                    break;
                default:
                    if (!hasCustomButtons) yield return ("OK", TaskDialogSimpleResult.Ok);
                    break;
            }
        }

        private static System.Windows.Controls.Image CreateIcon(VistaTaskDialogIcon icon)
        {
            Icon systemIcon;
            switch (icon)
            {
                case VistaTaskDialogIcon.Warning: systemIcon = SystemIcons.Warning; break;
                case VistaTaskDialogIcon.Error: systemIcon = SystemIcons.Error; break;
                case VistaTaskDialogIcon.Information: systemIcon = SystemIcons.Information; break;
                case VistaTaskDialogIcon.Shield: systemIcon = SystemIcons.Shield; break;
                default: return null;
            }

            var source = Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            return new System.Windows.Controls.Image { Source = source, Width = 32, Height = 32 };
        }

        private static Window ActiveWindow()
        {
            if (Application.Current == null) return null;
            foreach (Window window in Application.Current.Windows)
            {
                if (window.IsActive) return window;
            }
            return Application.Current.MainWindow;
        }
    }
}
