using System.Collections.Generic;

namespace Integration.Office.ExcelExport.Data
{
    /// <summary>
    /// The cell values of one row a linear writer writes, from the first column on.
    /// </summary>
    public class SpreadsheetRowData
    {
        public SpreadsheetRowData(IEnumerable<object> values)
        {
            Values = new List<object>(values);
        }

        public IReadOnlyList<object> Values { get; }
    }
}
