/*
 * Code-behind for the dialog window that lists integrity rule check results; its constructor only
 * loads the XAML-defined content.
 */
using Frontend.WPF.Dialogs;
using Desktop.Rooms.ViewModels;
using Frontend.WPF.Windows.Theme;
using Languages;

namespace Desktop.Rooms.IntegrityRules
{
    /// <summary>
    /// Interaction logic for IntegrityRuleCheckResultListView.xaml
    /// </summary>
    public partial class IntegrityRuleCheckResultListView : DialogWindow
    {
        public IntegrityRuleCheckResultListView()
        {
            this.InitializeComponent();
        }
    }
}
