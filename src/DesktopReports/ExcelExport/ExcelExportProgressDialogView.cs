/*
 * Code-behind of the export progress dialog window, owned by the main window and not saving its
 * size.
 */
using Frontend.Infrastructure;
using Frontend.WPF.Dialogs;
using Frontend.WPF.View;

namespace Desktop.Reports.ExcelExport
{
    public partial class ExcelExportProgressDialogView : DialogWindow, IView
    {
        /// <summary>
        /// The owner delegate is invoked once here, so the owner is the main window current at
        /// construction.
        /// </summary>
        public ExcelExportProgressDialogView(GetMainWindow owner) : base(owner())
        {
            InitializeComponent();
            SaveSize = false;
        }
    }
}
