// Part of the Telerik RadRichTextBox stand-in: the table commands, carried out on the tables of
// the FlowDocument at the caret of WPF's RichTextBox.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Telerik.Windows.Documents.Layout;

namespace Telerik.Windows.Documents.RichTextBoxCommands
{
    internal static class TableEditing
    {
        public static TableCell CurrentCell(RichTextBox editor) => CellAt(editor.Selection.Start);

        public static Table CurrentTable(RichTextBox editor) => TableOf(CurrentCell(editor));

        private static TableCell CellAt(TextPointer pointer)
        {
            for (var element = pointer?.Parent as TextElement; element != null; element = element.Parent as TextElement)
            {
                if (element is TableCell cell) return cell;
            }
            return null;
        }

        private static TableRow RowOf(TableCell cell) => cell?.Parent as TableRow;

        private static Table TableOf(TableCell cell) => (RowOf(cell)?.Parent as TableRowGroup)?.Parent as Table;

        private static TableCell NewCell() => new TableCell(new Paragraph())
        {
            BorderBrush = Brushes.Black,
            BorderThickness = new Thickness(0.5),
            Padding = new Thickness(2)
        };

        private static int ColumnCount(Table table) =>
            table.RowGroups.SelectMany(g => g.Rows).Select(r => r.Cells.Sum(c => c.ColumnSpan)).DefaultIfEmpty(0).Max();

        public static void InsertTable(RichTextBox editor, int rows, int columns)
        {
            var table = new Table { CellSpacing = 0 };
            for (var c = 0; c < columns; c++) table.Columns.Add(new TableColumn());
            var group = new TableRowGroup();
            for (var r = 0; r < rows; r++)
            {
                var row = new TableRow();
                for (var c = 0; c < columns; c++) row.Cells.Add(NewCell());
                group.Rows.Add(row);
            }
            table.RowGroups.Add(group);

            var paragraph = editor.Selection.Start.Paragraph;
            if (paragraph != null)
            {
                paragraph.SiblingBlocks.InsertAfter(paragraph, table);
            }
            else
            {
                editor.Document.Blocks.Add(table);
            }
            if (table.NextBlock == null)
            {
                table.SiblingBlocks.InsertAfter(table, new Paragraph());
            }
            editor.CaretPosition = table.RowGroups[0].Rows[0].Cells[0].ContentStart.GetInsertionPosition(LogicalDirection.Forward);
        }

        public static void InsertRow(RichTextBox editor, bool below)
        {
            var cell = CurrentCell(editor);
            var row = RowOf(cell);
            if (!(row?.Parent is TableRowGroup group)) return;

            var newRow = new TableRow();
            for (var c = 0; c < ColumnCount(TableOf(cell)); c++) newRow.Cells.Add(NewCell());
            var index = group.Rows.IndexOf(row) + (below ? 1 : 0);
            group.Rows.Insert(index, newRow);
        }

        public static void InsertColumnLeft(RichTextBox editor)
        {
            var cell = CurrentCell(editor);
            var table = TableOf(cell);
            if (table == null) return;

            var index = RowOf(cell).Cells.IndexOf(cell);
            foreach (var row in table.RowGroups.SelectMany(g => g.Rows))
            {
                row.Cells.Insert(System.Math.Min(index, row.Cells.Count), NewCell());
            }
            table.Columns.Insert(System.Math.Min(index, table.Columns.Count), new TableColumn());
        }

        public static void DeleteRow(RichTextBox editor)
        {
            var cell = CurrentCell(editor);
            var row = RowOf(cell);
            if (!(row?.Parent is TableRowGroup group)) return;

            var table = TableOf(cell);
            group.Rows.Remove(row);
            if (table.RowGroups.All(g => g.Rows.Count == 0)) RemoveTable(editor, table);
        }

        public static void DeleteColumn(RichTextBox editor)
        {
            var cell = CurrentCell(editor);
            var table = TableOf(cell);
            if (table == null) return;

            var index = RowOf(cell).Cells.IndexOf(cell);
            foreach (var row in table.RowGroups.SelectMany(g => g.Rows))
            {
                if (index < row.Cells.Count) row.Cells.RemoveAt(index);
            }
            if (index < table.Columns.Count) table.Columns.RemoveAt(index);
            if (table.RowGroups.SelectMany(g => g.Rows).All(r => r.Cells.Count == 0)) RemoveTable(editor, table);
        }

