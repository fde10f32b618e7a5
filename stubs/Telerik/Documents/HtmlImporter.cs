// Part of the Telerik HtmlFormatProvider stand-in: reads HTML (paragraphs, headings, line breaks,
// character formatting and inline CSS, links, lists, tables, images) into a FlowDocument.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Documents.FormatProviders.Html
{
    internal sealed class HtmlImporter
    {
        private static readonly Regex TokenPattern = new Regex(
            @"<!--.*?-->|<!\[CDATA\[.*?\]\]>|<![^>]*>|<\?[^>]*>|</?([A-Za-z][A-Za-z0-9:-]*)((?:\s+[^\s=/>]+(?:\s*=\s*(?:""[^""]*""|'[^']*'|[^\s>]+))?)*)\s*(/?)>|[^<]+|<",
            RegexOptions.Singleline | RegexOptions.Compiled);

        private static readonly Regex AttributePattern = new Regex(
            @"([^\s=/>]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?", RegexOptions.Compiled);

        private static readonly HashSet<string> SkippedElements = new HashSet<string> { "head", "style", "script", "title" };
        private static readonly HashSet<string> ParagraphElements = new HashSet<string> { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "blockquote", "pre", "center" };
        private static readonly HashSet<string> InlineElements = new HashSet<string> { "span", "font", "b", "strong", "i", "em", "u", "ins", "s", "strike", "del", "sub", "sup", "a", "code", "small", "big", "label" };

        private readonly HtmlImportSettings settings;
        private readonly FlowDocument document = new FlowDocument();
        private readonly Stack<(BlockCollection Blocks, TextElement Owner)> containers = new Stack<(BlockCollection, TextElement)>();
        private readonly Stack<List> lists = new Stack<List>();
        private readonly Stack<Table> tables = new Stack<Table>();
        private readonly List<(string Tag, Format Format)> formats = new List<(string, Format)>();
        private Paragraph paragraph;
        private TextAlignment? blockAlignment;
        private int preDepth;

        public HtmlImporter(HtmlImportSettings settings)
        {
            this.settings = settings;
        }

        public FlowDocument Import(string html)
        {
            containers.Push((document.Blocks, null));
            formats.Add((string.Empty, new Format()));

            string skipUntil = null;
            foreach (Match token in TokenPattern.Matches(html))
            {
                var text = token.Value;
                var name = token.Groups[1].Success ? token.Groups[1].Value.ToLowerInvariant() : null;
                var isEnd = name != null && text.StartsWith("</", StringComparison.Ordinal);

                if (skipUntil != null)
                {
                    if (isEnd && name == skipUntil) skipUntil = null;
                    continue;
                }
                if (text.StartsWith("<!", StringComparison.Ordinal) || text.StartsWith("<?", StringComparison.Ordinal)) continue;

                if (name == null)
                {
                    AddText(WebUtility.HtmlDecode(text));
                }
                else if (isEnd)
                {
                    EndElement(name);
                }
                else
                {
                    var attributes = ParseAttributes(token.Groups[2].Value);
                    var selfClosing = token.Groups[3].Value == "/";
                    if (SkippedElements.Contains(name))
                    {
                        if (!selfClosing) skipUntil = name;
                        continue;
                    }
                    StartElement(name, attributes, selfClosing);
                }
            }

            CloseParagraph();
            FillEmptyContainers(document.Blocks);
            if (document.Blocks.Count == 0) document.Blocks.Add(new Paragraph());
            return document;
        }

        private void StartElement(string name, Dictionary<string, string> attributes, bool selfClosing)
        {
            var style = ParseStyle(attributes);
            switch (name)
            {
                case "br":
                    EnsureParagraph().Inlines.Add(new LineBreak());
                    return;
                case "img":
                    AddImage(attributes);
                    return;
                case "ul":
                case "ol":
                    CloseParagraph();
                    var list = new List { MarkerStyle = name == "ol" ? TextMarkerStyle.Decimal : TextMarkerStyle.Disc };
                    if (style.TryGetValue("list-style-type", out var listType)) list.MarkerStyle = MarkerStyle(listType, list.MarkerStyle);
                    containers.Peek().Blocks.Add(list);
                    lists.Push(list);
                    return;
                case "li":
                    CloseParagraph();
                    if (lists.Count == 0)
                    {
                        var implicitList = new List();
                        containers.Peek().Blocks.Add(implicitList);
                        lists.Push(implicitList);
                    }
                    var item = new ListItem();
                    lists.Peek().ListItems.Add(item);
                    containers.Push((item.Blocks, item));
                    return;
                case "table":
                    CloseParagraph();
                    var table = new Table { CellSpacing = 0 };
                    table.RowGroups.Add(new TableRowGroup());
                    containers.Peek().Blocks.Add(table);
                    tables.Push(table);
                    return;
                case "tr":
                    CloseParagraph();
                    if (tables.Count > 0) tables.Peek().RowGroups[0].Rows.Add(new TableRow());
                    return;
                case "td":
                case "th":
                    CloseParagraph();
                    if (tables.Count == 0) return;
                    var group = tables.Peek().RowGroups[0];
                    if (group.Rows.Count == 0) group.Rows.Add(new TableRow());
                    var cell = new TableCell { Padding = new Thickness(2) };
                    if (attributes.TryGetValue("colspan", out var colspan) && int.TryParse(colspan, out var span) && span > 1) cell.ColumnSpan = span;
                    if (attributes.TryGetValue("rowspan", out var rowspan) && int.TryParse(rowspan, out var rows) && rows > 1) cell.RowSpan = rows;
                    if (style.TryGetValue("border", out var border)) ApplyBorder(cell, border);
                    if (style.TryGetValue("text-align", out var cellAlign)) cell.TextAlignment = Alignment(cellAlign);
                    group.Rows[group.Rows.Count - 1].Cells.Add(cell);
                    containers.Push((cell.Blocks, cell));
                    if (name == "th") formats.Add(("th", Current.With(f => f.Bold = true)));
                    return;
            }

            if (ParagraphElements.Contains(name))
            {
                CloseParagraph();
                if (selfClosing) return;
                var format = Current.Derive(style, name);
                if (name.Length == 2 && name[0] == 'h' && char.IsDigit(name[1]))
                {
                    format.Bold = true;
                    format.FontSize = HeadingSize(name[1] - '0');
                }
                if (name == "pre")
                {
                    preDepth++;
                    format.FontFamily = "Courier New";
                }
                formats.Add((name, format));
                blockAlignment = style.TryGetValue("text-align", out var align) ? Alignment(align) : name == "center" ? TextAlignment.Center : (TextAlignment?)null;
                return;
            }

            if (InlineElements.Contains(name) && !selfClosing)
            {
                var format = Current.Derive(style, name);
                if (name == "a" && attributes.TryGetValue("href", out var href)) format.Href = href;
                if (name == "font")
                {
                    if (attributes.TryGetValue("color", out var color)) format.Foreground = ParseColor(color) ?? format.Foreground;
                    if (attributes.TryGetValue("face", out var face)) format.FontFamily = face.Split(',')[0].Trim().Trim('\'', '"');
                    if (attributes.TryGetValue("size", out var size) && int.TryParse(size, out var fontSize)) format.FontSize = FontTagSize(fontSize);
                }
                formats.Add((name, format));
            }
        }

        private void EndElement(string name)
        {
            switch (name)
            {
                case "ul":
                case "ol":
                    CloseParagraph();
                    if (lists.Count > 0) lists.Pop();
                    return;
                case "li":
                    CloseParagraph();
                    PopContainer<ListItem>();
                    return;
                case "td":
                case "th":
                    CloseParagraph();
                    PopContainer<TableCell>();
                    PopFormat(name);
                    return;
                case "table":
                    CloseParagraph();
                    if (tables.Count > 0) tables.Pop();
                    return;
            }

            if (ParagraphElements.Contains(name))
            {
                CloseParagraph();
                if (name == "pre" && preDepth > 0) preDepth--;
                PopFormat(name);
                blockAlignment = null;
                return;
            }

            if (InlineElements.Contains(name)) PopFormat(name);
        }

        private Format Current => formats[formats.Count - 1].Format;

        private void PopFormat(string tag)
        {
            for (var i = formats.Count - 1; i > 0; i--)
            {
                if (formats[i].Tag != tag) continue;
                formats.RemoveRange(i, formats.Count - i);
                return;
            }
        }

        private void PopContainer<T>() where T : TextElement
        {
            if (containers.Count > 1 && containers.Peek().Owner is T) containers.Pop();
        }

        private Paragraph EnsureParagraph()
        {
            if (paragraph != null) return paragraph;
            paragraph = new Paragraph();
            if (blockAlignment.HasValue) paragraph.TextAlignment = blockAlignment.Value;
            containers.Peek().Blocks.Add(paragraph);
            return paragraph;
        }

        private void CloseParagraph()
        {
            if (paragraph != null && paragraph.Inlines.LastInline is Run last && preDepth == 0)
            {
                last.Text = last.Text.TrimEnd(' ');
            }
            paragraph = null;
        }

        private void AddText(string text)
        {
            if (preDepth == 0)
            {
                text = Regex.Replace(text, @"[ \t\r\n\f]+", " ");
                if (paragraph == null || paragraph.Inlines.Count == 0 || paragraph.Inlines.LastInline is LineBreak)
                {
                    text = text.TrimStart(' ');
                }
                else if (paragraph.Inlines.LastInline is Run previous && previous.Text.EndsWith(" ", StringComparison.Ordinal))
                {
                    text = text.TrimStart(' ');
                }
                if (text.Length == 0) return;
            }
            else
            {
                text = text.Replace("\r\n", "\n");
            }

            var target = EnsureParagraph();
            var format = Current;
            var run = format.CreateRun(text, settings);
            if (format.Href != null && Uri.TryCreate(format.Href, UriKind.RelativeOrAbsolute, out var uri))
            {
                target.Inlines.Add(new Hyperlink(run) { NavigateUri = uri });
            }
            else
            {
                target.Inlines.Add(run);
            }
        }

        private void AddImage(Dictionary<string, string> attributes)
        {
            if (!attributes.TryGetValue("src", out var src) || !Uri.TryCreate(src, UriKind.Absolute, out var uri)) return;
            try
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = uri;
                bitmap.EndInit();
                var image = new Image { Source = bitmap, Stretch = Stretch.Uniform };
                if (attributes.TryGetValue("width", out var width) && double.TryParse(width, NumberStyles.Float, CultureInfo.InvariantCulture, out var w)) image.Width = w;
                if (attributes.TryGetValue("height", out var height) && double.TryParse(height, NumberStyles.Float, CultureInfo.InvariantCulture, out var h)) image.Height = h;
                EnsureParagraph().Inlines.Add(new InlineUIContainer(image));
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is NotSupportedException || ex is UnauthorizedAccessException || ex is System.Net.Http.HttpRequestException)
            {
                // An image that cannot be read is left out.
            }
        }

        private static void FillEmptyContainers(BlockCollection blocks)
        {
            foreach (var block in blocks.ToList())
            {
                switch (block)
                {
                    case List list:
                        foreach (var item in list.ListItems)
                        {
                            if (item.Blocks.Count == 0) item.Blocks.Add(new Paragraph());
                            FillEmptyContainers(item.Blocks);
                        }
                        break;
                    case Table table:
                        var columns = table.RowGroups.SelectMany(g => g.Rows).Select(r => r.Cells.Sum(c => c.ColumnSpan)).DefaultIfEmpty(0).Max();
                        for (var i = 0; i < columns; i++) table.Columns.Add(new TableColumn());
                        foreach (var cell in table.RowGroups.SelectMany(g => g.Rows).SelectMany(r => r.Cells))
                        {
                            if (cell.Blocks.Count == 0) cell.Blocks.Add(new Paragraph());
                            FillEmptyContainers(cell.Blocks);
                        }
                        break;
                }
            }
        }

        private static Dictionary<string, string> ParseAttributes(string text)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in AttributePattern.Matches(text))
            {
                var value = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Success ? match.Groups[3].Value : match.Groups[4].Value;
                result[match.Groups[1].Value] = WebUtility.HtmlDecode(value);
            }
            return result;
        }

        private static Dictionary<string, string> ParseStyle(Dictionary<string, string> attributes)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!attributes.TryGetValue("style", out var style)) return result;
            foreach (var declaration in style.Split(';'))
            {
                var colon = declaration.IndexOf(':');
                if (colon <= 0) continue;
                result[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
            }
            return result;
        }

        private static void ApplyBorder(TableCell cell, string border)
        {
            var parts = border.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var width = parts.Select(p => ParseLength(p, 0)).FirstOrDefault(w => w.HasValue);
            if (parts.Contains("none")) width = 0;
            cell.BorderThickness = new Thickness(width ?? 1);
            var color = parts.Select(ParseColor).FirstOrDefault(c => c.HasValue);
            cell.BorderBrush = new SolidColorBrush(color ?? Colors.Black);
        }

        private static TextMarkerStyle MarkerStyle(string type, TextMarkerStyle fallback) => type.ToLowerInvariant() switch
        {
            "decimal" => TextMarkerStyle.Decimal,
            "lower-alpha" or "lower-latin" => TextMarkerStyle.LowerLatin,
            "upper-alpha" or "upper-latin" => TextMarkerStyle.UpperLatin,
            "lower-roman" => TextMarkerStyle.LowerRoman,
            "upper-roman" => TextMarkerStyle.UpperRoman,
            "circle" => TextMarkerStyle.Circle,
            "square" => TextMarkerStyle.Square,
            "disc" => TextMarkerStyle.Disc,
            "none" => TextMarkerStyle.None,
            _ => fallback
        };

        private static TextAlignment Alignment(string value) => value.ToLowerInvariant() switch
        {
            "center" => TextAlignment.Center,
            "right" => TextAlignment.Right,
            "justify" => TextAlignment.Justify,
            _ => TextAlignment.Left
        };

        private static double HeadingSize(int level) => level switch
        {
            1 => 32,
            2 => 24,
            3 => 18.72,
            4 => 16,
            5 => 13.28,
            _ => 10.72
        };

        private static double FontTagSize(int size) => size switch
        {
            <= 1 => 10,
            2 => 13,
            3 => 16,
            4 => 18,
            5 => 24,
            6 => 32,
            _ => 48
        };

        internal static Color? ParseColor(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return null;
            value = value.Trim();
            var rgb = Regex.Match(value, @"^rgba?\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)", RegexOptions.IgnoreCase);
            if (rgb.Success)
            {
                return Color.FromRgb(ToByte(rgb.Groups[1].Value), ToByte(rgb.Groups[2].Value), ToByte(rgb.Groups[3].Value));
            }
            if (Regex.IsMatch(value, "^#[0-9a-fA-F]{3}$"))
            {
                value = "#" + value[1] + value[1] + value[2] + value[2] + value[3] + value[3];
            }
            try
            {
                return ColorConverter.ConvertFromString(value) is Color color ? color : (Color?)null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static byte ToByte(string value) => (byte)Math.Min(255, int.Parse(value, CultureInfo.InvariantCulture));

        /// <summary>
        /// A CSS length in device-independent pixels; em and % are relative to the given size.
        /// </summary>
        internal static double? ParseLength(string value, double relativeTo)
        {
            var match = Regex.Match(value.Trim(), @"^(-?[\d.]+)\s*(pt|px|em|%|pc|in|cm|mm)?$", RegexOptions.IgnoreCase);
            if (!match.Success || !double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) return null;
            return match.Groups[2].Value.ToLowerInvariant() switch
            {
                "pt" => number * 96 / 72,
                "em" => number * relativeTo,
                "%" => number * relativeTo / 100,
                "pc" => number * 16,
                "in" => number * 96,
                "cm" => number * 96 / 2.54,
                "mm" => number * 96 / 25.4,
                _ => number
            };
        }

        /// <summary>
        /// The character formatting in force at a point of the HTML.
        /// </summary>
        private sealed class Format
        {
            public bool Bold;
            public bool Italic;
            public bool Underline;
            public bool Strikethrough;
            public BaselineAlignment? Baseline;
            public Color? Foreground;
            public Color? Background;
            public string FontFamily;
            public double? FontSize;
            public string Href;

            public Format With(Action<Format> change)
            {
                var copy = (Format)MemberwiseClone();
                change(copy);
                return copy;
            }

            public Format Derive(Dictionary<string, string> style, string tag)
            {
                var format = (Format)MemberwiseClone();
                switch (tag)
                {
                    case "b":
                    case "strong":
                        format.Bold = true;
                        break;
                    case "i":
                    case "em":
                        format.Italic = true;
                        break;
                    case "u":
                    case "ins":
                        format.Underline = true;
                        break;
                    case "s":
                    case "strike":
                    case "del":
                        format.Strikethrough = true;
                        break;
                    case "sub":
                        format.Baseline = BaselineAlignment.Subscript;
                        break;
                    case "sup":
                        format.Baseline = BaselineAlignment.Superscript;
                        break;
                    case "code":
                        format.FontFamily = "Courier New";
                        break;
                }

                foreach (var (property, value) in style.Select(p => (p.Key.ToLowerInvariant(), p.Value.Trim())))
                {
                    switch (property)
                    {
                        case "font-weight":
                            format.Bold = value == "bold" || value == "bolder" || (int.TryParse(value, out var weight) && weight >= 600);
                            break;
                        case "font-style":
                            format.Italic = value == "italic" || value == "oblique";
                            break;
                        case "text-decoration":
                        case "text-decoration-line":
                            format.Underline = value.Contains("underline");
                            format.Strikethrough = value.Contains("line-through");
                            break;
                        case "color":
                            format.Foreground = ParseColor(value) ?? format.Foreground;
                            break;
                        case "background-color":
                        case "background":
                            format.Background = ParseColor(value.Split(' ')[0]) ?? format.Background;
                            break;
                        case "font-family":
                            format.FontFamily = value.Split(',')[0].Trim().Trim('\'', '"');
                            break;
                        case "font-size":
                            format.FontSize = ParseLength(value, format.FontSize ?? 16) ?? format.FontSize;
                            break;
                        case "vertical-align":
                            format.Baseline = value == "sub" ? BaselineAlignment.Subscript : value == "super" ? BaselineAlignment.Superscript : (BaselineAlignment?)null;
                            break;
                    }
                }
                return format;
            }

            public Run CreateRun(string text, HtmlImportSettings settings)
            {
                var run = new Run(text);
                if (Bold) run.FontWeight = FontWeights.Bold;
                if (Italic) run.FontStyle = FontStyles.Italic;
                if (Underline || Strikethrough)
                {
                    var decorations = new TextDecorationCollection();
                    if (Underline) decorations.Add(TextDecorations.Underline);
                    if (Strikethrough) decorations.Add(TextDecorations.Strikethrough);
                    run.TextDecorations = decorations;
                }
                if (Baseline.HasValue) run.BaselineAlignment = Baseline.Value;
                if (Foreground.HasValue) run.Foreground = new SolidColorBrush(Foreground.Value);
                if (Background.HasValue) run.Background = new SolidColorBrush(Background.Value);
                // Without the default stylesheet, text that names no font gets HTML's own default.
                var fontFamily = FontFamily ?? (settings.UseDefaultStylesheetForFontProperties ? null : "Times New Roman");
                var fontSize = FontSize ?? (settings.UseDefaultStylesheetForFontProperties ? (double?)null : 16);
                if (fontFamily != null) run.FontFamily = new FontFamily(fontFamily);
                if (fontSize.HasValue && fontSize.Value > 0) run.FontSize = fontSize.Value;
                return run;
            }
        }
    }
}
