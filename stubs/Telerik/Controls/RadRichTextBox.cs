// Stands in for Telerik.Windows.Controls.RadRichTextBox (Telerik UI for WPF): a rich text editor,
// here WPF's own RichTextBox (the Caret) editing the RadDocument's FlowDocument, with Telerik's
// commands, events, editing style, spell checker slot and context-menu contract.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.Model.Styles;
using Telerik.Windows.Documents.Proofing;
using Telerik.Windows.Documents.RichTextBoxCommands;
using Telerik.Windows.Documents.UI;
using Telerik.Windows.Documents.UI.Extensibility;

namespace Telerik.Windows.Controls
{
    public class RadRichTextBox : Control, IDocumentEditor
    {
        private readonly DocumentWebLayoutPresenter presenter;
        private readonly Caret caret;
        private RadDocument document;
        private DocumentLayoutMode layoutMode = DocumentLayoutMode.Flow;
        private bool replacingDocument;

        public RadRichTextBox()
        {
            Focusable = false;
            caret = new Caret();
            presenter = new DocumentWebLayoutPresenter { Child = caret };
            AddVisualChild(presenter);
            AddLogicalChild(presenter);

            Commands = new RichTextBoxCommandCollection(this);
            Document = new RadDocument();

            caret.TextChanged += (sender, args) =>
            {
                if (!replacingDocument) DocumentContentChanged?.Invoke(this, EventArgs.Empty);
            };
            caret.SelectionChanged += (sender, args) => OnSelectionChanged();
            caret.SizeChanged += (sender, args) => ApplyLayoutMode();
            caret.PreviewMouseRightButtonUp += OnCaretRightButtonUp;
            caret.ContextMenuOpening += (sender, args) =>
            {
                if (ContextMenu != null) args.Handled = true;
            };
        }

        public event EventHandler DocumentChanged;

        public event EventHandler DocumentContentChanged;

        public event EventHandler CurrentEditingStyleChanged;

        public RichTextBoxCommandCollection Commands { get; }

        public RadDocument Document
        {
            get => document;
            set
            {
                var newDocument = value ?? new RadDocument();
                if (ReferenceEquals(newDocument, document)) return;

                replacingDocument = true;
                try
                {
                    if (document != null) document.Editor = null;
                    document = newDocument;
                    caret.Document = newDocument.FlowDocument;
                    newDocument.Editor = caret;
                    ApplyLayoutMode();
                }
                finally
                {
                    replacingDocument = false;
                }
                DocumentChanged?.Invoke(this, EventArgs.Empty);
                OnSelectionChanged();
            }
        }

        public DocumentLayoutMode LayoutMode
        {
            get => layoutMode;
            set
            {
                layoutMode = value;
                ApplyLayoutMode();
            }
        }

        public bool IsReadOnly
        {
            get => caret.IsReadOnly;
            set
            {
                caret.IsReadOnly = value;
                Commands.RaiseCanExecuteChanged();
            }
        }

        public bool IsSpellCheckingEnabled
        {
            get => caret.SpellCheck.IsEnabled;
            set => caret.SpellCheck.IsEnabled = value;
        }

        public ISpellChecker SpellChecker { get; set; }

        /// <summary>
        /// Opened on right-click at the click point, in place of WPF's own menu.
        /// </summary>
        public new IContextMenu ContextMenu { get; set; }

        public IDocumentEditor ActiveDocumentEditor => this;

        public double ViewportHeight => caret.ViewportHeight;

        public StyleDefinition CurrentEditingStyle => new StyleDefinition(ReadSpanStyle());

        internal Caret Caret => caret;

        public new bool Focus() => caret.Focus();

        public void Insert(string text)
        {
            if (IsReadOnly) return;
            caret.Selection.Text = text ?? string.Empty;
            caret.Selection.Select(caret.Selection.End, caret.Selection.End);
        }

        public void ChangeTextForeColor(Color color)
        {
            caret.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(color));
        }

        public void ChangeTextHighlightColor(Color color)
        {
            caret.Selection.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(color));
        }

        /// <summary>
        /// Gives every cell of the table at the caret the borders' thickness and colour (none: no border).
        /// </summary>
        public void ChangeTableBorders(TableBorders borders)
        {
            var table = TableEditing.CurrentTable(caret);
            if (table == null || IsReadOnly) return;

            var border = borders.InsideVertical;
            var thickness = border.Style == BorderStyle.None ? 0 : border.Thickness;
            foreach (var cell in table.RowGroups.SelectMany(g => g.Rows).SelectMany(r => r.Cells))
            {
                cell.BorderThickness = new Thickness(thickness);
                cell.BorderBrush = new SolidColorBrush(border.Color);
            }
        }

        protected override System.Collections.IEnumerator LogicalChildren => new[] { presenter }.GetEnumerator();

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => presenter;

        protected override Size MeasureOverride(Size constraint)
        {
            presenter.Measure(constraint);
            return presenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            presenter.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == BackgroundProperty)
            {
                caret.Background = (Brush)e.NewValue;
            }
        }

        private void ApplyLayoutMode()
        {
            var flow = caret.Document;
            if (flow == null) return;
            flow.PageWidth = layoutMode == DocumentLayoutMode.FlowNoWrap
                ? 100000
                : Math.Max(1, caret.ActualWidth - caret.Padding.Left - caret.Padding.Right - 10);
        }

        private void OnSelectionChanged()
        {
            Commands.UpdateToggleStates(caret);
            Commands.RaiseCanExecuteChanged();
            CurrentEditingStyleChanged?.Invoke(this, EventArgs.Empty);
        }

        private SpanProperties ReadSpanStyle()
        {
            if (caret.Document == null || new TextRange(caret.Document.ContentStart, caret.Document.ContentEnd).IsEmpty)
            {
                return null;
            }

            var selection = caret.Selection;
            var fontSize = selection.GetPropertyValue(TextElement.FontSizeProperty);
            var foreground = selection.GetPropertyValue(TextElement.ForegroundProperty) as SolidColorBrush;
            var background = selection.GetPropertyValue(TextElement.BackgroundProperty);
            if (fontSize == DependencyProperty.UnsetValue || background == DependencyProperty.UnsetValue || foreground == null)
            {
                return null;
            }

            return new SpanProperties
            {
                FontSize = (double)fontSize,
                ForeColor = foreground.Color,
                HighlightColor = (background as SolidColorBrush)?.Color ?? Colors.Transparent
            };
        }

        private void OnCaretRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ContextMenu == null) return;

            var point = e.GetPosition(caret);
            var clicked = caret.GetPositionFromPoint(point, true);
            if (clicked != null && (caret.Selection.IsEmpty || !caret.Selection.Contains(clicked)))
            {
                caret.CaretPosition = clicked;
            }

            e.Handled = true;
            ContextMenu.Show(e.GetPosition(this), this);
        }
    }
}
