// Stands in for Telerik.Windows.Documents.DocumentPosition and the selection and editor types of
// Telerik UI for WPF: a position in a RadDocument, here a WPF TextPointer into its FlowDocument.
using System.Windows;
using System.Windows.Documents;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents
{
    public class DocumentPosition
    {
        private TextPointer pointer;

        public DocumentPosition(RadDocument document)
        {
            Document = document;
            pointer = document.FlowDocument.ContentStart.GetInsertionPosition(LogicalDirection.Forward);
        }

        public DocumentPosition(DocumentPosition position)
        {
            Document = position.Document;
            pointer = position.Pointer;
        }

        public RadDocument Document { get; }

        internal virtual TextPointer Pointer
        {
            get => pointer;
            set => pointer = value;
        }

        /// <summary>
        /// Where the position is drawn on the editor's surface (the middle of its line).
        /// </summary>
        public Point Location
        {
            get
            {
                if (Document.Editor == null) return new Point();
                var rect = Pointer.GetCharacterRect(LogicalDirection.Forward);
                return rect.IsEmpty ? new Point() : new Point(rect.Left, rect.Top + rect.Height / 2);
            }
        }

        public bool IsPositionInsideTable
        {
            get
            {
                for (var element = Pointer.Parent; element != null; element = (element as TextElement)?.Parent)
                {
                    if (element is TableCell) return true;
                }
                return false;
            }
        }

        public void MoveToCurrentWordStart()
        {
            Pointer = WordStart(Pointer);
        }

        public void MoveToCurrentWordEnd()
        {
            Pointer = WordEnd(Pointer);
        }

        public void MoveToInline(InlineLayoutBox box, int positionInInline)
        {
            Pointer = box.Start.GetPositionAtOffset(positionInInline, LogicalDirection.Forward) ?? box.Start;
        }

        /// <summary>
        /// The word at the position in double quotes; a position at a paragraph's end with no word
        /// before it shows the paragraph mark ¶.
        /// </summary>
        public override string ToString()
        {
            var start = WordStart(Pointer);
            var end = WordEnd(Pointer);
            var word = new TextRange(start, end).Text;
            if (word.Length == 0 && Pointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.ElementEnd
                && Pointer.Paragraph != null && Pointer.GetTextInRun(LogicalDirection.Forward).Length == 0)
            {
                word = "¶";
            }
            return $"DocumentPosition: \"{word}\"";
        }

        internal static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '\'' || c == '_';

        internal static TextPointer WordStart(TextPointer position)
        {
            var current = position;
            while (true)
            {
                var before = current.GetTextInRun(LogicalDirection.Backward);
                if (before.Length == 0 || !IsWordChar(before[before.Length - 1])) return current;
                current = current.GetPositionAtOffset(-1, LogicalDirection.Backward);
            }
        }

        internal static TextPointer WordEnd(TextPointer position)
        {
            var current = position;
            while (true)
            {
                var after = current.GetTextInRun(LogicalDirection.Forward);
                if (after.Length == 0 || !IsWordChar(after[0])) return current;
                current = current.GetPositionAtOffset(1, LogicalDirection.Forward);
            }
        }
    }

    /// <summary>
    /// The caret: follows the editor's caret while the document is shown.
    /// </summary>
    internal sealed class CaretDocumentPosition : DocumentPosition
    {
        public CaretDocumentPosition(RadDocument document) : base(document)
        {
        }

        internal override TextPointer Pointer
        {
            get => Document.Editor?.CaretPosition ?? base.Pointer;
            set
            {
                base.Pointer = value;
                if (Document.Editor != null) Document.Editor.CaretPosition = value;
            }
        }
    }

    public interface IDocumentEditor
    {
        /// <summary>
        /// Replaces the selection with the text, or inserts it at the caret.
        /// </summary>
        void Insert(string text);
    }
}

namespace Telerik.Windows.Documents.Selection
{
    public class DocumentSelection
    {
        private readonly RadDocument document;
        private TextPointer anchor;
        private TextPointer start;
        private TextPointer end;

        internal DocumentSelection(RadDocument document)
        {
            this.document = document;
        }

        public bool IsEmpty => document.Editor?.Selection.IsEmpty ?? (start == null || start.CompareTo(end) == 0);

        public string GetSelectedText() => document.Editor?.Selection.Text ?? (start == null ? string.Empty : new TextRange(start, end).Text);

        public void SetSelectionStart(DocumentPosition position)
        {
            Clear();
            AddSelectionStart(position);
        }

        public void AddSelectionStart(DocumentPosition position)
        {
            anchor = position.Pointer;
            Apply(anchor, anchor);
        }

        public void AddSelectionEnd(DocumentPosition position)
        {
            Apply(anchor ?? position.Pointer, position.Pointer);
        }

        public void Clear()
        {
            anchor = null;
            var caret = document.CaretPosition.Pointer;
            Apply(caret, caret);
        }

        private void Apply(TextPointer from, TextPointer to)
        {
            start = from;
            end = to;
            document.Editor?.Selection.Select(from, to);
        }
    }
}
