// Stands in for the style types of Telerik.Documents.SpreadsheetStreaming (Telerik Document
// Processing, which no registry serves here): named cell styles and per-cell formats.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Telerik.Documents.SpreadsheetStreaming
{
    public enum SpreadDocumentFormat
    {
        Xlsx
    }

    public enum SpreadHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right
    }

    public enum SpreadVerticalAlignment
    {
        Bottom,
        Center,
        Top
    }

    public readonly struct SpreadColor : IEquatable<SpreadColor>
    {
        public SpreadColor(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        internal string ToArgbHex() => $"FF{R:X2}{G:X2}{B:X2}";

        public bool Equals(SpreadColor other) => R == other.R && G == other.G && B == other.B;

        public override bool Equals(object obj) => obj is SpreadColor other && Equals(other);

        public override int GetHashCode() => (R << 16) | (G << 8) | B;
    }

    public class SpreadThemableColor
    {
        public SpreadThemableColor(SpreadColor color)
        {
            LocalValue = color;
        }

        public SpreadColor LocalValue { get; }
    }

    public class SpreadPatternFill
    {
        private SpreadPatternFill(SpreadColor color)
        {
            Color = color;
        }

        public SpreadColor Color { get; }

        public static SpreadPatternFill CreateSolidFill(SpreadColor color) => new SpreadPatternFill(color);
    }

    /// <summary>
    /// Formatting given by name; cells take it through SpreadCellFormat.CellStyle.
    /// </summary>
    public class SpreadCellStyle
    {
        internal SpreadCellStyle(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool? IsBold { get; set; }

        public bool? IsItalic { get; set; }

        public double? FontSize { get; set; }

        public string FontFamily { get; set; }

        public SpreadThemableColor ForeColor { get; set; }

        public SpreadPatternFill Fill { get; set; }

        public string NumberFormat { get; set; }

        public bool? WrapText { get; set; }

        public SpreadHorizontalAlignment? HorizontalAlignment { get; set; }

        public SpreadVerticalAlignment? VerticalAlignment { get; set; }
    }

    public class SpreadCellStyleCollection : IEnumerable<SpreadCellStyle>
    {
        private readonly Dictionary<string, SpreadCellStyle> styles = new Dictionary<string, SpreadCellStyle>(StringComparer.Ordinal);
        private readonly List<SpreadCellStyle> ordered = new List<SpreadCellStyle>();

        public int Count => ordered.Count;

        public SpreadCellStyle this[string name] => GetByName(name);

        public SpreadCellStyle Add(string name)
        {
            if (styles.ContainsKey(name)) throw new ArgumentException($"A cell style named '{name}' already exists.", nameof(name));
            var style = new SpreadCellStyle(name);
            styles.Add(name, style);
            ordered.Add(style);
            return style;
        }

        public bool Contains(string name) => styles.ContainsKey(name);

        /// <summary>
        /// Null when there is no style of that name.
        /// </summary>
        public SpreadCellStyle GetByName(string name) => name != null && styles.TryGetValue(name, out var style) ? style : null;

        public IEnumerator<SpreadCellStyle> GetEnumerator() => ordered.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A cell's formatting: its style, with any value set here taking precedence.
    /// </summary>
    public class SpreadCellFormat
    {
        public SpreadCellStyle CellStyle { get; set; }

        public bool? IsBold { get; set; }

        public bool? IsItalic { get; set; }

        public double? FontSize { get; set; }

        public string FontFamily { get; set; }

        public SpreadThemableColor ForeColor { get; set; }

        public SpreadPatternFill Fill { get; set; }

        public string NumberFormat { get; set; }

        public bool? WrapText { get; set; }

        public SpreadHorizontalAlignment? HorizontalAlignment { get; set; }

        public SpreadVerticalAlignment? VerticalAlignment { get; set; }
    }
}
