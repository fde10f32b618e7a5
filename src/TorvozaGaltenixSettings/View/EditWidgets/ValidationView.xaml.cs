using System.Windows.Controls;
using Frontend.WPF.View;

namespace Torvoza.Galtenix.Settings.View.EditWidgets
{
    /// <summary>
    /// Lists a widget's validation errors (ValidationViewModel); hidden while the value is valid.
    /// </summary>
    public partial class ValidationView : UserControl, IView
    {
        public ValidationView()
        {
            InitializeComponent();
        }
    }
}
