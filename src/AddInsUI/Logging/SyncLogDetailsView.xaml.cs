/*
 * WPF user control code-behind whose constructor only loads the layout declared in its XAML.
 */
#region

using System.Windows.Controls;

#endregion

namespace AddIns.UI.Logging
{
    public partial class SyncLogDetailsView : UserControl
    {
        public SyncLogDetailsView()
        {
            InitializeComponent();
        }
    }
}
