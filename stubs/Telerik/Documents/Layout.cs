// Stands in for Telerik.Windows.Documents.Layout (Telerik UI for WPF): layout boxes of the
// document (here: the word a point of the editor falls on) and the alignment values.
using System.Windows.Documents;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.Layout
{
    public abstract class LayoutBox
    {
        protected LayoutBox(RadDocument document)
        {
            Document = document;
        }

        public RadDocument Document { get; }
    }

    /// <summary>
    /// One word of text as laid out; positions inside it are counted from its start.
    /// </summary>
    public class InlineLayoutBox : LayoutBox
    {
        internal InlineLayoutBox(RadDocument document, TextPointer start) : base(document)
        {
            Start = start;
        }

        internal TextPointer Start { get; }

        public string Text => new TextRange(Start, DocumentPosition.WordEnd(Start)).Text;
    }

    public enum RadTextAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }

    public enum RadVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
