using System.Collections.Generic;

namespace Integration.Concepts.Import.Data
{
    /// <summary>
    /// Rows of cell values read from a spreadsheet for import.
    /// </summary>
    public class DataTable
    {
        public IList<DataTableRow> Rows { get; } = new List<DataTableRow>();
    }

    /// <summary>
    /// One row of a <see cref="DataTable"/>: its cells from the first column read on.
    /// </summary>
    public class DataTableRow
    {
        public DataTableRow(IEnumerable<DataTableCell> data)
        {
            Data = new List<DataTableCell>(data);
        }

        public IList<DataTableCell> Data { get; }
    }

    /// <summary>
    /// One cell value of a <see cref="DataTableRow"/>; null for an empty cell.
    /// </summary>
    public class DataTableCell
    {
        public DataTableCell(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
