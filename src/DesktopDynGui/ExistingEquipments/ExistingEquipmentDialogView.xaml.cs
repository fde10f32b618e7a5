/*
 * Code-behind for the existing-equipment dialog window: it sets the title, loads the XAML, and
 * moves keyboard focus forward once the window has loaded.
 */
using System.Windows;
using System.Windows.Input;
using Desktop.Common.ExistingEquipments;
using Frontend.WPF;
using Frontend.WPF.Dialogs;

namespace Desktop.DynGui.ExistingEquipments
{
    public partial class ExistingEquipmentDialogView : DialogWindow, IExistingEquipmentDialogView
    {
        public ExistingEquipmentDialogView(string? title)
        {
            Title = title;
            // Required to initialize variables
            InitializeComponent();

            // Focus is moved in Loaded because the focusable elements of the visual tree exist
            // only after loading.
            Loaded += (sender, e) =>
                      {
                          MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                      };
        }
    }
}
