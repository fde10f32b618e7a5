// Stands in for Telerik.Windows.Documents.UI, .UI.Extensibility, .TextSearch and .Proofing
// (Telerik UI for WPF): the element that takes the keyboard (Caret, here WPF's own RichTextBox),
// the presenter around it, the context-menu contract and the spell checker contract.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Telerik.Windows.Documents.UI
{
    /// <summary>
    /// Takes the keyboard focus and the typing for a RadRichTextBox.
    /// </summary>
    public class Caret : RichTextBox
    {
        internal Caret()
        {
            AcceptsTab = true;
            BorderThickness = new Thickness(0);
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
    }

    /// <summary>
    /// Shows the document in flow layout (holds the Caret).
    /// </summary>
    public class DocumentWebLayoutPresenter : Decorator
    {
    }
}

namespace Telerik.Windows.Documents.TextSearch
{
    public class WordInfo
    {
        public WordInfo(string word, DocumentPosition position)
        {
            Word = word;
            Position = position;
        }

        public string Word { get; }

        public DocumentPosition Position { get; }
    }
}

namespace Telerik.Windows.Documents.UI.Extensibility
{
    public class ContextMenuPlacementEventArgs : EventArgs
    {
        public ContextMenuPlacementEventArgs(Point location)
        {
            Location = location;
        }

        public Point Location { get; }
    }

    /// <summary>
    /// A context menu the RadRichTextBox opens on right-click, at the click point.
    /// </summary>
    public interface IContextMenu
    {
        event EventHandler<ContextMenuPlacementEventArgs> Opened;

        event EventHandler Closed;

        void Show(Point location, RadRichTextBox radRichTextBox);

        void Show(Point location, RadRichTextBox radRichTextBox, TextSearch.WordInfo incorrectWordInfo);

        void Hide();
    }
}

namespace Telerik.Windows.Documents.Proofing
{
    public interface ISpellChecker
    {
        bool CheckWordIsCorrect(string word);

        IEnumerable<string> GetSuggestions(string word);
    }
}
