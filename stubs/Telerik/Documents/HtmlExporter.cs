// Part of the Telerik HtmlFormatProvider stand-in: writes a FlowDocument as HTML, with each run's
// formatting (where it differs from the document's) as inline CSS.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Documents.FormatProviders.Html
{
    internal sealed class HtmlExporter
    {
        private readonly HtmlExportSettings settings;
        private FlowDocument document;

        public HtmlExporter(HtmlExportSettings settings)
        {
            this.settings = settings;
        }

        public string Export(FlowDocument flowDocument)
        {
            document = flowDocument;
            if (settings.ExportEmptyDocumentAsEmptyString && IsEmpty(flowDocument)) return string.Empty;

            var body = new StringBuilder();
            WriteBlocks(flowDocument.Blocks, body);
            if (settings.DocumentExportLevel == DocumentExportLevel.Fragment) return body.ToString();

            var bodyStyle = new List<string>();
            AddStyle(bodyStyle, "body", "font-family", flowDocument.FontFamily.Source);
            AddStyle(bodyStyle, "body", "font-size", FormatSize(flowDocument.FontSize));
            return "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head><body"
                   + StyleAttribute(bodyStyle) + ">" + body + "</body></html>";
        }

        private static bool IsEmpty(FlowDocument flowDocument)
        {
            var hasText = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd).Text.Trim().Length > 0;
            return !hasText && !Descendants(flowDocument.Blocks).Any(e => e is Table || e is InlineUIContainer || e is BlockUIContainer);
        }

        private static IEnumerable<TextElement> Descendants(IEnumerable<Block> blocks)
        {
            foreach (var block in blocks)
            {
                yield return block;
                IEnumerable<TextElement> children = block switch
                {
                    Paragraph p => DescendantInlines(p.Inlines),
                    List l => l.ListItems.SelectMany(i => Descendants(i.Blocks)),
                    Section s => Descendants(s.Blocks),
                    Table t => t.RowGroups.SelectMany(g => g.Rows).SelectMany(r => r.Cells).SelectMany(c => Descendants(c.Blocks)),
                    _ => Enumerable.Empty<TextElement>()
                };
                foreach (var child in children) yield return child;
            }
        }

        private static IEnumerable<TextElement> DescendantInlines(IEnumerable<Inline> inlines)
        {
            foreach (var inline in inlines)
            {
                yield return inline;
                if (inline is Span span)
                {
                    foreach (var child in DescendantInlines(span.Inlines)) yield return child;
                }
            }
        }

        private void WriteBlocks(IEnumerable<Block> blocks, StringBuilder sb)
        {
            foreach (var block in blocks)
            {
                switch (block)
                {
                    case Paragraph paragraph:
                        WriteParagraph(paragraph, sb);
                        break;
                    case List list:
                        WriteList(list, sb);
                        break;
                    case Table table:
                        WriteTable(table, sb);
                        break;
                    case Section section:
                        WriteBlocks(section.Blocks, sb);
                        break;
                    case BlockUIContainer container when container.Child is Image image:
                        sb.Append("<p>");
                        WriteImage(image, sb);
                        sb.Append("</p>");
                        break;
                }
            }
        }

        private void WriteParagraph(Paragraph paragraph, StringBuilder sb)
        {
            var style = new List<string>();
            AddAlignment(style, "p", paragraph.TextAlignment);
            sb.Append("<p").Append(StyleAttribute(style)).Append('>');
            var content = new StringBuilder();
            WriteInlines(paragraph.Inlines, content);
            sb.Append(content.Length == 0 ? "&nbsp;" : content.ToString());
            sb.Append("</p>");
        }

        private void WriteList(List list, StringBuilder sb)
        {
            var numbered = list.MarkerStyle == TextMarkerStyle.Decimal || list.MarkerStyle == TextMarkerStyle.LowerLatin
                           || list.MarkerStyle == TextMarkerStyle.UpperLatin || list.MarkerStyle == TextMarkerStyle.LowerRoman
                           || list.MarkerStyle == TextMarkerStyle.UpperRoman;
            var tag = numbered ? "ol" : "ul";
            var style = new List<string>();
            AddStyle(style, tag, "list-style-type", ListStyleType(list.MarkerStyle));
            sb.Append('<').Append(tag).Append(StyleAttribute(style)).Append('>');
            foreach (var item in list.ListItems)
            {
                sb.Append("<li>");
                var blocks = item.Blocks.ToList();
                var rest = blocks.AsEnumerable();
                if (blocks.FirstOrDefault() is Paragraph first)
                {
                    WriteInlines(first.Inlines, sb);
                    rest = blocks.Skip(1);
                }
                WriteBlocks(rest, sb);
                sb.Append("</li>");
            }
            sb.Append("</").Append(tag).Append('>');
        }

        private static string ListStyleType(TextMarkerStyle marker) => marker switch
        {
            TextMarkerStyle.Decimal => "decimal",
            TextMarkerStyle.LowerLatin => "lower-alpha",
            TextMarkerStyle.UpperLatin => "upper-alpha",
            TextMarkerStyle.LowerRoman => "lower-roman",
            TextMarkerStyle.UpperRoman => "upper-roman",
            TextMarkerStyle.Circle => "circle",
            TextMarkerStyle.Square => "square",
            _ => "disc"
        };

        private void WriteTable(Table table, StringBuilder sb)
        {
            sb.Append("<table style=\"border-collapse: collapse;\">");
            foreach (var row in table.RowGroups.SelectMany(g => g.Rows))
            {
                sb.Append("<tr>");
                foreach (var cell in row.Cells)
                {
                    var style = new List<string>();
                    var thickness = cell.BorderThickness.Left;
                    if (thickness > 0)
                    {
                        var color = (cell.BorderBrush as SolidColorBrush)?.Color ?? Colors.Black;
                        AddStyle(style, "td", "border", $"{FormatNumber(thickness)}px solid {FormatColor(color)}");
                    }
                    AddAlignment(style, "td", cell.TextAlignment);
                    sb.Append("<td");
                    if (cell.ColumnSpan > 1) sb.Append(" colspan=\"").Append(cell.ColumnSpan).Append('"');
                    if (cell.RowSpan > 1) sb.Append(" rowspan=\"").Append(cell.RowSpan).Append('"');
                    sb.Append(StyleAttribute(style)).Append('>');
                    WriteBlocks(cell.Blocks, sb);
                    sb.Append("</td>");
                }
                sb.Append("</tr>");
            }
            sb.Append("</table>");
        }

        private void WriteInlines(IEnumerable<Inline> inlines, StringBuilder sb)
        {
            foreach (var inline in inlines)
            {
                switch (inline)
                {
                    case Run run:
                        WriteRun(run, sb);
                        break;
                    case Hyperlink link:
                        sb.Append("<a href=\"").Append(WebUtility.HtmlEncode(link.NavigateUri?.OriginalString ?? string.Empty)).Append("\">");
                        WriteInlines(link.Inlines, sb);
                        sb.Append("</a>");
                        break;
                    case Span span:
                        WriteInlines(span.Inlines, sb);
                        break;
                    case LineBreak _:
                        sb.Append("<br />");
                        break;
                    case InlineUIContainer container when container.Child is Image image:
                        WriteImage(image, sb);
                        break;
                }
            }
        }

        private void WriteRun(Run run, StringBuilder sb)
        {
            if (string.IsNullOrEmpty(run.Text)) return;

            var style = new List<string>();
            if (run.FontWeight != document.FontWeight) AddStyle(style, "span", "font-weight", run.FontWeight >= FontWeights.Bold ? "bold" : "normal");
            if (run.FontStyle != document.FontStyle) AddStyle(style, "span", "font-style", run.FontStyle == FontStyles.Italic ? "italic" : "normal");

            var decorations = DecorationsOf(run);
            if (decorations.Count > 0) AddStyle(style, "span", "text-decoration", string.Join(" ", decorations));

            var foreground = (run.Foreground as SolidColorBrush)?.Color;
            var documentForeground = (document.Foreground as SolidColorBrush)?.Color;
            if (foreground.HasValue && foreground != documentForeground) AddStyle(style, "span", "color", FormatColor(foreground.Value));

            var background = BackgroundOf(run);
            if (background.HasValue) AddStyle(style, "span", "background-color", FormatColor(background.Value));

            if (run.FontFamily.Source != document.FontFamily.Source) AddStyle(style, "span", "font-family", run.FontFamily.Source);
            if (!run.FontSize.Equals(document.FontSize)) AddStyle(style, "span", "font-size", FormatSize(run.FontSize));
            if (run.BaselineAlignment == BaselineAlignment.Subscript) AddStyle(style, "span", "vertical-align", "sub");
            if (run.BaselineAlignment == BaselineAlignment.Superscript) AddStyle(style, "span", "vertical-align", "super");

            var text = Encode(run.Text);
            if (style.Count == 0)
            {
                sb.Append(text);
            }
            else
            {
                sb.Append("<span").Append(StyleAttribute(style)).Append('>').Append(text).Append("</span>");
            }
        }

        private static void WriteImage(Image image, StringBuilder sb)
        {
            var source = (image.Source as BitmapImage)?.UriSource?.AbsoluteUri;
            if (source == null) return;
            sb.Append("<img src=\"").Append(WebUtility.HtmlEncode(source)).Append('"');
            if (!double.IsNaN(image.Width)) sb.Append(" width=\"").Append(FormatNumber(image.Width)).Append('"');
            if (!double.IsNaN(image.Height)) sb.Append(" height=\"").Append(FormatNumber(image.Height)).Append('"');
            sb.Append(" />");
        }

        /// <summary>
        /// Text decorations and backgrounds are not inherited in a FlowDocument, so they are read
        /// from the run and the inlines around it.
        /// </summary>
        private static List<string> DecorationsOf(Run run)
        {
            var result = new List<string>();
            for (var inline = (Inline)run; inline != null; inline = inline.Parent as Inline)
            {
                foreach (var decoration in inline.TextDecorations ?? new TextDecorationCollection())
                {
                    var name = decoration.Location == TextDecorationLocation.Underline ? "underline"
                        : decoration.Location == TextDecorationLocation.Strikethrough ? "line-through"
                        : decoration.Location == TextDecorationLocation.OverLine ? "overline" : null;
                    if (name != null && !result.Contains(name)) result.Add(name);
                }
            }
            return result;
        }

        private static Color? BackgroundOf(Run run)
        {
            for (var inline = (Inline)run; inline != null; inline = inline.Parent as Inline)
            {
                if (inline.Background is SolidColorBrush brush && brush.Color.A > 0) return brush.Color;
            }
            return null;
        }

        private void AddAlignment(List<string> style, string element, TextAlignment alignment)
        {
            if (alignment == TextAlignment.Left) return;
            AddStyle(style, element, "text-align", alignment.ToString().ToLowerInvariant());
        }

        private void AddStyle(List<string> style, string element, string property, string value)
        {
            if (settings.PropertiesToIgnore.IsIgnored(element, property)) return;
            style.Add(property + ": " + value);
        }

        private static string StyleAttribute(List<string> style) =>
            style.Count == 0 ? string.Empty : " style=\"" + WebUtility.HtmlEncode(string.Join("; ", style) + ";") + "\"";

        private static string Encode(string text)
        {
            var sb = new StringBuilder();
            foreach (var c in text)
            {
                switch (c)
                {
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '&': sb.Append("&amp;"); break;
                    case '"': sb.Append("&quot;"); break;
                    case '\u00A0': sb.Append("&nbsp;"); break;
                    case '\n': sb.Append("<br />"); break;
                    case '\r': break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        private static string FormatColor(Color color) => $"#{color.R:X2}{color.G:X2}{color.B:X2}";

        /// <summary>
        /// WPF sizes are device-independent pixels (1/96 inch); HTML gets points.
        /// </summary>
        private static string FormatSize(double pixels) => FormatNumber(pixels * 72 / 96) + "pt";

        private static string FormatNumber(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
