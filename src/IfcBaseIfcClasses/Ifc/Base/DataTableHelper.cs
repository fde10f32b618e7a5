/*
 * Renders a DataTable as a plain-text grid. Each column's width is the longest of its cell texts
 * and its column name, and every cell is centred in that width plus two spaces between '|' bars. A
 * row of '=' follows the header.
 */
namespace Ifc.Base
{
    using System.Data;
    using System.Text;

    public static class DataTableHelper
    {
        public static string ConvertDataTableToString(DataTable dataTable)
        {
            StringBuilder stringBuilder = new StringBuilder();

            int[] columnWidths = new int[dataTable.Columns.Count];

            foreach (DataRow row in dataTable.Rows)
            {
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    int cellLength = row[i].ToString().Length;
                    if (columnWidths[i] < cellLength)
                    {
                        columnWidths[i] = cellLength;
                    }
                }
            }

            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                int colNameLength = dataTable.Columns[i].ColumnName.Length;
                if (columnWidths[i] < colNameLength)
                {
                    columnWidths[i] = colNameLength;
                }
            }

            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                string colName = dataTable.Columns[i].ColumnName;
                stringBuilder.Append("|" + PadCenter(colName, columnWidths[i] + 2));
            }
            // The '=' count is taken from the builder before this append, so it matches the header
            // text up to, but not including, its closing bar.
            stringBuilder.Append("|\n" + new string('=', stringBuilder.Length) + "\n");

            foreach (DataRow row in dataTable.Rows)
            {
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    string cell = row[i].ToString();
                    stringBuilder.Append("|" + PadCenter(cell, columnWidths[i] + 2));
                }
                stringBuilder.Append("|\n");
            }

            return stringBuilder.ToString();
        }

        private static string PadCenter(string text, int maxLength)
        {
            int diff = maxLength - text.Length;
            // An odd leftover goes to the right side; for example, "ab" in 7 gives 2 spaces left
            // and 3 right. Widths are never below the text length, so diff is never negative.
            return new string(' ', diff / 2) + text + new string(' ', (int)(diff / 2.0 + 0.5));
        }
    }

}
