// Stands in for Telerik.Windows.Documents.Model (Telerik UI for WPF): the document a RadRichTextBox
// edits, kept here as a WPF FlowDocument, and the value types the callers pass to the editor.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Selection;
using Telerik.Windows.Documents.UI;

namespace Telerik.Windows.Documents.Model
{
    public class RadDocument
    {
        private Caret editor;
        private readonly DocumentPosition caretPosition;

        public RadDocument() : this(NewFlowDocument())
        {
        }

        internal RadDocument(FlowDocument flowDocument)
        {
            FlowDocument = flowDocument;
            caretPosition = new CaretDocumentPosition(this);
            Selection = new DocumentSelection(this);
        }

        internal FlowDocument FlowDocument { get; }

        /// <summary>
        /// The editor showing this document, if any; caret, selection and layout go through it.
        /// </summary>
        internal Caret Editor
        {
            get => editor;
            set => editor = value;
        }

        public DocumentPosition CaretPosition => caretPosition;

        public DocumentSelection Selection { get; }

        /// <summary>
        /// The box of the word at a point of the editor's surface; null when the document is not
        /// shown or the point is on no text.
        /// </summary>
        public LayoutBox GetLayoutBoxByPosition(Point position)
        {
            var pointer = editor?.GetPositionFromPoint(position, true);
            if (pointer == null || !(pointer.Parent is Run)) return null;
            return new InlineLayoutBox(this, DocumentPosition.WordStart(pointer));
        }

        internal static FlowDocument NewFlowDocument()
        {
            var document = new FlowDocument();
            document.Blocks.Add(new Paragraph());
            return document;
        }
    }

    public enum DocumentLayoutMode
    {
        Paged,
        Flow,
        FlowNoWrap
    }

    public enum BorderStyle
    {
        None,
        Single
    }

    public class Border
    {
        public Border(BorderStyle style) : this(1, style, Colors.Black)
        {
        }

        public Border(float thickness, BorderStyle style, Color color)
        {
            Thickness = thickness;
            Style = style;
            Color = color;
        }

        public float Thickness { get; }

        public BorderStyle Style { get; }

        public Color Color { get; }
    }

    public class TableBorders
    {
        public TableBorders(Border all)
        {
            Left = Top = Right = Bottom = InsideHorizontal = InsideVertical = all;
        }

        public Border Left { get; }

        public Border Top { get; }

        public Border Right { get; }

        public Border Bottom { get; }

        public Border InsideHorizontal { get; }

        public Border InsideVertical { get; }
    }
}

namespace Telerik.Windows.Documents.Model.Styles
{
    /// <summary>
    /// Character formatting: as read at the caret, and as kept for list markers.
    /// </summary>
    public class SpanProperties
    {
        public double FontSize { get; set; }

        public Color ForeColor { get; set; }

        public Color HighlightColor { get; set; }
    }

    public class StyleDefinition
    {
        internal StyleDefinition(SpanProperties spanStyle)
        {
            SpanStyle = spanStyle;
        }

        /// <summary>
        /// Null where the selection has no single character formatting (or the document no text).
        /// </summary>
        public SpanProperties SpanStyle { get; }
    }
}
