// Stands in for Telerik.Windows.Documents.RichTextBoxCommands (Telerik UI for WPF): the editor's
// commands, carried out on WPF's own RichTextBox through its editing commands and on the
// FlowDocument's tables.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.UI;

namespace Telerik.Windows.Documents.RichTextBoxCommands
{
    public class StylePropertyChangedEventArgs<T> : EventArgs
    {
        public StylePropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }

    public class InsertTableCommandParameter
    {
        public InsertTableCommandParameter(int rowsCount, int columnsCount)
        {
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        public int RowsCount { get; }

        public int ColumnsCount { get; }
    }

    public class TableCellContentAlignmentCommandParameter
    {
        public TableCellContentAlignmentCommandParameter(RadTextAlignment textAlignment, RadVerticalAlignment verticalAlignment)
        {
            TextAlignment = textAlignment;
            VerticalAlignment = verticalAlignment;
        }

        public RadTextAlignment TextAlignment { get; }

        public RadVerticalAlignment VerticalAlignment { get; }
    }

    public abstract class RichTextBoxCommandBase : ICommand
    {
        protected RichTextBoxCommandBase(RadRichTextBox editor)
        {
            Editor = editor;
        }

        protected RadRichTextBox Editor { get; }

        public event EventHandler CanExecuteChanged;

        public virtual bool CanExecute(object parameter) => !Editor.IsReadOnly;

        public void Execute(object parameter)
        {
            if (!CanExecute(parameter)) return;
            ExecuteOverride(parameter);
        }

        protected abstract void ExecuteOverride(object parameter);

        internal void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A command WPF's RichTextBox already carries out (editing and clipboard commands).
    /// </summary>
    public class RoutedEditingCommand : RichTextBoxCommandBase
    {
        private readonly RoutedCommand command;
        private readonly bool changesContent;

        internal RoutedEditingCommand(RadRichTextBox editor, RoutedCommand command, bool changesContent = true) : base(editor)
        {
            this.command = command;
            this.changesContent = changesContent;
        }

        public override bool CanExecute(object parameter) =>
            (!changesContent || !Editor.IsReadOnly) && command.CanExecute(parameter, Editor.Caret);

        protected override void ExecuteOverride(object parameter) => command.Execute(parameter, Editor.Caret);
    }

    /// <summary>
    /// An on/off formatting command whose state follows the formatting at the caret.
    /// </summary>
    public class ToggleFormattingCommand : RoutedEditingCommand
    {
        private readonly Func<TextSelection, bool> readState;
        private bool toggleState;

        internal ToggleFormattingCommand(RadRichTextBox editor, RoutedCommand command, Func<TextSelection, bool> readState) : base(editor, command)
        {
            this.readState = readState;
        }

        public event EventHandler<StylePropertyChangedEventArgs<bool>> ToggleStateChanged;

        public bool ToggleState => toggleState;

        internal void UpdateState(TextSelection selection)
        {
            var newState = readState(selection);
            if (newState == toggleState) return;
            var oldState = toggleState;
            toggleState = newState;
            ToggleStateChanged?.Invoke(this, new StylePropertyChangedEventArgs<bool>(oldState, newState));
        }
    }

    /// <summary>
    /// A command carried out by the given action on the editor.
    /// </summary>
    public class DelegateEditorCommand : RichTextBoxCommandBase
    {
        private readonly Action<RadRichTextBox, object> execute;
        private readonly Func<RadRichTextBox, object, bool> canExecute;

        internal DelegateEditorCommand(RadRichTextBox editor, Action<RadRichTextBox, object> execute, Func<RadRichTextBox, object, bool> canExecute = null) : base(editor)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => base.CanExecute(parameter) && (canExecute?.Invoke(Editor, parameter) ?? true);

        protected override void ExecuteOverride(object parameter) => execute(Editor, parameter);
    }

    public class RichTextBoxCommandCollection
    {
        private readonly RichTextBoxCommandBase[] all;

