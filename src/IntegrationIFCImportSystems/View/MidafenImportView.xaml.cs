using System.Windows;
using System.Windows.Controls;

namespace Integration.IFCImport.Systems.View
{
    /// <summary>
    /// Interaction logic for MidafenImportView.xaml
    /// </summary>
    public partial class MidafenImportView : UserControl
    {
        /// <summary>
        /// When its view model closes, the window the view sits in closes.
        /// </summary>
        public MidafenImportView()
        {
            InitializeComponent();
            DataContextChanged += (sender, args) =>
            {
                if (args.NewValue is Frontend.WPF.ViewModels.ViewModel viewModel)
                    viewModel.LegacyAddCloseHandler(() => Window.GetWindow(this)?.Close());
            };
        }
    }
}
