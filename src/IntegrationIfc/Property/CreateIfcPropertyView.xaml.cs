using System.Windows;
using Frontend.WPF.ViewModels;

namespace Integration.Ifc.Property
{
    /// <summary>
    /// The window of CreateIfcPropertyViewModel; it closes when its view model does.
    /// </summary>
    public partial class CreateIfcPropertyView : Window
    {
        public CreateIfcPropertyView()
        {
            InitializeComponent();
            DataContextChanged += (sender, args) => (args.NewValue as ViewModel)?.LegacyAddCloseHandler(Close);
        }
    }
}
