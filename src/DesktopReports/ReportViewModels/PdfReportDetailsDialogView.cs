using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Frontend.WPF.Dialogs;

namespace Desktop.Reports
{
    /// <summary>
    /// The report details dialog: the report's name and
    /// the options it was requested with, and a button that builds the report and closes the dialog.
    /// Its view model is the DataContext.
    /// </summary>
    public class PdfReportDetailsDialogView : DialogWindow
    {
        public PdfReportDetailsDialogView(PdfReportDetailsDialogViewModel viewModel)
        {
            DataContext = viewModel;
            Title = Languages.Language.GetLang("LANG_REPORT");
            Width = 420;
            Height = 300;

            var name = new TextBlock { Margin = new Thickness(8), FontWeight = FontWeights.Bold };
            name.SetBinding(TextBlock.TextProperty, new Binding(nameof(PdfReportDetailsDialogViewModel.Name)) { Mode = BindingMode.OneWay });

            var options = new ListView { Margin = new Thickness(8, 0, 8, 8) };
            options.SetBinding(ItemsControl.ItemsSourceProperty,
                new Binding(nameof(PdfReportDetailsDialogViewModel.ContentVm) + "." + nameof(PdfReportContentViewModel.ExtraFieldValues)));
            var columns = new GridView();
            columns.Columns.Add(new GridViewColumn { Header = Languages.Language.GetLang("LANG_NAME"), DisplayMemberBinding = new Binding("Key") });
            columns.Columns.Add(new GridViewColumn { DisplayMemberBinding = new Binding("Value") });
            options.View = columns;

            var run = new Button { Content = Languages.Language.GetLang("LANG_OK"), IsDefault = true, Margin = new Thickness(8, 0, 8, 8), MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right };
            run.SetBinding(ButtonBase.CommandProperty, new Binding(nameof(PdfReportDetailsDialogViewModel.RunCommand)));
            run.Click += (sender, args) => DialogResult = true;

            var content = new DockPanel();
            DockPanel.SetDock(name, Dock.Top);
            DockPanel.SetDock(run, Dock.Bottom);
            content.Children.Add(name);
            content.Children.Add(run);
            content.Children.Add(options);
            Content = content;
        }
    }
}