        public static void DeleteTable(RichTextBox editor)
        {
            var table = CurrentTable(editor);
            if (table != null) RemoveTable(editor, table);
        }

        private static void RemoveTable(RichTextBox editor, Table table)
        {
            var next = table.NextBlock ?? table.PreviousBlock;
            table.SiblingBlocks.Remove(table);
            if (next != null) editor.CaretPosition = next.ContentStart.GetInsertionPosition(LogicalDirection.Forward);
        }

        /// <summary>
        /// Merges the selected cells of one row into the first: its span covers them and it takes
        /// their content.
        /// </summary>
        public static void MergeCells(RichTextBox editor)
        {
            var first = CellAt(editor.Selection.Start);
            var last = CellAt(editor.Selection.End);
            var row = RowOf(first);
            if (first == null || last == null || first == last || row != RowOf(last)) return;

            var from = row.Cells.IndexOf(first);
            var to = row.Cells.IndexOf(last);
            for (var i = to; i > from; i--)
            {
                var cell = row.Cells[i];
                first.ColumnSpan += cell.ColumnSpan;
                foreach (var block in cell.Blocks.ToList())
                {
                    if (block is Paragraph p && p.Inlines.Count == 0) continue;
                    cell.Blocks.Remove(block);
                    first.Blocks.Add(block);
                }
                row.Cells.RemoveAt(i);
            }
        }

        /// <summary>
        /// "AutoFit": columns as wide as their content; "Fixed": columns share the width equally.
        /// </summary>
        public static void ChangeColumnsLayout(RichTextBox editor, string mode)
        {
            var table = CurrentTable(editor);
            if (table == null) return;

            var width = mode == "AutoFit" ? GridLength.Auto : new GridLength(1, GridUnitType.Star);
            foreach (var column in table.Columns) column.Width = width;
        }

        public static void SelectCell(RichTextBox editor)
        {
            var cell = CurrentCell(editor);
            if (cell != null) editor.Selection.Select(cell.ContentStart, cell.ContentEnd);
        }

        public static void SelectRow(RichTextBox editor)
        {
            var row = RowOf(CurrentCell(editor));
            if (row != null && row.Cells.Count > 0) editor.Selection.Select(row.Cells[0].ContentStart, row.Cells[row.Cells.Count - 1].ContentEnd);
        }

        public static void SelectColumn(RichTextBox editor)
        {
            var cell = CurrentCell(editor);
            var table = TableOf(cell);
            if (table == null) return;

            var index = RowOf(cell).Cells.IndexOf(cell);
            var cells = table.RowGroups.SelectMany(g => g.Rows).Where(r => index < r.Cells.Count).Select(r => r.Cells[index]).ToList();
            editor.Selection.Select(cells[0].ContentStart, cells[cells.Count - 1].ContentEnd);
        }

        public static void SelectTable(RichTextBox editor)
        {
            var table = CurrentTable(editor);
            if (table != null) editor.Selection.Select(table.ContentStart, table.ContentEnd);
        }

        /// <summary>
        /// Aligns the text of the selected cells; a FlowDocument cell has no vertical alignment, so
        /// that part of the parameter is not applied.
        /// </summary>
        public static void AlignCells(RichTextBox editor, RadTextAlignment alignment)
        {
            var table = CurrentTable(editor);
            if (table == null) return;

            var textAlignment = alignment == RadTextAlignment.Center ? TextAlignment.Center
                : alignment == RadTextAlignment.Right ? TextAlignment.Right
                : alignment == RadTextAlignment.Justify ? TextAlignment.Justify
                : TextAlignment.Left;
            var selection = editor.Selection;
            foreach (var cell in table.RowGroups.SelectMany(g => g.Rows).SelectMany(r => r.Cells))
            {
                var selected = cell == CurrentCell(editor)
                               || (cell.ContentEnd.CompareTo(selection.Start) > 0 && cell.ContentStart.CompareTo(selection.End) < 0);
                if (selected) cell.TextAlignment = textAlignment;
            }
        }
    }
}
