using System;
using Frontend.Infrastructure.DI;
using Infrastructure.ORM;

namespace Integration.Office.ExcelExport
{
    /// <summary>
    /// Gives the exporter that reads items of a type from the database into a spreadsheet.
    /// </summary>
    public static class ExcelExportFactory
    {
        public static ItemExcelExporter Create(Type itemType)
        {
            return (ItemExcelExporter)Activator.CreateInstance(typeof(ItemExcelExporter<>).MakeGenericType(itemType), Container.Instance.Get<IDbItemBuilderFactory>());
        }
    }
}