        internal RichTextBoxCommandCollection(RadRichTextBox editor)
        {
            ToggleBoldCommand = new ToggleFormattingCommand(editor, EditingCommands.ToggleBold,
                s => s.GetPropertyValue(TextElement.FontWeightProperty) is FontWeight weight && weight >= FontWeights.Bold);
            ToggleItalicCommand = new ToggleFormattingCommand(editor, EditingCommands.ToggleItalic,
                s => s.GetPropertyValue(TextElement.FontStyleProperty) is FontStyle style && style == FontStyles.Italic);
            ToggleUnderlineCommand = new ToggleFormattingCommand(editor, EditingCommands.ToggleUnderline,
                s => s.GetPropertyValue(Inline.TextDecorationsProperty) is TextDecorationCollection decorations
                     && decorations.Any(d => d.Location == TextDecorationLocation.Underline));
            ToggleBulletsCommand = new ToggleFormattingCommand(editor, EditingCommands.ToggleBullets, s => IsInList(s, false));
            ToggleNumberedCommand = new ToggleFormattingCommand(editor, EditingCommands.ToggleNumbering, s => IsInList(s, true));

            CutCommand = new RoutedEditingCommand(editor, ApplicationCommands.Cut);
            CopyCommand = new RoutedEditingCommand(editor, ApplicationCommands.Copy, false);
            PasteCommand = new RoutedEditingCommand(editor, ApplicationCommands.Paste);

            Func<RadRichTextBox, object, bool> inTable = (e, p) => TableEditing.CurrentCell(e.Caret) != null;
            InsertTableCommand = new DelegateEditorCommand(editor, (e, p) =>
            {
                if (p is InsertTableCommandParameter size) TableEditing.InsertTable(e.Caret, size.RowsCount, size.ColumnsCount);
            });
            ShowInsertTableDialogCommand = new DelegateEditorCommand(editor, (e, p) =>
            {
                var size = InsertTableDialog.Ask(e);
                if (size != null) TableEditing.InsertTable(e.Caret, size.RowsCount, size.ColumnsCount);
            });
            InsertPictureCommand = new DelegateEditorCommand(editor, (e, p) => InsertPicture(e));
            InsertTableColumnToTheLeftCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.InsertColumnLeft(e.Caret), inTable);
            InsertTableRowAboveCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.InsertRow(e.Caret, false), inTable);
            InsertTableRowBelowCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.InsertRow(e.Caret, true), inTable);
            DeleteTableRowCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.DeleteRow(e.Caret), inTable);
            DeleteTableColumnCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.DeleteColumn(e.Caret), inTable);
            DeleteTableCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.DeleteTable(e.Caret), inTable);
            MergeTableCellsCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.MergeCells(e.Caret), inTable);
            ChangeTableColumnsLayoutModeCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.ChangeColumnsLayout(e.Caret, p as string), inTable);
            SelectTableCellCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.SelectCell(e.Caret), inTable);
            SelectTableColumnCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.SelectColumn(e.Caret), inTable);
            SelectTableRowCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.SelectRow(e.Caret), inTable);
            SelectTableCommand = new DelegateEditorCommand(editor, (e, p) => TableEditing.SelectTable(e.Caret), inTable);
            TableCellContentAlignmentCommand = new DelegateEditorCommand(editor, (e, p) =>
            {
                if (p is TableCellContentAlignmentCommandParameter alignment) TableEditing.AlignCells(e.Caret, alignment.TextAlignment);
            }, inTable);

            all = new RichTextBoxCommandBase[]
            {
                ToggleBoldCommand, ToggleItalicCommand, ToggleUnderlineCommand, ToggleBulletsCommand, ToggleNumberedCommand,
                CutCommand, CopyCommand, PasteCommand, InsertTableCommand, ShowInsertTableDialogCommand, InsertPictureCommand,
                InsertTableColumnToTheLeftCommand, InsertTableRowAboveCommand, InsertTableRowBelowCommand, DeleteTableRowCommand,
                DeleteTableColumnCommand, DeleteTableCommand, MergeTableCellsCommand, ChangeTableColumnsLayoutModeCommand,
                SelectTableCellCommand, SelectTableColumnCommand, SelectTableRowCommand, SelectTableCommand, TableCellContentAlignmentCommand
            };
        }

        public ToggleFormattingCommand ToggleBoldCommand { get; }
        public ToggleFormattingCommand ToggleItalicCommand { get; }
        public ToggleFormattingCommand ToggleUnderlineCommand { get; }
        public ToggleFormattingCommand ToggleBulletsCommand { get; }
        public ToggleFormattingCommand ToggleNumberedCommand { get; }
        public RichTextBoxCommandBase CutCommand { get; }
        public RichTextBoxCommandBase CopyCommand { get; }
        public RichTextBoxCommandBase PasteCommand { get; }
        public RichTextBoxCommandBase InsertTableCommand { get; }
        public RichTextBoxCommandBase ShowInsertTableDialogCommand { get; }
        public RichTextBoxCommandBase InsertPictureCommand { get; }
        public RichTextBoxCommandBase InsertTableColumnToTheLeftCommand { get; }
        public RichTextBoxCommandBase InsertTableRowAboveCommand { get; }
        public RichTextBoxCommandBase InsertTableRowBelowCommand { get; }
        public RichTextBoxCommandBase DeleteTableRowCommand { get; }
        public RichTextBoxCommandBase DeleteTableColumnCommand { get; }
        public RichTextBoxCommandBase DeleteTableCommand { get; }
        public RichTextBoxCommandBase MergeTableCellsCommand { get; }
        public RichTextBoxCommandBase ChangeTableColumnsLayoutModeCommand { get; }
        public RichTextBoxCommandBase SelectTableCellCommand { get; }
        public RichTextBoxCommandBase SelectTableColumnCommand { get; }
        public RichTextBoxCommandBase SelectTableRowCommand { get; }
        public RichTextBoxCommandBase SelectTableCommand { get; }
        public RichTextBoxCommandBase TableCellContentAlignmentCommand { get; }

        internal void UpdateToggleStates(Caret caret)
        {
            foreach (var toggle in all.OfType<ToggleFormattingCommand>())
            {
                toggle.UpdateState(caret.Selection);
            }
        }

        internal void RaiseCanExecuteChanged()
        {
            foreach (var command in all) command.RaiseCanExecuteChanged();
        }

        private static bool IsInList(TextSelection selection, bool numbered)
        {
            for (var element = selection.Start.Paragraph as TextElement; element != null; element = element.Parent as TextElement)
            {
                if (element is List list)
                {
                    var isNumbered = list.MarkerStyle == TextMarkerStyle.Decimal || list.MarkerStyle == TextMarkerStyle.LowerLatin
                                     || list.MarkerStyle == TextMarkerStyle.UpperLatin || list.MarkerStyle == TextMarkerStyle.LowerRoman
                                     || list.MarkerStyle == TextMarkerStyle.UpperRoman;
                    return isNumbered == numbered;
                }
            }
            return false;
        }

        private static void InsertPicture(RadRichTextBox editor)
        {
            var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff" };
            if (dialog.ShowDialog() != true) return;

            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.UriSource = new Uri(Path.GetFullPath(dialog.FileName));
            bitmap.EndInit();

            var image = new Image { Source = bitmap, Width = bitmap.PixelWidth, Height = bitmap.PixelHeight, Stretch = System.Windows.Media.Stretch.Uniform };
            var caret = editor.Caret;
            caret.Selection.Text = string.Empty;
            new InlineUIContainer(image, caret.Selection.Start);
        }
    }

    /// <summary>
    /// Asks for the number of rows and columns of a new table.
    /// </summary>
    internal static class InsertTableDialog
    {
        public static InsertTableCommandParameter Ask(RadRichTextBox editor)
        {
            var rows = new TextBox { Text = "2", Width = 60, Margin = new Thickness(4) };
            var columns = new TextBox { Text = "2", Width = 60, Margin = new Thickness(4) };
            var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(4) };
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 75, Margin = new Thickness(4) };

            var grid = new Grid { Margin = new Thickness(8) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            for (var i = 0; i < 3; i++) grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            void Place(UIElement element, int row, int column)
            {
                Grid.SetRow(element, row);
                Grid.SetColumn(element, column);
                grid.Children.Add(element);
            }
            Place(new Label { Content = "Rows" }, 0, 0);
            Place(rows, 0, 1);
            Place(new Label { Content = "Columns" }, 1, 0);
            Place(columns, 1, 1);
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            Place(buttons, 2, 1);

            var window = new Window
            {
                Title = "Insert Table",
                Content = grid,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Window.GetWindow(editor)
            };
            ok.Click += (sender, args) => window.DialogResult = true;

            if (window.ShowDialog() != true) return null;
            if (!int.TryParse(rows.Text, out var rowCount) || !int.TryParse(columns.Text, out var columnCount) || rowCount < 1 || columnCount < 1)
            {
                return null;
            }
            return new InsertTableCommandParameter(rowCount, columnCount);
        }
    }
}
