using System;
using System.Collections.Generic;
using System.Linq;
using Frontend.Controls.WPF.Lists;
using Infrastructure.ORM;
using Integration.Office.ExcelExport.ExcelColumns;

namespace Integration.Office.ExcelExport
{
    /// <summary>
    /// Writes the items of one type that a list's filter selects into a spreadsheet: the title in
    /// row 2, then a header of the column names and one row per item below it.
    /// </summary>
    public abstract class ItemExcelExporter
    {
        public void Export(ISpreadSheetWriter writer, string title, IEnumerable<IExcelColumn> excelColumns, DbFilter filter, FilterOptions filterOption)
        {
            var columns = excelColumns.ToList();
            var items = Read(filter, columns.SelectMany(c => c.AttributeDefinitions));

            var header = new string[1, columns.Count];
            var values = new object[items.Count, columns.Count];
            for (var column = 0; column < columns.Count; column++)
            {
                header[0, column] = columns[column].DisplayName;
                var columnValues = columns[column].Values(items);
                for (var row = 0; row < items.Count; row++)
                {
                    values[row, column] = columnValues[row];
                }
            }

            writer.FillText(title ?? string.Empty, 2, 24, true);
            var dataRow = writer.FillHeader(header, true, true, true, 20);
            writer.FillData(values, dataRow);
        }

        protected abstract IList<IParametricItemRead> Read(DbFilter filter, IEnumerable<Infrastructure.ORM.Attribute.AttributeDefinition> attributes);
    }

    public sealed class ItemExcelExporter<TItem> : ItemExcelExporter
        where TItem : DbParametricItem, new()
    {
        private readonly IDbItemBuilderFactory builderFactory;

        public ItemExcelExporter(IDbItemBuilderFactory builderFactory)
        {
            this.builderFactory = builderFactory;
        }

        protected override IList<IParametricItemRead> Read(DbFilter filter, IEnumerable<Infrastructure.ORM.Attribute.AttributeDefinition> attributes)
        {
            return builderFactory.Get<TItem>().GetItems(filter, attributes.ToList()).Cast<IParametricItemRead>().ToList();
        }
    }
}
