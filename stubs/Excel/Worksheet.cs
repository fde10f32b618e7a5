// Stands in for Microsoft Excel's worksheet and range automation objects (see Application.cs):
// cells keep their value and the formats the code sets; rows and columns count from 1.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Excel
{
    public class Worksheet
    {
        internal readonly Dictionary<(int Row, int Column), Cell> CellsByPosition = new Dictionary<(int, int), Cell>();

        internal Worksheet(string name)
        {
            Name = name;
            Range = new RangeSelector(this);
        }

        public string Name { get; set; }

        public bool IsActive { get; private set; }

        /// <summary>Every cell of the sheet; Cells[row, column] is one cell.</summary>
        public Range Cells => new Range(this, 1, 1, int.MaxValue, int.MaxValue);

        /// <summary>Range[first cell, last cell].</summary>
        public RangeSelector Range { get; }

        public void Activate()
        {
            IsActive = true;
        }

        /// <summary>The cell at row and column as the code left it, or null where nothing was set.</summary>
        public Cell CellAt(int row, int column) => CellsByPosition.TryGetValue((row, column), out var cell) ? cell : null;

        internal Cell GetOrAdd(int row, int column)
        {
            if (!CellsByPosition.TryGetValue((row, column), out var cell))
            {
                CellsByPosition[(row, column)] = cell = new Cell();
            }

            return cell;
        }
    }

    public class RangeSelector
    {
        private readonly Worksheet sheet;

        internal RangeSelector(Worksheet sheet) => this.sheet = sheet;

        public Range this[Range from, Range to] =>
            new Range(sheet, Math.Min(from.Row, to.Row), Math.Min(from.Column, to.Column), Math.Max(from.LastRow, to.LastRow), Math.Max(from.LastColumn, to.LastColumn));
    }

    /// <summary>One cell: its value and formats.</summary>
    public class Cell
    {
        public object Value { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public double FontSize { get; set; } = 11;
        public bool WrapText { get; set; }
        public string NumberFormat { get; set; } = "General";
        public int InteriorColorIndex { get; set; } = -4142;
        public int? InteriorColor { get; set; }
        public int? BorderColorIndex { get; set; }
        public bool AutoFilter { get; set; }
    }

    public class Range
    {
        private readonly Worksheet sheet;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        public int Row { get; }

        public int Column { get; }

        internal int LastRow { get; }

        internal int LastColumn { get; }

        public Range this[int row, int column] => new Range(sheet, Row + row - 1, Column + column - 1, Row + row - 1, Column + column - 1);

        /// <summary>A single cell's value, or the range's values as an array counted from 1.</summary>
        public object Value2
        {
            get
            {
                if (Row == LastRow && Column == LastColumn)
                {
                    return sheet.CellAt(Row, Column)?.Value;
                }

                var values = (object[,])Array.CreateInstance(typeof(object), new[] { LastRow - Row + 1, LastColumn - Column + 1 }, new[] { 1, 1 });
                for (var r = Row; r <= LastRow; r++)
                {
                    for (var c = Column; c <= LastColumn; c++)
                    {
                        values[r - Row + 1, c - Column + 1] = sheet.CellAt(r, c)?.Value;
                    }
                }

                return values;
            }
            set
            {
                if (value is Array array && array.Rank == 2)
                {
                    // Excel fills the range from the array's first element, whatever its bounds.
                    int rows = array.GetLength(0), columns = array.GetLength(1);
                    for (var r = 0; r <= LastRow - Row && r < rows; r++)
                    {
                        for (var c = 0; c <= LastColumn - Column && c < columns; c++)
                        {
                            sheet.GetOrAdd(Row + r, Column + c).Value = Store(array.GetValue(array.GetLowerBound(0) + r, array.GetLowerBound(1) + c));
                        }
                    }
                }
                else
                {
                    ForEachCell(cell => cell.Value = Store(value));
                }
            }
        }

        public Font Font => new Font(this);

        public Interior Interior => new Interior(this);

        public Borders Borders => new Borders(this);

        public bool WrapText
        {
            get => All(c => c.WrapText);
            set => ForEachCell(c => c.WrapText = value);
        }

        public string NumberFormat
        {
            get => sheet.CellAt(Row, Column)?.NumberFormat ?? "General";
            set => ForEachCell(c => c.NumberFormat = value);
        }

        public double RowHeight { get; set; }

        public bool HasFormula => sheet.CellAt(Row, Column)?.Value is string text && text.StartsWith("=", StringComparison.Ordinal);

        /// <summary>The stand-in merges no cells.</summary>
        public object MergeCells => false;

        public object AutoFilter(object field = null)
        {
            ForEachCell(c => c.AutoFilter = true);
            return true;
        }

        /// <summary>Copies the range's first row down over its other rows.</summary>
        public object FillDown()
        {
            for (var c = Column; c <= LastColumn; c++)
            {
                var value = sheet.CellAt(Row, c)?.Value;
                for (var r = Row + 1; r <= LastRow; r++)
                {
                    sheet.GetOrAdd(r, c).Value = value;
                }
            }

            return true;
        }

        /// <summary>11 (the last cell): the cell at the last used row and column, else A1.</summary>
        public Range SpecialCells(int type, object value = null)
        {
            var used = sheet.CellsByPosition.Where(p => p.Value.Value != null).Select(p => p.Key).ToList();
            var row = used.Count == 0 ? 1 : used.Max(p => p.Row);
            var column = used.Count == 0 ? 1 : used.Max(p => p.Column);
            return new Range(sheet, row, column, row, column);
        }

        internal double CountValues() =>
            sheet.CellsByPosition.Count(p => p.Value.Value != null && p.Key.Row >= Row && p.Key.Row <= LastRow && p.Key.Column >= Column && p.Key.Column <= LastColumn);

        internal void ForEachCell(Action<Cell> action)
        {
            for (var r = Row; r <= LastRow; r++)
            {
                for (var c = Column; c <= LastColumn; c++)
                {
                    action(sheet.GetOrAdd(r, c));
                }
            }
        }

        internal bool All(Func<Cell, bool> test)
        {
            for (var r = Row; r <= LastRow; r++)
            {
                for (var c = Column; c <= LastColumn; c++)
                {
                    if (!test(sheet.CellAt(r, c) ?? new Cell()))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        // An empty text leaves the cell empty, and a leading apostrophe only marks the rest as text,
        // as in Excel.
        private static object Store(object value) =>
            value is string s ? (s.StartsWith("'", StringComparison.Ordinal) ? s.Substring(1) : s) is var text && text.Length == 0 ? null : text : value;
    }

    public class Font
    {
        private readonly Range range;

        internal Font(Range range) => this.range = range;

        public bool Bold
        {
            get => range.All(c => c.Bold);
            set => range.ForEachCell(c => c.Bold = value);
        }

        public bool Italic
        {
            get => range.All(c => c.Italic);
            set => range.ForEachCell(c => c.Italic = value);
        }

        public double Size
        {
            set => range.ForEachCell(c => c.FontSize = value);
        }
    }

    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range) => this.range = range;

        public int ColorIndex
        {
            set => range.ForEachCell(c => c.InteriorColorIndex = value);
        }

        public int Color
        {
            set => range.ForEachCell(c => c.InteriorColor = value);
        }
    }

    public class Borders
    {
        private readonly Range range;

        internal Borders(Range range) => this.range = range;

        public int ColorIndex
        {
            set => range.ForEachCell(c => c.BorderColorIndex = value);
        }
    }
}
