// Part of the SpreadsheetStreaming stand-in: collects the distinct cell formats used while the
// rows are written and writes them as the workbook's stylesheet at the end.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Telerik.Documents.SpreadsheetStreaming
{
    internal sealed class XlsxStyles
    {
        private const uint DateNumberFormatId = 14;
        private readonly List<string> fonts = new List<string> { FontKey(false, false, 11, "Calibri", null) };
        private readonly List<SpreadColor?> fills = new List<SpreadColor?> { null, null };
        private readonly Dictionary<string, uint> numberFormats = new Dictionary<string, uint>();
        private readonly List<(int Font, int Fill, uint NumberFormat, bool Wrap, SpreadHorizontalAlignment? Horizontal, SpreadVerticalAlignment? Vertical)> cellFormats =
            new List<(int, int, uint, bool, SpreadHorizontalAlignment?, SpreadVerticalAlignment?)> { (0, 0, 0, false, null, null) };

        /// <summary>
        /// The index of the cell format for the given format (its style, then its own values); a
        /// date without a number format gets the short date format.
        /// </summary>
        public uint IndexOf(SpreadCellFormat format, bool isDate)
        {
            var style = format?.CellStyle;
            var bold = format?.IsBold ?? style?.IsBold ?? false;
            var italic = format?.IsItalic ?? style?.IsItalic ?? false;
            var size = format?.FontSize ?? style?.FontSize ?? 11;
            var family = format?.FontFamily ?? style?.FontFamily ?? "Calibri";
            var color = (format?.ForeColor ?? style?.ForeColor)?.LocalValue;
            var fill = (format?.Fill ?? style?.Fill)?.Color;
            var numberFormat = format?.NumberFormat ?? style?.NumberFormat;
            var wrap = format?.WrapText ?? style?.WrapText ?? false;
            var horizontal = format?.HorizontalAlignment ?? style?.HorizontalAlignment;
            var vertical = format?.VerticalAlignment ?? style?.VerticalAlignment;

            var fontKey = FontKey(bold, italic, size, family, color);
            var font = fonts.IndexOf(fontKey);
            if (font < 0)
            {
                fonts.Add(fontKey);
                font = fonts.Count - 1;
            }

            var fillIndex = 0;
            if (fill.HasValue)
            {
                fillIndex = fills.IndexOf(fill);
                if (fillIndex < 2)
                {
                    fills.Add(fill);
                    fillIndex = fills.Count - 1;
                }
            }

            uint numberFormatId = 0;
            if (!string.IsNullOrEmpty(numberFormat) && numberFormat != "General")
            {
                if (!numberFormats.TryGetValue(numberFormat, out numberFormatId))
                {
                    numberFormatId = (uint)(164 + numberFormats.Count);
                    numberFormats.Add(numberFormat, numberFormatId);
                }
            }
            else if (isDate)
            {
                numberFormatId = DateNumberFormatId;
            }

            var key = (font, fillIndex, numberFormatId, wrap, horizontal, vertical);
            var index = cellFormats.IndexOf(key);
            if (index < 0)
            {
                cellFormats.Add(key);
                index = cellFormats.Count - 1;
            }
            return (uint)index;
        }

        public Stylesheet ToStylesheet()
        {
            var stylesheet = new Stylesheet();
            if (numberFormats.Count > 0)
            {
                stylesheet.Append(new NumberingFormats(numberFormats.Select(n => new NumberingFormat { NumberFormatId = n.Value, FormatCode = n.Key }))
                {
                    Count = (uint)numberFormats.Count
                });
            }

            stylesheet.Append(new Fonts(fonts.Select(ToFont)) { Count = (uint)fonts.Count });

            var fillElements = new List<Fill>
            {
                new Fill(new PatternFill { PatternType = PatternValues.None }),
                new Fill(new PatternFill { PatternType = PatternValues.Gray125 })
            };
            fillElements.AddRange(fills.Skip(2).Select(c => new Fill(new PatternFill(
                new ForegroundColor { Rgb = c.Value.ToArgbHex() }, new BackgroundColor { Indexed = 64 }) { PatternType = PatternValues.Solid })));
            stylesheet.Append(new Fills(fillElements) { Count = (uint)fillElements.Count });

            stylesheet.Append(new Borders(new Border(new LeftBorder(), new RightBorder(), new TopBorder(), new BottomBorder(), new DiagonalBorder())) { Count = 1 });
            stylesheet.Append(new CellStyleFormats(new CellFormat { NumberFormatId = 0, FontId = 0, FillId = 0, BorderId = 0 }) { Count = 1 });

            var formats = cellFormats.Select(f =>
            {
                var cellFormat = new CellFormat
                {
                    NumberFormatId = f.NumberFormat,
                    FontId = (uint)f.Font,
                    FillId = (uint)f.Fill,
                    BorderId = 0,
                    FormatId = 0
                };
                if (f.NumberFormat != 0) cellFormat.ApplyNumberFormat = true;
                if (f.Font != 0) cellFormat.ApplyFont = true;
                if (f.Fill != 0) cellFormat.ApplyFill = true;
                if (f.Wrap || f.Horizontal.HasValue || f.Vertical.HasValue)
                {
                    var alignment = new Alignment();
                    if (f.Wrap) alignment.WrapText = true;
                    if (f.Horizontal.HasValue) alignment.Horizontal = HorizontalValue(f.Horizontal.Value);
                    if (f.Vertical.HasValue) alignment.Vertical = VerticalValue(f.Vertical.Value);
                    cellFormat.Append(alignment);
                    cellFormat.ApplyAlignment = true;
                }
                return cellFormat;
            }).ToList();
            stylesheet.Append(new CellFormats(formats) { Count = (uint)formats.Count });
            return stylesheet;
        }

        private static HorizontalAlignmentValues HorizontalValue(SpreadHorizontalAlignment alignment) => alignment switch
        {
            SpreadHorizontalAlignment.Left => HorizontalAlignmentValues.Left,
            SpreadHorizontalAlignment.Center => HorizontalAlignmentValues.Center,
            SpreadHorizontalAlignment.Right => HorizontalAlignmentValues.Right,
            _ => HorizontalAlignmentValues.General
        };

        private static VerticalAlignmentValues VerticalValue(SpreadVerticalAlignment alignment) => alignment switch
        {
            SpreadVerticalAlignment.Top => VerticalAlignmentValues.Top,
            SpreadVerticalAlignment.Center => VerticalAlignmentValues.Center,
            _ => VerticalAlignmentValues.Bottom
        };

        private static string FontKey(bool bold, bool italic, double size, string family, SpreadColor? color) =>
            string.Join("|", bold ? "b" : "", italic ? "i" : "", size.ToString(CultureInfo.InvariantCulture), family, color?.ToArgbHex() ?? "");

        private static Font ToFont(string key)
        {
            var parts = key.Split('|');
            var font = new Font();
            if (parts[0] == "b") font.Append(new Bold());
            if (parts[1] == "i") font.Append(new Italic());
            font.Append(new FontSize { Val = double.Parse(parts[2], CultureInfo.InvariantCulture) });
            if (parts[4].Length > 0) font.Append(new Color { Rgb = parts[4] });
            font.Append(new FontName { Val = parts[3] });
            return font;
        }
    }
}
