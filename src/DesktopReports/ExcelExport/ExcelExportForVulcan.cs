/*
 * Runs a stored Excel export by id. It loads the export item through the container's item builder
 * and, if it exists, opens a progress dialog that runs the export service.
 */
using System.Windows;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Integration.Office;
using Container = Frontend.Infrastructure.DI.Container;

namespace Desktop.Reports.ExcelExport
{
    public static class ExcelExportForVulcan
    {
        public static void ExportToExcel(int id)
        {
            var dbItem = Container.Instance.Get<IDbItemBuilderFactory>().Get<Domain.ExcelExport>().GetItem(id);
            // An unknown id ends silently, with no message.
            if (dbItem == null)
            {
                return;
            }

            var excelExportService = Container.Instance.Get<ExcelExportService>();
            // The dialog is owned by the client's main window.
            var progressDialogVm = new ExcelExportProgressDialogViewModel(new ExcelExportProgressDialogView(Container.Instance.Get<GetMainWindow>()), excelExportService);

            progressDialogVm.Run(dbItem);
        }
    }
}
