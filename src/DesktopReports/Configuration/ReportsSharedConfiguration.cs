/*
 * Registers the list exporter and the spreadsheet wrapper when the module loads. The wrapper is
 * bound in singleton scope, and ListExporter reaches it through a factory delegate.
 */
using Desktop.Reports.ExcelExport;
using Frontend.Controls.WPF.Lists;
using Frontend.Infrastructure.DI;

namespace Desktop.Reports.Configuration
{
    public class ReportsSharedConfiguration : IoCModule
    {
        public override void Load()
        {
            Bind<IListExporter>().To<ListExporter>();
            // One chooser of the spreadsheet target for the application.
            Bind<Integration.Office.ICurrentSpreadSheetWrapper>().To<Integration.Office.CurrentSpreadSheetWrapper>().InSingletonScope();
        }
    }
}
